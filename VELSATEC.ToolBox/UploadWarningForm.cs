using System.Drawing;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Warns before the unit's firmware is replaced; OK goes on.
    /// </summary>
    public class UploadWarningForm : Form
    {
        public UploadWarningForm()
        {
            Text = "Upload firmware";
            Controls.Add(new Label
            {
                Text = "The unit's firmware will be erased and replaced. Do not switch off the unit or disconnect the cable until the upload has completed.",
                Location = new Point(12, 12),
                Size = new Size(300, 60)
            });
            AddOkCancel(this, 80);
        }

        /// <summary>
        /// Adds OK and Cancel buttons at the given height, fixes the dialog's size around them.
        /// </summary>
        internal static void AddOkCancel(Form form, int top)
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, top) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, top) };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.ClientSize = new Size(324, ok.Bottom + 12);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MaximizeBox = form.MinimizeBox = false;
        }
    }
}
