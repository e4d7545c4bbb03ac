/*
 * Holds one device configuration that XmlSerializer reads from and writes to XML. Version,
 * hardware version, title and minimum configurator version are stored as elements, and series,
 * collection, view and list sections repeat as child elements, alongside IO, data-acquisition and
 * iButton sections. DependencyProperties walks all those sections and merges what they expose into
 * one list, so the sections must be loaded before it is read.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot(ElementName = "Configuration")]
    public class Configuration : Model
    {
        private bool _selected;
        private string _version;
        private string _hwVersion;
        private string _title;
        private string _minimumConfiguratorVersion;

        public Configuration()
        {
            // The collections and the iButton section are created here, so they are empty rather
            // than null when the XML omits them; IoConfiguration and DataAcquisitionConfiguration
            // are not created and stay null unless their elements are present.
            SeriesConfigurations = new ObservableCollection<SeriesConfiguration>();
            CollectionConfigurations = new ObservableCollection<CollectionConfiguration>();
            ViewConfigurations = new ObservableCollection<ViewConfiguration>();
            ListConfigurations = new ObservableCollection<ListConfiguration>();
            IbuttonConfiguration = new IbuttonConfiguration();
        }

        /// <summary>
        /// Not serialized: selection is in-memory UI state only.
        /// </summary>
        [XmlIgnore]
        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        [XmlElement]
        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        [XmlElement]
        public string HwVersion
        {
            get { return _hwVersion; }
            set { SetProperty(ref _hwVersion, value); }
        }

        [XmlElement]
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        [XmlElement]
        public string MinimumConfiguratorVersion
        {
            get { return _minimumConfiguratorVersion; }
            set { SetProperty(ref _minimumConfiguratorVersion, value); }
        }

        /// <summary>
        /// With XmlElement and no array wrapper, each item is a repeated SeriesConfiguration
        /// element placed directly under Configuration.
        /// </summary>
        [XmlElement(ElementName = "SeriesConfiguration")]
        public ObservableCollection<SeriesConfiguration> SeriesConfigurations { get; set; }

        [XmlElement(ElementName = "CollectionConfiguration")]
        public ObservableCollection<CollectionConfiguration> CollectionConfigurations { get; set; }

        [XmlElement(ElementName = "ViewConfiguration")]
        public ObservableCollection<ViewConfiguration> ViewConfigurations { get; set; }

        [XmlElement(ElementName = "ListConfiguration")]
        public ObservableCollection<ListConfiguration> ListConfigurations { get; set; }

        [XmlElement(ElementName = "IO")]
        public IoConfiguration IoConfiguration { get; set; }

        [XmlElement(ElementName = "DataAcquisition")]
        public DataAcquisitionConfiguration DataAcquisitionConfiguration { get; set; }

        [XmlElement(ElementName = "IButton")]
        public IbuttonConfiguration IbuttonConfiguration { get; set; }

        [XmlIgnore]
        public System.Collections.Generic.List<DependencyProperty> DependencyProperties
        {
            get
            {
                // Recomputed on every read. Sources are concatenated in the order views, series
                // controls, lists, IO, data acquisition, iButton; invalid entries are dropped
                // first, then the first entry per DependencyPropertyName is kept. Example: if a
                // view and the IO section both give a valid property named X, the view's one
                // survives, and an invalid X can never hide a valid X because filtering precedes
                // grouping.
                return ViewConfigurations.SelectMany(x => x.DependencyProperties)
                    .Concat(SeriesConfigurations.SelectMany(x => x.SeriesControls).Select(y => y.DependencyProperty))
                    .Concat(ListConfigurations.SelectMany(x => x.GetDependencyProperties()))
                    .Concat(IoConfiguration.GetIoConfigurationProperties())
                    .Concat(DataAcquisitionConfiguration.GetDataAcquisitionConfigurationProperties())
                    .Concat(IbuttonConfiguration.GetIbuttonDependencyProperties())
                    .Where(x => x.Valid)
                    .GroupBy(x => x.DependencyPropertyName)
                    .Select(grp => grp.First()).ToList();
            }
        }

        public override string ToString()
        {
            // With Version "2" and HwVersion "B" this gives "Configuration 2 - B"; null parts
            // become empty text.
            return $"Configuration {Version} - {HwVersion}";
        }
    }
}
