/*
 * Builds horizontally stretched DockPanel element factories that snap to device pixels, and
 * composes two given element factories into one panel. Every composing builder starts from Default
 * and chains its appends with OnSuccess, so if generating the panel fails, that failure is
 * returned instead of a panel.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Extentions;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class DockPanelGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default()
        {
            return new DockPanelGeneratedControl().GenerateControl<DockPanel>()
                  .OnSuccess(dockpanel => dockpanel.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch))
                  .OnSuccess(dockpanel => dockpanel.SetValue(FrameworkElement.SnapsToDevicePixelsProperty, true));
        }
        public static Result<FrameworkElementFactory> AppendTopBottom(FrameworkElementFactory topElement, FrameworkElementFactory bottomElement)
        {
            return DockPanelGeneratedControl.Default()
                .OnSuccess(dockpanel => dockpanel.AppendTop(topElement))
                .OnSuccess(dockpanel => dockpanel.AppendBottom(bottomElement));
        }
        public static Result<FrameworkElementFactory> AppendLeftRight(FrameworkElementFactory leftElement, FrameworkElementFactory rightElement)
        {
            return DockPanelGeneratedControl.Default()
                .OnSuccess(dockpanel => dockpanel.AppendLeft(leftElement))
                .OnSuccess(dockpanel => dockpanel.AppendRight(rightElement));
        }
        /// <summary>
        /// The arguments are swapped relative to AppendLeftRight: rightElement goes to AppendLeft
        /// and leftElement goes to AppendRight.
        /// </summary>
        public static Result<FrameworkElementFactory> AppendRightLeft(FrameworkElementFactory leftElement, FrameworkElementFactory rightElement)
        {
            return DockPanelGeneratedControl.Default()
                .OnSuccess(dockpanel => dockpanel.AppendLeft(rightElement))
                .OnSuccess(dockpanel => dockpanel.AppendRight(leftElement));
        }
    }
}
