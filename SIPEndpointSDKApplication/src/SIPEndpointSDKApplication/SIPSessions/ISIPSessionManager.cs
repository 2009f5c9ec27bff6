using Torravan.Sip.Endpoint;

namespace SIPEndpointSDKApplication.SIPSessions
{
    /// <summary>
    /// Keeps one SIP session per SDK session id.
    /// </summary>
    public interface ISIPSessionManager
    {
        ISIPSession GetOrNewSIPSession(ServiceSIPEndpoint service, Session session, SessionStatus status);

        ISIPSession GetSIPSession(Session session);

        void DestroySIPSession(int sessionId);
    }
}
