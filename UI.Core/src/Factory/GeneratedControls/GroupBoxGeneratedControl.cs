/*
 * Produces a GroupBox factory whose header is set once to the Content of GroupBoxTitle. The header
 * is not bound, so later changes to the title do not update it.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Factory.Settings;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    public class GroupBoxGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(GroupBoxSettings settings)
        {
            return new GroupBoxGeneratedControl()
                .GenerateControl<GroupBox>()
                .OnSuccess(groupbox => groupbox.SetValue(HeaderedContentControl.HeaderProperty, settings.GroupBoxTitle.Content));
        }
    }
}
