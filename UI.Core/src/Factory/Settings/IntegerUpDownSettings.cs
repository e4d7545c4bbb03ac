/*
 * Number settings for an integer up-down control; the base constructor stores the parameter id and
 * an optional label.
 */
namespace UI.Core.Factory.Settings
{
	public class IntegerUpDownSettings : NumberUiControlSettingsBase
	{
		public IntegerUpDownSettings(int parameterId, string labelText, string units) :
			base(parameterId, labelText, units)
		{
		}
	}
}
