/*
 * Settings for a group of toggle buttons. The constructor stores the parameter id and adds label
 * settings only for non-empty label text. The properties hold the item-to-value map, the number of
 * buttons per row and a long mask.
 */
using System.Collections.Generic;
using UI.Core.Factory.GeneratedControls;

namespace UI.Core.Factory.Settings
{
	public class ToggleButtonExtendedSettings : UiControlSettingsBase
	{
		public ToggleButtonExtendedSettings(int parameterId, string labelText, string units)
		{
			ParameterId = parameterId;
			if (!string.IsNullOrEmpty(labelText))
			{
				LabelSettings = new LabelSettings(parameterId, labelText, units);
			}
		}
		
		public Dictionary<ContentObject, int> CollectionItems { get; set; }
		public int ButtonsInRow { get; set; }
		public long Mask { get; set; }
	}
}
