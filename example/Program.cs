// Example host program: one command per job, calling the parts as a host would and printing what came back.
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using FirmwareUpdated.Protocol;
using FunctionalExtensions;
using NORBETRA.Portation;
using SerialPortWrapper.Commands;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Links.BlueToothLink;
using SerialPortWrapper.Links.SerialPortLink;
using UI.Core;
using UI.Core.Config;
using UI.Core.DynamicLibrary;
using UI.Core.Factory.GeneratedControls;
using UI.Core.Localization;

[assembly: NeutralResourcesLanguage("en")]

namespace Example
{
    /// <summary>
    /// Runs one job picked by the first argument. Every job returns the process exit code: 0 on
    /// success, 1 on any counted failure. The usage text returns 2.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Each when guard demands a minimum argument count, so a known command with too few
            // arguments falls through to the usage text.
            switch (args.FirstOrDefault())
            {
                case "store" when args.Length > 2:
                    return Store(args[1], args.Skip(2).ToArray());
                case "serial" when args.Length > 2:
                    // The serial link uses fixed settings: 115200 baud, one stop bit, and 5000 ms
                    // read and write timeouts.
                    return Link(new SerialPortLink(), new SerialPortLinkConfiguration
                    {
                        SerialPortName = args[1], SerialPortBaudRate = 115200, SerialPortStopBits = System.IO.Ports.StopBits.One,
                        SerialPortReadTimeout = 5000, SerialPortWriteTimeout = 5000
                    }, args[2]);
                case "bluetooth" when args.Length > 2:
                    return Link(new BlueToothLink(), new BlueToothLinkConfiguration { DeviceName = args[1] }, args[2]);
                case "gps-info" when args.Length > 1:
                    return GpsInfo(args[1]);
                case "gps-upload" when args.Length > 2:
                    return GpsUpload(args[1], args[2]);
                case "config" when args.Length > 2:
                    return Config(new Version(args[1]), args.Skip(2).ToArray());
                case "model" when args.Length > 2:
                    return ModelLibrary(new Version(args[1]), args[2]);
                case "tooltip" when args.Length > 3:
                    // The culture is optional; ElementAtOrDefault gives null when the fifth
                    // argument is absent, and Tooltip then keeps the current UI culture.
                    return Tooltip(new Version(args[1]), args[2], int.Parse(args[3]), args.ElementAtOrDefault(4));
                default:
                    Console.WriteLine("usage: Example.exe store <file> <id>=<value>...");
                    Console.WriteLine("       Example.exe serial <port> <command>");
                    Console.WriteLine("       Example.exe bluetooth <device name> <command>");
                    Console.WriteLine("       Example.exe gps-info <port>");
                    Console.WriteLine("       Example.exe gps-upload <port> <file>");
                    Console.WriteLine("       Example.exe config <configurator version> <file>...");
                    Console.WriteLine("       Example.exe model <configurator version> <file>");
                    Console.WriteLine("       Example.exe tooltip <configurator version> <file> <parameter id> [<culture>]");
                    return 2;
            }
        }

        /// <summary>
        /// Prints the step's outcome and maps it to 0 or 1, so callers can add the results up into
        /// a failure count.
        /// </summary>
        private static int Print(string what, Result result)
        {
            Console.WriteLine(result.IsSuccess ? $"{what}: ok" : $"{what}: failed: {result.Error}");
            return result.IsSuccess ? 0 : 1;
        }

        /// <summary>
        /// Lets raw command-line text be passed to WriteAsync, which takes a CommanBase.
        /// </summary>
        private class TextCommand : CommanBase
        {
            public TextCommand(string text) : base(text)
            {
            }
        }

        private static int Link(ILink link, IConfiguration configuration, string command)
        {
            // One token with a 30-second limit is shared by every step, so port listing, connect,
            // write, read and disconnect must all finish within 30 seconds together. Each step
            // blocks on .Result.
            var token = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
            link.Configure(configuration);
            // The port list is printed only for information; an empty list does not change the
            // exit code.
            var ports = link.GetAvaliablePorts(token).Result;
            Console.WriteLine("available: " + (ports.HasValue ? string.Join(", ", ports.Value) : "none"));
            // Write and read run only after a successful connect, while disconnect is always
            // attempted. Each failed step adds 1 to failed.
            var failed = Print("connect", link.Connect(token).Result);
            if (failed == 0)
            {
                failed += Print("write " + command, link.WriteAsync(new TextCommand(command), token).Result);
                var reply = link.ReadAsync(token).Result;
                Console.WriteLine(reply.HasValue ? "reply: " + reply.Value.ResponseText : "reply: none");
                failed += reply.HasValue ? 0 : 1;
            }
            // The + binds tighter than ==, so the sum of earlier failures and the disconnect
            // result is tested: any nonzero total gives 1.
            return failed + Print("disconnect", link.Disconnect(token).Result) == 0 ? 0 : 1;
        }

        private static int GpsInfo(string portName)
        {
            // Handlers are attached before GetPeriodicInfo, so a reply raised during or after that
            // call is caught. The port is disposed when the block ends.
            using (var gps = new GpsSerialPort { PortName = portName })
            using (var versionReceived = new ManualResetEventSlim())
            {
                string version = null, imei = null;
                gps.CodeVersionReceived += (sender, e) => { version = e.CodeVersion; versionReceived.Set(); };
                // Only the code version signals the wait; an IMEI arriving after that signal, or
                // after the one-second wait, is reported as none.
                gps.ImeiReceived += (sender, e) => imei = e.Imei;
                try
                {
                    gps.GetPeriodicInfo();
                }
                catch (IOException e)
                {
                    // Only IOException is caught here; any other exception from GetPeriodicInfo
                    // ends the program.
                    Console.WriteLine("error: " + e.Message);
                    return 1;
                }
                // The wait's result is ignored: on timeout version just stays null, and the exit
                // code reflects that.
                versionReceived.Wait(TimeSpan.FromSeconds(1));
                Console.WriteLine("code version: " + (version ?? "none"));
                Console.WriteLine("IMEI: " + (imei ?? "none"));
                return version != null && imei != null ? 0 : 1;
            }
        }

        private static int GpsUpload(string portName, string file)
        {
            using (var gps = new GpsSerialPort { PortName = portName })
            using (var ended = new ManualResetEventSlim())
            {
                // Timeout, Error and DeviceFound each end the wait as a failure, the last whatever
                // its Found value. PortClosedByDevice ends it as success.
                var failed = false;
                gps.FileTransmissionProgressChanged += (sender, e) => Console.WriteLine($"{e.State} {e.ProgressPercentage}");
                gps.Timeout += (sender, e) => { Console.WriteLine("Timeout"); failed = true; ended.Set(); };
                gps.Error += (sender, e) => { Console.WriteLine("Error: " + e.Error.Message); failed = true; ended.Set(); };
                gps.DeviceFound += (sender, e) => { Console.WriteLine($"device found on {e.PortName}: {e.Found}"); failed = true; ended.Set(); };
                gps.PortClosedByDevice += (sender, e) => { Console.WriteLine("PortClosedByDevice"); ended.Set(); };
                // The whole file is read into memory and passed with its bare name. The wait below
                // has no limit, so it returns only once one of the four ending handlers has run.
                gps.SendFile(File.ReadAllBytes(file), Path.GetFileName(file));
                ended.Wait();
                return failed ? 1 : 0;
            }
        }

        /// <summary>Loads each file, printing each refusal, and selects the first one loaded by its title.</summary>
        private static Result<Configuration> LoadAndSelect(Version configuratorVersion, string[] files)
        {
            // first keeps the earliest configuration that loaded; later files are still loaded but
            // never replace it. With files a (refused), b and c, b is selected.
            Configuration first = null;
            foreach (var file in files)
            {
                var added = ConfigurationProvider.Instance.AddConfiguration(file, configuratorVersion);
                Console.WriteLine(added.IsSuccess ? $"loaded {file}: {added.Value}" : $"refused {file}: {added.Error}");
                first = first ?? (added.IsSuccess ? added.Value : null);
            }
            if (first == null) return Result.Fail<Configuration>("No configuration loaded");
            // Selection goes by title, and Provide then returns the provider's current
            // configuration, which is the one handed back.
            var selected = ConfigurationProvider.Instance.SetCurrentConfigurationByTitle(first.Title);
            return selected.IsSuccess ? ConfigurationProvider.Instance.Provide() : Result.Fail<Configuration>(selected.Error);
        }

        private static int Config(Version configuratorVersion, string[] files)
        {
            // The same singleton that LoadAndSelect filled; every query below runs after the
            // selection.
            var provider = ConfigurationProvider.Instance;
            var selected = LoadAndSelect(configuratorVersion, files);
            if (Print("select", selected) != 0) return 1;
            var configuration = selected.Value;
            Console.WriteLine($"selected: {configuration.Title} ({configuration})");
            Console.WriteLine("dependency properties:");
            foreach (var property in configuration.DependencyProperties)
                Console.WriteLine($"  {property.DependencyPropertyName} {property.DependencyPropertyType}");
            Console.WriteLine("property values:");
            foreach (var value in provider.GetPropertiesValues())
                Console.WriteLine($"  {value.Key} = {value.Value}");
            // Each series, list and collection is looked up by name through the provider. A failed
            // lookup is printed but does not change the exit code, which stays 0 once selection
            // succeeded.
            foreach (var series in configuration.SeriesConfigurations)
            {
                var found = provider.GetSeries(series.Name);
                Console.WriteLine(found.IsSuccess
                    ? $"series {series.Name}: " + string.Join(", ", found.Value.SeriesControls.Select(c => $"{c.ParameterId} {c.ParameterType} [{c.GridRow},{c.GridColumn}]"))
                    : $"series {series.Name}: {found.Error}");
            }
            foreach (var list in configuration.ListConfigurations)
            {
                var ids = provider.GetListProperties(list.Name);
                Console.WriteLine(ids.IsSuccess ? $"list {list.Name}: {string.Join(", ", ids.Value)}" : $"list {list.Name}: {ids.Error}");
            }
            foreach (var collection in configuration.CollectionConfigurations)
            {
                var found = provider.GetCollection(collection.Name);
                Console.WriteLine(found.IsSuccess
                    ? $"collection {collection.Name}: " + string.Join(", ", found.Value.CollectionItems.Select(i => $"{i.Text}={i.Value}"))
                    : $"collection {collection.Name}: {found.Error}");
            }
            return 0;
        }

        private static int ModelLibrary(Version configuratorVersion, string file)
        {
            var selected = LoadAndSelect(configuratorVersion, new[] { file });
            if (Print("select", selected) != 0) return 1;
            // The dynamic library is built from the selected configuration first. The common model
            // is then fetched by name, and each view model receives that model as its only
            // constructor argument.
            var factory = DynamicLibraryFactory.Instance;
            if (Print("model library", factory.CreateAndLoadDynamicLibrary(selected.Value)) != 0) return 1;
            var model = factory.GetModel(Vars.CommonModelName);
            if (Print("CommonModel", model) != 0) return 1;
            foreach (var view in selected.Value.ViewConfigurations)
            {
                var viewModel = factory.GetViewModel(view.ClassName, new object[] { model.Value });
                // A failed view model is printed but not counted.
                Print(view.ClassName, viewModel);
            }
            // The handler reads the changed value back by reflection from sender, using the
            // reported property name.
            model.Value.PropertyChanged += (sender, e) =>
                Console.WriteLine($"PropertyChanged: {e.PropertyName} = {sender.GetType().GetProperty(e.PropertyName).GetValue(sender)}");
            // First throws when the configuration has no dependency properties; the first one is
            // written to trigger the handler above.
            var first = selected.Value.DependencyProperties.First();
            var property = model.Value.GetType().GetProperty(first.DependencyPropertyName);
            // A string property gets "changed"; any other type gets 1 through Convert.ChangeType,
            // so int gives 1, double 1.0 and bool true.
            property.SetValue(model.Value, property.PropertyType == typeof(string) ? (object) "changed" : Convert.ChangeType(1, property.PropertyType));
            return 0;
        }

        private static int Tooltip(Version configuratorVersion, string file, int parameterId, string culture)
        {
            // The culture is set before the culture list and any localized text are read.
            if (culture != null) CultureInfo.CurrentUICulture = new CultureInfo(culture);
            Console.WriteLine("cultures: " + string.Join(", ", LocalizationProvider.Instance.GetCultures().Select(c => c.Name)));
            var selected = LoadAndSelect(configuratorVersion, new[] { file });
            if (Print("select", selected) != 0) return 1;
            // Searches views in order, nested controls included, and takes the first control
            // carrying the requested id.
            var control = selected.Value.ViewConfigurations.SelectMany(view => view.UiControlsWithNested)
                .FirstOrDefault(c => c.ParameterId == parameterId);
            if (control == null)
            {
                Console.WriteLine($"no control with id {parameterId}");
                return 1;
            }

            Console.WriteLine("localized value: " + new ContentObject(parameterId, null, control.Label, control.Units).LocalizedValue);
            // A null Collection is replaced by an empty string. A resolved collection gives
            // composite info with its items; otherwise only simple info is located for the id.
            var collection = ConfigurationProvider.Instance.GetCollection(control.Collection ?? string.Empty);
            if (collection.IsSuccess)
                InfoLocator.LocateCompositeInfo(parameterId, collection.Value.GetItemsList(parameterId).Value);
            else
                InfoLocator.LocateSimpleInfo(parameterId);

            // After the static locating step, a fresh locator runs SetInfo for the id and then
            // ShowHelp, and only then is its tooltip read.
            var locator = new InfoLocator();
            locator.SetInfo.Execute(parameterId);
            locator.ShowHelp.Execute(null);
            var tooltip = locator.ToolTipObject;
            Console.WriteLine($"tooltip: {tooltip.ToolTipHeader}: {tooltip.ToolTipBody} (available: {tooltip.InfoAvaliable})");
            // Help and its satellite entries are printed only when ShowHelp left HelpShown true.
            if (locator.HelpShown)
            {
                Console.WriteLine($"help: {locator.HelpObject.Title}: {locator.HelpObject.DescriptionBody}");
                foreach (var satellite in locator.HelpObject.SatelliteHelpObjects)
                    Console.WriteLine($"  {satellite.ToolTipHeader}: {satellite.ToolTipBody}");
            }
            else
            {
                Console.WriteLine("help: none");
            }
            return 0;
        }

        private static int Store(string file, string[] pairs)
        {
            // Split with a count of 2 keeps later '=' signs in the value: "5=a=b" gives id 5 and
            // value "a=b", and "5" alone gives a null value. int.Parse throws on a non-numeric id.
            var portation = new ConfigurationPortation { Version = "1.0" };
            foreach (var pair in pairs.Select(p => p.Split(new[] { '=' }, 2)))
                portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = int.Parse(pair[0]), Value = pair.ElementAtOrDefault(1) });

            var failed = 0;
            // The same object is saved and read back twice: plainly to file.xml, then
            // gzip-compressed to file.gz, each load using the same gzip flag as its save.
            foreach (var gzip in new[] { false, true })
            {
                var path = gzip ? file + ".gz" : file + ".xml";
                failed += Print("save " + path, FileStore.Instance.XmlSerialize(portation, path, gzip));
                var loaded = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path, gzip);
                failed += Print("load " + path, loaded);
                // Items are listed only when the load succeeded.
                if (loaded.IsSuccess)
                    foreach (var item in loaded.Value.ConfigurationPortationItems)
                        Console.WriteLine($"  {item.Id} = {item.Value}");
            }

            var export = file + ".csv";
            var exported = FileStore.Instance.SemiColonSeparated(portation, export);
            failed += Print("export " + export, exported);
            // The whole exported file is printed on one indented line.
            if (exported.IsSuccess) Console.WriteLine("  " + File.ReadAllText(export));
            // Any failed save, load or export makes the exit code 1.
            return failed == 0 ? 0 : 1;
        }
    }
}
