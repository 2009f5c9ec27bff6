/*
 * Declares the callback for object statistic presence updates and the status values and warning
 * direction used alongside ObjectStatisticPresence.
 */
using Torravan.Platform.Reporting.Protocols.StatServer.Events;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public delegate void ObjStatPresenceMethodDelegate(ObjectStatisticPresence status);

    public enum ObjectStatisticPresenceStatus
    {
        Free,
        Warning,
        Error,
        Undefined,
        NOT_READY_PRESENCE_STATE,
        Empty,
        PartiallyFull,
        Full,
        Statistic
    }
    public enum WarningDirection
    {
        Upper,
        Lower
    }
}
