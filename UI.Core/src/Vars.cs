/*
 * Holds shared name strings and format patterns for a dynamically loaded library, its common model
 * type, generated property and field names, binding paths and tooltips.
 */
namespace UI.Core
{
	using System;

	public static class Vars
	{
		public const string AssemblyFullName = "Jalterex.Dynamic, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

		/// <summary>
		/// The three placeholders fill the middle of the file name, e.g.
		/// "Jalterex.Dynamic.a.b.c.dll".
		/// </summary>
		public const string DynamicLibraryOutputFormat = "Jalterex.Dynamic.{0}.{1}.{2}.dll";

		public const string DynamicLibraryName = "Jalterex.Dynamic";

		public const string DynamicLibraryFileName = DynamicLibraryName + ".dll";

		public const string CommonModelName = "CommonModel";

		public const string CommonModelFullName = DynamicLibraryName + "." + CommonModelName;

		public const string FieldName = "property";

		public const string PropertyName = "Property";

		/// <summary>
		/// With arguments "a" and "b", PropertyFormat gives "a_b" and FieldFormat gives "_a_b", so
		/// a field name is its property name with a leading underscore.
		/// </summary>
		public const string PropertyFormat = "{0}_{1}";

		public const string FieldFormat = "_{0}_{1}";

		public const string CommonModelBindingFormat = "{0}.{1}_{2}";

		/// <summary>
		/// Same path as CommonModelBindingFormat, prefixed with DataContext.
		/// </summary>
		public const string DataContextBindingFormat = "DataContext.{0}.{1}_{2}";

		public static string DualLineTooltipFormat = "{0}" + Environment.NewLine + "{1}";
		public static string SmsConfigurationTooltipFormat = "To configure this param over SMS send \"param {0} : {1}\" to device number";
		public static string MinMaxValuesTooltipFormat = "Minimum value for this parameter is {0}, maximum : {1}";
	}
}
