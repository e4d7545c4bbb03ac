/*
 * Produces a ColumnDefinition factory with Auto width, so the column sizes to its content; grids
 * append these once per requested column.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Extentions;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class GridColumnGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default()
        {
            return new GridColumnGeneratedControl()
                .GenerateControl<ColumnDefinition>()
                .OnSuccess(column => column.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto));
        }
    }
}
