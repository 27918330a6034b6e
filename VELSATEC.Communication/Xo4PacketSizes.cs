/*
 * Sets the packet length for each size, 6, 7 or 157 bytes, which leaves 2, 3 or 153 payload bytes
 * between the start byte and the CRC.
 */
namespace VELSATEC.Communication
{
    public class Xo4Packet6Bytes : Xo4Packet
    {
        public Xo4Packet6Bytes() : base(6) { }
        public Xo4Packet6Bytes(byte[] initData) : base(6, initData) { }
    }

    public class Xo4Packet7Bytes : Xo4Packet
    {
        public Xo4Packet7Bytes() : base(7) { }
        public Xo4Packet7Bytes(byte[] initData) : base(7, initData) { }
    }

    public class Xo4Packet157Bytes : Xo4Packet
    {
        public Xo4Packet157Bytes() : base(157) { }
        public Xo4Packet157Bytes(byte[] initData) : base(157, initData) { }
    }

}
