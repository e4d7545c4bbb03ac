/*
 * Produces a StackPanel template factory whose children are laid out horizontally, in a single
 * OnSuccess step after creation.
 */
using System.Windows;
using FunctionalExtensions;
using System.Windows.Controls;

namespace UI.Core.Factory.GeneratedControls
{
    class StackPanelGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default()
        {
            return new StackPanelGeneratedControl()
            .GenerateControl<StackPanel>()
            .OnSuccess(stackpanel =>
            {
                stackpanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            });
        }
    }
}
