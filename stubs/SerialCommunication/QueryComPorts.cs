// Stand-in for QueryComPorts of the outside library Xo.Utillities.SerialCommunication, which
// can't be had here.
using System;
using System.IO.Ports;

namespace Xo.Utillities.SerialCommunication
{
    public static class QueryComPorts
    {
        /// <summary>
        /// The machine's serial ports, or, where XO_COM_PORTS is set, the comma-separated names it
        /// lists.
        /// </summary>
        public static string[] Get()
        {
            string ports = Environment.GetEnvironmentVariable("XO_COM_PORTS");
            if (ports != null)
                return ports.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return SerialPort.GetPortNames();
        }
    }
}
