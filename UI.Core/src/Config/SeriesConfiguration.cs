/*
 * Describes a repeated group of values: Repeat rows, each holding one entry per SeriesValue, with
 * StartId and Offset setting where each row's ids begin. SeriesProperties builds the list of ids
 * through PropertyIdCalulator. SeriesControls builds one SeriesUiControl per value per row and
 * computes each ParameterId directly. Both lists are rebuilt from the current values on every
 * read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot]
    public class SeriesConfiguration : Model
    {
        private string _name;
        private int _startId;
        private int _offset;
        private int _repeat;
        private List<SeriesValue> _seriesValues;

        [XmlAttribute]
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        [XmlAttribute]
        public int StartId { get { return _startId; } set { SetProperty(ref _startId, value); } }

        [XmlAttribute]
        public int Offset { get { return _offset; } set { SetProperty(ref _offset, value); } }

        [XmlAttribute]
        public int Repeat { get { return _repeat; } set { SetProperty(ref _repeat, value); } }


        /// <summary>
        /// With XmlElement on the list, each SeriesValue is a direct child element and there is no
        /// wrapping element.
        /// </summary>
        [XmlElement(ElementName = "SeriesValue")]
        public List<SeriesValue> SeriesValues { get { return _seriesValues; } set { SetProperty(ref _seriesValues, value); } }



        [XmlIgnore]
        public ObservableCollection<int> SeriesProperties
        {
            get
            {
                var properties = new ObservableCollection<int>();
                // A Repeat of 0 or less gives an empty collection. Each read builds a new
                // collection, so handlers attached to one returned earlier see no later changes.
                for (int repeatIndex = 0; repeatIndex < Repeat; repeatIndex++)
                {
                    // The calculator gets the position within SeriesValues with the repetition
                    // index, so the values within one repetition take consecutive ids, as in
                    // SeriesControls.
                    int orderId = 0;
                    foreach (var item in SeriesValues)
                    {
                        // orderId is post-incremented, so the first value in each repetition
                        // passes 0.
                        properties.Add(PropertyIdCalulator.CalculatePropertyId(orderId++, repeatIndex, StartId, Offset));
                    }
                }
                return properties;
            }
        }

        [XmlIgnore]
        public List<SeriesUiControl> SeriesControls
        {
            get
            {
                var returnItems = new List<SeriesUiControl>();
                for (int repeatIndex = 0; repeatIndex < Repeat; repeatIndex++)
                {
                    // For example, with StartId 100, Offset 10 and three values, row 0 gets 100,
                    // 101, 102 and row 1 gets 110, 111, 112. An Offset smaller than the number of
                    // values makes rows share ids.
                    var currentOffset = (Offset * repeatIndex);
                    int gridColumn = 0;
                    foreach (var seriesValue in SeriesValues)
                    {
                        // Only Type is taken from the SeriesValue. The row is the repetition index
                        // and the column is the value's position in SeriesValues.
                        returnItems.Add(new SeriesUiControl()
                        {
                            ParameterId = ( StartId + currentOffset ),
                            ParameterType = seriesValue.Type,
                            GridRow = repeatIndex,
                            GridColumn = gridColumn
                        });
                        currentOffset++;
                        gridColumn++;
                    }
                }
                return returnItems;
            }
        }
    }
}
