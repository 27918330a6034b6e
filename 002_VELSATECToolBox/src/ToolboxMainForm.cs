using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// The main window: one button per job.
    /// </summary>
    public class ToolboxMainForm : Form
    {
        private static ToolboxMainForm instance;

        public static ToolboxMainForm Instance
        {
            get
            {
                if (instance == null)
                    instance = new ToolboxMainForm();
                return instance;
            }
        }

        private Configuration configuration = new Configuration();
        private BackgroundWorker configurationWorker = new BackgroundWorker();

        private Button readConfigurationButton, writeConfigurationButton, saveReportButton;
        private Button saveUserDataButton, loadUserDataButton;

        private ToolboxMainForm()
        {
            Text = "DRALAVEX Unit Toolbox " + Program.Version;
            ClientSize = new Size(224, 32);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = Program.Version, Location = new Point(12, 8), Size = new Size(200, 20) });

            AddButton("Diagnostics", delegate
            {
                using (var form = new DiagnosticsForm())
                    form.ShowDialog(this);
            });
            readConfigurationButton = AddButton("Read configuration", delegate { RunConfigurationJob(configuration.Get); });
            writeConfigurationButton = AddButton("Write configuration", delegate { RunConfigurationJob(configuration.Set); });
            saveReportButton = AddButton("Save report", delegate { configuration.SaveToHtml(); });
            saveUserDataButton = AddButton("Save user data", delegate { RunUserDataJob(SaveLoadUserData.DownloadUserDataAsync); });
            loadUserDataButton = AddButton("Load user data", delegate { RunUserDataJob(SaveLoadUserData.UploadUserDataAsync); });
            AddButton("Upload firmware", delegate { new UploadFirmware().Upload(); });

            // The workers show the wait form while they connect; it is hidden when one ends.
            configurationWorker.DoWork += delegate(object sender, DoWorkEventArgs e) { ((Action)e.Argument)(); };
            configurationWorker.RunWorkerCompleted += delegate
            {
                WaitForm.HideForm();
                EnableConfigurationButtons(true);
            };
            SaveLoadUserData.DoneEvent += delegate
            {
                saveUserDataButton.Enabled = loadUserDataButton.Enabled = true;
            };
            EnableConfigurationButtons(true);
        }

        private Button AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, Location = new Point(12, ClientSize.Height), Size = new Size(200, 30) };
            button.Click += click;
            Controls.Add(button);
            ClientSize = new Size(ClientSize.Width, button.Bottom + 8);
            return button;
        }

        /// <summary>
        /// Write and Save report need a configuration read first.
        /// </summary>
        private void EnableConfigurationButtons(bool enabled)
        {
            readConfigurationButton.Enabled = enabled;
            writeConfigurationButton.Enabled = saveReportButton.Enabled = enabled && configuration.IsInitialized;
        }

        private void RunConfigurationJob(Action job)
        {
            EnableConfigurationButtons(false);
            configurationWorker.RunWorkerAsync(job);
        }

        private void RunUserDataJob(Action job)
        {
            saveUserDataButton.Enabled = loadUserDataButton.Enabled = false;
            job();
        }
    }
}
