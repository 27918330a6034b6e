/*
 * Exercises Xo4Connection against the unit process that UnitFixture reaches through a
 * pseudo-terminal, and tests the packet classes on their own. XO_COM_PORTS is the comma-separated
 * list of ports the connection scans. Tests that change it rely on Dispose to close the connection
 * and point the variable back at the fixture's port. PacketTests needs no unit: it checks the CRC,
 * the framing and the layout of command and flash packets, in memory or through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSATEC.Communication;
using Xunit;

namespace VELSATEC.Tests
{
    /// <summary>
    /// Shares the one UnitFixture with every class in the unit collection; xUnit runs these tests
    /// one at a time, so they never use the serial line together.
    /// </summary>
    [Collection("unit")]
    public class CommunicationTests : IDisposable
    {
        private readonly UnitFixture unit;
        private readonly Xo4Connection connection = new Xo4Connection();

        public CommunicationTests(UnitFixture unit)
        {
            this.unit = unit;
        }

        public void Dispose()
        {
            connection.Close();
            // Environment variables are process-wide, so a change made by one test would otherwise
            // carry over into the next.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.Port);
        }

        /// <summary>
        /// A request the unit answers with a long reply; the reply test expects 'I' at data byte 2.
        /// </summary>
        private static Xo4Packet157Bytes Echo()
        {
            return new Xo4Packet157Bytes(new byte[] { 0x80, 5, 0x09 });
        }

        [Fact]
        public void OpenAutomaticallyReportsEachPortAndKeepsTheUnitsOpen()
        {
            // The first entry is a path that does not exist, so the scan must fail there and go on
            // to the real port.
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.State + "/missing," + unit.Port);
            var events = new List<string>();
            connection.AutoConnectEvent += (s, e) => events.Add(e.EventType + " " + e.CurrentPort + " " + e.CurrentPortNumber + "/" + e.NumberOfPorts);

            Assert.True(connection.OpenAutomatically());

            // Each port raises PortScanBegun with its 1-based number out of the total, and the
            // port where the unit answers adds Xo4Found. That gives 1/2 for the bad path and 2/2
            // twice for the real one.
            Assert.Equal(new[] { "PortScanBegun " + unit.State + "/missing 1/2", "PortScanBegun " + unit.Port + " 2/2", "Xo4Found " + unit.Port + " 2/2" }, events);
            Assert.True(connection.IsConnected);
            Assert.Equal(unit.Port, connection.Port);
        }

        [Fact]
        public void OpenAutomaticallyFindsNoUnitOnAMissingPort()
        {
            Environment.SetEnvironmentVariable("XO_COM_PORTS", unit.State + "/missing");
            Assert.False(connection.OpenAutomatically());
            Assert.False(connection.IsConnected);
        }

        [Fact]
        public void OpenAutomaticallyWithBootCheckFindsTheUnit()
        {
            Assert.True(connection.OpenAutomaticallyWithBootCheck());
            connection.SendPacket(new CommandPacket(Command.StartProgram));
        }

        [Fact]
        public void SendAndReceiveGetsTheUnitsReply()
        {
            Assert.True(connection.Open(unit.Port));
            var reply = new Xo4Packet157Bytes();
            // Waits up to 750 ms per try, for at most 3 tries.
            Assert.True(connection.SendAndReceive(Echo(), reply, 750, 3));
            Assert.Equal((byte)'I', reply.GetDataByteAt(2));
            Assert.True(reply.CheckCrc());
        }

        [Fact]
        public void ReadPacketTellsTimeoutAndCrcError()
        {
            Assert.True(connection.Open(unit.Port));
            // Nothing has been sent, so no bytes arrive and the read gives up after 200 ms.
            Assert.Equal(ReadResult.TimedOut, connection.ReadPacket(new Xo4Packet6Bytes(), 200));
            // The first six bytes of a long reply do not make a good short packet.
            connection.SendPacket(Echo());
            Assert.Equal(ReadResult.CrcError, connection.ReadPacket(new Xo4Packet6Bytes(), 750));
        }

        [Fact]
        public void SendAndReceiveChecksConnectionAndRetries()
        {
            // Before Open, every call throws NotConnectedException, whatever its arguments.
            Assert.Throws<NotConnectedException>(() => connection.SendPacket(Echo()));
            Assert.Throws<NotConnectedException>(() => connection.ReadPacket(new Xo4Packet6Bytes(), 10));
            Assert.Throws<NotConnectedException>(() => connection.SendAndReceive(Echo(), new Xo4Packet157Bytes(), 10, 1));
            Assert.True(connection.Open(unit.Port));
            // A negative try count is rejected, while zero tries is accepted and simply returns
            // false.
            Assert.Throws<ArgumentException>(() => connection.SendAndReceive(Echo(), new Xo4Packet157Bytes(), 10, -1));
            Assert.False(connection.SendAndReceive(Echo(), new Xo4Packet157Bytes(), 10, 0));
            // The unit does not answer the start of a configuration write: each try waits its timeout.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Assert.False(connection.SendAndReceive(new Xo4Packet157Bytes(new byte[] { 0x80, 5, 0x86 }), new Xo4Packet157Bytes(), 200, 2));
            // Two tries of 200 ms each take about 400 ms; the 380 bound leaves room for timer
            // slack.
            Assert.True(watch.ElapsedMilliseconds >= 380);
        }
    }

    public class PacketTests
    {
        private class Packet13 : Xo4Packet
        {
            /// <summary>
            /// A 13-byte packet built from the nine ASCII digits, used only to test the CRC.
            /// </summary>
            public Packet13() : base(13, System.Text.Encoding.ASCII.GetBytes("123456789")) { }
        }

        [Fact]
        public void CrcIsCcittFalseOverThePayload()
        {
            var packet = new Packet13();
            // 0x29B1 is the CRC-16/CCITT-FALSE check value of "123456789", stored high byte first
            // in bytes 10 and 11.
            packet.Bytes[10] = 0x29;
            packet.Bytes[11] = 0xB1;
            Assert.True(packet.CheckCrc());
            // Flipping one bit of byte 5 must make the same stored CRC fail.
            packet.Bytes[5] ^= 1;
            Assert.False(packet.CheckCrc());
        }

        [Fact]
        public void WrittenPacketIsFramedAndReadsBack()
        {
            // A SerialStream opened on a temporary file writes the frame to disk, where its bytes
            // can be checked and then read back.
            var path = System.IO.Path.GetTempFileName();
            var stream = new Xo.Utillities.SerialCommunication.SerialStream(path);
            new CommandPacket(Command.BootCheck).WriteToStream(stream);
            stream.Close();
            var bytes = System.IO.File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 0xFA, 0x40, 0xC0 }, bytes.Take(3));
            Assert.Equal(0xFE, bytes[5]);

            stream = new Xo.Utillities.SerialCommunication.SerialStream(path);
            var packet = new Xo4Packet6Bytes();
            // Reading the file back as a six-byte packet must succeed within 100 ms and give
            // exactly the bytes written.
            Assert.Equal(ReadResult.Ok, packet.ReadFromStreamWithTimeout(stream, 100));
            stream.Close();
            System.IO.File.Delete(path);
            Assert.Equal(bytes, packet.Bytes);
        }

        [Fact]
        public void CommandPacketShiftsTheCommand()
        {
            var packet = new CommandPacket(Command.DeleteFlash);
            Assert.Equal(new byte[] { 0, 0x40, 0xD0, 0, 0, 0 }, packet.Bytes);
        }

        [Fact]
        public void LongFlashPacketTakesAtMost152BytesFromTheOffset()
        {
            // Each byte holds its 1-based position, so any packet byte shows which data byte was
            // copied into it.
            var data = new byte[200];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i + 1);

            // From offset 0, data bytes 1 to 152 fill packet bytes 2 to 153.
            var full = new LongFlashPacket(data, 0);
            Assert.Equal(0x80, full.Bytes[1]);
            Assert.Equal(1, full.Bytes[2]);
            Assert.Equal(152, full.Bytes[153]);

            // From offset 152 only 48 bytes remain: values 153 to 200 land in packet bytes 2 to
            // 49, and byte 50 stays zero.
            var last = new LongFlashPacket(data, 152);
            Assert.Equal(153, last.Bytes[2]);
            Assert.Equal(200, last.Bytes[49]);
            Assert.Equal(0, last.Bytes[50]);
            // At offset 200 nothing is left to copy, so the data area stays zero.
            Assert.Equal(0, new LongFlashPacket(data, 200).Bytes[2]);
        }
    }
}
