/*
 * Declares helpers that build request content from a URI, a place and devices, and detect hot
 * seating from a response string.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    public interface IScreenRecordingHelper
    {
        string GetApiV2MeRequestContent(string htccUri, string place, IDictionary<string,string> devices);

        bool IsHotSeatingVersion(string response);
    }
}
