/*
 * Wraps up to 152 bytes of data, starting at offset, into a 157-byte packet after a header byte;
 * shorter input leaves the rest of the payload zero.
 */
namespace VELSATEC.Communication
{
    public class LongFlashPacket : Xo4Packet157Bytes
    {
        private enum FlashFrameLength
        {
            Long = 152,
            Short = 19
        }

        public LongFlashPacket(byte[] data, int offset)
        {
            Bytes[1] = (byte)(0x80 | PC_ID);  // Xform packet header.
            int count = data.Length - offset;
            if (count > (int)FlashFrameLength.Long)
                count = (int)FlashFrameLength.Long;
            for (int i = 0; i < count; i++)
                Bytes[2 + i] = data[offset + i];
        }
    }
}
