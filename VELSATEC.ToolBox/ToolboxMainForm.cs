/*
 * Builds the single main window: a column of job buttons, each wired to a handler, and beside them
 * a scrollable panel that shows the unit's configuration once it has been read. Read and Write
 * configuration run on one BackgroundWorker. The job delegate is both its argument and its result,
 * so the completion handler can tell a read from a write and refill the panel only after a
 * successful read. User-data jobs disable their two buttons until SaveLoadUserData raises
 * DoneEvent. Edits in the panel go straight into the Configuration object's items, which later
 * writes and reports use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// The main window: one button per job, and beside them the configuration items to show and change.
    /// </summary>
    public class ToolboxMainForm : Form
    {
        /// <summary>
        /// Created on the first read of Instance; the constructor is private, so Instance is the
        /// only way to get the window.
        /// </summary>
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
        private Panel configurationPanel;

        private ToolboxMainForm()
        {
            Text = "DRALAVEX Unit Toolbox " + Program.Version;
            // The height starts at 32 to leave room for the version label, and each AddButton
            // grows it.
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
            // Get and Set are passed as delegates. A delegate made later from the same method on
            // the same object compares equal, and the completion handler relies on that.
            readConfigurationButton = AddButton("Read configuration", delegate { RunConfigurationJob(configuration.Get); });
            writeConfigurationButton = AddButton("Write configuration", delegate { RunConfigurationJob(configuration.Set); });
            saveReportButton = AddButton("Save report", delegate { configuration.SaveToHtml(); });
            saveUserDataButton = AddButton("Save user data", delegate { RunUserDataJob(SaveLoadUserData.DownloadUserDataAsync); });
            loadUserDataButton = AddButton("Load user data", delegate { RunUserDataJob(SaveLoadUserData.UploadUserDataAsync); });
            AddButton("Upload firmware", delegate { new UploadFirmware().Upload(); });

            // The workers show the wait form while they connect; it is hidden when one ends.
            configurationWorker.DoWork += delegate(object sender, DoWorkEventArgs e) { ((Action)e.Argument)(); e.Result = e.Argument; };
            // Raised once DoWork ends, on the thread that called RunWorkerAsync, which is the UI
            // thread of a button click, so it may touch controls. Only a read that succeeded and
            // left the configuration initialized refills the panel; a write or a failed job leaves
            // the panel as it was.
            configurationWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                WaitForm.HideForm();
                // Result is unset, and reading it throws, if the job threw.
                if (e.Error != null)
                    MessageBox.Show("Failed");
                else if ((Action)e.Result == configuration.Get && configuration.IsInitialized)
                    FillConfigurationPanel();
                // Read is always turned back on, but Write and Save report follow IsInitialized,
                // so they stay off after a failed first read.
                EnableConfigurationButtons(true);
            };
            // This is the only place the two user-data buttons are turned back on after
            // RunUserDataJob turned them off.
            SaveLoadUserData.DoneEvent += delegate
            {
                saveUserDataButton.Enabled = loadUserDataButton.Enabled = true;
            };
            // Runs once both buttons exist; before any read, IsInitialized keeps Write and Save
            // report disabled.
            EnableConfigurationButtons(true);

            // Built after all the buttons, so ClientSize.Width (224) is its left edge. With seven
            // buttons the client is 298 high, so the panel is 298 - 16 = 282 high.
            configurationPanel = new Panel { AutoScroll = true, BorderStyle = BorderStyle.Fixed3D, Location = new Point(ClientSize.Width, 8), Size = new Size(320, ClientSize.Height - 16) };
            Controls.Add(configurationPanel);
            // Widens the window to hold the panel plus a 12-pixel margin: 224 + 320 + 12 = 556.
            ClientSize = new Size(configurationPanel.Right + 12, ClientSize.Height);
        }

        /// <summary>
        /// Stacks buttons from the top: each goes at the current client height, then the client
        /// grows to the button's bottom plus 8. So the first button sits at y 32 and the second at
        /// 70.
        /// </summary>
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

        /// <summary>
        /// One row per configuration item, in declared order, labelled with its property's name. A change
        /// is set on the item, so Write configuration sends it and Save report lists it.
        /// </summary>
        private void FillConfigurationPanel()
        {
            // An auto-scrolling panel takes new coordinates relative to its current scroll
            // position, so it is scrolled back to the origin before the rows are placed.
            configurationPanel.AutoScrollPosition = Point.Empty;
            // Disposing a control removes it from the collection, so the rows are copied to an
            // array before the loop.
            foreach (Control row in configurationPanel.Controls.Cast<Control>().ToArray())
                row.Dispose();
            int top = 4;
            // Only properties whose type is ConfigurationItem or derived from it get a row; any
            // other property of Configuration is ignored.
            foreach (var property in typeof(Configuration).GetProperties().Where(p => typeof(ConfigurationItem).IsAssignableFrom(p.PropertyType)).OrderBy(p => p.MetadataToken))
            {
                var item = property.GetValue(configuration, null);
                // An item property that is still null gets no row.
                if (item == null)
                    continue;
                Control control;
                var range = item as IntegerRangeConfigurationItem;
                if (range != null)
                {
                    // Minimum and Maximum are set before Value in the initializer, because a Value
                    // outside the range would throw.
                    var upDown = new NumericUpDown { Minimum = range.Min, Maximum = range.Max, Increment = range.StepSize, Value = range.Value };
                    // The handler is attached after the initial value is set, so filling the panel
                    // writes nothing back into the item.
                    upDown.ValueChanged += delegate { range.Value = (int)upDown.Value; };
                    control = upDown;
                }
                else
                {
                    // Every item that is not an integer range must be a ChoicesConfigurationItem,
                    // or this cast throws.
                    var choices = (ChoicesConfigurationItem)item;
                    var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                    // An item the unit did not send leaves Choices null: the list stays empty.
                    list.Items.AddRange(choices.Choices ?? new string[0]);
                    // A stored index past the last choice shows no selection: index 2 with two
                    // choices gives -1.
                    list.SelectedIndex = choices.SelectedIndex < list.Items.Count ? choices.SelectedIndex : -1;
                    list.SelectedIndexChanged += delegate { choices.SelectedIndex = list.SelectedIndex; };
                    control = list;
                }
                configurationPanel.Controls.Add(new Label { Text = property.Name, Location = new Point(4, top + 3), Size = new Size(160, 20) });
                // The control is named after its property so that it can be found by name.
                control.Name = property.Name;
                control.Location = new Point(168, top);
                control.Width = 120;
                configurationPanel.Controls.Add(control);
                // Rows are 26 pixels apart starting at 4 (4, 30, 56 and so on); each label sits 3
                // pixels lower to line up with its control's text.
                top += 26;
            }
        }

        private void RunConfigurationJob(Action job)
        {
            // The buttons are disabled before the job starts, because RunWorkerAsync throws while
            // the worker is still busy.
            EnableConfigurationButtons(false);
            configurationWorker.RunWorkerAsync(job);
        }

        private void RunUserDataJob(Action job)
        {
            // Disabled here and turned back on only by DoneEvent; the job itself is called on the
            // UI thread.
            saveUserDataButton.Enabled = loadUserDataButton.Enabled = false;
            job();
        }
    }
}
