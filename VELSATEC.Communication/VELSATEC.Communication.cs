/*
 * Command codes that go into the high nibble of a command packet's body byte, plus the outcomes of
 * reading a packet.
 */
namespace VELSATEC.Communication
{
    public enum Command
    {
        GotoBootLoader  = 15,
        StartProgram    = 14,
        DeleteFlash     = 13,
        BootCheck       = 12,
        DeleteUserData  = 11,
        SendUserData    = 10
    }

    public enum ReadResult
    {
        Ok,
        CrcError,
        TimedOut
    }
}
