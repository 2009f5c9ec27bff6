/*
 * Declares a screen recording client with a place and a device map, initialization with a wait
 * whose timeout defaults to 0, a hot-seating check, and a close that may send an end request.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    internal interface IScreenRecordingClient
    {
        void Initialize();

        void Close(bool sendEndRequest);

        void WaitForInitialization(int timeout = 0);

        bool IsHotSeatingEnabled();

        string Place { get; set; }

        IDictionary<string, string> Devices { get; set; }
    }
}
