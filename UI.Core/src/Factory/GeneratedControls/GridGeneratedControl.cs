/*
 * Builds a Grid factory with the requested number of rows and columns, each Auto-sized, by
 * appending row and column definition factories produced by their own generators.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Extentions;
using UI.Core.Factory.Settings;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    class GridGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(GridSettings gridSettings)
        {
            // Zero or negative counts fail before anything is built; for example, 0 rows with 3
            // columns fails.
            if (gridSettings.RowsNumber < 1 || gridSettings.ColumnsNumber < 1)
                return Result.Fail<FrameworkElementFactory>("Can't set 0 rows or columns");
            return new GridGeneratedControl()
                    .GenerateControl<Grid>()
                    .OnSuccess(grid =>
                    {
                        // Each inner Result is discarded, so a row or column that fails to
                        // generate is left out while the grid still succeeds.
                        for (int i = 0; i < gridSettings.RowsNumber; i++)
                            GridRowGeneratedControl.Default().OnSuccess(row => grid.AppendChild(row));
                        for (int i = 0; i < gridSettings.ColumnsNumber; i++)
                            GridColumnGeneratedControl.Default().OnSuccess(column => grid.AppendChild(column));
                    });
        }
    }
}
