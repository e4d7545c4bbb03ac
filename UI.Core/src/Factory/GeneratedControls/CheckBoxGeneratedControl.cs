/*
 * Builds CheckBox template factories whose IsChecked is bound to one or several properties through
 * a single-value or multi-value converter and an optional ancestor source. The content is set to a
 * fixed value. The base class supplies the empty factory, the binding step runs only if creating
 * it succeeded, and the content is applied through OnBoth.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Jalterex.WPF.Base.Converters;
using UI.Core.Extentions;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    internal class CheckBoxGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> CreateCheckbox(string bindingProperty, Type relativeSourceType, string content, IValueConverter converter)
        {
            return new CheckBoxGeneratedControl().GenerateControl<CheckBox>()
                 .OnSuccess(element => element.SetBinding(ToggleButton.IsCheckedProperty, bindingProperty, relativeSourceType, converter, 0))
                 .OnBoth(element => element.SetValue(ContentControl.ContentProperty, content));
        }

        public static Result<FrameworkElementFactory> CreateCheckbox(IEnumerable<string> bindingProperties, Type relativeSourceType, string content, IMultiValueConverter converter)
        {
            return new CheckBoxGeneratedControl().GenerateControl<CheckBox>()
                .OnSuccess(element => element.SetBinding(ToggleButton.IsCheckedProperty, bindingProperties, relativeSourceType, converter, 0))
                .OnBoth(element => element.SetValue(ContentControl.ContentProperty, content));
        }
    }
}
