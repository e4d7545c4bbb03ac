/*
 * Creates one state child for the multi-state toggle control, setting its content, state index and
 * a tag that combines parameter and state. A named style is applied only when one is given.
 */
using System.Windows;
using Jalterex.WPF.Base.UserControls.ToggleButtonExtended;
using FunctionalExtensions;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
    class ToggleButtonExtendedStateGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(int parameterId, object stateName, int stateIndex, string style)
        {
            return new ToggleButtonExtendedStateGeneratedControl()
            .GenerateControl<ToggleButtonExtendedState>()
            .OnSuccess(control => control.SetValue(ToggleButtonExtendedState.ContentProperty, stateName))
            .OnSuccess(control => control.SetValue(ToggleButtonExtendedState.StateProperty, stateIndex))
            .OnSuccess(control => control.SetValue(FrameworkElement.TagProperty, $"{parameterId}.{stateIndex}"))
            .Conditional(
                control => !string.IsNullOrEmpty(style),
                control => control.SetValue(FrameworkElement.StyleProperty, Application.Current.FindResource(style)));
        }
    }
}
