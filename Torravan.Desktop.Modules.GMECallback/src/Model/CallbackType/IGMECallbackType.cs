using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    /// <summary>
    /// IComparable lets lists of callback types be sorted. The order is whatever the
    /// implementation's CompareTo defines.
    /// </summary>
    public interface IGMECallbackType : IComparable<IGMECallbackType>
    {
        // Type is normaly "Immediate", "Schedule", ...
        string CallbackType { get; set; }
        // Nice name to display
        string DisplayName { get; set; }
        // Option 'callback-definition'
        bool IsDefault { get; set; }
        // Option 'callback-type-to-service-name'
        string ServiceName { get; set; }
        // Option 'callback-type-to-time-slot-duration'
        int TimeSlotDuration { get; set; }

        // Business Context Data
        KeyValueCollection BusinessContextData { get; set; }
    }
}
