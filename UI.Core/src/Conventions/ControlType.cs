/*
 * Lists the kinds of control a setting can request, written by XmlSerializer under names equal to
 * the member names.
 */
using System;
using System.Xml.Serialization;

namespace UI.Core.Conventions{

    [Serializable]
    public enum ControlType
    {
        /// <summary>
        /// Automatic is the first member, so it has value 0 and is what an unset field holds.
        /// </summary>
        [XmlEnum(Name = "Automatic")]
        Automatic,
        [XmlEnum(Name = "TextBox")]
        TextBox,
        [XmlEnum(Name = "IntegerUpDown")]
        IntegerUpDown,
        [XmlEnum(Name = "DoubleUpDown")]
        DoubleUpDown,
        [XmlEnum(Name = "ToggleButtonExtended")]
        ToggleButtonExtended,
        [XmlEnum(Name = "DropDownList")]
        DropDownList,
        [XmlEnum(Name = "GroupBox")]
        GroupBox,
        [XmlEnum(Name = "DataGrid")]
        DataGrid,
        [XmlEnum(Name = "Series")]
        Series,
        [XmlEnum(Name = "List")]
        List,
    }
}
