/*
 * UI tests that drive the toolbox's main form against a simulated unit, whose state directory
 * holds the files the unit writes, such as userdata.velsatec and flash.bin. Each test clicks a
 * button, answers dialogs and message boxes, then compares those files or messages with what it
 * expects. The XO_COM_PORTS environment variable picks the port the program opens, and any test
 * that changes it points it back at this unit's port. Firmware tests create a firmware folder
 * beside the program's assembly and delete it when they finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VELSATEC.ToolBox;
using Xunit;

namespace VELSATEC.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which these tests need because they
    /// share the open main form and change a process-wide environment variable.
    /// </summary>
    [Collection("unit")]
    public class UserDataAndFirmwareTests
    {
        private readonly UnitFixture unit;
        /// <summary>
        /// A recursive delete removes this folder at the end of each firmware test, so it exists
        /// only while one of them runs.
        /// </summary>
        private readonly string firmware = Path.Combine(Path.GetDirectoryName(typeof(ToolboxMainForm).Assembly.Location), "firmware");

        public UserDataAndFirmwareTests(UnitFixture unit)
        {
            this.unit = unit;
        }

        private string UnitUserData
        {
            get { return Path.Combine(unit.State, "userdata.velsatec"); }
        }

        /// <summary>
        /// Starts a job on a line of its own and unplugs that line once the unit's file holds more
        /// than its first kilobyte.
        /// </summary>
        private void UnplugDuring(Action start, string file)
        {
            using (var other = new UnitFixture())
            {
                start();
                var path = Path.Combine(other.State, file);
                // Polls every 10 ms for at most 1000 rounds, about ten seconds; if the file never
                // passes 1000 bytes the loop just ends, and the caller's message assertion decides
                // the test.
                for (int i = 0; i < 1000 && !(File.Exists(path) && new FileInfo(path).Length > 1000); i++)
                    Thread.Sleep(10);
            }
            // Runs after the second fixture is disposed, so later steps and tests reach this
            // class's unit again.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.Port);
        }

        private static void WaitForUserDataButtons()
        {
            // Waits until the Load user data button is enabled again; tests call this at the end
            // of each job.
            Ui.WaitUntil(Ui.MainForm, () => Ui.Find<Button>(Ui.MainForm, b => b.Text == "Load user data").Enabled);
        }

        [Fact]
        public void SaveUserDataWritesTheUnitsChunksToTheFile()
        {
            var path = Path.Combine(unit.State, "saved.velsatec");
            Ui.Click(Ui.MainForm, "Save user data");
            Ui.AnswerFileDialog(path);
            WaitForUserDataButtons();
            Assert.Equal(File.ReadAllBytes(UnitUserData), File.ReadAllBytes(path));
        }

        [Fact]
        public void SaveUserDataWithoutTheUnitShowsTheCommunicationError()
        {
            // A path under the state directory that was never created, so the save cannot reach
            // any unit; the finally block restores the real port even if an assertion fails.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.State + "/missing");
            try
            {
                Ui.Click(Ui.MainForm, "Save user data");
                Assert.Equal("Communication error, please try again", Ui.CloseMessageBox());
                WaitForUserDataButtons();
            }
            finally
            {
                Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.Port);
            }
        }

        [Fact]
        public void LoadUserDataSendsTheFileToTheUnit()
        {
            // Two 153-byte records with random bodies from a fixed seed, so every run sends the
            // same bytes, each record starting with the same two header bytes.
            var data = new byte[2 * 153];
            new Random(4).NextBytes(data);
            data[0] = data[153] = 0x81;
            data[1] = data[154] = 0x07;
            var path = Path.Combine(unit.State, "load.velsatec");
            File.WriteAllBytes(path, data);
            Ui.Click(Ui.MainForm, "Load user data");
            Ui.AnswerFileDialog(path);
            WaitForUserDataButtons();
            Assert.Equal(data, File.ReadAllBytes(UnitUserData));
        }

        [Fact]
        public void LoadUserDataReportsALostLine()
        {
            // 3000 records of 153 bytes make 459000 bytes, long enough that the unit's file passes
            // its first kilobyte well before the transfer ends.
            var data = new byte[3000 * 153];
            for (int i = 0; i < data.Length; i += 153)
            {
                data[i] = 0x81;
                data[i + 1] = 0x07;
            }
            var path = Path.Combine(unit.State, "large.velsatec");
            File.WriteAllBytes(path, data);
            UnplugDuring(() =>
            {
                Ui.Click(Ui.MainForm, "Load user data");
                Ui.AnswerFileDialog(path);
            }, "userdata.velsatec");
            Assert.Equal("Communication error, please try again.", Ui.CloseMessageBox());
            WaitForUserDataButtons();
        }

        [Fact]
        public void LoadingAFileThatIsNotUserDataShowsItsMessage()
        {
            var path = Path.Combine(unit.State, "notes.txt");
            File.WriteAllText(path, "not user data");
            Ui.Click(Ui.MainForm, "Load user data");
            Ui.AnswerFileDialog(path);
            // A file without the record layout first gets the format message, then the
            // communication error, whose text ends with a period, unlike the one the failed save
            // shows.
            Assert.Equal("Invalid DRALAVEX 4 data file", Ui.CloseMessageBox());
            Assert.Equal("Communication error, please try again.", Ui.CloseMessageBox());
            WaitForUserDataButtons();
        }

        [Fact]
        public void UploadFirmwareFlashesTheChosenImage()
        {
            // 1000 is not a multiple of 152, so seven packets carry 1064 bytes and flash.bin ends
            // with 64 zeros.
            var image = new byte[1000];
            new Random(8).NextBytes(image);
            Directory.CreateDirectory(firmware);
            File.WriteAllBytes(Path.Combine(firmware, "unit.bin"), image);
            try
            {
                Ui.Click(Ui.MainForm, "Upload firmware");
                Ui.Click(Ui.WaitForForm(f => f is UploadSelectFileForm), "OK");
                Ui.Click(Ui.WaitForForm(f => f is UploadWarningForm), "OK");
                var progress = Ui.Find<ProgressBar>(Ui.WaitForForm(f => f is ProgressForm), b => true);
                Assert.Equal("Firmware upload completed", Ui.CloseMessageBox());
                Assert.Equal(100, progress.Value);
            }
            finally
            {
                Directory.Delete(firmware, true);
            }
            // The image goes out in whole packets of 152 bytes, the last one padded with zeros.
            Assert.Equal(image.Concat(new byte[7 * 152 - 1000]), File.ReadAllBytes(Path.Combine(unit.State, "flash.bin")));
        }

        [Fact]
        public void UploadFirmwareReportsALostLine()
        {
            Directory.CreateDirectory(firmware);
            // 500000 bytes need 3290 packets, so flash.bin grows past 1000 bytes while most of the
            // image is still to be sent.
            File.WriteAllBytes(Path.Combine(firmware, "unit.bin"), new byte[500000]);
            try
            {
                UnplugDuring(() =>
                {
                    Ui.Click(Ui.MainForm, "Upload firmware");
                    Ui.Click(Ui.WaitForForm(f => f is UploadSelectFileForm), "OK");
                    Ui.Click(Ui.WaitForForm(f => f is UploadWarningForm), "OK");
                }, "flash.bin");
                Assert.Equal("Firmware upload failed", Ui.CloseMessageBox());
            }
            finally
            {
                Directory.Delete(firmware, true);
            }
        }

        [Fact]
        public void UploadFirmwareWithoutImagesSaysSo()
        {
            // Relies on every earlier firmware test having deleted the folder in its finally
            // block.
            Assert.False(Directory.Exists(firmware));
            Ui.Click(Ui.MainForm, "Upload firmware");
            Assert.Equal("Error: no firmware files found", Ui.CloseMessageBox());
        }
    }
}
