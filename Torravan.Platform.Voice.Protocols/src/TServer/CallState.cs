/*
 * Outcome and condition codes for a call, running from Ok at 0 to SilenceDetected at 32, then
 * Deafened and Held at 49 and 50.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum CallState
    {
        Ok = 0,
        Transferred = 1,
        Conferenced = 2,
        GeneralError = 3,
        SystemError = 4,
        RemoteRelease = 5,
        Busy = 6,
        NoAnswer = 7,
        SitDetected = 8,
        AnsweringMachineDetected = 9,
        AllTrunksBusy = 10,
        SitInvalidnum = 11,
        SitVacant = 12,
        SitIntercept = 13,
        SitUnknown = 14,
        SitNocircuit = 15,
        SitReorder = 16,
        FaxDetected = 17,
        QueueFull = 18,
        Cleared = 19,
        Overflowed = 20,
        Abandoned = 21,
        Redirected = 22,
        Forwarded = 23,
        Consult = 24,
        Pickedup = 25,
        Dropped = 26,
        Droppednoanswer = 27,
        Unknown = 28,
        Covered = 29,
        ConverseOn = 30,
        Bridged = 31,
        SilenceDetected = 32,
        /// <summary>
        /// Values jump from 32 to 49 here, so a cast from 33 through 48 yields a value with no
        /// member name.
        /// </summary>
        Deafened = 49,
        Held = 50,
    }
}
