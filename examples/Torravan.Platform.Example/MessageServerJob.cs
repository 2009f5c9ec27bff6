/*
 * Connects to the message server as client 1 and sends an Info log entry numbered 4000. It then
 * waits for the next incoming event, expects an EventLogMessage, and prints its level, entry id,
 * sending client and text before closing.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Management.Protocols;
using Torravan.Platform.Management.Protocols.MessageServer;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;

namespace Torravan.Platform.Example
{
    /// <summary>Sends a log message to the message server and receives it back as a subscriber.</summary>
    sealed class MessageServerJob : Job
    {
        public MessageServerJob() : base(7) { }

        public override void Run(Endpoint server)
        {
            var protocol = new MessageServerProtocol(server) { ClientId = 1, ClientName = "example", ClientHost = "localhost" };
            protocol.Open(Wait);
            RequestLogMessage request = RequestLogMessage.Create();
            request.EntryId = 4000;
            request.EntryText = "example started";
            request.Level = LogLevel.Info;
            // Send returns no reply, unlike Request. The entry comes back as a separate event, so
            // the next step reads it with Receive.
            protocol.Send(request);
            var entry = Expect<EventLogMessage>(protocol.Receive(Wait));
            Print("{0}: {1} #{2} from {3}: {4}", entry.Name, entry.Level, entry.EntryId, entry.ClientName, entry.EntryText);
            protocol.Close(Wait);
        }
    }
}
