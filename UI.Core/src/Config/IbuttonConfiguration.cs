/*
 * Describes a block of consecutive ids by StartId and Number, and only those two values are
 * written to XML, as attributes. The item list is not serialized: its getter fills it with one
 * IbuttonItem per id the first time it is read while empty. GetIbuttonDependencyProperties turns
 * each item's IButton value into a string dependency property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot]
        public class IbuttonConfiguration : Model
        {
            private bool _available;
            private int _startId;
            private int _number;
            private ObservableCollection<IbuttonItem> _ibuttonItems;

            /// <summary>
            /// Depends only on StartId: 0 gives false and any other value gives true, whatever
            /// Number is.
            /// </summary>
            [XmlIgnore]
            public bool Available { get { return StartId == 0 ? false : true; } }

            public IbuttonConfiguration() { IbuttonItems = new ObservableCollection<IbuttonItem>(); }


            [XmlAttribute]
            public int StartId { get { return _startId; } set { SetProperty(ref _startId, value); } }

            [XmlAttribute]
            public int Number { get { return _number; } set { SetProperty(ref _number, value); } }

            [XmlIgnore]
            public ObservableCollection<IbuttonItem> IbuttonItems
            {
                get
                {
                    // The list is filled only while it is empty, so the ids follow StartId and
                    // Number as they are on the first read where Number is above 0; later changes
                    // to either do not rebuild the list.
                    if (_ibuttonItems.Count == 0)
                    {
                        // For example, StartId 100 and Number 3 give items 100, 101 and 102.
                        for (int i = StartId; i < (StartId + Number); i++)
                        {
                            _ibuttonItems.Add(new IbuttonItem(i));
                        }
                    }
                    return _ibuttonItems;
                }
                set
                {
                    SetProperty(ref _ibuttonItems, value);
                }
            }

            public IEnumerable<DependencyProperty> GetIbuttonDependencyProperties()
            {
                // Reads through IbuttonItems, so calling this also triggers the fill.
                return IbuttonItems.Select(ibuttonItem => DependencyProperty.NewStringDependencyProperty(ibuttonItem.IButton));
            }
        }
}
