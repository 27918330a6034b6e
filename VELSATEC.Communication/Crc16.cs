/*
 * Computes a 16-bit CRC with polynomial 0x1021 from start value 0xFFFF, either bit by bit through
 * SimpleNextByte or a byte at a time through a 256-entry table built on the first table call. Both
 * paths update the shared crc register, and every block method resets that register first. Bitwise
 * results pass through SimpleGetCrc or Crc for bit reversal and a 0xFFFF XOR, while the table
 * methods return the raw register.
 */
using System;

namespace VELSATEC.Communication
{
	/// <summary>
	/// Creates a 16-bit CRC value by using a polynomial with a 16-bit spread, CCITT standard.
	/// </summary>
    public class Crc16 
	{
        /// <summary>
        /// The table keeps the form Reflect had when it was first built; changing Reflect later
        /// does not rebuild it.
        /// </summary>
        private bool tableReady = false;
        private ushort[] table = new ushort[256];

        public bool Reflect { 
            get { return reflect; }
            set { reflect = value; }
        }
        public bool ReflectCrc { 
            get { return reflectCrc; }
            set { reflectCrc = value; }
        }
		public UInt16 Crc
		{
            get
            {
                if (reflectCrc)
                    return (UInt16)(CrcXorOutput ^ ReverseBits(crc));
				return (UInt16) (CrcXorOutput ^ crc);
            }
		}

        private UInt16 crc = ResetValue;
        private static readonly UInt16 polynomial = 0x1021;
        private static readonly UInt16 CrcXorOutput = 0xffff;
        private static readonly UInt16 ResetValue = 0xffff;
        private bool reflect = true;
        private bool reflectCrc = true;


        public Crc16() {  }


		public void Reset() { crc = ResetValue;  }


		/// <summary>
		/// Mirrors all 16 bits, e.g. 0x1021 becomes 0x8408.
		/// </summary>
		private UInt16 ReverseBits(UInt16 x)
		{
			UInt16 reflectedValue = 0;
			for (int i = 15; i >= 0; i--)
			{
				reflectedValue |= (UInt16)((x & 1) << i);
				x >>= 1;
			}
			return reflectedValue;
		}


		private byte ReverseBits(byte b)
		{
			byte value = 0;
			for (int i = 7; i >= 0; i--)
			{
				value |= (byte) ((b & 1) << i);
				b >>= 1;
			}
			return value;
		}


        /// <summary>
        /// This is an MSB-first step: the byte, reversed first when Reflect is on, is XORed into
        /// the high half of the register. Then each of eight left shifts XORs in the polynomial
        /// when bit 0x8000 was set before the shift.
        /// </summary>
        public void SimpleNextByte(Byte b)
        {
            if (reflect)
                b = ReverseBits(b);
            crc ^= (UInt16)(b << 8);
            for (int j = 0; j < 8; j++)
            {
                if ((crc & 32768) != 0)
                    crc = (UInt16)((crc << 1) ^ polynomial);
                else
                    crc <<= 1;
            }
        }


		/// <summary>
		/// Feeds bytes from the end of the range back to its start, so offset 2 and length 3 feed
		/// data[4], data[3], data[2]. Length 0 feeds nothing and yields 0xFFFF XOR 0xFFFF = 0.
		/// </summary>
		public UInt16 SimpleComputeBlock(byte[] data, int offset, int length)
		{
            crc = ResetValue;
			for (int i = offset + length - 1; i >= offset; i--) 
				SimpleNextByte(data[i]);
			return SimpleGetCrc();
		}


        public UInt16 SimpleComputeBlock(byte[] data, int length)
        {
            crc = ResetValue;
            for (int i = length - 1; i >= 0; i--)
                SimpleNextByte(data[i]);
            return SimpleGetCrc();
        }


		public UInt16	SimpleGetCrc()
		{
			if (reflectCrc)
                return (UInt16) (CrcXorOutput ^ ReverseBits(crc));
			return (UInt16) (CrcXorOutput ^ crc);
		}


        /// <summary>
        /// With Reflect off, index 1 starts as 0x0100, reaches 0x8000 after seven shifts and ends
        /// as 0x1021. With Reflect on, both the index and the result are bit-reversed for the
        /// LSB-first update.
        /// </summary>
        public UInt16 CreateTableEntry(int index)
        {
            UInt16 crc;
            UInt16 b = (ushort)index;
            if (reflect)
                b = ReverseBits((byte)b);
            crc = (UInt16)(b << 8);
            for (int j = 0; j < 8; j++)
            {
                if ((crc & 32768) != 0)
                    crc = (UInt16)((crc << 1) ^ polynomial);
                else
                    crc <<= 1;
            }
            if (reflect)
                crc = ReverseBits(crc);
            return crc;            
        }

        private void CreateTable()
        {
            for (int i = 0; i < 256; i++)
                table[i] = CreateTableEntry(i);
            Console.WriteLine();
        }



        /// <summary>
        /// Walks the range forward. With ReflectCrc on, the table index comes from the register's
        /// low byte and the register shifts right; with it off, the index comes from the high byte
        /// and the register shifts left. The result skips the 0xFFFF XOR and reversal that the Crc
        /// property applies.
        /// </summary>
        public UInt16 ComputeCrcUsingTable(byte[] data, int offset, int length)
        {
            int i;
            crc = ResetValue;
            if (!tableReady)
            {
                CreateTable();
                tableReady = true;
            }
            if (reflectCrc)
                for (i = offset; i < offset + length; i++)
                    crc = (UInt16)((table[((crc ^ data[i]) & 0xff)]) ^ (crc >> 8));
            else
                for (i = offset; i < offset + length; i++)
                        crc = (UInt16)((table[(((crc >> 8) ^ data[i]) & 0xff)]) ^ (crc << 8));
            return crc;
        }

        public UInt16 ComputeCrcUsingTable(byte[] data, int length)
        {
            int i;
            crc = ResetValue;
            if (!tableReady)
            {
                CreateTable();
                tableReady = true;
            }
            if (reflectCrc)
                for (i = 0; i < length; i++)
                    crc = (UInt16)((table[((crc ^ data[i]) & 0xff)]) ^ (crc >> 8));
            else
                for (i = 0; i < length; i++)
                    crc = (UInt16)((table[(((crc >> 8) ^ data[i]) & 0xff)]) ^ (crc << 8));
            return crc;
        }
	}
}
