/*
 * Tests the configuration provider against copies of the sample Configuration.xml, each edited by
 * plain text replacement and written to a new temporary file. Every test builds its own
 * ConfigurationProvider, so nothing one test adds is seen by another. The tests fix the provider's
 * error strings ("Duplicate", "Version not supported", "Missing collection"), which configurations
 * it accepts for configurator version 1.4.2, how selecting by version or title decides what
 * Provide returns, and the order of the built dependency properties.
 */
using System;
using System.IO;
using System.Linq;
using UI.Core;
using UI.Core.Config;
using UI.Core.DynamicLibrary;
using Xunit;

namespace Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// Passed as the running configurator's version; the version cases below sit on both sides
        /// of it.
        /// </summary>
        private static readonly Version ConfiguratorVersion = new Version(1, 4, 2);

        /// <summary>The sample configuration, written anew with each (old, new) text replaced.</summary>
        internal static string Sample(params string[] replacements)
        {
            // The sample is found through RepositoryPath, so the tests must run in a folder below
            // the one holding Solution.sln.
            var text = File.ReadAllText(DeviceStandIn.RepositoryPath("UI.Core", "sample", "Configuration.xml"));
            // Replacements are taken in (old, new) pairs and applied in order, and String.Replace
            // changes every occurrence; an odd count throws at replacements[i + 1].
            for (var i = 0; i < replacements.Length; i += 2)
                text = text.Replace(replacements[i], replacements[i + 1]);
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void AddConfigurationLoadsTheSampleAndRefusesADuplicate()
        {
            var provider = new ConfigurationProvider();

            var added = provider.AddConfiguration(Sample(), ConfiguratorVersion);

            Assert.True(added.IsSuccess);
            Assert.Equal("Sample tracker", added.Value.Title);
            // Only the letter case of SAMPLE100 changes, yet Duplicate is expected, so hardware
            // versions are matched without regard to case; a changed Version counts as a new
            // configuration instead.
            Assert.Equal("Duplicate", provider.AddConfiguration(Sample("SAMPLE100", "sample100"), ConfiguratorVersion).Error);
            Assert.True(provider.AddConfiguration(Sample("<Version>1.2.0", "<Version>1.3.0"), ConfiguratorVersion).IsSuccess);
        }

        /// <summary>
        /// Cases: emptying the HwVersion element, raising the required configurator version to
        /// 1.5.0 above 1.4.2, pointing a control at a collection that does not exist, and dropping
        /// Priority's Collection attribute.
        /// </summary>
        [Theory]
        [InlineData("<HwVersion>SAMPLE100</HwVersion>", "", "Version not supported")]
        [InlineData("<MinimumConfiguratorVersion>1.4.0", "<MinimumConfiguratorVersion>1.5.0", "Version not supported")]
        [InlineData("Collection=\"OnOff\" Label", "Collection=\"Missing\" Label", "Missing collection")]
        [InlineData("<Priority Collection=\"Priority\" />", "<Priority />", "Missing collection")]
        public void AddConfigurationAndReceiveRefuseABrokenConfiguration(string oldText, string newText, string error)
        {
            var path = Sample(oldText, newText);

            Assert.Equal(error, new ConfigurationProvider().AddConfiguration(path, ConfiguratorVersion).Error);
            // Receive takes an already deserialized Configuration and no configurator version, so
            // only the collection cases are checked through it as well.
            if (error == "Missing collection")
            {
                var configuration = NORBETRA.Portation.FileStore.Instance.XmlDeserialize<Configuration>(path).Value;
                Assert.Equal(error, new ConfigurationProvider().Receive(configuration).Error);
            }
        }

        [Fact]
        public void ReceiveAddsAConfigurationOnceAndTheProviderCanSelectIt()
        {
            var provider = new ConfigurationProvider();
            var configuration = NORBETRA.Portation.FileStore.Instance.XmlDeserialize<Configuration>(Sample()).Value;

            Assert.True(provider.Receive(configuration).IsSuccess);
            Assert.Equal("Duplicate", provider.Receive(configuration).Error);
            Assert.True(provider.SetCurrentConfigurationByTitle("Sample tracker").IsSuccess);
        }

        /// <summary>
        /// With 1.4.2 as the configurator version, 1.4.7 passes because only major 1 and minor 4
        /// are compared, 1.3.9 is lower, and 1.5.0 and 2.0.0 are higher.
        /// </summary>
        [Theory]
        [InlineData("1.4.0", true)]
        [InlineData("1.4.7", true)]
        [InlineData("1.3.9", true)]
        [InlineData("1.5.0", false)]
        [InlineData("2.0.0", false)]
        public void HaveLowerVersionLetsOnlyMajorAndMinorDecide(string minimum, bool supported)
        {
            var configuration = new Configuration { MinimumConfiguratorVersion = minimum };

            Assert.Equal(supported, new ConfigurationProvider().HaveLowerVersion(configuration, ConfiguratorVersion));
        }

        [Fact]
        public void SelectionByVersionOrTitleDecidesWhatProvideGives()
        {
            var provider = new ConfigurationProvider();
            provider.AddConfiguration(Sample(), ConfiguratorVersion);
            provider.AddConfiguration(Sample("<Version>1.2.0", "<Version>1.3.0", "Sample tracker", "Newer tracker"), ConfiguratorVersion);

            // Nothing has been selected yet, so Provide fails.
            Assert.True(provider.Provide().IsFailure);
            // The hardware version is given in lower case and still matches SAMPLE100.
            Assert.True(provider.SetCurrentConfigurationByVersion("1.3.0", "sample100").IsSuccess);
            Assert.Equal("Newer tracker", provider.Provide().Value.Title);
            // A failed selection leaves the earlier one in place, as the next assertion checks.
            Assert.True(provider.SetCurrentConfigurationByVersion("1.1.0", "SAMPLE100").IsFailure);
            Assert.Equal("Newer tracker", provider.Provide().Value.Title);
            Assert.True(provider.SetCurrentConfigurationByTitle("Sample tracker").IsSuccess);
            Assert.Equal("1.2.0", provider.Provide().Value.Version);
            // Titles, unlike hardware versions, are matched with their case.
            Assert.True(provider.SetCurrentConfigurationByTitle("sample tracker").IsFailure);
        }

        [Fact]
        public void GetSupportedConfigurationVersionGivesTheHighestMatch()
        {
            var provider = new ConfigurationProvider();
            provider.AddConfiguration(Sample(), ConfiguratorVersion);
            provider.AddConfiguration(Sample("<Version>1.2.0", "<Version>1.3.0"), ConfiguratorVersion);
            provider.AddConfiguration(Sample("<Version>1.2.0", "<Version>2.1.0"), ConfiguratorVersion);

            // Of 1.2.0, 1.3.0 and 2.1.0 the highest, 2.1.0, is expected for "1.2"; "2.2", an
            // unknown hardware version and an empty version string each give a failure.
            Assert.Equal("2.1.0", provider.GetSupportedConfigurationVersion("1.2", "sample100").Value);
            Assert.True(provider.GetSupportedConfigurationVersion("2.2", "SAMPLE100").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("1.2", "OTHER").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("", "SAMPLE100").IsFailure);
        }

        [Fact]
        public void DependencyPropertiesHoldEverySectionsIdsAndTheFirstOfARepeatedName()
        {
            // Inserts a control with id 200 just before the one with id 101, so it is expected
            // first.
            var path = Sample("<UiControl ParameterId=\"101\"", "<UiControl ParameterId=\"200\" ParameterType=\"Int32\" /><UiControl ParameterId=\"101\"");
            var configuration = new ConfigurationProvider().AddConfiguration(path, ConfiguratorVersion).Value;

            var properties = configuration.DependencyProperties.Select(p => $"{p.DependencyPropertyId}:{p.DependencyPropertyType}");

            // The expected order follows the controls' order in the sample, not their ids: 303
            // comes before 302 and 1310 before 310.
            Assert.Equal(new[]
            {
                "200:Int32", "101:String", "102:UInt16", "103:Double", "104:Byte", "105:Int32", "106:Int32",
                "1000:Int32", "1001:Double", "1010:Int32", "1011:Double", "201:String", "202:String",
                "300:Byte", "303:Int32", "302:Int32", "301:Byte", "305:Int32", "304:Byte", "1310:String", "310:String",
                "10999:Byte", "400:Int32", "410:Int32", "420:Int32", "500:String", "501:String"
            }, properties);
        }
    }
}
