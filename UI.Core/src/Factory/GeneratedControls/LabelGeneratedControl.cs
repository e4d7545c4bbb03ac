/*
 * Builds label template factories and attaches an optional label to another control factory,
 * either above or below it, or beside it. The attaching methods check the settings for null first.
 * Only when settings are present do they build a label with Default and hand label and target to
 * DockPanelGeneratedControl for layout.
 */
using System.Windows;
using System.Windows.Controls;
using FunctionalExtensions;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
    class LabelGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(LabelSettings settings)
        {
            return new LabelGeneratedControl()
            .GenerateControl<Label>()
            .OnSuccess(label =>
            {
                // Content comes from LabelContent.Content.
                label.SetValue(Label.ContentProperty, settings.LabelContent.Content);
            })
            .OnSuccess(label =>
            {
                // A non-zero ParameterId becomes the tag as text, for example 42 gives "42"; with
                // ParameterId 0 the LocalizationKey is used instead.
                label.SetValue(FrameworkElement.TagProperty, settings.ParameterId != 0
                    ? settings.ParameterId.ToString()
                    : settings.LabelContent.LocalizationKey);
            })
            .OnSuccess(label =>
            {
                label.SetValue(
                    FrameworkElement.StyleProperty, 
                                Application.Current.FindResource("LabelWithToolTip"));
            });
        }

        /// <summary>
        /// With null settings, Default is never reached, so callers can pass LabelSettings without
        /// checking it; the target is then the subject of the returned result.
        /// </summary>
        public static Result<FrameworkElementFactory> AppendTopBottom(LabelSettings settings, FrameworkElementFactory targetControl)
        {
            return targetControl.ToResult()
                .Conditional(() => settings != null,
                    control => Default(settings)
                        .OnSuccess(label => DockPanelGeneratedControl.AppendTopBottom(label, control)));
        }

        /// <summary>
        /// Same null handling as AppendTopBottom, but the label and control are combined by
        /// DockPanelGeneratedControl.AppendLeftRight.
        /// </summary>
        public static Result<FrameworkElementFactory> AppendLeftRight(LabelSettings settings, FrameworkElementFactory targetControl)
        {
            return targetControl.ToResult()
                .Conditional(() => settings != null,
                    control => Default(settings)
                        .OnSuccess(label => DockPanelGeneratedControl.AppendLeftRight(label, control)));
        }

        public static Result<FrameworkElementFactory> AppendLeftRight(LabelSettings settings, FrameworkElementFactory targetControl, string labelStyle)
        {
            return targetControl.ToResult()
                .Conditional(() => settings != null,
                    control => Default(settings)
                        .OnSuccess(label => DockPanelGeneratedControl.AppendLeftRight(label, control)));
        }
    }
}
