/*
 * Queries the configuration selected in the shared ConfigurationProvider singleton and the library
 * DynamicLibraryFactory generates from it. The static constructor registers and selects the sample
 * once before any test runs. All tests then read that same state, so a test that changed the
 * selection would affect the others. The library test also checks when the factory reuses a
 * generated assembly and when it builds a new one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UI.Core;
using UI.Core.DynamicLibrary;
using Xunit;

namespace Tests
{
    /// <summary>Queries of the configuration selected in ConfigurationProvider.Instance, as a host makes them.</summary>
    public class SelectedConfigurationTests
    {
        static SelectedConfigurationTests()
        {
            // Registration comes first so the title lookup on the next line has a configuration to
            // find.
            ConfigurationProvider.Instance.AddConfiguration(ConfigurationTests.Sample(), new Version(1, 4, 2));
            ConfigurationProvider.Instance.SetCurrentConfigurationByTitle("Sample tracker");
        }

        private static ConfigurationProvider Provider => ConfigurationProvider.Instance;

        [Fact]
        public void QueriesFindTheSeriesListsAndCollectionsByName()
        {
            // A series yields the same parameter ids through its controls and through
            // SeriesProperties.
            Assert.Equal(new[] { 1000, 1001, 1010, 1011 }, Provider.GetSeries("Geofences").Value.SeriesControls.Select(c => c.ParameterId));
            Assert.Equal(new[] { 1000, 1001, 1010, 1011 }, Provider.GetSeries("Geofences").Value.SeriesProperties);
            Assert.Equal(3, Provider.GetList("Phones").Value.ItemsInColumn);
            Assert.Equal(new[] { 200, 201, 202 }, Provider.GetListProperties("Phones").Value);
            Assert.Equal(new[] { "None", "Low", "High" }, Provider.GetCollection("Priority").Value.CollectionItems.Select(i => i.Text));

            // Lookups go by kind as well as name: Phones is a list, so asking for it as a series
            // fails, and Geofences fails as a list.
            Assert.Equal("Series not found", Provider.GetSeries("Phones").Error);
            Assert.True(Provider.GetList("Geofences").IsFailure);
            Assert.True(Provider.GetListProperties("Geofences").IsFailure);
            Assert.True(Provider.GetCollection("Missing").IsFailure);
        }

        [Fact]
        public void GetPropertiesValuesGivesTheDefaultsElseTheNumberMinimums()
        {
            // Keys are Property_ followed by the parameter id; parameters absent from the keys,
            // such as 104, get no entry.
            var values = Provider.GetPropertiesValues();

            Assert.Equal(new[] { "Property_101", "Property_102", "Property_103", "Property_105", "Property_106", "Property_305" }, values.Keys);
            Assert.Equal("localhost", values["Property_101"]);
            Assert.Equal(0.5, values["Property_103"]);
            // Values keep their own types: 103 comes back as the number 0.5 but 106 as the text
            // 600.
            Assert.Equal("600", values["Property_106"]);
        }

        [Fact]
        public void TheModelLibraryIsGeneratedLoadedAndReused()
        {
            var configuration = Provider.Provide().Value;
            var factory = DynamicLibraryFactory.Instance;

            // Generating and loading the library comes before GetModel and GetViewModel look up
            // types in it.
            Assert.True(factory.CreateAndLoadDynamicLibrary(configuration).IsSuccess);
            var model = factory.GetModel("CommonModel").Value;
            var viewModel = factory.GetViewModel("SystemViewModel", new object[] { model }).Value;
            // Setting Property_103 through reflection has to raise PropertyChanged naming that
            // property.
            var changed = Assert.Raises<PropertyChangedEventArgs>(
                handler => model.PropertyChanged += new PropertyChangedEventHandler(handler),
                handler => model.PropertyChanged -= new PropertyChangedEventHandler(handler),
                () => model.GetType().GetProperty("Property_103").SetValue(model, 12.5));

            // The generated model has exactly one Property_ member per dependency property, typed
            // per parameter: string for 101, ushort for 102.
            Assert.Equal(configuration.DependencyProperties.Count, model.GetType().GetProperties().Count(p => p.Name.StartsWith("Property_")));
            Assert.Equal(typeof(string), model.GetType().GetProperty("Property_101").PropertyType);
            Assert.Equal(typeof(ushort), model.GetType().GetProperty("Property_102").PropertyType);
            Assert.Equal("Property_103", changed.Arguments.PropertyName);
            // The view model is built with the model as constructor argument and exposes that same
            // instance as CommonModel.
            Assert.Same(model, viewModel.GetType().GetProperty("CommonModel").GetValue(viewModel));
            Assert.True(factory.GetViewModel("ListsViewModel", new object[] { model }).IsSuccess);
            Assert.Equal("Class not found", factory.GetModel("MissingModel").Error);

            // A second call with the same configuration succeeds and reuses the loaded assembly,
            // so models created before and after it share one assembly.
            Assert.True(factory.CreateAndLoadDynamicLibrary(configuration).IsSuccess);
            Assert.Same(model.GetType().Assembly, factory.GetModel("CommonModel").Value.GetType().Assembly);

            // "2.0.SAMPLE100" is a part of the cached "1.2.0.SAMPLE100", but another version.
            var other = NORBETRA.Portation.FileStore.Instance.XmlDeserialize<UI.Core.Config.Configuration>(ConfigurationTests.Sample("<Version>1.2.0", "<Version>2.0")).Value;
            Assert.True(factory.CreateAndLoadDynamicLibrary(other).IsSuccess);
            // The changed version gets a freshly generated assembly, distinct from the cached one.
            Assert.NotSame(model.GetType().Assembly, factory.GetModel("CommonModel").Value.GetType().Assembly);
        }
    }
}
