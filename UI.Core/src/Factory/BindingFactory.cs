/*
 * Creates the Binding, MultiBinding and RelativeSource objects that the extension methods use.
 * Every binding is two-way, pushes each property change to the source, and raises the
 * SourceUpdated and TargetUpdated events. Null arguments make the richer overloads fall back to
 * the simpler ones.
 */
using System;
using System.Windows.Data;

namespace UI.Core.Factory
{
    public static class BindingFactory
    {
        public static Binding CreateBinding(string bindingPropertyName)
        {
            return new Binding(bindingPropertyName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }

        public static Binding CreateBinding(string bindingPropertyName, RelativeSource relativeSource)
        {
            // A null relative source means the binding resolves against the DataContext, the same
            // as the single-argument overload.
            if (relativeSource == null)
                return CreateBinding(bindingPropertyName);

            return new Binding(bindingPropertyName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                RelativeSource = relativeSource,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }

        public static Binding CreateBinding(string bindingPropertyName,
            RelativeSource relativeSource, IValueConverter converter, object converterParameter)
        {
            // With no converter this hands off to the overload above, which may hand off again; a
            // call with both values null ends in CreateBinding(name).
            if (converter == null)
                return CreateBinding(bindingPropertyName, relativeSource);

            return new Binding(bindingPropertyName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                RelativeSource = relativeSource,
                Converter = converter,
                ConverterParameter = converterParameter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }

        public static Binding CreateBinding(string bindingPropertyName, IValueConverter converter, object converterParameter)
        {
            // Unlike the overload above, a null converter is assigned as it is instead of being
            // redirected.
            return new Binding(bindingPropertyName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = converter,
                ConverterParameter = converterParameter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }

        public static RelativeSource CreateRelativeSource(Type relativeSourceType)
        {
            if (relativeSourceType == null)
                return null;

            // AncestorLevel 1 picks the nearest ancestor of the given type up the visual tree; a
            // null type returns null, which the CreateBinding overloads treat as having no
            // relative source.
            return new RelativeSource(
                RelativeSourceMode.FindAncestor,
                relativeSourceType,
                1);
        }

        public static MultiBinding CreateMultiBinding(IMultiValueConverter converter, object converterParameter)
        {
            // TargetNullValue false gives the target false when the value is null, which suits
            // bool targets such as IsChecked; because the mode is two-way, the converter's
            // ConvertBack is called when the target changes.
            return new MultiBinding()
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = converter,
                ConverterParameter = converterParameter,
                TargetNullValue = false,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }
    }
}
