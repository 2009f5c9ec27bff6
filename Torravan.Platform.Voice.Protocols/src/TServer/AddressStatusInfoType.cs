/*
 * Status values an address can report, numbered 0 through 10 without gaps, with Idle as the zero
 * default.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum AddressStatusInfoType
    {
        Idle = 0,
        Origination = 1,
        Dialing = 2,
        Talking = 3,
        Ringing = 4,
        Held = 5,
        Treatment = 6,
        LockedOut = 7,
        Maintenance = 8,
        Available = 9,
        Vacant = 10
    }
}
