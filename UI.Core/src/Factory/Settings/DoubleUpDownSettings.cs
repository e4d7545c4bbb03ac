/*
 * Number settings for a double up-down control; the base constructor stores the parameter id and
 * an optional label.
 */
namespace UI.Core.Factory.Settings
{
	public class DoubleUpDownSettings : NumberUiControlSettingsBase
	{
		public DoubleUpDownSettings(int parameterId, string labelText, string units) :
			base(parameterId, labelText, units)
		{
		}
	}
}
