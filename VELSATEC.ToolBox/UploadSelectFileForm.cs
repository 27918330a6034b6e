/*
 * Lists the given firmware files by name so that one can be picked; SelectedFile returns the
 * chosen FileInfo, or null if nothing is selected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Asks which firmware file to upload.
    /// </summary>
    public class UploadSelectFileForm : Form
    {
        private ListBox files = new ListBox { Location = new Point(12, 12), Size = new Size(300, 120), DisplayMember = "Name" };

        public FileInfo SelectedFile
        {
            get { return (FileInfo)files.SelectedItem; }
        }

        public UploadSelectFileForm(List<FileInfo> fileNames)
        {
            Text = "Select firmware";
            files.Items.AddRange(fileNames.ToArray());
            // Preselects the first file. On an empty list this throws, so the caller must pass at
            // least one file.
            files.SelectedIndex = 0;
            Controls.Add(files);
            UploadWarningForm.AddOkCancel(this, 140);
        }
    }
}
