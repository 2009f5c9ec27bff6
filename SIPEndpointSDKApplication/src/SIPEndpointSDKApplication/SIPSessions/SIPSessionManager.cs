using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Sip.Endpoint;
using Torravan.Sip.Endpoint.Provider;

using SIPEndpointSDKApplication;



namespace SIPEndpointSDKApplication.SIPSessions
{
    /// <summary>
    /// Sip Session Manager
    /// </summary>
    public class SIPSessionManager : ISIPSessionManager
    {
        /// <summary>
        /// SIPSessionManager Constructor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="logger"></param>
        public SIPSessionManager(IUnityContainer container, ILogger logger)
        {
            _logger = logger.CreateChildLogger("SIPSessionManager");
            _logger.Debug("SIPSessionManager()");

            _container = container;
            // Sessions are keyed by the SDK session int id; one SIPSession exists per id until
            // DestroySIPSession.
            _sipSessions = new Dictionary<int, ISIPSession>();
        }


        #region Manage SIP Session
        /// <summary>
        /// Get or create new SIPSession. Keep SIPSession in Dict
        /// </summary>
        /// <param name="service"></param>
        /// <param name="session"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public ISIPSession GetOrNewSIPSession(ServiceSIPEndpoint service, Session session, SessionStatus status)
        {
            ISIPSession sipSession = null;

            // look for sessionId in dictionnary
            if (_sipSessions.ContainsKey(session.SessionIntId) == false)
            {
                // new sip session must be created
                sipSession = _container.Resolve<ISIPSession>();  
                // The id is set and the session added before Initialize, so a repeat lookup during
                // initialization finds it instead of creating another.
                sipSession.SessionId = session.SessionIntId;

                // adding in dictionnary
                _sipSessions.Add(session.SessionIntId, sipSession);

                // initialize
                sipSession.Initialize(service, session, status);
            }
            // already existing sip session
            else
            {
                sipSession = _sipSessions[session.SessionIntId];
                // An existing session only gets its status updated; Initialize is not called
                // again.
                sipSession.Status = status;
            }
            

            return sipSession;
        }
        /// <summary>
        /// Get SIPSession associated to SipCall. 
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public ISIPSession GetSIPSession(Session session)
        {
            // Returns null when no session is registered for the id.
            ISIPSession sipSession = null;

            // look for sessionId in dictionnary
            if (_sipSessions.ContainsKey(session.SessionIntId) == true)
            {
                sipSession = _sipSessions[session.SessionIntId];
            }

            return sipSession;
        }
        /// <summary>
        /// Destroy SipSession
        /// </summary>
        /// <param name="sessionId"></param>
        public void DestroySIPSession(int sessionId)
        {
            // look for sessionId in dictionnary
            if (_sipSessions.ContainsKey(sessionId) == true)
            {
                ISIPSession sipSession = _sipSessions[sessionId];
                // Destroy runs before removal so the window and layout events are released while
                // the session can still be reached.
                sipSession.Destroy();
                _sipSessions.Remove(sessionId);
            }
        }
        #endregion

        #region Private Members
        private Dictionary<int, ISIPSession> _sipSessions;
        
        private ILogger _logger;
        private IUnityContainer _container;
       
        #endregion // Private Member
    }
}
