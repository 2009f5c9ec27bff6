/*
 * Contract for a disposable HTTP client that is started with a host, port and security options,
 * then sends each IHttpRequest through Request and returns an IHttpResponse.
 */
using System;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public interface IHttpRestClient : IDisposable
    {
        string Host { get; }
        int Port { get; }
        void Start(string host, int port, string protocol, bool isIpV6, int securityLevel, string certificateSearchValue, string agentEmailAddress, string subjectCriteria, string subjectMatchingProperties);
        void Stop();
        IHttpResponse Request(IHttpRequest request);
    }
}
