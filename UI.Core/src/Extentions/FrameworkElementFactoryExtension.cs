/*
 * Extension helpers that configure FrameworkElementFactory templates in code. They attach two-way
 * bindings built by BindingFactory to dependency properties, place elements in Grid cells, dock
 * children inside a DockPanel factory, and bind visibility or enabled state to a model property
 * path. The SetBinding overloads differ only in whether the source is the DataContext or the
 * nearest ancestor of a given type, and in whether a single-value or multi-value converter is
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using UI.Core.Factory;
using Jalterex.WPF.Base.Converters;

namespace UI.Core.Extentions
{
    public static class FrameworkElementFactoryExtension
    {
        /// <summary>
        /// Binds against the element's DataContext with the shared two-way defaults.
        /// </summary>
        public static void SetBinding(this FrameworkElementFactory frameworkElementFactory, DependencyProperty property, string bindingPropertyName)
        {
            frameworkElementFactory.SetBinding(property, BindingFactory.CreateBinding(bindingPropertyName));
        }

        /// <summary>
        /// A null relativeSourceType falls back to the DataContext and a null converter leaves the
        /// converter out, so this one overload covers all four combinations.
        /// </summary>
        public static void SetBinding(this FrameworkElementFactory frameworkElementFactory, DependencyProperty property, string bindingPropertyName, Type relativeSourceType,
            IValueConverter converter = null, object converterParameter = null)
        {
            frameworkElementFactory.SetBinding(property, BindingFactory.CreateBinding(bindingPropertyName,
                BindingFactory.CreateRelativeSource(relativeSourceType), converter, converterParameter));
        }

        public static void SetBinding(this FrameworkElementFactory frameworkElementFactory, DependencyProperty property, string bindingPropertyName, IValueConverter converter,
            object converterParameter)
        {
            frameworkElementFactory.SetBinding(property, BindingFactory.CreateBinding(bindingPropertyName, converter, converterParameter));
        }

        /// <summary>
        /// Every path is resolved from the same ancestor type, and the values reach the converter
        /// in the order the names are enumerated; for example, names {"A","B"} give values[0] from
        /// A and values[1] from B.
        /// </summary>
        public static void SetBinding(this FrameworkElementFactory frameworkElementFactory, DependencyProperty property, IEnumerable<string> bindingPropertyNames, Type relativeSourceType,
            IMultiValueConverter converter, object converterParameter)
        {
            var multiBind = BindingFactory.CreateMultiBinding(converter, converterParameter);
            foreach (var bindingPropertyName in bindingPropertyNames)
            {
                multiBind.Bindings.Add(BindingFactory.CreateBinding(bindingPropertyName, BindingFactory.CreateRelativeSource(relativeSourceType)));
            }

            frameworkElementFactory.SetBinding(property, multiBind);
        }




        public static void SetGridRowColumn(this FrameworkElementFactory frameworkElementFactory, int row, int column, int rowSpan = 1, int colSpan = 1)
        {
            // Grid rejects spans below 1, so the method returns without setting anything,
            // including row and column; for example, rowSpan 0 leaves the element in its default
            // cell.
            if (rowSpan < 1 || colSpan < 1)
                return;

            frameworkElementFactory.SetValue(Grid.RowProperty, row);
            frameworkElementFactory.SetValue(Grid.ColumnProperty, column);
            frameworkElementFactory.SetValue(Grid.RowSpanProperty, rowSpan);
            frameworkElementFactory.SetValue(Grid.ColumnSpanProperty, colSpan);
        }

        public static void SetVisibilityDependency(this FrameworkElementFactory frameworkElementFactory, string bindingPropertyName, Type relativeSourceType,
            IValueConverter converter = null, object converterParameter = null)
        {
            frameworkElementFactory.SetBinding(UIElement.VisibilityProperty, bindingPropertyName, relativeSourceType, converter, converterParameter);
        }

        public static void SetVisibilityDependency(this FrameworkElementFactory frameworkElementFactory, string modelName, string bindingPropertyName)
        {
            // The path is built from both names, so modelName "Options" and property "IsVisible"
            // give "Options.IsVisible", which is resolved from the DataContext with no relative
            // source.
            frameworkElementFactory.SetBinding(UIElement.VisibilityProperty, new Binding($"{modelName}.{bindingPropertyName}")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new Jalterex.WPF.Base.Converters.BooleanToVisibilityConverter()
            });
        }

        public static void SetEnableDependency(this FrameworkElementFactory frameworkElementFactory, string modelName, string bindingPropertyName)
        {
            // Uses the same path composition as the visibility overload but has no converter, so
            // the property must yield a bool.
            frameworkElementFactory.SetBinding(UIElement.IsEnabledProperty, new Binding($"{modelName}.{bindingPropertyName}")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }


        public static void AppendTop(this FrameworkElementFactory dockPanel, FrameworkElementFactory innerElement)
        {
            // Sets the attached Dock value on the child before appending it; DockPanel docks
            // children in the order they were added, so the order of these calls decides the
            // layout.
            innerElement.SetValue(DockPanel.DockProperty, Dock.Top);
            dockPanel.AppendChild(innerElement);
        }

        public static void AppendBottom(this FrameworkElementFactory dockPanel, FrameworkElementFactory innerElement)
        {
            innerElement.SetValue(DockPanel.DockProperty, Dock.Bottom);
            dockPanel.AppendChild(innerElement);
        }

        public static void AppendLeft(this FrameworkElementFactory dockPanel, FrameworkElementFactory innerElement)
        {
            innerElement.SetValue(DockPanel.DockProperty, Dock.Left);
            dockPanel.AppendChild(innerElement);
        }

        public static void AppendRight(this FrameworkElementFactory dockPanel, FrameworkElementFactory innerElement)
        {
            innerElement.SetValue(DockPanel.DockProperty, Dock.Right);
            dockPanel.AppendChild(innerElement);
        }

        private static T GetMaxValue<T>()
        {
            // Looks up a public static MaxValue field by reflection, as numeric types such as int
            // and double expose; a type without one throws NotSupportedException carrying the type
            // name.
            var maxValueField = typeof(T).GetField("MaxValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            if (maxValueField == null)
                throw new NotSupportedException(typeof(T).Name);

            return (T)maxValueField.GetValue(null);
        }
        private static T GetMinValue<T>()
        {
            // Uses the same reflection lookup as GetMaxValue, but for the MinValue field.
            var minValueField = typeof(T).GetField("MinValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            if (minValueField == null)
                throw new NotSupportedException(typeof(T).Name);

            return (T)minValueField.GetValue(null);
        }
    }
}
