namespace VELSATEC.Communication
{
    /// <summary>
	/// The command packet length is 6 bytes. The data portion is located at [1..2].
    /// </summary>
    public class CommandPacket : Xo4Packet6Bytes
    {
        /// <summary>
        /// The header and body fill the two bytes covered by the CRC.
        /// </summary>
        public CommandPacket(Command command)
            : base()
        {
            Bytes[1] = (byte)(0x40 | PC_ID);  // Message header
            Bytes[2] = (byte)((byte)command << 4);     // Message body contains the command enumerator << 4
        }
    }

}
