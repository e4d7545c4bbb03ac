/*
 * Builds a WPF template factory for an integer spin box from IntegerUpDownSettings, chaining each
 * property assignment through Result steps so that each step runs only after the previous one
 * succeeded. The limits and increment are normalised first. Then one of three binding layouts is
 * chosen, depending on whether a bound minimum or maximum property name is given. Tag and style
 * are applied next, and the optional label is docked beside the box last.
 */
using System.Windows;
using UI.Core.Factory.Settings;
using Xceed.Wpf.Toolkit;
using FunctionalExtensions;
using UI.Core.Extentions;

namespace UI.Core.Factory.GeneratedControls
{
    class IntegerUpDownGeneratedControl : GeneratedControlBase
    {
        /// <summary>
        /// Returns the factory wrapped by LabelGeneratedControl.AppendLeftRight, so the result may
        /// be the spin box alone or a container holding label and box.
        /// </summary>
        public static Result<FrameworkElementFactory> Default(IntegerUpDownSettings settings)
        {
            // Equal limits after the int cast mean no range was configured, so the full int range
            // is used; for example Min 0 and Max 0 give int.MinValue to int.MaxValue, while Min 3
            // and Max 10 stay 3 to 10.
            var minValue 
                = (int) settings.Min == (int) settings.Max ? int.MinValue : (int) settings.Min;

            var maxValue 
                = (int) settings.Min == (int) settings.Max ? int.MaxValue : (int) settings.Max;

            // A zero increment would make the arrows do nothing, so 0 becomes 1; any non-zero
            // value, including a negative one, is kept.
            var increment 
                = (int) settings.Increment == 0 ? 1 : (int) settings.Increment;

            return new IntegerUpDownGeneratedControl()
            .GenerateControl<IntegerUpDown>()
            .OnSuccess(integerUpDown =>
            {
                // These fixed limits are the fallback; the binding branch below replaces one of
                // them when a bound limit name is set.
                integerUpDown.SetValue(IntegerUpDown.MinimumProperty, minValue);
            })
            .OnSuccess(integerUpDown =>
            {
                integerUpDown.SetValue(IntegerUpDown.MaximumProperty, maxValue);
            })
            .OnSuccess(integerUpDown =>
            {
                integerUpDown.SetValue(IntegerUpDown.IncrementProperty, increment);
            })
            .Conditional(
                integerUpDown =>
                    string.IsNullOrEmpty(settings.MinPropertyName) && 
                    string.IsNullOrEmpty(settings.MaxPropertyName),
                
                integerUpDown => 
                    integerUpDown.ToResult()
                        .Conditional(
                            control => settings.RelativeSourseType == null, 
                            control => control.SetBinding(IntegerUpDown.ValueProperty, settings.PropertyName),
                            control => control.SetBinding(IntegerUpDown.ValueProperty, settings.PropertyName, settings.RelativeSourseType, settings.ValueConverter, minValue)),

                integerUpDown =>
                    integerUpDown.ToResult()
                        .Conditional(
                            x => !string.IsNullOrEmpty(settings.MinPropertyName),

                            x =>
                            {
                                // Only the minimum is bound here, even if MaxPropertyName is also
                                // set; the maximum stays at the fixed maxValue.
                                x.SetBinding(IntegerUpDown.MinimumProperty, settings.MinPropertyName, settings.RelativeSourseType, settings.ValueConverter, 0);
                                x.SetValue(IntegerUpDown.MaximumProperty, maxValue);
                                x.SetBinding(IntegerUpDown.ValueProperty, settings.PropertyName, settings.RelativeSourseType, settings.ValueConverter, minValue);
                            },

                            x =>
                            {
                                // Reached only when MaxPropertyName is set and MinPropertyName is
                                // empty, mirroring the branch above with the roles swapped.
                                x.SetBinding(IntegerUpDown.MaximumProperty, settings.MaxPropertyName, settings.RelativeSourseType, settings.ValueConverter, 0);
                                x.SetValue(IntegerUpDown.MinimumProperty, minValue);
                                x.SetBinding(IntegerUpDown.ValueProperty, settings.PropertyName, settings.RelativeSourseType, settings.ValueConverter, minValue);
                            })
                    )
            .OnSuccess(integerUpDown =>
            {
                integerUpDown.SetValue(FrameworkElement.TagProperty, settings.ParameterId);
            })
            .OnSuccess(integerUpDown =>
            {
                // FindResource throws if the "IntegerUpDownWithToolTip" resource is missing, so
                // that key must exist in the application resources.
                integerUpDown.SetValue(FrameworkElement.StyleProperty, Application.Current.FindResource("IntegerUpDownWithToolTip"));
            })
            .OnSuccess(integerUpDown => LabelGeneratedControl.AppendLeftRight(settings.LabelSettings, integerUpDown));
        }
    }
}
