/*
 * Cause codes numbered 0 through 16 without gaps. Empty is 0, so an uninitialized value reads as
 * Empty.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum Cause
    {
        Empty = 0,
        ACD = 1,
        Busy = 2,
        NoAnswer = 3,
        Reject = 4,
        Route = 5,
        Coverage = 6,
        ConverseOn = 7,
        Forward = 8,
        Redirect = 9,
        Transfer = 10,
        SingleStepTransfer = 11,
        Conference = 12,
        AMdetected = 13,
        FaxDetected = 14,
        SITdetected = 15,
        PathOptimization = 16
    }
}
