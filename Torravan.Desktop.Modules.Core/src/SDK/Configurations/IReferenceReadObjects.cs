/*
 * Internal record of one pending read request: reference id, object type, the callback that
 * receives IEventConfReadObjects packets, counts, packet id, start time and background mode.
 */
using System;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    internal interface IReferenceReadObjects
    {
        int ReferenceId { get; set; }
        CfgObjectType ObjectType { get; set; }
        Action<IEventConfReadObjects> Action { get; set; }
        int TotalCount { get; set; }
        int Count { get; set; }
        int PacketId { get; set; }
        DateTime? StartDate { get; set; }
        bool RemoveUserProperties { get; set; }
        BackgroundMode BackgroundMode { get; set; }
    }
}
