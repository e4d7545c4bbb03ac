/*
 * Builds an extended text box template factory from TextBoxSettings. The chain caps the text
 * length and binds Text to PropertyName, with or without a relative source. It then sets the
 * restricted characters and the tooltip style, and docks the optional label on the left or right.
 */
using System.Windows;
using Jalterex.WPF.Base.UserControls.TextBoxExtended;
using UI.Core.Factory.Settings;
using UI.Core.Extentions;
using FunctionalExtensions;
using System.Windows.Controls;

namespace UI.Core.Factory.GeneratedControls
{
    class TextBoxGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(TextBoxSettings settings)
        {
            return new TextBoxGeneratedControl()
            .GenerateControl<TextBoxExtended>()
            .OnSuccess(textbox =>
            {
                // A TextMaxLength of 0 means unset and falls back to 160 characters; any other
                // value is used as given.
                textbox.SetValue(TextBox.MaxLengthProperty,
                    settings.TextMaxLength != 0
                        ? settings.TextMaxLength
                        : 160);
            })
            .Conditional(
                textbox => settings.RelativeSourseType == null,
                textbox => textbox.SetBinding(TextBox.TextProperty, settings.PropertyName),
                textbox => textbox.SetBinding(TextBox.TextProperty, settings.PropertyName, settings.RelativeSourseType))
            .OnSuccess(textbox => textbox.SetValue(TextBoxExtended.RestrictedCharsProperty, ":;,"))
            .OnSuccess(textbox => textbox.SetValue(FrameworkElement.StyleProperty, Application.Current.FindResource("TextboxWithToolTip")))
            .OnSuccess(textbox => LabelGeneratedControl.AppendLeftRight(settings.LabelSettings, textbox));
        }
    }
}
