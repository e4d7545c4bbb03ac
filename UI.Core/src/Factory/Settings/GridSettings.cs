/*
 * Settings for a grid, carrying only its row and column counts besides the shared settings.
 */
namespace UI.Core.Factory.Settings
{
	public class GridSettings : UiControlSettingsBase
	{
		public int RowsNumber { get; set; }
		public int ColumnsNumber { get; set; }
	}
}
