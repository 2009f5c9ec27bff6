/*
 * Contract for an HTTP response: Parse takes the raw response text, and the properties hold the
 * full header, status line parts, header map, payload and a keyed result map.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public interface IHttpResponse
    {
        string FullHeader { get; set; }
        string Payload { get; set; }
        string ProtocolVersion { get; set; }
        string StatusCode { get; set; }
        string Status { get; set; }

        Dictionary<string, string> Headers { get; set; }
        Dictionary<string, object> Result { get; set; }

        void Parse(string response);
    }
}
