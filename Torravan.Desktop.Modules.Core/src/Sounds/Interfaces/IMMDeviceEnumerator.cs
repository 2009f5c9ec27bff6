/*
 * Declares data-flow direction and device-state flags for audio device enumeration;
 * DeviceState.All is 0xF, the union 1 | 2 | 4 | 8 of the four single states.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Torravan.Desktop.Modules.Core.Sounds.Interfaces
{    
    public enum DataFlow
    {
        Render,
        Capture,
        All,
    }

    [Flags]
    public enum DeviceState
    {
        Active = 0x00000001,
        Disabled = 0x00000002,
        NotPresent = 0x00000004,
        Unplugged = 0x00000008,
        All = 0x0000000F
    }
}
