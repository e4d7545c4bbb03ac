using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Config
{
    /// <summary>
    /// One cell of a series: a control placed at its repetition's row and its value's column.
    /// </summary>
    public class SeriesUiControl : UiControl
    {
        private int _gridRow;
        private int _gridColumn;

        [XmlIgnore]
        public int GridRow { get { return _gridRow; } set { SetProperty(ref _gridRow, value); } }

        [XmlIgnore]
        public int GridColumn { get { return _gridColumn; } set { SetProperty(ref _gridColumn, value); } }
    }

    /// <summary>
    /// One value repeated in every row of a series; Type is its parameter type.
    /// </summary>
    [XmlRoot]
    public class SeriesValue : Model
    {
        private string _type;

        [XmlAttribute]
        public string Type { get { return _type; } set { SetProperty(ref _type, value); } }
    }
}
