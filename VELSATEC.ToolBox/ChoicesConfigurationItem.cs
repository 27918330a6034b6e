using System;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// An instance of this class represents a configuration option the user selects
    /// from a list of options. Options are referenced via the SelectedIndex property. 
    /// Valid values for this property are 0..NumberOfChoices-1.
    /// </summary>
    public class ChoicesConfigurationItem : ConfigurationItem
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ChoicesConfigurationItem"/> class.
        /// </summary>
        /// <param name="no">Item number.</param>
        public ChoicesConfigurationItem(int no) : base(no)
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
            // Bytes offset..offset+1 are not read here; the selected index sits at offset+2 as a
            // little-endian pair.
            SelectedIndex = ExtractTwoByteInt(data, offset + 2);
            // The choice count is a single byte, so at most 255 options can be described.
            this.NumberOfChoices = data[offset + 4];
            // A count of zero leaves an empty array, and every later lookup then falls back to
            // "?".
            Choices = new string[NumberOfChoices];
            for (int i = 0; i < NumberOfChoices; i++)
            {
                // Each option name is a fixed 8-byte field packed back to back after the count, so
                // option i starts at offset+5+8*i; option 2 starts at offset+21. Padding bytes
                // stay in the string, because nothing trims them.
                string str = System.Text.Encoding.UTF7.GetString(data, offset + 5 + (i * 8), 8);
                Choices[i] = str;
            }
        }

        /// <summary>
        /// Copies to packet.
        /// </summary>
        /// <returns>The to packet.</returns>
        public override byte[] CopyToPacket()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <returns>The value as string.</returns>
        public override string GetValueAsString()
        {
            // An index outside 0..NumberOfChoices-1, or Choices still null before any packet is
            // read, throws here; either case yields "?" instead of an exception.
            try
            {
                return Choices[SelectedIndex];
            }
            catch (Exception)
            {
                return "?";
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        public override ushort GetValue()
        {
            // The index comes from two packet bytes, so it fits in a ushort without loss.
            return (ushort)SelectedIndex;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="T:VELSATEC.ToolBox.ChoicesConfigurationItem"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="T:VELSATEC.ToolBox.ChoicesConfigurationItem"/>.</returns>
        public override string ToString()
        {
            return GetValueAsString();
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the number of choices.
        /// </summary>
        /// <value>The number of choices.</value>
        public int NumberOfChoices { get; set; }

        /// <summary>
        /// Gets or sets the choices.
        /// </summary>
        /// <value>The choices.</value>
        public string[] Choices { get; set; }
        #endregion
    }
}
