/*
 * Event data type with no members beyond those of EventArgs.
 */
using System;

namespace VELSATEC.Communication
{
    public class Xo4ConnectionEventArgs : EventArgs
    {
    }
}
