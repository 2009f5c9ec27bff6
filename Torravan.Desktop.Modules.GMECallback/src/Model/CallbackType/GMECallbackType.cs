/*
 * Holds one configured callback type: its key, display label, service name, slot duration, default
 * flag and extra context pairs. Instances sort by display label.
 */
using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    internal class GMECallbackType : IGMECallbackType, IComparable<IGMECallbackType>
    {
        public string CallbackType { get; set; }
        public string DisplayName { get; set; }
        public bool IsDefault { get; set; }
        public string ServiceName { get; set; }
        public int TimeSlotDuration { get; set; }
        public KeyValueCollection BusinessContextData { get; set; }

        public int CompareTo(IGMECallbackType other)
        {
            // A null other compares as greater, so this instance sorts before null.
            if (other == null) return -1;
            // Ordering uses only the display name, with string.CompareTo's culture-sensitive
            // comparison. Two types with equal display names compare as equal whatever their other
            // fields hold.
            return DisplayName.CompareTo(other.DisplayName);
        }
    }
}
