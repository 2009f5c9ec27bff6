/*
 * DirectShow front end: lists devices in a filter category, gives an audio device enumerator,
 * exposes NewGraphBuilder and NewInfinitePinFilter, and finds a pin by direction and index.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using DirectShowLib;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    using Interfaces;

    public interface IDSFrontEnd
    {
        IDSDeviceFrontEnd[] GetDevicesOfCat(Guid FilterCategory);
        IMMDeviceEnumerator GetMMDeviceEnumerator();
        IFilterGraph2 NewGraphBuilder { get; }
        IBaseFilter NewInfinitePinFilter { get; }
        IPin FindPinByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex);
        void Dispose();
    }
}
