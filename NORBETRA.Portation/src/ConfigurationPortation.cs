/*
 * Describes the XML form of a configuration export: a version string plus a list of id and value
 * pairs, which FileStore reads, writes or flattens into text.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace NORBETRA.Portation
{
    [XmlRoot]
    public class ConfigurationPortation
    {
        public ConfigurationPortation()
        {
            // The list starts empty so that a new instance serializes, or is flattened, with no
            // items instead of failing on a null collection.
            ConfigurationPortationItems = new ObservableCollection<ConfigurationPortationItem>();
        }

        [XmlElement]
        public string Version { get; set; }

        [XmlElement] public ObservableCollection<ConfigurationPortationItem> ConfigurationPortationItems { get; set; }
    }

    [XmlRoot]
    public class ConfigurationPortationItem
    {
        [XmlAttribute] public int Id { get; set; }
        [XmlAttribute] public string Value { get; set; }
    }
}
