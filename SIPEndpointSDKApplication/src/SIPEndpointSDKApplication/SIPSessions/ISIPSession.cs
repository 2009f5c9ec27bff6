using Torravan.Sip.Endpoint;

namespace SIPEndpointSDKApplication.SIPSessions
{
    /// <summary>
    /// The application's side of one SDK session: its status and its video window.
    /// </summary>
    public interface ISIPSession
    {
        int SessionId { get; set; }

        SessionStatus Status { get; set; }

        void Initialize(ServiceSIPEndpoint service, Session session, SessionStatus status);

        void Destroy();

        void StartVideo(bool held);

        void StopVideo(bool destroy, bool hide);
    }
}
