using System;

namespace UI.Core.Factory.Settings
{
    public class TextBoxSettings : UiControlSettingsBase
    {
        public TextBoxSettings(string labelText) :
            this(labelText, null)
        {
        }

        /// <summary>
        /// Chains to the three-argument constructor with parameter id 0; the one-argument form
        /// above also passes null for units.
        /// </summary>
        public TextBoxSettings(string labelText, string units) :
            this(0, labelText, units)
        {
        }

        public TextBoxSettings(Int32 parameterId, string labelText, string units)
        {
            ParameterId = parameterId;

            // A null or empty label text leaves LabelSettings unassigned here, so no label
            // settings are built.
            if (!string.IsNullOrEmpty(labelText))
            {
                LabelSettings = new LabelSettings(parameterId, labelText, units);
            }
        }

        public int TextMaxLength { get; set; }
    }
}
