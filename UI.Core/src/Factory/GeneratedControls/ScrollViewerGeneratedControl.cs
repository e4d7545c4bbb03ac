/*
 * Produces a ScrollViewer template factory pinned to the top-left of its container. Both scroll
 * bars are set to Visible, so they are shown even when the content fits. Each property is applied
 * in its own OnSuccess step of the Result chain.
 */
using System.Windows;
using FunctionalExtensions;
using System.Windows.Controls;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
    class ScrollViewerGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(ScrollViewerSettings settings)
        {
            return new ScrollViewerGeneratedControl()
            .GenerateControl<ScrollViewer>()
            .OnSuccess(scrollviewer =>
            {
                scrollviewer.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            })
            .OnSuccess(scrollviewer =>
            {
                scrollviewer.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            })
            .OnSuccess(scrollviewer =>
            {
                scrollviewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
            })
            .OnSuccess(scrollviewer =>
            {
                scrollviewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
            });
        }
    }
}
