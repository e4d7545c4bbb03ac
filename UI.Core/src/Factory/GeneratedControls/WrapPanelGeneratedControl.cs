/*
 * Builds a WrapPanel element factory laid out vertically and stretched horizontally; the two
 * property setters run only when GenerateControl returns a successful Result.
 */
using System.Windows;
using System.Windows.Controls;
using FunctionalExtensions;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
	internal class WrapPanelGeneratedControl : GeneratedControlBase
	{
		public static Result<FrameworkElementFactory> Default(WrapPanelSettings settings)
		{
			return new WrapPanelGeneratedControl()
				.GenerateControl<WrapPanel>()
				.OnSuccess(wrappanel => wrappanel.SetValue(WrapPanel.OrientationProperty, Orientation.Vertical))
				.OnSuccess(wrappanel => wrappanel.SetValue(WrapPanel.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
		}
	}
}
