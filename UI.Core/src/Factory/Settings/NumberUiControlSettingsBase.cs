/*
 * Shared base for numeric up-down settings. The constructor stores the parameter id and creates
 * label settings only for non-empty label text. The properties hold Min, Max and Increment, plus
 * their id and property-name variants.
 */
namespace UI.Core.Factory.Settings
{
	public abstract class NumberUiControlSettingsBase : UiControlSettingsBase
	{
		protected NumberUiControlSettingsBase(int parameterId, string labelText, string units)
		{
			ParameterId = parameterId;
			if (!string.IsNullOrEmpty(labelText))
			{
				LabelSettings = new LabelSettings(parameterId, labelText, units);
			}
		}

		public double Min { get; set; }
		public double Max { get; set; }
		public double MinId { get; set; }
		public double MaxId { get; set; }
		public string MinPropertyName { get; set; }
		public string MaxPropertyName { get; set; }
		public double Increment { get; set; }
	}
}
