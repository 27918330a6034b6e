/*
 * Reads a configuration item id from bytes 4 and 5 of the inherited byte buffer, and formats the
 * first Length bytes as a comma-separated decimal list.
 */
using System.Text;

namespace VELSATEC.ToolBox
{
    using VELSATEC.Communication;
    public class ConfigurationItemPacket : Xo4Packet157Bytes
    {
        #region Constructor
        public ConfigurationItemPacket()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Little-endian, with byte 4 as the low byte, so bytes 4 = 3 and 5 = 1 give 259.
        /// </summary>
        public int ItemId { get { return (Bytes[5] * 256) + Bytes[4]; } }
        #endregion

        #region ToString

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Empty for the first byte, so no separator comes before it.
            string del = "";

            for (int i = 0; i < Length; i++)
            {
                sb.Append(del + Bytes[i]);
                del = ", ";
            }
            return sb.ToString();
        }
        #endregion
    }
}
