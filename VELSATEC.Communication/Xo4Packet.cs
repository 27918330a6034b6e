/*
 * Holds one fixed-length frame: start byte 0xFA, then the payload, then a big-endian CRC-16 over
 * the payload, then end byte 0xFE. WriteToStream fills in the markers and CRC just before sending,
 * so callers set only the payload. ReadFromStreamWithTimeout fills Bytes from the port and accepts
 * the frame only when the CRC matches.
 */
using Xo.Utillities.SerialCommunication;

namespace VELSATEC.Communication
{
    public abstract class Xo4Packet
    {
        public int Length { get; private set; }
        public byte[] Bytes { get; private set; }
        public readonly byte PC_ID;

        /// <summary>
        /// Packets sent FROM the PC to the VELSATEC are broken up into the following code constants.
        /// </summary>
        public enum PacketType
        {
            DATA_PKTTYPE = 0,
            COMMAND_PKTTYPE = 1,
            LONGFLASH_PKTTYPE = 2,
            SHORTFLASH_PKTTYPE = 3
        }

        public Xo4Packet(int length)
        {
            Length = length;
            Bytes = new byte[length];
        }

        /// <summary>
        /// Copies data into Bytes from index 1. More than Length - 1 bytes throws
        /// IndexOutOfRangeException, and any bytes that land in the CRC or end slots are
        /// overwritten on send.
        /// </summary>
        public Xo4Packet(int length, byte[] data)
            : this(length)
        {
            for (int i = 0; i < data.Length; i++)
                Bytes[i + 1] = data[i];
        }

        public byte GetDataByteAt(int index)
        {
            return Bytes[index + 1];
        }

        /// <summary>
        /// Covers Bytes[1] through Bytes[Length - 4], MSB-first from 0xFFFF with no final XOR; for
        /// a 6-byte packet that means Bytes[1] and Bytes[2].
        /// </summary>
        private ushort ComputeCrc()
        {
            var crc = new Crc16();
            crc.ReflectCrc = false;
            crc.Reflect = false;
            crc.Reset();
            return crc.ComputeCrcUsingTable(Bytes, 1, Length - 4);
        }

        private void ComputeAndInsertCrc16()
        {
            ushort crc = ComputeCrc();
            Bytes[Length - 3] = (byte)(crc >> 8);
            Bytes[Length - 2] = (byte)(crc);
        }

        public bool CheckCrc()
        {
            ushort crc = ComputeCrc();
            return Bytes[Length - 3] == (byte)(crc >> 8)
                && Bytes[Length - 2] == (byte)(crc);
        }

        public void WriteToStream(SerialStream stream)
        {
            Bytes[0] = 0xfa;
            Bytes[Length - 1] = 0xfe;
            ComputeAndInsertCrc16();
            stream.Write(Bytes, 0, Length);
        }

        /// <summary>
        /// Partial reads add up until Length bytes have arrived. A read that returns 0 counts as a
        /// timeout and leaves Bytes partly overwritten. Only the CRC is checked, not the marker
        /// bytes.
        /// </summary>
        public ReadResult ReadFromStreamWithTimeout(SerialStream stream, int timeout)
        {
            int bytesRead = 0;
            stream.SetTimeouts(0, 0, timeout, 0, timeout);
            while (bytesRead != Length)
            {
                int read = stream.Read(Bytes, bytesRead, Length - bytesRead);
                if (read == 0)
                    return ReadResult.TimedOut;
                else
                    bytesRead += read;
            }
            if (!CheckCrc())
                return ReadResult.CrcError;
            return ReadResult.Ok;
        }

        public void ClearContent()
        {
            for (var i = 0; i < Length; i++)
                Bytes[i] = 0;
        }

        /// <summary>
        /// Compares every byte, including the markers and the CRC.
        /// </summary>
        public bool HasSameContentAs(Xo4Packet packet)
        {
            if (Length != packet.Length)
                return false;
            for (int i = 0; i < Bytes.Length; i++)
                if (Bytes[i] != packet.Bytes[i])
                    return false;
            return true;
        }
    }

}
