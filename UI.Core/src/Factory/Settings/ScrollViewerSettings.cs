/*
 * A settings type for a scroll viewer that adds nothing to the shared base settings.
 */
namespace UI.Core.Factory.Settings
{
	public class ScrollViewerSettings : UiControlSettingsBase
	{ }
}
