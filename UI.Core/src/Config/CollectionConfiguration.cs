/*
 * Describes a named set of choices read from XML: each CollectionItem element becomes an item, and
 * the attributes give a type name, a row width for buttons and a mask. GetItemsList turns the
 * items into display entries for one parameter. The configuration provider copies CollectionType
 * and Mask onto each UI control that names this collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using FunctionalExtensions;
using Jalterex.WPF.Base;
using UI.Core.Factory.GeneratedControls;

namespace UI.Core.Config
{
    [XmlRoot]
    public class CollectionConfiguration : Model
    {
        private const int DefaultButtonsInRow = 2;

        private string _name;
        private string _collectionType;
        private int _buttonsInRow;
        private long _mask;
        private ObservableCollection<CollectionItem> _collectionItems;

        public CollectionConfiguration()
        {
            // Created up front so a new instance has an empty, non-null item list for GetItemsList
            // and the provider's item counts.
            CollectionItems = new ObservableCollection<CollectionItem>();
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        [XmlAttribute]
        public string CollectionType
        {
            get { return _collectionType; }
            set { SetProperty(ref _collectionType, value); }
        }

        [XmlAttribute]
        public int ButtonsInRow
        {
            // Zero, the value left when the attribute is absent, reads as 2. Any other value,
            // including a negative one, is returned as stored.
            get { return _buttonsInRow != 0 ? _buttonsInRow : DefaultButtonsInRow; }
            set { SetProperty(ref _buttonsInRow, value); }
        }

        [XmlAttribute]
        public long Mask
        {
            get { return _mask; }
            set { SetProperty(ref _mask, value); }
        }

     
        [XmlElement(ElementName = "CollectionItem")]
        public ObservableCollection<CollectionItem> CollectionItems
        {
            get { return _collectionItems; }
            set { SetProperty(ref _collectionItems, value); }
        }

        public Maybe<Dictionary<ContentObject, int>> GetItemsList(int parameterId)
        {
            // With no items this returns null rather than an empty dictionary.
            if (!CollectionItems.Any())
            {
                return null;
            }

            var counter = 0;
            var dictionary = new Dictionary<ContentObject, int>();

            foreach (var collectionItem in CollectionItems)
            {
                // Each entry's string id is the item's position, so items with values 5 and 9
                // become entries with ids "0" and "1" mapped to 5 and 9. Text and Skip are passed
                // into the entry.
                dictionary.Add(new ContentObject(parameterId, (counter++).ToString(), collectionItem.Text,null,collectionItem.Skip), collectionItem.Value);
            }

            return dictionary;
        }
    }
}
