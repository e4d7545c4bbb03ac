/*
 * Settings for a label whose content is localized either by a numeric parameter id or by a string
 * key, with default text and units as fallback.
 */
using UI.Core.Factory.GeneratedControls;

namespace UI.Core.Factory.Settings
{
	public class LabelSettings : UiControlSettingsBase
	{
		public LabelSettings(int parameterId, string defaultValue, string units)
		{
			LabelContent = new ContentObject(parameterId, null, defaultValue, units);
			ParameterId = parameterId;
		}

		/// <summary>
		/// This form leaves ParameterId at its default of zero.
		/// </summary>
		public LabelSettings(string localizationKey, string defaultValue, string units)
		{
			LabelContent = new ContentObject(localizationKey, null, defaultValue, units);
		}

		public ContentObject LabelContent { get; private set; }
	}
}
