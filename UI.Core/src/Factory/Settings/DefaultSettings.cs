/*
 * A settings type that adds nothing to UiControlSettingsBase, for controls that need only the
 * shared settings.
 */
namespace UI.Core.Factory.Settings
{
	public class DefaultSettings : UiControlSettingsBase
	{}
}
