/*
 * Copies a block of user data between a file on disk and the workstation over the Xo4 connection,
 * using two static background workers. Upload reads a user-chosen file on the calling thread; its
 * worker sends a begin packet, checks the reply, then sends the data in 153-byte chunks, each
 * answered by the workstation. Download's worker sends a begin packet, acknowledges, and collects
 * 157-byte packets until a read times out, after which the completion handler asks where to save.
 * Both show the wait form while working, hide it on completion and then raise DoneEvent.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using VELSATEC.Communication;

namespace VELSATEC.ToolBox
{
    public static class SaveLoadUserData
    {
        /// <summary>
        /// Passed as the timeout to every send and read in both transfers; the static constructor
        /// sets it to 750.
        /// </summary>
        public static int ReadWriteTimeout { get; set; }

        /// <summary>
        /// Raised with a null sender once an upload or download completes, whether it worked or
        /// not, and also when no file is read before an upload.
        /// </summary>
        public static event EventHandler DoneEvent;

        /// <summary>
        /// Sent as the PC's acknowledgement in a download, once after the handshake and again after
        /// each data packet received.
        /// </summary>
        private static Xo4Packet6Bytes AckPacket;
        /// <summary>
        /// The two begin packets differ only in their third byte; the workstation must answer this
        /// one with 0x41 0xB0 and the from-PC one with 0x41 0xA0.
        /// </summary>
        private static Xo4Packet157Bytes beginUserDataTransferToPcPacket;
        private static Xo4Packet157Bytes beginUserDataTransferFromPcPacket;

        /// <summary>
        /// Created once in the static constructor and reused; calling RunWorkerAsync again while
        /// one is still busy throws InvalidOperationException.
        /// </summary>
        public static BackgroundWorker uploadUserDataBackgroundWorker;
        public static BackgroundWorker downloadUserDataBackgroundWorker;

        static SaveLoadUserData()
        {
            AckPacket = new Xo4Packet6Bytes(new byte[] { 64, 0 });
            beginUserDataTransferToPcPacket = new Xo4Packet157Bytes(new byte[] { 128, 5, 131 });
            beginUserDataTransferFromPcPacket = new Xo4Packet157Bytes(new byte[] { 128, 5, 132 });
            ReadWriteTimeout = 750;

            #region Upload backgroundworker
            uploadUserDataBackgroundWorker = new BackgroundWorker();

            uploadUserDataBackgroundWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                byte[] userData = e.Argument as byte[];

                // A missing or non-byte-array argument throws here, which the completed handler
                // reports as a communication error.
                if (userData == null)
                {
                    throw new ArgumentException();
                }

                WaitForm.SetTitle("Uploading user data");
                WaitForm.SetCaption("Connecting ...");
                WaitForm.ShowForm();

                // True only if the handshake and every chunk were acknowledged as expected.
                e.Result = TransferUserDataToWorkstation(userData);
            };

            uploadUserDataBackgroundWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                // Result is unset, and reading it throws, if DoWork threw; that counts as a failure.
                bool success = e.Error == null && (bool)e.Result;

                WaitForm.HideForm();
                if (!success)
                {
                    MessageBox.Show("Communication error, please try again.");
                }

                if (DoneEvent != null)
                {
                    DoneEvent(null, EventArgs.Empty);
                }
            };
            #endregion

            #region Download backgroundworker
            downloadUserDataBackgroundWorker = new BackgroundWorker();

            downloadUserDataBackgroundWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                WaitForm.SetTitle("Downloading user data");
                WaitForm.SetCaption("Connecting ...");
                WaitForm.ShowForm();

                e.Result = TransferUserDataFromWorkstation();
            };

            downloadUserDataBackgroundWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                // An exception or a null result (failed connection or handshake) gives the error
                // message; a zero-length array is not null and still goes to the save dialog.
                byte[] userData = e.Error == null ? e.Result as byte[] : null;

                WaitForm.HideForm();
                if (userData != null)
                {
                    // A cancelled save shows no message; a failed one has shown its own.
                    if (!SaveUserDataToFile(userData))
                    {
                    }
                }
                else
                {
                    MessageBox.Show("Communication error, please try again");
                }

                if (DoneEvent != null)
                {
                    DoneEvent(null, EventArgs.Empty);
                }
            };

            #endregion
        }

        /// <summary>
        /// The open-file dialog runs on the calling thread, before the worker starts.
        /// </summary>
        public static void UploadUserDataAsync()
        {
            byte[] userData = GetUserDataFromDisk();

            // On a cancelled dialog or a read error no transfer starts, but DoneEvent still fires.
            if (userData == null)
            {
                if (DoneEvent != null)
                {
                    DoneEvent(null, EventArgs.Empty);
                }
                return;
            }

            uploadUserDataBackgroundWorker.RunWorkerAsync(userData);
        }

        public static void DownloadUserDataAsync()
        {          
            downloadUserDataBackgroundWorker.RunWorkerAsync();
        }

        private static byte[] GetUserDataFromDisk()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "DRALAVEX 4 user data files (*.velsatec)|*.velsatec|All Files (*.*)|*.*";

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            Stream stream = null;
            byte[] bytes = null;
            try
            {
                stream = File.Open(dialog.FileName, FileMode.Open);
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error reading file ({0})", ex.Message));
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return bytes;
        }

        /// <summary>
        /// Every failed open, exchange or unexpected reply returns false, and once the connection
        /// is open the finally closes it on each path.
        /// </summary>
        private static bool TransferUserDataToWorkstation(byte[] userData)
        {           
            if (!Xo4Workstation.OpenConnection())
            {
                return false;
            }

            WaitForm.SetCaption("Uploading data");

            try
            {
                Xo4Packet6Bytes ackPacket = new Xo4Packet6Bytes();
                if (!Xo4Workstation.Connection.SendAndReceive(beginUserDataTransferFromPcPacket, ackPacket, ReadWriteTimeout, 3))
                {
                    return false;
                }

                // The workstation accepts an upload by answering 0x41 0xA0.
                if (ackPacket.GetDataByteAt(0) != 0x41 || ackPacket.GetDataByteAt(1) != 0xA0)
                {
                    return false;
                }

                // Example: 306 bytes go out as two chunks (index 0 and 153); an empty array sends
                // none and returns true after the handshake.
                int index = 0;
                // Data goes out in 153-byte chunks into bytes 1 to 153 of each packet. A length
                // that is not a multiple of 153 leaves the rest of the last packet zero.
                while (index < (userData.Length - 1))
                {
                    ackPacket.ClearContent();

                    Xo4Packet157Bytes userDataPacket = new Xo4Packet157Bytes();
                  
                    for (int i = 0; i < 153 && index + i < userData.Length; i++)
                    {
                        userDataPacket.Bytes[i + 1] = userData[index + i];
                    }

                    // The check runs on every chunk, so each 153-byte piece of the file must begin
                    // with 0x81 0x07; any mismatch stops the upload with a message.
                    if (userDataPacket.Bytes[1] != 0x81 || userDataPacket.Bytes[2] != 0x07)
                    {
                        MessageBox.Show("Invalid DRALAVEX 4 data file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The file's 0x81 lead byte is sent as 0x80.
                    userDataPacket.Bytes[1] = 0x80;
                    index += 153;

                    if (!Xo4Workstation.Connection.SendAndReceive(userDataPacket, ackPacket, ReadWriteTimeout, 3))
                    {
                        return false;
                    }

                    // Each chunk must be answered with 0x41 0x00, else the upload stops.
                    if (ackPacket.GetDataByteAt(0) != 0x41 || ackPacket.GetDataByteAt(1) != 0x00)
                    {
                        return false;
                    }
                }
                
                Console.WriteLine("done");
                return true;
            }
            finally
            {
                Xo4Workstation.CloseConnection();
            }
        }

        /// <summary>
        /// Returns null if opening or the handshake fails; otherwise whatever arrived before a read
        /// timed out, possibly zero bytes.
        /// </summary>
        private static byte[] TransferUserDataFromWorkstation()
        {        
            if (!Xo4Workstation.OpenConnection())
            {
                return null;
            }

            WaitForm.SetCaption("Downloading data"); 

            try
            {
                Xo4Packet ackPacket = new Xo4Packet6Bytes();
                if (!Xo4Workstation.Connection.SendAndReceive(beginUserDataTransferToPcPacket, ackPacket, ReadWriteTimeout, 3))
                {
                    return null;
                }

                // The workstation accepts a download by answering 0x41 0xB0.
                if (ackPacket.GetDataByteAt(0) != 0x41 || ackPacket.GetDataByteAt(1) != 0xB0)
                {
                    return null;
                }

                // send ack, wait for a response
                Xo4Workstation.Connection.SendPacket(AckPacket);

                // The reply variable is reused as the receive buffer for the 157-byte data
                // packets.
                ackPacket = new Xo4Packet157Bytes();
                MemoryStream stream = new MemoryStream();

                // Only a timeout ends the loop, so the end of the data is a pause of
                // ReadWriteTimeout; each other read result is stored and acknowledged.
                while (Xo4Workstation.Connection.ReadPacket(ackPacket, ReadWriteTimeout) != ReadResult.TimedOut)
                {
                    for (int i = 0; i < 153; i++)
                    {
                        Console.Write("0x{0:X} ", ackPacket.Bytes[i]);
                    }
                    Console.WriteLine();

                    // Keeps bytes 1 to 153 of each packet, the same layout the upload fills; byte
                    // 0 and anything after byte 153 are dropped.
                    stream.Write(ackPacket.Bytes, 1, 153);

                    Xo4Workstation.Connection.SendPacket(AckPacket);
                }

                byte[] result = new byte[stream.Length];
                // Rewinds before copying, as writing left the position at the end.
                stream.Position = 0;
                stream.Read(result, 0, (int)stream.Length);

                return result;
            }
            finally
            {
                Xo4Workstation.CloseConnection();
            }
        }

        /// <summary>
        /// True only when a file was chosen and fully written; false on cancel or on a write error,
        /// which has already shown its message. FileMode.Create replaces an existing file.
        /// </summary>
        private static bool SaveUserDataToFile(byte[] userData)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "DRALAVEX 4 user data files (*.velsatec)|*.velsatec|All Files (*.*)|*.*";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Stream stream = null;
                try
                {
                    stream = File.Open(dialog.FileName, FileMode.Create);
                    stream.Write(userData, 0, userData.Length);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error writing file ({0})", ex.Message));
                    return false;
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            else return false;

            return true;
        }
    }
}
