/*
 * One selectable entry of a collection, read from XML attributes. Text is the label, Value is the
 * number it maps to in GetItemsList, and Skip is passed into the display entry.
 */
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Config
{
    [XmlRoot]
    public class CollectionItem : Model
    {
        private string _text;
        private int _value;
        private bool _skip;

        [XmlAttribute]
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        [XmlAttribute]
        public int Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        [XmlAttribute]
        public bool Skip
        {
            get { return _skip; }
            set { SetProperty(ref _skip, value); }
        }
    }
}
