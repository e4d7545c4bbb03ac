/*
 * Offers three UniformWrapPanel template factories that share a vertical orientation and
 * IsAutoUniform set to true. They differ only in whether a rows limit or a columns limit is also
 * set. Each property is applied in its own OnSuccess step after the panel factory is created.
 */
using System.Windows;
using Jalterex.WPF.Base.UserControls.UniformWrapPanel;
using System.Windows.Controls;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class UniformWrapPanelGeneratedControl : GeneratedControlBase
    {
        /// <summary>
        /// No rows or columns limit is set here, so the panel's own defaults for both apply.
        /// </summary>
        public static Result<FrameworkElementFactory> Default()
        {
            return new UniformWrapPanelGeneratedControl()
            .GenerateControl<UniformWrapPanel>()
            .OnSuccess(panel =>
            {
                panel.SetValue(WrapPanel.OrientationProperty, Orientation.Vertical);
            })
            .OnSuccess(panel =>
            {
                panel.SetValue(UniformWrapPanel.IsAutoUniformProperty, true);
            });
        }

        /// <summary>
        /// The rows value is passed through unchanged, with no check for zero or negative numbers,
        /// between the orientation and auto-uniform steps.
        /// </summary>
        public static Result<FrameworkElementFactory> DefaultWithRowsLimit(int rows)
        {
            return new UniformWrapPanelGeneratedControl()
            .GenerateControl<UniformWrapPanel>()
            .OnSuccess(panel =>
            {
                panel.SetValue(WrapPanel.OrientationProperty, Orientation.Vertical);
            })
            .OnSuccess(panel =>
            {
                panel.SetValue(UniformWrapPanel.RowsProperty, rows);
            })
            .OnSuccess(panel =>
            {
                panel.SetValue(UniformWrapPanel.IsAutoUniformProperty, true);
            });
        }

        /// <summary>
        /// Mirrors DefaultWithRowsLimit but sets ColumnsProperty instead; the orientation stays
        /// vertical in both.
        /// </summary>
        public static Result<FrameworkElementFactory> DefaultWithColumnsLimit(int columns)
        {
            return new UniformWrapPanelGeneratedControl()
            .GenerateControl<UniformWrapPanel>()
            .OnSuccess(panel =>
            {
                panel.SetValue(WrapPanel.OrientationProperty, Orientation.Vertical);
            })
            .OnSuccess(panel =>
            {
                panel.SetValue(UniformWrapPanel.ColumnsProperty, columns);
            })
            .OnSuccess(panel =>
            {
                panel.SetValue(UniformWrapPanel.IsAutoUniformProperty, true);
            });
        }
    }
}
