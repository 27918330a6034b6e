namespace VELSATEC.ToolBox
{
    /// <summary>
    /// An instance of this class represents an integer configuration option with
    /// a value within a fixed integer range.
    /// </summary>
    public class IntegerRangeConfigurationItem : ConfigurationItem
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerRangeConfigurationItem"/> class.
        /// </summary>
        /// <param name="no">Item number.</param>
        public IntegerRangeConfigurationItem(int no) : base(no)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies from packet.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        public override void CopyFromPacket(byte[] data, int offset)
        {
            // The four fields follow the same leading gap of two bytes as in the choices item and
            // are read in the fixed order value, max, min, step, each a little-endian pair. Each
            // value is 0..65535, so a minimum can never come out negative.
            Value = ExtractTwoByteInt(data, offset + 2);
            Max = ExtractTwoByteInt(data, offset + 4);
            Min = ExtractTwoByteInt(data, offset + 6);
            // The step size is stored as read; zero is not rejected here.
            StepSize = ExtractTwoByteInt(data, offset + 8);
        }

        /// <summary>
        /// Copies to packet.
        /// </summary>
        /// <returns>The to packet.</returns>
        public override byte[] CopyToPacket()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <returns>The value as string.</returns>
        public override string GetValueAsString()
        {
            return this.Value.ToString();
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        public override ushort GetValue()
        {
            // Value is 0..65535 when read from a packet, but a larger value set directly is
            // truncated to its low 16 bits.
            return (ushort)Value;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="T:VELSATEC.ToolBox.IntegerRangeConfigurationItem"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="T:VELSATEC.ToolBox.IntegerRangeConfigurationItem"/>.</returns>
        public override string ToString()
        {
            // Goes through the ushort conversion, so this can differ from GetValueAsString when
            // Value was set outside 0..65535.
            return GetValue().ToString();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the max.
        /// </summary>
        /// <value>The max.</value>
        public int Max { get; set; }

        /// <summary>
        /// Gets or sets the min.
        /// </summary>
        /// <value>The min.</value>
        public int Min { get; set; }

        /// <summary>
        /// Gets or sets the size of the step.
        /// </summary>
        /// <value>The size of the step.</value>
        public int StepSize { get; set; }

        #endregion
    }
}
