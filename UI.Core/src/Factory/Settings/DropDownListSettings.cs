/*
 * Settings for a drop-down list. The constructor stores the parameter id and creates label
 * settings only when the label text is non-empty. The properties carry a map from ContentObject
 * items to integer values, plus display options.
 */
using System.Collections.Generic;
using System.Windows.Data;
using UI.Core.Factory.GeneratedControls;

namespace UI.Core.Factory.Settings
{
	public class DropDownListSettings : UiControlSettingsBase
	{
		public DropDownListSettings(int parameterId, string labelText, string units)
		{
			ParameterId = parameterId;
			if (!string.IsNullOrEmpty(labelText))
			{
				LabelSettings = new LabelSettings(parameterId, labelText, units);
			}
		}
		public bool ZeroIndexEmptyValue { get; set; }
		public bool SourceAsProperties { get; set; }
		public Dictionary<ContentObject, int> CollectionItems { get; set; }
		public IValueConverter CollectionToVisibilityConverter { get; set; }
}
}
