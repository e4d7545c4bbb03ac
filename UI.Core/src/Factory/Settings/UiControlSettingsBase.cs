/*
 * Common settings inherited by the settings types: parameter id, bound property name, relative
 * source type, value converter, style name and optional label settings.
 */
using System;
using System.Windows.Data;

namespace UI.Core.Factory.Settings
{
	public abstract class UiControlSettingsBase
	{
		public int ParameterId { get; set; }
		public string PropertyName { get; set; }
		public Type RelativeSourseType { get; set; }
		public IValueConverter ValueConverter { get; set; }
		public string Style { get; set; }
		public LabelSettings LabelSettings { get; set; }
	}
}
