/*
 * Writes a firmware image to the workstation. Upload, on the UI thread, lists the .bin files in a
 * firmware folder beside the assembly, lets the user pick one and confirm a warning, reads it and
 * starts a new background worker. The worker opens the connection, erases flash, sends the image
 * in 152-byte steps that must each be acknowledged, reports progress to a progress form, then
 * sends a start command. The completion handler shows whether the upload worked; the progress form
 * and the connection are closed in finally blocks.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using VELSATEC.Communication;
using System;
using System.Collections.Generic;
using System.Threading;

namespace VELSATEC.ToolBox
{
    public class UploadFirmware
    {
        public event EventHandler DoneEvent;

        private BackgroundWorker worker;
        private ProgressForm progressForm;

        /// <summary>
        /// Used for every exchange in the flash sequence; far longer than the 750 the user-data
        /// transfers use.
        /// </summary>
        private int ReadWriteTimeout = 10000;

        public UploadFirmware()
        {

        }

        /// <summary>
        /// Reads a bin file and returns the bytes. 
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The bytes read.</returns>
        private byte[] ReadBinFile(FileInfo file)
        {
            Stream stream = null;
            try
            {
                // Nothing is caught here; a read error throws out of Upload, which calls this
                // before the worker starts.
                stream = file.OpenRead();
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                return bytes;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Gets the .bin file names from the application's directory firmware.
        /// </summary>
        /// <returns>The file names in a list</returns>
        private List<FileInfo> GetFirmwareFileNames()
        {
            List<FileInfo> fileNames = new List<FileInfo>();
            string location = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + "//firmware";
            try
            {
                // EndsWith is case-sensitive here, so a file named with .BIN is not listed.
                foreach (string file in Directory.GetFiles(location))
                {
                    if (file.EndsWith(".bin"))
                    {
                        fileNames.Add(new FileInfo(file));
                    }
                }
            }
            catch (Exception e)
            {
                // A missing folder or listing error is only written to the console and leaves the
                // list empty, which Upload reports as no firmware found.
                Console.WriteLine(e.Message);
            }
            return fileNames;
        }

        /// <summary>
        /// Each dialog that is cancelled returns before any connection is made.
        /// </summary>
        public void Upload()
        {
            List<FileInfo> fileNames = GetFirmwareFileNames();
            if (fileNames == null || fileNames.Count == 0)
            {
                MessageBox.Show("Error: no firmware files found");
                return;
            }

            UploadSelectFileForm form = new UploadSelectFileForm(fileNames);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            UploadWarningForm warning = new UploadWarningForm();
            if (warning.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // A new worker and progress form are made on each call; the fields refer to the latest
            // upload.
            progressForm = new ProgressForm();

            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(progressForm.worker_ProgressChanged);

            // The file is read on the UI thread and the bytes are handed to the worker as its
            // argument.
            worker.RunWorkerAsync(ReadBinFile(form.SelectedFile));

        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] binFileBytes = (byte[])e.Argument;

            try
            {
                WaitForm.SetTitle("Establishing connection");
                WaitForm.SetCaption("Connecting to workstation");

                // On failure the outer finally still calls CloseConnection.
                if (!Xo4Workstation.OpenConnectionWithBootCheck())
                {
                    WaitForm.HideForm();
                    e.Result = false;
                    return;
                }
                WaitForm.HideForm();

                // This handler runs off the UI thread, so the progress form is shown and closed
                // through the main form's Invoke.
                ToolboxMainForm.Instance.Invoke(new Action(() => { progressForm.Show(); }));

                try
                {
                    Xo4Packet6Bytes ackPacket = new Xo4Packet6Bytes();
                    // The flash is erased first; here and after each data packet a nonzero second
                    // reply byte counts as failure.
                    if (!Xo4Workstation.Connection.SendAndReceive(new CommandPacket(Command.DeleteFlash), ackPacket, ReadWriteTimeout, 1))
                    {
                        e.Result = false;
                        return;
                    }
                    if (ackPacket.GetDataByteAt(1) != 0)
                    {
                        e.Result = false;
                        return;
                    }

                    // Example: a 1000-byte image is sent from offsets 0, 152, ..., 912, seven
                    // packets in all.
                    int offset = 0;
                    while (binFileBytes.Length - offset > 0)
                    {
                        if (!Xo4Workstation.Connection.SendAndReceive(new LongFlashPacket(binFileBytes, offset), ackPacket, ReadWriteTimeout, 1))
                        {
                            e.Result = false;
                            return;
                        }
                        if (ackPacket.GetDataByteAt(1) != 0)
                        {
                            e.Result = false;
                            return;
                        }
                        offset += 152;
                        double size = binFileBytes.Length;
                        double left = Math.Max(0, binFileBytes.Length - offset);
                        // Progress is the share already sent: with 1000 bytes, after the first
                        // packet left is 848 and progress is 15; after the last it is 100.
                        int progress = (int)((100 - ((left / size) * 100)));
                        worker.ReportProgress(progress);
                    }

                    // The start command goes out only after this fixed 3-second pause, and no
                    // reply to it is read.
                    Thread.Sleep(3000);
                    Xo4Workstation.Connection.SendPacket(new CommandPacket(Command.StartProgram));

                    e.Result = true;
                }
                finally
                {
                    // Runs whether flashing succeeded, failed or threw.
                    ToolboxMainForm.Instance.Invoke(new Action(() => { progressForm.Close(); }));
                }
            }
            finally
            {
                Xo4Workstation.CloseConnection();
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result stays unset, and reading it throws, if DoWork threw; that counts as a failure.
            if (e.Error == null && (bool)e.Result)
            {
                MessageBox.Show("Firmware upload completed");
            }
            else
            {
                MessageBox.Show("Firmware upload failed");
            }
        }
    }
}
