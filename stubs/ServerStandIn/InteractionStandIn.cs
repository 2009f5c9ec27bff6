using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace ServerStandIn
{
    /// <summary>
    /// Interaction server (base port + 3): acknowledges the registration and logs the agent in
    /// on the media of the request.
    /// </summary>
    sealed class InteractionStandIn : StandIn
    {
        public InteractionStandIn(int basePort) : base(basePort + 3, new InteractionServerProtocolFactory()) { }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var login = request as RequestAgentLogin;
            if (login != null)
            {
                EventAgentLogin loggedIn = EventAgentLogin.Create();
                loggedIn.MediaList = login.MediaList;
                loggedIn.AgentDescription = AgentDescription.Create(login.TenantId, login.PlaceId, login.AgentId);
                loggedIn.Reason = login.Reason;
                yield return loggedIn;
                yield break;
            }
            EventAck ack = EventAck.Create();
            ack.Extension = new KeyValueCollection { { "ServerVersion", "stand-in" } };
            yield return ack;
        }
    }
}
