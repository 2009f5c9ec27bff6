/*
 * Tests the email, workbin, open media and identity services against an InteractionServerStandIn
 * on loopback. The constructor connects a "media" channel and creates the place Place1, which the
 * open media service ties to that channel, so every test starts from a connected channel and a
 * known place. Tests call a service, then use server.Next() to read what the server received in
 * the order it was sent, checking both the request fields and the envelope the service returned.
 * Two tests block event handlers to check that answers still arrive and are handed on in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The email, workbin and agent services over an interaction server on 127.0.0.1.
    /// </summary>
    public class MultimediaServicesTests : IDisposable
    {
        private readonly InteractionServerStandIn server = new InteractionServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);
        private readonly IClientChannel channel;
        private readonly IDevice place;

        public MultimediaServicesTests()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            // Connects as an agent application under the client name "agent".
            channels.CreateChannel("media", new InteractionServerProtocol(server.Endpoint) { ClientName = "agent", ClientType = InteractionClient.AgentApplication });
            channel = channels.GetChannel("media");
            channels.Connect(channel, 10000);
            place = provider.Resolve<IDeviceService>("deviceService").CreateDevice("Place1", "Resources", 101, DeviceType.Place);
            // MakeEmail, Reply and LoginMultimedia are given the place rather than the channel,
            // yet their requests reach this server, which they do through this link.
            provider.Resolve<IOpenMediaService>("openmediaService").AddChannel(channel, place);
        }

        public void Dispose()
        {
            provider.Dispose();
            server.Dispose();
        }

        [Fact]
        public void MakesAnEmailAndSendsIt()
        {
            var emails = provider.Resolve<IEmailService>("emailService");
            var data = new KeyValueCollection();
            data.Add(Interaction.EmailInteraction.MAIL_TO, "ann@example.com");
            // The server's RequestSubmit answer supplies the id "itx-new", and the address stored
            // under MAIL_TO in the user data appears as the To list.
            var made = emails.MakeEmail(place, "Hello", MediaDirectionType.Out, "OutboundNew", null, "outbound", null, null, data, null, null);
            var submit = server.Next();
            Assert.Equal("RequestSubmit", submit.Name);
            Assert.Equal("email", submit["MediaType"]);
            Assert.Equal("itx-new", made.Body.Id);
            Assert.Equal(new[] { "ann@example.com" }, made.Body.To);

            made.Body.Subject = "Offer";
            // Send saves the locally changed subject with RequestChangeProperties before
            // RequestPlaceInQueue, and the two Next calls check that order.
            var sent = emails.Send(made.Body, "send-queue", null, null, false, null);
            var saved = server.Next();
            Assert.Equal("RequestChangeProperties", saved.Name);
            Assert.Equal("Offer", ((KeyValueCollection)saved["ChangedProperties"])["Subject"]);
            var queued = server.Next();
            Assert.Equal("RequestPlaceInQueue", queued.Name);
            Assert.Equal("send-queue", queued["Queue"]);
            Assert.Equal(0, sent.Header.State);
        }

        [Fact]
        public void AReplyGoesToTheSenderWhenTheEmailHasNoReplyTo()
        {
            // An inbound e-mail as the contact server's history gives it: no Reply-To is kept as "".
            var inbound = new Interaction.EmailInteraction(null);
            // Only the properties that identify the interaction are set, as an inbound email.
            inbound.SetProperties(new System.Collections.Hashtable { { "InteractionId", "itx-in" }, { "InteractionMediatype", "email" }, { "InteractionType", "Inbound" } });
            inbound.From = "ann.smith@example.org";
            // With no Reply-To, the reply's MAIL_TO in the submitted user data must be the From
            // address.
            inbound.ReplyTo = null;
            provider.Resolve<IEmailService>("emailService").Reply(place, inbound, "outbound", null, false, null);
            var submit = server.Next();
            Assert.Equal("RequestSubmit", submit.Name);
            Assert.Equal("ann.smith@example.org", ((KeyValueCollection)submit["UserData"])[Interaction.EmailInteraction.MAIL_TO]);
        }

        [Fact]
        public void BindingAPlaceRegistersItsClient()
        {
            // Gives the channel its open media commands so that binding the place sends
            // RequestRegisterClient.
            channel.EnterpriseProtocols.Add("openmedia", Protocols.OpenMediaProtocolRequest.CreateCommands("multimediaControl"));
            provider.Resolve<IChannelService>("channelService").BindDevice(place, channel);
            var register = server.Next();
            Assert.Equal("RequestRegisterClient", register.Name);
            Assert.Equal("Place1", register["ClientName"]);
            // The place is the multimedia device and takes the client id the server's acknowledgement gives it,
            // so the server's later events for it pass its filter.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => ((Model.ComponentModel.IContextable)place).ClientId == 7, 10000));
        }

        [Fact]
        public void AServerErrorFailsTheRequest()
        {
            var made = provider.Resolve<IEmailService>("emailService").MakeEmail(place, null, MediaDirectionType.Out, "OutboundNew", null, "outbound", null, null, null, null, null);
            // The server answers placement in "broken" with an error, so the envelope carries a
            // Failed context, the server's error code and its message text.
            var answer = provider.Resolve<IOpenMediaService>("openmediaService").PlaceInQueue(made.Body, "broken", null, null, 10000);
            Assert.Equal(ContextStateType.Failed, answer.Header.CurrentContext.ContextState);
            Assert.Equal(InteractionServerStandIn.ErrorCode, answer.Header.State);
            Assert.Equal("No such queue", answer.Header.Message);
        }

        [Fact]
        public void AnEarlierAnswerHandedOnAfterALaterPlacementDoesNotShowItsState()
        {
            var media = provider.Resolve<IOpenMediaService>("openmediaService");
            var made = provider.Resolve<IEmailService>("emailService").MakeEmail(place, null, MediaDirectionType.Out, "OutboundNew", null, "outbound", null, null, null, null, null);
            // A subscriber holds the first saved case data's envelope it takes; the channel hands on the later answers behind it.
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var taken = new System.Collections.Concurrent.BlockingCollection<Tuple<string, InteractionStateType>>();
            // Submit answers are ignored. The first other event blocks this handler until release
            // is set, so later answers queue behind it. Each later event is recorded with its
            // request's name and the interaction state it carries.
            media.RegisterEvents(channel, e =>
            {
                if (e.Header.CurrentContext.RawRequest.Name == "RequestSubmit") return;
                // WaitOne(0) checks the flag without blocking.
                if (held.WaitOne(0)) taken.Add(Tuple.Create(e.Header.CurrentContext.RawRequest.Name, e.Body.State));
                else { held.Set(); release.WaitOne(10000); }
            });
            media.SetAttachedData(made.Body, "Subject", "Offer", 10000);
            Assert.True(held.WaitOne(10000));
            // Sent while it waits: another save, then the placement, whose answer comes before the save's is handed on.
            media.SetAttachedData(made.Body, "Subject", "Offer 2", 10000);
            // Placement completes while the handler is still blocked, so answers to requests do
            // not wait for the channel's handlers.
            Assert.Equal(0, media.PlaceInQueue(made.Body, "send-queue", null, null, 10000).Header.State);
            release.Set();
            Tuple<string, InteractionStateType> saved, queued;
            Assert.True(taken.TryTake(out saved, 10000));
            Assert.Equal("RequestChangeProperties", saved.Item1);
            // Handed on after the placement, the save's event still must not carry Queued; each
            // event keeps the state from its own answer.
            Assert.NotEqual(InteractionStateType.Queued, saved.Item2);
            Assert.True(taken.TryTake(out queued, 10000));
            Assert.Equal(Tuple.Create("RequestPlaceInQueue", InteractionStateType.Queued), queued);
        }

        [Fact]
        public void GetsTheContentOfAWorkbin()
        {
            var workbins = provider.Resolve<IWorkbinService>("workbinService");
            // The first request the server sees is RequestGetWorkbinContent, so creating the
            // workbin sends nothing.
            var bin = workbins.CreateWorkbin(place, WorkbinType.Agent, "Drafts", "agent1", "");
            var content = workbins.GetWorkbinContent(channel, place, bin, null, null, 10000);
            var request = server.Next();
            Assert.Equal("RequestGetWorkbinContent", request.Name);
            Assert.Equal("agent1", ((WorkbinInfo)request["Workbin"]).WorkbinAgentId);
            Assert.Equal(0, content.Header.State);
            // Interactions is keyed by interaction id.
            Assert.Equal("itx-wb", content.Body.Interactions["itx-wb"].Id);
            Assert.Equal("email", content.Body.Interactions["itx-wb"].MediaType);
        }

        [Fact]
        public void ARequestGetsItsAnswerWhileAHandlerOfTheChannelWaitsForIt()
        {
            // A channel with threads of its own, as the desktop makes it from its configuration (the class's shares the stand-in's).
            var channels = provider.Resolve<IChannelService>("channelService");
            // Built from a channel configuration rather than a protocol instance, so this channel
            // has threads of its own.
            channels.CreateChannel("own", new WarmStandbyChannelTests.Configuration
            {
                Name = "own", ProtocolAssemblyName = "Torravan.Platform.OpenMedia.Protocols", ProtocolType = typeof(InteractionServerProtocol).FullName,
                ProtocolInformation = new Dictionary<string, object> { { "ClientName", "agent" }, { "ClientType", InteractionClient.AgentApplication } },
                EndPoints = new List<IEndPointConfiguration> { new WarmStandbyChannelTests.EndPoint { Name = "own", Uri = server.Endpoint.Uri } }
            });
            var own = channels.GetChannel("own");
            channels.Connect(own, 10000);
            // As the desktop's handlers do when they hand an event to the UI thread, the one of an invite waits for the
            // thread that makes a request meanwhile.
            var waiting = new ManualResetEventSlim();
            var returned = new ManualResetEventSlim();
            // Blocks the invite handler until the requests below are done.
            MultimediaRequest.Listen(own, e => { waiting.Set(); returned.Wait(10000); });
            // Clients yields connections in the order they were accepted: first the constructor's
            // channel, then "own", which receives the invite.
            server.Clients.Take();
            server.Clients.Take().Send(EventInvite.Create());
            Assert.True(waiting.Wait(10000));

            var workbins = provider.Resolve<IWorkbinService>("workbinService");
            // Each request must be answered within 3000 ms while the invite handler is still
            // blocked.
            var content = workbins.GetWorkbinContent(own, place, workbins.CreateWorkbin(place, WorkbinType.Agent, "Drafts", "agent1", ""), null, null, 3000);
            // The open media service's requests too: a new e-mail, then its case data saved.
            var openMedia = provider.Resolve<IOpenMediaService>("openmediaService");
            var made = openMedia.MakeInteraction(own, place, null, "email", MediaDirectionType.Out, "OutboundNew", null, "outbound", null, null, null, null, 3000, null);
            var saved = openMedia.SetAttachedData(made.Body, "Subject", "Offer", 3000);
            // The handler is freed only after all three requests have returned.
            returned.Set();
            own.Close();
            Assert.NotNull(content);
            Assert.Equal("itx-wb", content.Body.Interactions["itx-wb"].Id);
            Assert.Equal("itx-new", made.Body.Id);
            Assert.Equal(0, saved.Header.State);
        }

        [Fact]
        public void LogsTheAgentInWithItsMediaAndMakesItReady()
        {
            var identities = provider.Resolve<IIdentityService>("identityService");
            var devices = provider.Resolve<IDeviceService>("deviceService");
            var agent = (IAgent)identities.CreateIdentity("agent1");
            identities.SetDevice(agent, place);
            var email = devices.CreateDevice("email", "Resources", 101, DeviceType.Media);
            devices.AddDeviceMultimedia(channel, email, place, true);

            // The login request names Place1 and lists the email media device added just above.
            var login = identities.LoginMultimedia(agent, channel, null, null, false, null);
            var request = server.Next();
            Assert.Equal("RequestAgentLogin", request.Name);
            Assert.Equal("Place1", request["PlaceId"]);
            Assert.True(((KeyValueCollection)request["MediaList"]).ContainsKey("email"));
            Assert.Equal(0, login.Header.State);
            // The agent's state is tracked per device: LoggedOn on the channel and LoginSucceeded
            // on the email media.
            Assert.Equal(AgentStateType.LoggedOn, agent.State(channel));
            Assert.Equal(AgentStateType.LoginSucceeded, agent.State(email));

            // Ready on the media is sent as RequestCancelNotReadyForMedia and turns that media's
            // state to Available.
            identities.ReadyMultimedia(agent, email, null, null, 10000, null);
            Assert.Equal("RequestCancelNotReadyForMedia", server.Next().Name);
            Assert.Equal(AgentStateType.Available, agent.State(email));
        }
    }
}
