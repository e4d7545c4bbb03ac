/*
 * Settings for a group box: a localized title plus the settings of the controls placed inside it.
 */
using System.Collections.Generic;
using UI.Core.Factory.GeneratedControls;

namespace UI.Core.Factory.Settings
{
	public class GroupBoxSettings : UiControlSettingsBase
	{
		public GroupBoxSettings(string groupName, List<UiControlSettingsBase> innerControlsSettings)
		{
			// The key is "group" plus the name with spaces turned into underscores and lowercased,
			// so "Main Options" gives "group.main_options", with the original name as fallback
			// text; a null groupName throws.
			GroupBoxTitle = new ContentObject("group", groupName.Replace(" ", "_").ToLower(), groupName, null);
			// A null list is replaced so that InnerControlsSettings is never null.
			InnerControlsSettings = innerControlsSettings ?? new List<UiControlSettingsBase>();
		}

		/// <summary>
		/// InnerControlsSettings starts as an empty list.
		/// </summary>
		public GroupBoxSettings(string groupName)
		{
			GroupBoxTitle = new ContentObject("group", groupName.Replace(" ", "_").ToLower(), groupName, null);
			InnerControlsSettings = new List<UiControlSettingsBase>();
		}

		public ContentObject GroupBoxTitle { get; private set; }
		public List<UiControlSettingsBase> InnerControlsSettings { get; private set; }
	}
}
