using System;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    /// <summary>
    /// The REST channel the desktop reaches the endpoint through.
    /// </summary>
    public interface IHTTPRestServer : IDisposable
    {
        bool Initialize(IHttpServiceSIPEndpoint service, string protocol, int port);

        void Start();

        void Stop();

        bool Started { get; }
    }
}
