/*
 * Settings for a series, adding only a series name to the shared settings.
 */
namespace UI.Core.Factory.Settings
{
	public class SeriesSettings : UiControlSettingsBase
	{
		public string SeriesName { get; set; }
	}
}
