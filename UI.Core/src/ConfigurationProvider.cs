/*
 * Holds the loaded configurations in memory and answers lookups against the one marked as
 * selected. Configurations enter through AddConfiguration, which deserializes an XML file, or
 * through Receive, which takes one already built. Both reject an empty hardware version and a
 * version plus hardware pair that is already held, then wire collection types and masks into the
 * UI controls. A SetCurrentConfiguration method then marks one configuration as selected. Provide
 * returns it, and the series, collection, list, view-control and property-value lookups all read
 * through it via the shared Instance, so each of them fails or comes back empty until a selection
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using NORBETRA.Portation;
using FunctionalExtensions;
using log4net;
using UI.Core.Config;
using UI.Core.Factory.Settings;

namespace UI.Core
{
    public class ConfigurationProvider
    {
        /// <summary>
        /// volatile makes the write in Instance visible to the unlocked first null check on other
        /// threads.
        /// </summary>
        private static volatile ConfigurationProvider _instance;

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object SyncObject = new object();

        private readonly ObservableCollection<Configuration> _configurations;

        public ConfigurationProvider()
        {
            _configurations = new ObservableCollection<Configuration>();
        }

        public static ConfigurationProvider Instance
        {
            get
            {
                // Double-checked: the outer test skips the lock once the instance exists, and the
                // inner test stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new ConfigurationProvider();
                        }
                    }
                }

                return _instance;
            }
        }

        public Result<Configuration> Provide()
        {
            // Setters below clear every flag before setting one, so the first selected
            // configuration is the only one set that way. The failure message is the same whether
            // nothing was loaded or nothing was selected.
            var configuration = _configurations.FirstOrDefault(config => config.Selected);
            if (configuration == null)
            {
                return Result.Fail<Configuration>("Failed to parse configuration");
            }

            return Result.Ok(configuration);
        }

        /// <summary>
        /// Firmware version must match exactly, while hardware version is compared
        /// case-insensitively, e.g. "norbetra0" matches "NORBETRA0". A null hwVersion throws rather than
        /// failing.
        /// </summary>
        public Result SetCurrentConfigurationByVersion(string version, string hwVersion)
        {
            var configuration =
                _configurations.FirstOrDefault(config => config.Version == version && config.HwVersion.ToUpper()==hwVersion.ToUpper());
            if (configuration != null)
            {
                // All flags are cleared before the match is marked. If no match is found, the
                // current selection is left as it was.
                foreach (var config in _configurations)
                {
                    config.Selected = false;
                }

                configuration.Selected = true;
                Log.InfoFormat("Selected : {0}", configuration);
                return Result.Ok();
            }

            return Result.Fail("Configuration not found");
        }

        public Result SetCurrentConfigurationByTitle(string title)
        {
            // Titles are compared with plain string equality, which is case-sensitive, and the
            // first match wins.
            var configuration =
                _configurations.FirstOrDefault(config => config.Title == title);
            if (configuration != null)
            {
                foreach (var config in _configurations)
                {
                    config.Selected = false;
                }

                configuration.Selected = true;
                Log.InfoFormat("Selected : {0}", configuration);
                return Result.Ok();
            }

            return Result.Fail("Configuration not found");
        }



        /// <summary>
        /// Adds a configuration already in memory after the same hardware version, duplicate and
        /// collection checks as AddConfiguration.
        /// </summary>
        public Result Receive(Configuration configuration)
        {
            // The empty hardware version check runs first, so the duplicate check never calls
            // ToUpper on a null HwVersion. Configurations already held passed the same check.
            // Unlike AddConfiguration, there is no minimum configurator version test here.
            return Result.Ok(configuration)
                .Ensure(config => !string.IsNullOrEmpty(config.HwVersion), "Version not supported")
                .Ensure(
                    config => !_configurations.Any(existing =>
                        existing.Version == config.Version && existing.HwVersion.ToUpper() == config.HwVersion.ToUpper()),
                    "Duplicate")
                .OnSuccess(config => AssignCollections(config))
                .OnSuccess(config => { _configurations.Add(config); });
        }

        public Result<Configuration> AddConfiguration(string configurationFilePath, Version configuratorVersion)
        {
            // The file must deserialize, must accept this configurator version, and must have a
            // hardware version, in that order. Only then are duplicates checked and collections
            // assigned before the configuration is added.
            return (FileStore.Instance.XmlDeserialize<Configuration>(configurationFilePath).Ensure(
                    configuration => HaveLowerVersion(configuration,configuratorVersion) && !string.IsNullOrEmpty(configuration.HwVersion),
                    "Version not supported")
                .Ensure(
                    configuration => !_configurations.Any(config =>
                        config.Version == configuration.Version && config.HwVersion.ToUpper() == configuration.HwVersion.ToUpper()),
                    "Duplicate")
                .OnSuccess(configuration => AssignCollections(configuration)))
                .OnSuccess(
                    configuration => { _configurations.Add(configuration); });
        }

        public bool HaveLowerVersion(Configuration configuration, Version configuratorVersion)
        {
            // System.Version parsing throws if MinimumConfiguratorVersion is null or not a dotted
            // number, instead of returning false.
            var configVersion = new Version(configuration.MinimumConfiguratorVersion);

            // Only Major and Minor can reject. The final return true is reached only when both are
            // equal, so a minimum of 2.3.5 is accepted by configurator 2.3.1. A minimum of 2.4.0
            // is rejected by 2.3.9, and 3.0 is rejected by 2.9.
            if (configVersion <= configuratorVersion) // If minimum configuration version is lower or equals to configurator version
            {
                return true;
            }
            else
            {
                if (configVersion.Major > configuratorVersion.Major) // Versions has differs too much
                {
                    return false;
                }
                else if (configVersion.Minor > configuratorVersion.Minor) // Versions has differs too much
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the highest configuration version for the hardware whose major and minor are at
        /// least the given minimum, so with minimum 2.5, version 3.1 is accepted and 2.4 is not.
        /// </summary>
        public Result<string> GetSupportedConfigurationVersion(string lowestConfigurationVersion, string hwVersion)
        {
            if (String.IsNullOrEmpty(lowestConfigurationVersion) || String.IsNullOrEmpty(hwVersion))
            {
                return Result.Fail<string>("Not supported");
            }

            var minVersion = new Version(lowestConfigurationVersion);
            Version matchingVersion = null;

            foreach (var config in _configurations)
            {
                // This relies on every stored HwVersion being non-empty, which both add paths
                // ensure. The hwVersion argument was checked above.
                if (config.HwVersion.ToUpper() != hwVersion.ToUpper())
                {
                    continue;
                }

                // Throws on a stored Version string that is not a dotted number.
                var version = new Version(config.Version);

                if (version.Major > minVersion.Major || version.Major == minVersion.Major && version.Minor >= minVersion.Minor)
                {
                    // The first qualifying version seeds the maximum, and later ones replace it
                    // only if greater. With a minimum of 2.5 and versions 2.4, 2.5 and 3.1, the
                    // result is 3.1.
                    if (matchingVersion == null)
                    {
                        matchingVersion = version;
                    }

                    if (version > matchingVersion)
                    {
                        matchingVersion = version;
                    }
                }

             
            }

            if (matchingVersion == null)
            {
                return Result.Fail<string>("Not supported");
            }

            return Result.Ok(matchingVersion.ToString());

        }

        public Result<SeriesConfiguration> GetSeries(string seriesName)
        {
            // Goes through the shared Instance, not this object. A name with no match gives
            // "Series not found", and a series with no values is also a failure.
            return Instance.Provide()
                .OnSuccess(configuration => configuration.SeriesConfigurations.FirstOrDefault(x => x.Name == seriesName))
                .ToResult("Series not found")
                .Ensure(seriesConfiguration => seriesConfiguration.SeriesValues.Count > 0,
                    "Series do not have fields");
        }

        public Result<List<int>> GetListProperties(string listName)
        {
            // Yields the ids StartId through StartId + NumberOfItems - 1 of the named list. A
            // missing or empty list fails inside GetList.
            return Instance.GetList(listName)
                .Ensure(listconfiguration => listconfiguration != null, "Series configuration not found")
                .OnSuccess(listconfiguration =>
                    listconfiguration.GetDependencyProperties().Select(x => x.DependencyPropertyId).ToList());
        }

        public Result<CollectionConfiguration> GetCollection(string collectionName)
        {
            return Instance.Provide()
                .OnSuccess(
                    configuration =>
                        configuration.CollectionConfigurations.FirstOrDefault(x => x.Name == collectionName)).ToResult(
                    "Collection not fount")
                .Ensure(collectionConfiguration => collectionConfiguration.CollectionItems.Count > 0,
                    "Collection have no items");
        }

        public Result<ListConfiguration> GetList(string listName)
        {
            // The list must exist in the selected configuration and must expand to at least one
            // control, which means NumberOfItems must be positive.
            return Instance.Provide()
                .OnSuccess(
                    configuration =>
                        configuration.ListConfigurations.FirstOrDefault(x => x.Name == listName))
                .ToResult(
                    "Collection not found")
                .Ensure(listConfiguration => listConfiguration.ListControls.Count > 0,
                    "Collection have no items");
        }

        public Result<List<UiControlSettingsBase>> GetUiControls(Type view)
        {
            return Instance.Provide()
                .OnSuccess(
                    configuration => configuration.ViewConfigurations.FirstOrDefault(model => model.ClassName == view.Name))
                .ToResult("ViewModel not found")
                .Ensure(viewConfiguration => viewConfiguration.OrderedUiControls.Count > 0,
                    "No controls to generate").OnSuccess(viewConfiguration => viewConfiguration.OrderedUiControls);
        }

        public Dictionary<string, object> GetPropertiesValues()
        {
            var dic = new Dictionary<string, object>();
            // With no selected configuration, an empty dictionary is returned rather than a
            // failure.
            Result<Configuration> result = Instance.Provide();

            if (result.IsFailure)
            {
                return dic;
            }

            foreach (ViewConfiguration viewConfiguration in result.Value.ViewConfigurations) 
            { 
                foreach(var item in viewConfiguration.GetPropertiesValues()) 
                { 
                    // Values from all views come first, then values from the IO configuration.
                    // Dictionary.Add throws if the same key comes from two sources.
                    dic.Add(item.Key, item.Value); 
                } 
            } 
            
            foreach(var item in result.Value.IoConfiguration.GetPropertiesValues()) 
            { 
                dic.Add(item.Key, item.Value); 
            }

            return dic;
        }

        /// <summary>
        /// Every control that refers to a collection gets that collection's CollectionType as its
        /// ParameterType and the collection's Mask. The loop keeps going after a failure, so every
        /// matched control is still updated even when the result is "Missing collection".
        /// </summary>
        private Result<Configuration> AssignCollections(Configuration configuration)
        {
            Result<Configuration> result = Result.Ok<Configuration>(configuration);
            // UiControlsWithNested takes controls inside nested views as well. Only view controls
            // that name a collection are kept here.
            List<UiControl> uiControls = configuration.ViewConfigurations.SelectMany(viewConfiguration => viewConfiguration.UiControlsWithNested)
                .Where(uiElement => !string.IsNullOrEmpty(uiElement.Collection)).ToList();
            // The priority, event-only and operand controls of the IO items are added without the
            // Collection filter, so each of them needs a matching non-empty collection for the
            // result to succeed.
            uiControls.AddRange(configuration.IoConfiguration.IoItems.Where(ioItem => ioItem.PriorityUiControl != null)
                .Select(ioItem => ioItem.PriorityUiControl));
            uiControls.AddRange(configuration.IoConfiguration.IoItems.Where(ioItem => ioItem.EventOnlyUiControl != null)
                .Select(ioItem => ioItem.EventOnlyUiControl));
            uiControls.AddRange(configuration.IoConfiguration.IoItems.Where(ioItem => ioItem.OperandUiControl != null)
                .Select(ioItem => ioItem.OperandUiControl));
            // This may add null, which the check in the loop skips.
            uiControls.Add(configuration.DataAcquisitionConfiguration.MinSpeedSourceUiControl);
            foreach (UiControl uiElement in uiControls)
            {
                if (uiElement != null)
                {
                    CollectionConfiguration collectionConfiguration =
                        configuration.CollectionConfigurations.FirstOrDefault(
                            collectionConfiguration => collectionConfiguration.Name == uiElement.Collection);
                    // A collection with zero items counts as missing, the same rule GetCollection
                    // applies.
                    if (collectionConfiguration == null || collectionConfiguration.CollectionItems.Count == 0)
                    {
                        result = Result.Fail<Configuration>("Missing collection");
                    }
                    else
                    {
                        uiElement.ParameterType = collectionConfiguration.CollectionType;
                        uiElement.Mask = collectionConfiguration.Mask;
                    }
                }
            }

            return result;
        }
    }
}
