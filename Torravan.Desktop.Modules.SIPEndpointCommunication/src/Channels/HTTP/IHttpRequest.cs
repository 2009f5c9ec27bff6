/*
 * Contract for an HTTP request: Initialize sets it up from target, methods, service and content,
 * and ToString renders it as text.
 */
namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public interface IHttpRequest
    {
        void Initialize(
            string host,
            int port,
            string method,
            string service,
            string reqMethod,
            string content);

        string ToString();
    }
}
