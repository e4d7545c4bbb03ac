/*
 * Produces a RowDefinition factory with Auto height, so the row sizes to its content; grids append
 * one of these per requested row.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Extentions;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class GridRowGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default()
        {
            return new GridRowGeneratedControl()
                .GenerateControl<RowDefinition>()
                .OnSuccess(row => row.SetValue(RowDefinition.HeightProperty, GridLength.Auto));
        }
    }
}
