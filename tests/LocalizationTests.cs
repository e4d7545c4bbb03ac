/*
 * Checks how ContentObject forms localization keys and how InfoLocator handles missing or unknown
 * keys. It also runs the example host program under mono to confirm that a collection parameter is
 * shown with its German label, tooltip and per-item help text.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using UI.Core;
using UI.Core.Factory.GeneratedControls;
using Xunit;

namespace Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void ContentObjectKeysJoinThePrimaryAndSecondaryKeyAndRawContentIsNotLookedUp()
        {
            // Without a secondary key the key is the primary key alone; with one, the two are
            // joined by a dot, as 12.3 and group.records show.
            Assert.Equal("12", new ContentObject(12, null, "Speed", "rpm").LocalizationKey);
            Assert.Equal("12.3", new ContentObject(12, "3", "On", null).LocalizationKey);
            Assert.Equal("group.records", new ContentObject("group", "records", "Records", null).LocalizationKey);
            // The single-object constructor keeps the content as given.
            Assert.Equal("raw text", new ContentObject((object) "raw text").Content);
        }

        [Fact]
        public void SetInfoWithAnUnknownKeyLeavesAnEmptyTooltip()
        {
            var locator = new InfoLocator();
            // A null parameter leaves help hidden, and below, a null SetInfo sets no tooltip at
            // all.
            locator.ShowHelp.Execute(null);
            Assert.False(locator.HelpShown);
            locator.SetInfo.Execute(null);
            Assert.Null(locator.ToolTipObject);

            // An unknown key still creates a tooltip object, but with no info available and no
            // header.
            locator.SetInfo.Execute(987654);

            Assert.False(locator.ToolTipObject.InfoAvaliable);
            Assert.Null(locator.ToolTipObject.ToolTipHeader);
        }

        [Fact]
        public void TheHostProgramShowsTheGermanLabelTooltipAndSatelliteHelpOfACollectionParameter()
        {
            // The texts are looked up under the entry assembly, which the test host lacks, so the
            // example host program runs them from its output folder, as the README does.
            var folder = Directory.GetCurrentDirectory()
                .Replace(DeviceStandIn.RepositoryPath("tests"), DeviceStandIn.RepositoryPath("example"));
            // The sample configuration comes from the UI.Core folder, and the arguments ask for
            // the tooltip of 104 under version 1.4.2 in German (de).
            var sample = DeviceStandIn.RepositoryPath("UI.Core", "sample", "Configuration.xml");
            // LANG and the UTF-8 decoding of standard output keep the umlauts in the texts intact.
            var process = Process.Start(new ProcessStartInfo("mono", $"Example.exe tooltip 1.4.2 \"{sample}\" 104 de")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                Environment = { ["LANG"] = "C.UTF-8" }
            });
            // Output is read to the end before waiting for exit, so a full output pipe cannot
            // block the child process.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            Assert.Equal(0, process.ExitCode);
            Assert.Contains("localized value: Schlafmodus", output);
            Assert.Contains("tooltip: Schlafmodus: Wie das Gerät Strom spart (available: True)", output);
            Assert.Contains("  Aus: Schläft nie", output);
            Assert.Contains("  An: Schläft nach dem Anhalten", output);
        }
    }
}
