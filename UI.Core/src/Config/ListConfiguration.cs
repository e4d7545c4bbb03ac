/*
 * Describes a block of consecutively numbered parameters from XML attributes. StartId and
 * NumberOfItems fix the ids, and ListType gives their parameter type. GetDependencyProperties and
 * ListControls both expand that range, one into dependency properties and the other into UI
 * controls that carry the text length limit. The provider uses them to check that a list has items
 * and to return its ids.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot]
    public class ListConfiguration : Model
    {
        private const int DefaultItemsInColumn = 10;
        private const int DefaultTextMaxLength = 160;

        private string _name;
        private string _listType;
        private int _startId;
        private int _numberOfItems;
        private int _itemsInColumn;
        private int _textMaxLength;

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        [XmlAttribute]
        public string ListType
        {
            get { return _listType; }
            set { SetProperty(ref _listType, value); }
        }

        [XmlAttribute]
        public int StartId
        {
            get { return _startId; }
            set { SetProperty(ref _startId, value); }
        }

        [XmlAttribute]
        public int NumberOfItems
        {
            get { return _numberOfItems; }
            set { SetProperty(ref _numberOfItems, value); }
        }

        [XmlAttribute]
        public int ItemsInColumn
        {
            // Zero, the unset value, reads as the default 10. TextMaxLength below treats zero the
            // same way, with 160.
            get { return _itemsInColumn!=0 ? _itemsInColumn : DefaultItemsInColumn;}
            set { SetProperty(ref _itemsInColumn, value); }
        }

        [XmlAttribute]
        public int TextMaxLength
        {
            get { return _textMaxLength != 0 ? _textMaxLength : DefaultTextMaxLength; }
            set { SetProperty(ref _textMaxLength, value); }
        }

        public IEnumerable<DependencyProperty> GetDependencyProperties()
        {
            // Evaluated lazily. Ids count up from StartId, so StartId 100 with 3 items yields 100,
            // 101 and 102, and a zero or negative count yields nothing.
            for (var i = 0; i < NumberOfItems; i++)
            {
                yield return new DependencyProperty(StartId+i,ListType);
            }
        }

        [XmlIgnore]
        public List<UiControl> ListControls
        {
            get
            {
                // A new list is built on every read, and XmlIgnore keeps it out of serialization,
                // so changes made to the returned list are not kept.
                List<UiControl> uiControls=new List<UiControl>();
                for (var i = 0; i < NumberOfItems; i++)
                {
                    uiControls.Add( new UiControl()
                    {
                        ParameterId = StartId+i,ParameterType = ListType,TextMaxLength = TextMaxLength
                    });
                }

                return uiControls;
            }
        }
    }
}
