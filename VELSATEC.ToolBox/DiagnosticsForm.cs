/*
 * Polls a workstation over a connection on a background thread and shows what comes back.
 * connectButton_Click starts BackgroundThreadBody, which opens the connection, then sends the same
 * diagnostics request over and over and posts each reply to the UI thread. On the UI thread,
 * UpdateUIFromPacket turns bits into panel colours and visibility, and byte pairs into text. The
 * two threads share three things: doDisconnect, which the UI thread sets and the worker polls;
 * disconnectedEvent, which the worker sets and a Disconnect click waits on; and the thread field,
 * which closing the form joins.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VELSATEC.Communication;

namespace VELSATEC.ToolBox
{
    public partial class DiagnosticsForm : Form
    {
        /// <summary>
        /// Added to every GetDataByteAt index in UpdateUIFromPacket; the reads from packet.Bytes
        /// use raw indices without it.
        /// </summary>
        private readonly int offset = 3;

        /// <summary>
        /// Passed to every SendAndReceive call in the polling loop; the constructor sets it to 750.
        /// </summary>
        public int ReadWriteTimeout { get; private set; }

        /// <summary>
        /// Checked with IsAlive so that only one worker runs at a time, and joined when the form
        /// closes.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Static, so one request object is sent on every poll by every instance of this form.
        /// </summary>
        private static Xo4Packet diagnosticsRequest = new Xo4Packet157Bytes(new byte[] {0x80,5,1});
        
        #region UI Initialization

        /// <summary>
        /// ResetUI runs after InitializeComponent to replace the designer defaults ("No
        /// instrument", DarkOrange) with blank text and grey until the first packet arrives.
        /// </summary>
        public DiagnosticsForm()
        {
            this.InitializeComponent();
            this.ReadWriteTimeout = 750;
            this.ResetUI();
        }

        /// <summary>
        /// Nothing here calls it on disconnect, so the last readings stay on screen after the
        /// worker stops.
        /// </summary>
        private void ResetUI()
        {
            this.pNorth.Visible = false;
            this.pSouth.Visible = false;
            this.pEast.Visible = false;
            this.pWest.Visible = false;
            this.pA.Visible = false;
            this.pB.Visible = false;
            this.pLeft.Visible = false;
            this.pRight.Visible = false;
            this.pDown.Visible = false;

            this.pJoystickEast.Visible = false;
            this.pJoystickWest.Visible = false;
            this.pJoystickNorth.Visible = false;
            this.pJoystickSouth.Visible = false;

            this.instrument1Type.Text = "";
            this.instrument2Type.Text = "";
            this.instrument3Type.Text = "";
            this.instrument4Type.Text = "";
            this.instrument5Type.Text = "";
            this.instrument6Type.Text = "";

            this.instrument1.BackColor = Color.DarkGray;
            this.instrument2.BackColor = Color.DarkGray;
            this.instrument3.BackColor = Color.DarkGray;
            this.instrument4.BackColor = Color.DarkGray;
            this.instrument5.BackColor = Color.DarkGray;
            this.instrument6.BackColor = Color.DarkGray;

            this.cButton.BackColor = Color.DarkGray;
            this.cupFiller.BackColor = Color.DarkGray;
            this.cuspidorFlush.BackColor = Color.DarkGray;
            this.lampSensor.BackColor = Color.DarkGray;
            this.smallSuction.BackColor = Color.DarkGray;
            this.smallSuctionChair.BackColor = Color.DarkGray;
            this.largeSuction.BackColor = Color.DarkGray;
            this.largeSuctionChair.BackColor = Color.DarkGray;
            this.suctionClean.BackColor = Color.DarkGray;

            this.bridgeVersion.Text = "";
            this.footControlVersion.Text = "";
            this.powerDriverVersion.Text = "";
            this.pumpDriverVersion.Text = "";
            this.standVersion.Text = "";
            this.serialNumber.Text = "";
            this.speederValue.Text = "";
            this.seatPulses.Text = "";
            this.backPulses.Text = "";
        }

        /// <summary>
        /// Sets Gray, which differs from the DarkGray used for the panel indicators.
        /// </summary>
        private void Disable(PictureBox pb)
        {
            pb.BackColor = Color.Gray;
        }

        private void Enable(PictureBox pb)
        {
            pb.BackColor = Color.DarkOrange;
        }

        #endregion

        #region Update UI

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. For every flag byte, a set bit means
        /// DarkOrange or visible, and a clear bit means DarkGray or hidden.
        /// </summary>
        private void UpdateUIFromPacket(Xo4Packet157Bytes packet)
        {
            Console.WriteLine("processing packet ...");
            Console.WriteLine("{0:X}", packet.GetDataByteAt(offset + 13));

            // Big-endian pairs read straight from Bytes; for example, 0x01 and 0x2C give 256 + 44
            // = 300.
            seatPulses.Text = (packet.Bytes[69]*256 + packet.Bytes[70]).ToString();
            backPulses.Text = (packet.Bytes[71]*256 + packet.Bytes[72]).ToString();

            // first set are buttons on chair/unit and sensors
            byte data = packet.GetDataByteAt(offset + 4);

            // Bits 1 to 7 each drive one panel, and bit 0 is never read; for example, data 0x22
            // lights suctionClean (bit 1) and cupFiller (bit 5).
            suctionClean.BackColor = (data & (1 << 1)) != 0 ? Color.DarkOrange : Color.DarkGray;
            largeSuctionChair.BackColor = (data & (1 << 2)) != 0 ? Color.DarkOrange : Color.DarkGray;

            smallSuctionChair.BackColor = (data & (1 << 3)) != 0 ? Color.DarkOrange : Color.DarkGray;
            cButton.BackColor = (data & (1 << 4)) != 0 ? Color.DarkOrange : Color.DarkGray;

            cupFiller.BackColor = (data & (1 << 5)) != 0 ? Color.DarkOrange : Color.DarkGray;
            cuspidorFlush.BackColor = (data & (1 << 6)) != 0 ? Color.DarkOrange : Color.DarkGray;

            lampSensor.BackColor = (data & (1 << 7)) != 0 ? Color.DarkOrange : Color.DarkGray;

            // then read joystick buttons
            data = packet.GetDataByteAt(offset);

            // Only bits 1 to 4 of this byte are used; the others are ignored.
            pJoystickWest.Visible = (data & (1 << 1)) != 0;
            pJoystickNorth.Visible = (data & (1 << 2)) != 0;

            pJoystickEast.Visible = (data & (1 << 3)) != 0;
            pJoystickSouth.Visible = (data & (1 << 4)) != 0;

            // finally read FC buttons
            data = packet.GetDataByteAt(offset + 1);

            // Bits 1 to 7 are used; note that A is bit 6 and B is bit 7, the reverse of the order
            // in which they are assigned below.
            pSouth.Visible = (data & (1 << 1)) != 0;
            pEast.Visible = (data & (1 << 2)) != 0;
            pNorth.Visible = (data & (1 << 3)) != 0;
            pWest.Visible = (data & (1 << 4)) != 0;
            pDown.Visible = (data & (1 << 5)) != 0;

            pB.Visible = (data & (1 << 7)) != 0;
            pA.Visible = (data & (1 << 6)) != 0;

            // speeder
            speederValue.Text = (packet.GetDataByteAt(offset + 2)*256 + packet.GetDataByteAt(offset + 3)).ToString();

            // instruments
            instrument1Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 5));
            // Each slot reads the next data byte, so slot n uses offset + 4 + n.
            instrument2Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 6));
            instrument3Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 7));
            instrument4Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 8));
            instrument5Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 9));
            instrument6Type.Text = this.InstrumentIdToString(packet.GetDataByteAt(offset + 10));

            // versions
            for (int i = offset + 128; i < offset + 128 + 10; i++)
            {
                // Logs data bytes offset + 128 to offset + 137 as index, hex and decimal, which
                // covers the bridge, pump and power bytes but not the stand or foot bytes.
                Console.WriteLine("{0}: 0x{1:X} => {2}", i, packet.GetDataByteAt(i), packet.GetDataByteAt(i));
            }

            // Shown as a plain decimal and not passed through FormatPcbVersion, so zero appears as
            // "0" rather than "Not present"; for example, 0x01 and 0x02 give "258".
            this.bridgeVersion.Text = (packet.GetDataByteAt(offset + 128)*256 + packet.GetDataByteAt(offset + 129)
                ).ToString();

            // Each version takes two bytes after offset + 128: pump at +6/+7, power at +8/+9,
            // stand at +10/+11 and foot at +12/+13.
            this.footControlVersion.Text = this.FormatPcbVersion(packet.GetDataByteAt(offset + 128 + 12),
                                                                 packet.GetDataByteAt(offset + 128 + 13));
            this.powerDriverVersion.Text = this.FormatPcbVersion(packet.GetDataByteAt(offset + 128 + 8),
                                                                 packet.GetDataByteAt(offset + 128 + 9));
            this.standVersion.Text = this.FormatPcbVersion(packet.GetDataByteAt(offset + 128 + 10),
                                                           packet.GetDataByteAt(offset + 128 + 11));
            this.pumpDriverVersion.Text = this.FormatPcbVersion(packet.GetDataByteAt(offset + 128 + 6),
                                                                packet.GetDataByteAt(offset + 128 + 7));
            
            // A 24-bit big-endian value from raw Bytes 135 to 137, padded with zeros to eight
            // digits; for example, 0x01, 0x00, 0x2A give 65578 and the text "00065578". The
            // maximum, 16777215, still fits in eight digits.
            this.serialNumber.Text =
                string.Format("{0:00000000}",
                              packet.Bytes[128 + 7]*65536 + packet.Bytes[128 + 8]*256 + packet.Bytes[128 + 9]);

            // instrument ready values
            this.instrument1.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x01) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
            // All six ready flags come from the single byte at offset + 44, with bits 0 to 5 for
            // slots 1 to 6; for example, 0x05 lights slots 1 and 3.
            this.instrument2.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x02) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
            this.instrument3.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x04) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
            this.instrument4.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x08) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
            this.instrument5.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x10) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
            this.instrument6.BackColor = (packet.GetDataByteAt(offset + 32 + 12) & 0x20) != 0
                                             ? Color.DarkOrange
                                             : Color.DarkGray;
        }

        /// <summary>
        /// Joins the bytes big-endian. Any value with the top bit of b1 set gives "Too old", so
        /// 0xFF, 0xFF gives that text. Zero gives "Not present". Anything else is shown as hex
        /// without leading zeros; for example, 0x01 and 0x0A give 266, shown as "10A".
        /// </summary>
        private string FormatPcbVersion(byte b1, byte b2)
        {
            int ver = (b1*256) + b2;

            if (ver > 0x7FFF)
            {
                return "Too old";
            }

            else if (ver == 0)
            {
                return "Not present";
            }
            
            else
                return string.Format("{0:X}", ver);
        }

        /// <summary>
        /// Ids 0 to 7 have names, and any other byte value falls to "Unknown".
        /// </summary>
        private string InstrumentIdToString(int id)
        {
            switch (id)
            {
                case 0x00:
                    return "No instrument";
                case 0x01:
                    return "Motor";
                case 0x02:
                    return "El. surge";
                case 0x03:
                    return "LC lamp";
                case 0x04:
                    return "Turbine";
                case 0x05:
                    return "Scaler";
                case 0x06:
                    return "Video";
                case 0x07:
                    return "Syringe";
                default:
                    return "Unknown";
            }
        }

        #endregion

        #region Connect button

        /// <summary>
        /// Runs on the UI thread through BeginInvoke; isConnected is changed only here and in
        /// OnDisconnected, so it is read and written only on that thread.
        /// </summary>
        private void OnConnected()
        {
            this.isConnected = true;
            this.connectButton.Text = "Disconnect";
        }

        private void OnDisconnected()
        {
            this.isConnected = false;
            this.connectButton.Text = "Connect";
        }

        /// <summary>
        /// These delegate types exist so that the worker can hand these methods to BeginInvoke.
        /// </summary>
        private delegate void OnConnectedDelegate();

        private delegate void OnDisconnectedDelegate();

        private delegate void UpdateFromPacketDelegate(Xo4Packet157Bytes packet);

        private void BackgroundThreadBody()
        {
            // The event is a ManualResetEvent that stays set after the previous session, so it is
            // reset here; without this, a Disconnect click in this session would return at once.
            disconnectedEvent.Reset();

            try
            {
                WaitForm.SetTitle("Establishing connection");
                WaitForm.SetCaption("Connecting to workstation");

                bool opened = Xo4Workstation.OpenConnection();

                // Hidden before the result is checked, so the wait form also closes when opening
                // fails.
                WaitForm.HideForm();

                if (!opened)
                {
                    // isConnected is still false, so the button still reads Connect and no click
                    // waits on disconnectedEvent, which this path never sets.
                    return;
                }

                // Posted, not invoked, because the UI thread may be waiting in OnClosing. The button
                // reads Disconnect only once isConnected is true, so a Disconnect click takes the
                // waiting path.
                this.BeginInvoke(new OnConnectedDelegate(this.OnConnected));

                // Polls back to back with no delay. The loop stops either when doDisconnect is set
                // or when SendAndReceive fails.
                while (!this.doDisconnect)
                {
                    // A fresh packet each time, because the previous one may still be queued for
                    // UpdateUIFromPacket on the UI thread.
                    var receivedPacket = new Xo4Packet157Bytes();
                    if (!Xo4Workstation.Connection.SendAndReceive(diagnosticsRequest, receivedPacket,
                                                                  this.ReadWriteTimeout, 3))
                    {
                        break;
                    }

                    this.BeginInvoke(new UpdateFromPacketDelegate(this.UpdateUIFromPacket),
                                     new object[] {receivedPacket}
                        );
                }

                // This must not be Invoke, because the UI thread may be blocked in
                // disconnectedEvent.WaitOne or OnClosing and would never process it.
                this.BeginInvoke(new OnDisconnectedDelegate(this.OnDisconnected));
                // Releases the UI thread waiting in connectButton_Click.
                this.disconnectedEvent.Set();
            }
            finally
            {
                // Runs on every exit path, including a failed open and any exception thrown in the
                // loop.
                Xo4Workstation.CloseConnection();
            }
        }

        /// <summary>
        /// Volatile so the worker's loop sees the UI thread's write without caching it.
        /// </summary>
        private volatile bool doDisconnect;
        private ManualResetEvent disconnectedEvent = new ManualResetEvent(false);
        private BackgroundWorker worker;

        #endregion

        #region Form handling

        private bool isConnected;

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Blocks the UI thread until the worker finishes its current SendAndReceive, sees the
            // flag, and sets the event. The worker can get there because it only posts to the UI
            // thread.
            if (isConnected)
            {
                doDisconnect = true;
                disconnectedEvent.WaitOne();
                return;
            }
            // A worker still connecting, or still closing, is left to finish: a second one would
            // share its connection.
            if (thread != null && thread.IsAlive)
            {
                return;
            }
            // Cleared before each start; if it kept true from the last session, the new worker
            // would leave its loop right after connecting.
            doDisconnect = false;
            thread = new Thread(BackgroundThreadBody);
            thread.Start();
        }

        #endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.thread != null && this.thread.IsAlive)
            {
                this.doDisconnect = true;
                // Waits for the worker to end, also while it is still opening the connection, so
                // the form does not close while the worker still uses it.
                this.thread.Join();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Goes through OnClosing, which stops and joins any running worker before the form
            // closes.
            this.Close();
        }
    }
}
