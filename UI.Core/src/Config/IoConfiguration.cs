/*
 * Holds the IoItem entries read from XML and collects data across them. Available is true only
 * when at least one item is present. GetIoConfigurationProperties yields the dependency properties
 * of each item's controls. GetPropertiesValues merges the starting values of all items into one
 * dictionary.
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
    public class IoConfiguration : Model
    {
        private bool _available;
        private ObservableCollection<IoItem> _ioItems;

        [XmlIgnore]
        public bool Available { get { return IoItems.Count <= 0 ? false : true; } }


        /// <summary>
        /// With XmlElement on the collection, each item is a direct IOItem child element and there
        /// is no wrapping element.
        /// </summary>
        [XmlElement(ElementName = "IOItem")] 
        public ObservableCollection<IoItem> IoItems { get { return _ioItems; } set { SetProperty(ref _ioItems, value); } }

        /// <summary>
        /// This is an iterator: nothing is read until the result is enumerated, and the list and
        /// its controls are read as they are at that moment.
        /// </summary>
        public IEnumerable<DependencyProperty> GetIoConfigurationProperties()
        {
            // For each item the order is Priority, LowLevel, HighLevel, Operand,
            // AveragingConstant, EventOnly, Text, Phone, and null controls are skipped. Text and
            // Phone are included here, although IoItem.GetPropertiesValues leaves them out.
            foreach (var ioItem in IoItems)
            {
                if (null != ioItem.PriorityUiControl)
                {
                    yield return ioItem.PriorityUiControl.DependencyProperty;
                }
                if (null != ioItem.LowLevelUiControl)
                {
                    yield return ioItem.LowLevelUiControl.DependencyProperty;
                }
                if (null != ioItem.HighLevelUiControl)
                {
                    yield return ioItem.HighLevelUiControl.DependencyProperty;
                }
                if (null != ioItem.OperandUiControl)
                {
                    yield return ioItem.OperandUiControl.DependencyProperty;
                }
                if (null != ioItem.AveragingConstantUiControl)
                {
                    yield return ioItem.AveragingConstantUiControl.DependencyProperty;
                }
                if (null != ioItem.EventOnlyUiControl)
                {
                    yield return ioItem.EventOnlyUiControl.DependencyProperty;
                }
                if (null != ioItem.TextUiControl)
                {
                    yield return ioItem.TextUiControl.DependencyProperty;
                }
                if (null != ioItem.PhoneUiControl)
                {
                    yield return ioItem.PhoneUiControl.DependencyProperty;
                }
            }
        }

        public Dictionary<string, object> GetPropertiesValues()
        {
            var dictionary = new Dictionary<string, object>();
            foreach (var ioItem in IoItems)
            {
                var propertyValues = ioItem.GetPropertiesValues();
                foreach (var value in propertyValues)
                {
                    // Add throws ArgumentException on a repeated key, so if two items share a
                    // dependency property name the merge stops; a later item never overwrites an
                    // earlier one.
                    dictionary.Add(value.Key, value.Value);
                }
            }
            return dictionary;
        }
    }
}
