/*
 * Describes a dependency property to generate for a numeric parameter id: its id, its type name,
 * and property and field names formatted from the patterns in Vars. An instance is Valid only for
 * a positive id and a non-empty type name. Each factory method fixes the type name to a .NET
 * primitive type name such as Int32 or Double.
 */
namespace UI.Core.MvvmBuilder
{
	public class DependencyProperty
	{
		public bool Valid { get; private set; }
		public int DependencyPropertyId { get; private set; }
		public string DependencyPropertyFieldName { get; private set; }
		public string DependencyPropertyName { get; private set; }
		public string DependencyPropertyType { get; private set; }

		public DependencyProperty(int propertyId, string propertyType)
		{
			DependencyPropertyId = propertyId;
			// Names are formatted for any id, including zero or negative ids; only Valid marks a
			// usable description.
			DependencyPropertyName = string.Format(Vars.PropertyFormat, Vars.PropertyName, propertyId);
			DependencyPropertyFieldName = string.Format(Vars.FieldFormat, Vars.FieldName, propertyId);
			DependencyPropertyType = propertyType;
			// Example: id 1200 with "Int32" is valid, while id 0 or a null type leaves Valid
			// false.
			if (propertyId > 0 && !string.IsNullOrEmpty(DependencyPropertyType))
			{
				Valid = true;
			}
		}

		public static DependencyProperty NewInt32DependencyProperty(int id)
		{
			return new DependencyProperty(id, "Int32");
		}

		public static DependencyProperty NewInt16DependencyProperty(int id)
		{
			return new DependencyProperty(id, "Int16");
		}

		public static DependencyProperty NewUInt16DependencyProperty(int id)
		{
			return new DependencyProperty(id, "UInt16");
		}

		public static DependencyProperty NewStringDependencyProperty(int id)
		{
			return new DependencyProperty(id, "String");
		}

		public static DependencyProperty NewByteDependencyProperty(int id)
		{
			return new DependencyProperty(id, "Byte");
		}

		public static DependencyProperty NewDoubleDependencyProperty(int id)
		{
			return new DependencyProperty(id, "Double");
		}
	}
}
