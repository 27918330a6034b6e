/*
 * Thrown by Xo4Connection send and read methods when IsConnected is false.
 */
using System;

namespace VELSATEC.Communication
{
    public class NotConnectedException : Exception
    {
        public NotConnectedException()
        {
        }
    }
}
