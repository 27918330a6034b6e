namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Base class for configuration items
    /// </summary>
    public abstract class ConfigurationItem
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationItem"/> class.
        /// </summary>
        /// <param name="no">Item number.</param>
        public ConfigurationItem(int no)
        {
            Number = no;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Extracts the two byte int.
        /// </summary>
        /// <returns>The two byte int.</returns>
        /// <param name="data">Data.</param>
        /// <param name="offset">Offset.</param>
        protected static int ExtractTwoByteInt(byte[] data, int offset)
        {
            // Reads a little-endian 16-bit value, low byte first, so bytes {0x34, 0x12} give
            // 0x1234 = 4660. The result is always 0..65535 and never negative; offset+1 must lie
            // inside the array.
            return data[offset] + (data[offset + 1] * 256);
        }

        protected static void EncodeAsByteInt(byte[] data, int offset, int value)
        {
            // Writes the inverse of ExtractTwoByteInt: low byte first, then the high byte. Bits
            // above 16 are dropped, so 70000 is stored as 4464.
            data[offset] = (byte)value;
            data[offset + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// Copies from packet.
        /// </summary>
        /// <param name="bytes">Bytes.</param>
        /// <param name="offset">Offset.</param>
        public abstract void CopyFromPacket(byte[] bytes, int offset);

        /// <summary>
        /// Copies to packet.
        /// </summary>
        /// <returns>The to packet.</returns>
        public abstract byte[] CopyToPacket();
        #endregion

        #region Properties
        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number { get; private set; }

        /// <summary>
        /// Returns the current setting as a raw 16-bit number, the form used by the two-byte packet
        /// fields.
        /// </summary>
        public abstract ushort GetValue();

        public abstract string GetValueAsString();

        #endregion
    }
}
