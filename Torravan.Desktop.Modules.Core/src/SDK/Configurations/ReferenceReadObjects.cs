/*
 * Plain holder pairing ReferenceId, PacketId, ObjectType, Count and TotalCount with a callback
 * typed Action<IEventConfReadObjects>. It also holds an optional StartDate, a BackgroundMode and a
 * RemoveUserProperties flag, and it has no behaviour of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    [ExcludeFromCodeCoverage]
    internal class ReferenceReadObjects : IReferenceReadObjects
    {
        public int ReferenceId { get; set; }

        public  CfgObjectType ObjectType { get; set; }

        public  Action<IEventConfReadObjects> Action { get; set; }

        public  int TotalCount { get; set; }

        public  int Count { get; set; }

        public  int PacketId { get; set; }

        public  DateTime? StartDate { get; set; }

        public  bool RemoveUserProperties { get; set; }

        public  BackgroundMode BackgroundMode { get; set; }
    }
}
