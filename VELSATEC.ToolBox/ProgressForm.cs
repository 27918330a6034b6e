/*
 * Small fixed dialog with one progress bar, driven by a BackgroundWorker's ProgressChanged event
 * through worker_ProgressChanged; it has no close button, so whoever shows it must also close it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Shows how much of the firmware has been sent.
    /// </summary>
    public class ProgressForm : Form
    {
        private ProgressBar progressBar = new ProgressBar { Location = new Point(12, 12), Size = new Size(300, 23) };

        public ProgressForm()
        {
            Text = "Uploading firmware";
            ClientSize = new Size(324, 47);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(progressBar);
        }

        public void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The bar keeps its default range of 0 to 100, so a percentage outside that range
            // throws.
            progressBar.Value = e.ProgressPercentage;
        }
    }
}
