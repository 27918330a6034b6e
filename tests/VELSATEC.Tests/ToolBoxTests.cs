/*
 * Drives the running program through Ui as a user would, against the unit process from
 * UnitFixture. Results are checked from both sides: private fields of the main window, read by
 * reflection, and the unit's own config.txt and diagnostics.txt in the fixture's State directory.
 * The main window is one shared instance for the whole run. Each test therefore leaves the window,
 * the port variable and the unit's files as it found them. ConfigurationItemTests decodes item
 * bytes with no window or unit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VELSATEC.ToolBox;
using Xunit;

namespace VELSATEC.Tests
{
    /// <summary>
    /// Same collection as CommunicationTests, so these tests run one at a time and never share the
    /// line with those.
    /// </summary>
    [Collection("unit")]
    public class ToolBoxTests
    {
        private readonly UnitFixture unit;

        public ToolBoxTests(UnitFixture unit)
        {
            this.unit = unit;
        }

        /// <summary>
        /// Reads a private instance field by name; with a wrong name, GetField returns null and the
        /// call throws.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// The main window's configuration items, by number.
        /// </summary>
        private static Dictionary<int, ConfigurationItem> Items()
        {
            // Follows the main window's private configuration field into its configurationItems
            // dictionary.
            return (Dictionary<int, ConfigurationItem>)Field(Field(Ui.MainForm, "configuration"), "configurationItems");
        }

        /// <summary>
        /// The unit stand-in's items: id, then kind, value and the rest of its line.
        /// </summary>
        private Dictionary<int, string[]> UnitItems()
        {
            // Lines starting with '#' are skipped, and every other line is split on single spaces
            // with the first field as the key. A choice item's selected name therefore sits at
            // index 2 plus its value.
            return File.ReadAllLines(Path.Combine(unit.State, "config.txt")).Where(l => !l.StartsWith("#"))
                .Select(l => l.Split(' ')).ToDictionary(f => int.Parse(f[0]), f => f.Skip(1).ToArray());
        }

        /// <summary>
        /// Waits until Write configuration is enabled again, which happens only when a job has
        /// ended with the configuration initialized. A read that fails leaves it off, and the wait
        /// ends in a failed assertion.
        /// </summary>
        private static void RunConfigurationJob(string button)
        {
            Ui.Click(Ui.MainForm, button);
            Ui.WaitUntil(Ui.MainForm, () => Ui.Find<Button>(Ui.MainForm, b => b.Text == "Write configuration").Enabled);
        }

        [Fact]
        public void MainWindowShowsVersionAndAButtonPerJob()
        {
            // Program.Version is read by reflection from the program's own assembly.
            var version = (string)typeof(ToolboxMainForm).Assembly.GetType("VELSATEC.ToolBox.Program").GetProperty("Version").GetValue(null);
            var jobs = new[] { "Diagnostics", "Read configuration", "Write configuration", "Save report", "Save user data", "Load user data", "Upload firmware" };
            Ui.Assert(Ui.MainForm, () => Ui.MainForm.Text.Contains(version) && jobs.All(j => Ui.Find<Button>(Ui.MainForm, b => b.Text == j) != null));
        }

        [Fact]
        public void DiagnosticsShowsTheUnitsBytesUntilDisconnected()
        {
            Ui.Click(Ui.MainForm, "Diagnostics");
            var form = Ui.WaitForForm(f => f is DiagnosticsForm);
            Ui.Click(form, "Connect");
            var text = new Dictionary<string, string>
            {
                { "speederValue", "500" }, { "seatPulses", "300" }, { "backPulses", "150" }, { "bridgeVersion", "42" },
                { "serialNumber", "00065536" }, { "pumpDriverVersion", "123" }, { "powerDriverVersion", "Too old" },
                { "standVersion", "Not present" }, { "footControlVersion", "210" }, { "instrument1Type", "Motor" },
                { "instrument2Type", "Turbine" }, { "instrument3Type", "Scaler" }, { "instrument4Type", "Syringe" },
                { "instrument5Type", "LC lamp" }, { "instrument6Type", "No instrument" },
            };
            // Indicators whose name starts with p count as lit when visible; all others count as
            // lit when their back colour is DarkOrange.
            Func<string, bool> on = name =>
            {
                var c = Ui.Named(form, name);
                return name.StartsWith("p") ? c.Visible : c.BackColor == Color.DarkOrange;
            };
            var lit = new[] { "pJoystickNorth", "pDown", "pA", "suctionClean", "cupFiller", "instrument1", "instrument3" };
            var dark = new[] { "pJoystickWest", "pJoystickEast", "pJoystickSouth", "pNorth", "pSouth", "pEast", "pWest", "pB",
                "largeSuctionChair", "smallSuctionChair", "cButton", "cuspidorFlush", "lampSensor", "instrument2", "instrument4" };
            // Polls until every text and every indicator matches, because the form fills them in
            // from the unit's replies.
            Ui.WaitUntil(form, () => text.All(t => Ui.Named(form, t.Key).Text == t.Value) && lit.All(on) && !dark.Any(on));

            // The stand-in reads its bytes again at each poll.
            var diagnostics = Path.Combine(unit.State, "diagnostics.txt");
            var original = File.ReadAllText(diagnostics);
            // Rewrites four lines of the unit's diagnostics file; the form must show the new
            // values after a later poll.
            File.WriteAllText(diagnostics, original.Replace("\n4 0x04", "\n4 0x12").Replace("\n9 1 ", "\n9 6 ").Replace("\n10 4 ", "\n10 2 ").Replace("\n14 0 ", "\n14 9 "));
            Ui.WaitUntil(form, () => on("pJoystickWest") && on("pJoystickSouth") && !on("pJoystickNorth") && Ui.Named(form, "instrument1Type").Text == "Video"
                && Ui.Named(form, "instrument2Type").Text == "El. surge" && Ui.Named(form, "instrument6Type").Text == "Unknown");
            // Restored at once, because every later test in the collection uses the same file.
            File.WriteAllText(diagnostics, original);

            Ui.Click(form, "Disconnect");
            Ui.WaitUntil(form, () => Ui.Named(form, "connectButton").Text == "Connect");
            Ui.Click(form, "Close");
            // The dialog being disposed shows that Close ended its modal loop.
            Ui.WaitUntil(Ui.MainForm, () => form.IsDisposed);
        }

        [Fact]
        public void ClosingDiagnosticsWhileItConnectsEndsTheConnection()
        {
            // A port with nothing on its far end comes first, so connecting takes a while.
            var silent = Path.Combine(unit.State, "silent");
            // socat makes a pseudo-terminal pair: one end is linked at the silent path, and
            // nothing reads the other end.
            var line = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0", silent));
            // Returns once the link exists, or after about 10 seconds.
            UnitFixture.WaitFor(silent);
            // The silent port is listed first, so the scan spends its timeout there before it
            // reaches the unit.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", silent + "," + unit.Port);
            try
            {
                Ui.Click(Ui.MainForm, "Diagnostics");
                var form = Ui.WaitForForm(f => f is DiagnosticsForm);
                Ui.Click(form, "Connect");
                // Being connected means the scan got past the silent port to the unit; the window
                // is closed right after that.
                Ui.WaitUntil(form, () => Xo4Workstation.Connection.IsConnected);
                Ui.Click(form, "Close");
                Ui.WaitUntil(Ui.MainForm, () => form.IsDisposed);
                // The worker is done with the line, not still connecting for a window that is gone.
                Assert.False(Xo4Workstation.Connection.IsConnected);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see only the unit's port and
                // no leftover socat.
                Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.Port);
                line.Kill();
            }
        }

        [Fact]
        public void ReadConfigurationWithoutTheUnitSaysSo()
        {
            // A path that does not exist, so the read cannot reach any unit and the job throws.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.State + "/missing");
            try
            {
                Ui.Click(Ui.MainForm, "Read configuration");
                // The completion handler shows "Failed" when the job threw; CloseMessageBox
                // returns that text and closes the box.
                Assert.Equal("Failed", Ui.CloseMessageBox());
            }
            finally
            {
                // The port is reset before the wait below, so a timeout there cannot leave the
                // variable pointing at the bad path.
                Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.Port);
            }
            // Read configuration is enabled again whatever the outcome of the job.
            Ui.WaitUntil(Ui.MainForm, () => Ui.Find<Button>(Ui.MainForm, b => b.Text == "Read configuration").Enabled);
        }

        [Fact]
        public void ReadConfigurationFillsEveryItemAndDropsTheSuspensionIds()
        {
            // Console output is captured during the read so the messages below can be checked. It
            // is put back in finally, so a failure cannot leave it redirected.
            var console = new StringWriter();
            var output = Console.Out;
            Console.SetOut(console);
            try
            {
                RunConfigurationJob("Read configuration");
            }
            finally
            {
                Console.SetOut(output);
            }
            var unitItems = UnitItems();
            foreach (var item in Items().Values)
                Assert.Equal(int.Parse(unitItems[item.Number][1]), item.GetValue());
            // The panel shows the values read: one row per item, named after its property.
            var light = unitItems[7];
            // Item 7 is a choice item, so its list shows the name at index 2 plus its value;
            // TrimEnd drops the padding of the fixed-width name.
            Ui.Assert(Ui.MainForm, () => ((NumericUpDown)Ui.Named(Ui.MainForm, "CupFillerSeconds")).Value == int.Parse(unitItems[1][1])
                && Ui.Named(Ui.MainForm, "Light").Text.TrimEnd() == light[2 + int.Parse(light[1])]);
            // Every id the unit sent is either an item or dropped as suspension-specific.
            Assert.DoesNotContain("Could not find", console.ToString());
            Assert.DoesNotContain("Missing", console.ToString());
        }

        [Fact]
        public void WriteConfigurationStoresTheValuesOnTheUnit()
        {
            RunConfigurationJob("Read configuration");
            // The controls are changed on the UI thread, and their change handlers copy the new
            // values into the items that the write sends.
            Ui.MainForm.Invoke(new Action(() =>
            {
                ((NumericUpDown)Ui.Named(Ui.MainForm, "CupFillerSeconds")).Value = 7;
                ((ComboBox)Ui.Named(Ui.MainForm, "Light")).SelectedIndex = 0;
            }));
            RunConfigurationJob("Write configuration");
            var unitItems = UnitItems();
            foreach (var item in Items().Values)
                Assert.Equal(item.GetValue(), int.Parse(unitItems[item.Number][1]));
            // CupFillerSeconds is item 1 and Light is item 7, so the unit must now hold 7 and
            // choice 0.
            Assert.Equal(new[] { "7", "0" }, new[] { unitItems[1][1], unitItems[7][1] });
        }

        [Fact]
        public void SaveReportListsTheValuesRead()
        {
            RunConfigurationJob("Read configuration");
            // Written into the fixture's directory, which Dispose deletes.
            var path = Path.Combine(unit.State, "report.html");
            Ui.Click(Ui.MainForm, "Save report");
            Ui.AnswerFileDialog(path);
            // Waits for the closing tags and newline, so the file is read only once it is fully
            // written.
            Ui.WaitUntil(Ui.MainForm, () => File.Exists(path) && File.ReadAllText(path).EndsWith("</BODY></HTML>" + Environment.NewLine));
            var html = File.ReadAllText(path);
            var unitItems = UnitItems();
            // The report labels item 1 as "Cup/s" and shows the value read, unchanged.
            Assert.Contains("<TD>Cup/s</TD><TD>" + unitItems[1][1] + "</TD>", html);
            var position6 = unitItems[129];
            // Item 129's selected name appears padded to 8 characters, the width of the names seen
            // in ChoicesItemDecodesIndexCountAndNames.
            Assert.Contains("<TD>Position 6</TD><TD>" + position6[2 + int.Parse(position6[1])].PadRight(8) + "</TD>", html);
        }
    }

    public class ConfigurationItemTests
    {
        [Fact]
        public void ChoicesItemDecodesIndexCountAndNames()
        {
            // Byte 6 holds the selected index (1) and byte 8 the number of names (2); the
            // 8-character names start at byte 9.
            var bytes = new byte[157];
            bytes[6] = 1;
            bytes[8] = 2;
            System.Text.Encoding.ASCII.GetBytes("Off     On      ", 0, 16, bytes, 9);
            var item = new ChoicesConfigurationItem(7);
            item.CopyFromPacket(bytes, 4);
            Assert.Equal(new[] { "Off     ", "On      " }, item.Choices);
            Assert.Equal("On      ", item.GetValueAsString());
            // An index past the last name reads as "?".
            item.SelectedIndex = 2;
            Assert.Equal("?", item.GetValueAsString());
        }

        [Fact]
        public void IntegerRangeItemDecodesLowByteFirstFields()
        {
            var bytes = new byte[157];
            // From byte 6 come four 16-bit fields, low byte first: 0x012C = 300 value, 0x03E8 =
            // 1000 max, 10 min and 5 step.
            new byte[] { 0x2C, 0x01, 0xE8, 0x03, 0x0A, 0x00, 0x05, 0x00 }.CopyTo(bytes, 6);
            var item = new IntegerRangeConfigurationItem(1);
            item.CopyFromPacket(bytes, 4);
            Assert.Equal(new[] { 300, 1000, 10, 5 }, new[] { item.Value, item.Max, item.Min, item.StepSize });
            Assert.Equal("300", item.GetValueAsString());
        }
    }
}
