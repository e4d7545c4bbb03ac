/*
 * Builds a multi-state toggle control template factory. One child state factory is created per
 * entry in CollectionItems, and each is appended in collection order. Layout and mask are set only
 * when they are non-zero, and State is bound to PropertyName. The optional label is docked above
 * or below.
 */
using System.Windows;
using Jalterex.WPF.Base.UserControls.ToggleButtonExtended;
using UI.Core.Extentions;
using FunctionalExtensions;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
    class ToggleButtonExtendedGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(ToggleButtonExtendedSettings settings)
        {
            return new ToggleButtonExtendedGeneratedControl()
            .GenerateControl<ToggleButtonExtended>()
            .OnSuccess(control =>
            {
                // Each entry's key supplies the content and the Skip flag, and its value is the
                // state index.
                foreach (var item in settings.CollectionItems)
                {
                    // Skipped entries are still built and appended, only collapsed, so state
                    // indices and child order are kept; the append runs through OnSuccess on that
                    // state's own result.
                    ToggleButtonExtendedStateGeneratedControl.Default(settings.ParameterId, item.Key.Content, item.Value, settings.Style)
                        .Conditional(
                            state => item.Key.Skip,
                            state => state.SetValue(FrameworkElement.VisibilityProperty, Visibility.Collapsed),
                            state => state.SetValue(FrameworkElement.VisibilityProperty, Visibility.Visible))
                        .OnSuccess(state => control.AppendChild(state));
                }
            })
            .Conditional(
                control => settings.ButtonsInRow != 0,
                control => control.SetValue(ToggleButtonExtended.ButtonsInRowProperty, settings.ButtonsInRow))
            .Conditional(
                control => settings.Mask != 0,
                control => control.SetValue(ToggleButtonExtended.MaskProperty, settings.Mask))
            .Conditional(
                control => settings.RelativeSourseType == null,
                control => control.SetBinding(ToggleButtonExtended.StateProperty, settings.PropertyName),
                control => control.SetBinding(ToggleButtonExtended.StateProperty, settings.PropertyName, settings.RelativeSourseType))
            .OnSuccess(control => LabelGeneratedControl.AppendTopBottom(settings.LabelSettings, control));
        }
    }
}
