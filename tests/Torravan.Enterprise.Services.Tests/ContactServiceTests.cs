/*
 * Serves the universal contact server protocol from an ExternalServiceProtocolListener on a free
 * loopback port, then checks how ContactService turns the answer into an email with its
 * attachments. Every request gets the same answer: the request's own data echoed back, with
 * Parameters replaced by one interaction's attributes, content and entity attributes and one
 * attachment, sent under the request's ReferenceId. The test connects a channel through the
 * channel service, then calls a ContactService created with new rather than resolved from the
 * provider.
 */
using System;
using System.Linq;
using System.Net;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// A contact server on 127.0.0.1 (the project's external service server channel) keeps one
    /// inbound email with one document; the contact service reads it as an email and lists the
    /// email's documents.
    /// </summary>
    public class ContactServiceTests : IDisposable
    {
        private readonly ExternalServiceProtocolListener server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);

        public ContactServiceTests()
        {
            // Runs for every message received and answers with the same email whatever interaction
            // id was asked for.
            server.Received += (sender, e) =>
            {
                // Assumes every incoming message is a Request3rdServer.
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                // Copying the request keeps its other keys in the answer.
                var answer = new KeyValueCollection(request.Request);
                // The request's own Parameters are removed so that only the answer's set remains
                // under that key.
                answer.Remove("Parameters");
                // The attachment's key becomes its Id, "D1", and these fields come back as Name
                // and Size (120).
                var document = new KeyValueCollection { { "TheName", "order.pdf" }, { "MimeType", "application/pdf" }, { "TheSize", 120 } };
                answer.Add("Parameters", new KeyValueCollection {
                    { "InteractionAttributes", new KeyValueCollection { { "Id", "I1" }, { "MediaTypeId", "email" }, { "EntityTypeId", 0 }, { "Subject", "Order" } } },
                    { "InteractionContent", new KeyValueCollection { { "Text", "Please send it" } } },
                    { "EntityAttributes", new KeyValueCollection { { "FromAddress", "ann@example.com" }, { "ToAddresses", "shop@example.com" }, { "Mailbox", "shop@example.com" } } },
                    { "Attachments", new KeyValueCollection { { "D1", document } } } });
                IMessage reply = Event3rdServerResponse.Create(answer);
                // Carries the request's ReferenceId so the client can pair this reply with its
                // pending call.
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            // The server opens only after the handler is attached, so no request arrives with
            // nothing to answer it.
            server.Open();
        }

        public void Dispose()
        {
            provider.Dispose();
            server.Close();
            server.Dispose();
        }

        [Fact]
        public void ReadsEmailAndItsDocuments()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            // The port is read from the listener, because it was bound to port 0.
            channels.CreateChannel("ucs", new UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { ClientName = "desktop" });
            var channel = channels.GetChannel("ucs");
            channels.Connect(channel, 10000);
            var contacts = new ContactService();

            // The "as" cast yields null for any other interaction type, and the NotNull check
            // catches that.
            var email = contacts.GetInteractionContent(channel, "I1") as IEmailInteraction;
            Assert.NotNull(email);
            Assert.Equal("I1", email.Id);
            Assert.Equal("Order", email.Subject);
            Assert.Equal("Please send it", email.MessageText);
            Assert.Equal("ann@example.com", email.From);
            // The single ToAddresses string comes back as a one-element To array.
            Assert.Equal(new[] { "shop@example.com" }, email.To);

            // Only the email is passed, with no channel; Single requires exactly one document.
            var document = contacts.GetAttachments(email).Single();
            Assert.Equal("D1", document.Id);
            Assert.Equal("order.pdf", document.Name);
            Assert.Equal(120, document.Size);
        }
    }
}
