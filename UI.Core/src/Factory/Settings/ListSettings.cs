/*
 * Settings for a list control, adding only a list name to the shared settings.
 */
namespace UI.Core.Factory.Settings
{
	public class ListSettings : UiControlSettingsBase
	{
		public string ListName { get; set; }
	}
}
