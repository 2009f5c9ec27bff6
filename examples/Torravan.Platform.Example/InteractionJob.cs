/*
 * Registers with the interaction server as an agent application and prints the server version from
 * the server context. It then logs agent E-101 in at place Place_5001 with a Login reason, sending
 * a media list with chat and email each set to 1. Last, it prints the agent, place and media names
 * from the EventAgentLogin reply and closes.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace Torravan.Platform.Example
{
    /// <summary>Logs an agent in on chat and e-mail at the interaction server.</summary>
    sealed class InteractionJob : Job
    {
        public InteractionJob() : base(3) { }

        public override void Run(Endpoint server)
        {
            var protocol = new InteractionServerProtocol(server) { ClientName = "example", ClientType = InteractionClient.AgentApplication };
            protocol.Open(Wait);
            Print("registered, server version {0}", protocol.ServerContext.ServerVersion);
            RequestAgentLogin login = RequestAgentLogin.Create(101, "Place_5001", ReasonInfo.Create("Login", "start of shift"));
            login.AgentId = "E-101";
            login.MediaList = new KeyValueCollection { { "chat", 1 }, { "email", 1 } };
            var loggedIn = Expect<EventAgentLogin>(protocol.Request(login, Wait));
            Print("{0}: agent {1} at {2}, media {3}", loggedIn.Name, loggedIn.AgentDescription.AgentId,
                loggedIn.AgentDescription.PlaceId, string.Join(",", loggedIn.MediaList.AllKeys));
            protocol.Close(Wait);
        }
    }
}
