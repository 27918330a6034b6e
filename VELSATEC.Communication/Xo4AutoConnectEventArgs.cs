/*
 * Carries port-scan progress: the event kind, the port name, its 1-based position and the total
 * port count. Xo4Connection raises PortScanBegun before trying each port and Xo4Found when a port
 * answers.
 */
using System;

namespace VELSATEC.Communication
{
    public class Xo4AutoConnectEventArgs : EventArgs
    {
        public Xo4AutoConnectEventType EventType { get; private set;  }
        public string CurrentPort { get; private set; }
        public int CurrentPortNumber { get; private set; }
        public int NumberOfPorts { get; private set; }

        public Xo4AutoConnectEventArgs(Xo4AutoConnectEventType eventType, string currentPort, int currentPortNumber, int numberOfPorts)
        {
            EventType = eventType;
            CurrentPort = currentPort;
            CurrentPortNumber = currentPortNumber;
            NumberOfPorts = numberOfPorts;
        }
    }

    public enum Xo4AutoConnectEventType
    {
        PortScanBegun,
        Xo4Found
    }

}
