/*
 * Builds an Xceed DoubleUpDown numeric editor factory from DoubleUpDownSettings and wraps it in a
 * label through LabelGeneratedControl.AppendLeftRight. The range and increment are normalised
 * first and set as fixed values. Then Value is bound, and either the minimum or the maximum may
 * instead be bound to another property. Each step is chained on a Result, so once a step fails the
 * later steps do not run.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;
using UI.Core.Extentions;
using UI.Core.Factory.Settings;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class DoubleUpDownGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(DoubleUpDownSettings settings)
        {
            // Equal Min and Max mean no range was given, so the full double range is used. For
            // example, Min=0 and Max=0 give double.MinValue..double.MaxValue, while Min=0 and
            // Max=10 stay as 0..10.
            var minValue = settings.Min == settings.Max ? double.MinValue : settings.Min;
            var maxValue = settings.Min == settings.Max ? double.MaxValue : settings.Max;
            // A zero increment would make the spinner useless, so it falls back to 1.
            var increment = settings.Increment == 0d ? 1d : settings.Increment;
            // After the binding branches, the chain stores ParameterId in Tag and applies the
            // "DoubleUpDownWithToolTip" style looked up with FindResource, which throws if that
            // key is missing. The labelled result is returned.
            return new DoubleUpDownGeneratedControl()
                .GenerateControl<DoubleUpDown>()
                .OnSuccess(doubleUpDown => doubleUpDown.SetValue(DoubleUpDown.MinimumProperty, minValue))
                .OnSuccess(doubleUpDown => doubleUpDown.SetValue(DoubleUpDown.MaximumProperty, maxValue))
                .OnSuccess(doubleUpDown => doubleUpDown.SetValue(DoubleUpDown.IncrementProperty, increment))
                .Conditional(doubleUpDown => string.IsNullOrEmpty(settings.MinPropertyName) && string.IsNullOrEmpty(settings.MaxPropertyName),
                    doubleUpDown =>
                    {
                        // This branch runs when no min or max property is named, and only Value is
                        // bound. Without a RelativeSourseType the short overload binding to
                        // PropertyName is used; with one, the overload taking the source type, the
                        // converter and minValue is used.
                        doubleUpDown.ToResult()
                            .Conditional(control => settings.RelativeSourseType == null,
                                         control => control.SetBinding(DoubleUpDown.ValueProperty, settings.PropertyName),
                                         control => control.SetBinding(DoubleUpDown.ValueProperty,
                                                                       settings.PropertyName,
                                                                       settings.RelativeSourseType,
                                                                       settings.ValueConverter,
                                                                       minValue));
                    },
                    doubleUpDown =>
                    {
                        // When MinPropertyName is set, Minimum is bound and Maximum is fixed;
                        // otherwise only MaxPropertyName is set, so Maximum is bound and Minimum
                        // is fixed. If both names are set, only the Minimum branch runs.
                        doubleUpDown.ToResult()
                            .Conditional(x => !string.IsNullOrEmpty(settings.MinPropertyName),
                                        x => {
                                            // This bound limit passes 0 as the last argument,
                                            // where the Value bindings pass minValue.
                                            x.SetBinding(DoubleUpDown.MinimumProperty,
                                                         settings.MinPropertyName,
                                                         settings.RelativeSourseType,
                                                         settings.ValueConverter, 0);
                                            x.SetValue(DoubleUpDown.MaximumProperty, maxValue);
                                            // In both bound-limit branches, Value always uses the
                                            // relative-source overload, even when
                                            // RelativeSourseType is null.
                                            x.SetBinding(DoubleUpDown.ValueProperty,
                                                         settings.PropertyName,
                                                         settings.RelativeSourseType,
                                                         settings.ValueConverter,
                                                         minValue);
                                        },
                                        x => {
                                            x.SetBinding(DoubleUpDown.MaximumProperty,
                                                         settings.MaxPropertyName,
                                                         settings.RelativeSourseType,
                                                         settings.ValueConverter, 0);
                                            x.SetValue(DoubleUpDown.MinimumProperty, minValue);
                                            x.SetBinding(DoubleUpDown.ValueProperty,
                                                         settings.PropertyName,
                                                         settings.RelativeSourseType,
                                                         settings.ValueConverter,
                                                         minValue);
                                        });
                    })
                .OnSuccess(doubleUpDown => doubleUpDown.SetValue(FrameworkElement.TagProperty, settings.ParameterId))
                .OnSuccess(doubleUpDown => doubleUpDown.SetValue(FrameworkElement.StyleProperty, Application.Current.FindResource("DoubleUpDownWithToolTip")))
                .OnSuccess(doubleUpDown => LabelGeneratedControl.AppendLeftRight(settings.LabelSettings, doubleUpDown));
        }
    }
}
