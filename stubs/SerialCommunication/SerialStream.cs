// Stand-in for SerialStream of the outside library Xo.Utillities.SerialCommunication, which can't
// be had here. Only the members the project calls. It works on the port's device file through
// libc (Mono's System.IO.Ports.SerialPort cannot open a pseudo-terminal), and hands the line
// settings on to stty.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Xo.Utillities.SerialCommunication
{
    public class SerialStream : IDisposable
    {
        public enum FlowControl { NONE }
        public enum Parity { NONE }
        public enum StopBits { ONE }

        private const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        private const short POLLIN = 1, POLLOUT = 4;
        private const int TCIFLUSH = 0;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc")] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc")] private static extern int tcflush(int fd, int queueSelector);

        private int fd = -1;
        private int readMultiplier, readConstant, writeConstant;

        public string Port { get; private set; }

        /// <summary>
        /// A leading \\.\ (the Windows device prefix) is dropped; the rest names the device file.
        /// </summary>
        public SerialStream(string port)
        {
            Port = port.StartsWith(@"\\.\") ? port.Substring(4) : port;
            fd = open(Port, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (fd < 0)
                throw new IOException("Cannot open " + Port);
        }

        public void SetPortSettings(int baudRate, FlowControl flowControl, Parity parity, int dataBits, StopBits stopBits)
        {
            // The enums hold only the values the project uses: no flow control, no parity, one stop bit.
            var stty = Process.Start(new ProcessStartInfo("stty",
                string.Format("-F {0} {1} raw -echo cs{2} -crtscts -ixon -ixoff -parenb -cstopb", Port, baudRate, dataBits))
                { UseShellExecute = false, RedirectStandardError = true });
            stty.WaitForExit();
            if (stty.ExitCode != 0)
                throw new IOException(stty.StandardError.ReadToEnd());
        }

        /// <summary>
        /// Milliseconds, as the Windows COMMTIMEOUTS: a read waits at most
        /// readConstant + readMultiplier * count, a write at most writeConstant.
        /// </summary>
        public void SetTimeouts(int readInterval, int readMultiplier, int readConstant, int writeMultiplier, int writeConstant)
        {
            this.readMultiplier = readMultiplier;
            this.readConstant = readConstant;
            this.writeConstant = writeConstant + writeMultiplier;
        }

        /// <summary>
        /// A poll interrupted by a signal (Mono's garbage collector sends them) waits again for the
        /// time left.
        /// </summary>
        private bool Wait(short events, int timeout)
        {
            var pfd = new PollFd { fd = fd, events = events };
            var waited = Stopwatch.StartNew();
            int ready;
            do
                ready = poll(ref pfd, 1, Math.Max(0, timeout - (int)waited.ElapsedMilliseconds));
            while (ready < 0 && waited.ElapsedMilliseconds < timeout);
            return ready > 0;
        }

        /// <summary>
        /// Returns the bytes that have come, up to count, or 0 when none came within the read timeout.
        /// A line that is gone (ready, but at its end) throws, as a removed port does.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (!Wait(POLLIN, readConstant + readMultiplier * count))
                return 0;
            var chunk = new byte[count];
            int n = (int)read(fd, chunk, (IntPtr)count);
            if (n <= 0)
                throw new IOException("Read failed on " + Port);
            Array.Copy(chunk, 0, buffer, offset, n);
            return n;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (!Wait(POLLOUT, writeConstant))
                    throw new TimeoutException("Write timed out on " + Port);
                var chunk = new byte[count];
                Array.Copy(buffer, offset, chunk, 0, count);
                int n = (int)write(fd, chunk, (IntPtr)count);
                if (n < 0)
                    throw new IOException("Write failed on " + Port);
                offset += n;
                count -= n;
            }
        }

        /// <summary>
        /// Writes are unbuffered, so there is nothing to push out.
        /// </summary>
        public void Flush()
        {
        }

        /// <summary>
        /// Drops whatever input is waiting.
        /// </summary>
        public void CancelAll()
        {
            tcflush(fd, TCIFLUSH);
        }

        public void Close()
        {
            if (fd >= 0)
                close(fd);
            fd = -1;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
