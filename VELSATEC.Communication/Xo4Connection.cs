/*
 * Manages one serial link to the device. Open sets up a named port at 115200 baud, 8 data bits, no
 * parity, one stop bit and no flow control. SendPacket, ReadPacket and SendAndReceive exchange
 * frames over that port, and all of them require IsConnected. The auto-connect methods try each
 * port listed by QueryComPorts in turn: they send a probe, keep the first port whose reply passes
 * a check, and raise AutoConnectEvent to report progress. Close releases the stream and clears
 * IsConnected.
 */
using System;
using Xo.Utillities.SerialCommunication;

namespace VELSATEC.Communication
{
    public class Xo4Connection
    {
        private SerialStream stream;
        public SerialStream Stream { get { return stream; } }

        public string Port { get { return stream.Port;  }}

        public bool IsConnected { get; private set; }
        /// <summary>
        /// Milliseconds per reply, during port scanning and the configuration transfers.
        /// </summary>
        public readonly int READ_TIMEOUT = 750;

        public enum ReadWriteResult
        {
            Timeout,
            CrcError,
            Ack,
            Ok,
            Other,
        }

        public event EventHandler<Xo4AutoConnectEventArgs> AutoConnectEvent;


        /// <summary>
        /// This packet is shared by all instances, and each send rewrites its markers and CRC in
        /// place.
        /// </summary>
        private static Xo4Packet157Bytes EchoRequestPacket = new Xo4Packet157Bytes(new byte[] { 128, 5, 0x09 });
        private delegate bool CheckResponseDelegate(Xo4Packet packet);

        public bool OpenAutomatically()
        {
            return OpenAutomatically(EchoRequestPacket, new Xo4Packet157Bytes(), (Xo4Packet packet) =>
            {
                // Data byte 2 is Bytes[3] of the 157-byte reply.
                return packet.GetDataByteAt(2) == 'I';
            });
        }

        public bool OpenAutomaticallyWithBootCheck()
        {
            return OpenAutomatically(new CommandPacket(Command.BootCheck), new Xo4Packet6Bytes(), (Xo4Packet packet) =>
            {
                // Any 6-byte reply with a valid CRC counts as found.
                return true;
            });            
        }

        /// <summary>
        /// Ports are numbered from 1 in the events. Each port gets up to three sends, each waiting
        /// READ_TIMEOUT for a reply. On a failed check or any exception the port is closed and the
        /// scan moves on. The first match returns with its port left open. With no ports, or none
        /// answering, the method returns false.
        /// </summary>
        private bool OpenAutomatically(Xo4Packet request, Xo4Packet responsePacket, CheckResponseDelegate checkResponse)
        {
            var ports = QueryComPorts.Get();
            int currentPort = 0;
            foreach (var port in ports)
            {
                currentPort++;
                if (AutoConnectEvent != null)
                    AutoConnectEvent(this, new Xo4AutoConnectEventArgs(Xo4AutoConnectEventType.PortScanBegun, port, currentPort, ports.Length));
                if (Open(port))
                {
                    try
                    {
                        if (SendAndReceive(request, responsePacket, READ_TIMEOUT, 3) &&
                            checkResponse(responsePacket))
                        {
                            IsConnected = true;
                            if (AutoConnectEvent != null)
                                AutoConnectEvent(this, new Xo4AutoConnectEventArgs(Xo4AutoConnectEventType.Xo4Found, port, currentPort, ports.Length));
                            return true;
                        }
                        Close();
                    }
                    catch (Exception) { Close(); }

                }
            }
            return false;
        }

        public bool Open(string port)
        {
            // A stream still held from an earlier open is released first. Up to three attempts; a
            // failed attempt closes the partly opened stream before the next one.
            Close();
            int retry = 3;
            while (retry-- > 0)
            {
                try
                {
                    stream = new SerialStream(@"\\.\" + port);
                    stream.SetPortSettings(115200, SerialStream.FlowControl.NONE, SerialStream.Parity.NONE, 8, SerialStream.StopBits.ONE);
                    stream.Flush();
                    IsConnected = true;
                    return true;
                }
                catch (Exception e)
                {
                    Close();
                    Console.WriteLine("Failed to open port '{0}': {1} {2}", port, e.GetType(), e.Message);
                }
            }
            Close();
            return false;
        }

        /// <summary>
        /// Can be called repeatedly: with no stream held, it only clears IsConnected.
        /// </summary>
        public void Close()
        {
            if (stream != null)
            {
                stream.CancelAll();
                stream.Close();
                stream.Dispose();
                stream = null;
            }
            IsConnected = false;
        }

        public void SendPacket(Xo4Packet packet)
        {
            if (!IsConnected)
                throw new NotConnectedException();
            // Writing sets the packet's markers and CRC, so the caller's packet object is changed.
            packet.WriteToStream(stream);
        }

        public ReadResult ReadPacket(Xo4Packet packet, int timeout)
        {
            if (!IsConnected)
                throw new NotConnectedException();
            // Reads into the given packet's own Bytes, replacing their earlier content.
            return packet.ReadFromStreamWithTimeout(stream, timeout);
        }

        /// <summary>
        /// retries is the total number of send attempts: 3 allows up to three send-and-read rounds,
        /// 0 returns false without sending, and a negative count throws ArgumentException. A
        /// timeout or CRC error causes the same request to be sent again.
        /// </summary>
        public bool SendAndReceive(Xo4Packet requestPacket, Xo4Packet responsePacket, int timeout, int retries)
        {
            if (!IsConnected)
                throw new NotConnectedException();
            if (retries < 0)
                throw new ArgumentException();
            while (retries-- > 0)
            {
                SendPacket(requestPacket);
                if (ReadPacket(responsePacket, timeout) == ReadResult.Ok)
                    return true;
            }
            return false;
        }
    }
}
