/*
 * Tests the desktop agent from the core module: logging in, following the state its channels
 * report, loading the groups it supervises, registering channels with the interaction manager,
 * switching a media's channel, and a bundle's summed state. ServerMedia stands in for a media
 * module's channel: each command is appended to Requests, and ServerReports sets the media state
 * the way a module's event handler would. CreateContainer registers mocks for the core services
 * and maps the core interfaces to the module's classes by name, with the Agent as a container
 * singleton. The supervision test instead loads its data from an in-process ConfigurationServer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Enterprise.Model.ServiceModel;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    /// <summary>
    /// A channel of the place as a media module gives it: commands are recorded, and the states
    /// the server reports are set on the media state, as the modules' event handlers do.
    /// </summary>
    class ServerMedia : Media
    {
        /// <summary>
        /// Commands in the order they were called, such as "LogOn" or "NotReady Break".
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        /// <summary>
        /// The logger comes from the container, so it is whatever the test registered there.
        /// </summary>
        public ServerMedia(IUnityContainer container, IAgent agent) : base(container, agent) { Name = "voice"; log = container.Resolve<Torravan.Platform.Commons.Logging.ILogger>(); }

        public void ServerReports(Status state, string actionCode = "")
        {
            // The action code is set before the state, so both already agree when State changes.
            MediaState.ActionCode = actionCode;
            MediaState.State = state;
        }

        /// <summary>
        /// A media has the same login information only as itself.
        /// </summary>
        public override bool IsSameLoginInformation(IMedia media) { return media == this; }
        public override IList<string> MediaCapacities { get; } = new List<string> { "voice" };
        public override bool IsSelectable { get { return true; } }
        /// <summary>
        /// Clone returns the same instance, so a clone keeps recording into the same Requests.
        /// </summary>
        public override IMedia Clone() { return this; }
        public override string Type { get { return "MediaVoice"; } }
        public override bool IsPromptInformation { get { return false; } }
        public override void DndOff() { Requests.Add("DndOff"); }
        public override void DndOn() { Requests.Add("DndOn"); }
        public override void Ready() { Requests.Add("Ready"); }
        public override void NotReady() { Requests.Add("NotReady"); }
        /// <summary>
        /// The action code follows a space, e.g. NotReady("Break") records "NotReady Break".
        /// </summary>
        public override void NotReady(string actionCode) { Requests.Add("NotReady " + actionCode); }
        public override void LogOff() { Requests.Add("LogOff"); }
        public override bool LogOn() { Requests.Add("LogOn"); return true; }
        /// <summary>
        /// Recorded as "LogOff", the same as LogOff.
        /// </summary>
        public override bool LogOffEx() { LogOff(); return true; }
        public override MediaCommandReturn LogOnEx() { LogOn(); return null; }
        public override void EmergencyLogoff() { Requests.Add("EmergencyLogoff"); }
        /// <summary>
        /// Recorded as "AfterCallWork".
        /// </summary>
        public override void NotReadyAfterCallWork() { Requests.Add("AfterCallWork"); }
        protected override void Media_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e) { }
    }

    /// <summary>A bundle of medias, as a media module makes one, whose state sums up theirs.</summary>
    class ServerBundle : MediaBundle
    {
        /// <summary>
        /// The bundle gets its logger from the container as well as the container itself.
        /// </summary>
        public ServerBundle(IUnityContainer container) : base(container.Resolve<Torravan.Platform.Commons.Logging.ILogger>(), container) { }

        public override IMedia Clone() { return this; }
        public override string Type { get { return "MediaBundle"; } }
        public override bool IsAutoReady { get { return false; } }
        public override string AutoNotReadyReason { get { return null; } }
        public override bool IsNeedToConfirmLoginInformation { get { return false; } }
    }

    public class AgentTests
    {
        /// <summary>The agent and its place with the core services they use; the place's
        /// "ConfigPlace" dictionary is the given one, else a mock.</summary>
        internal static IUnityContainer CreateContainer(IConfigDictionary place = null)
        {
            // An empty configuration dictionary; the core services below are added on top.
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            var configuration = new Mock<IConfigurationService>();
            var mediaController = new Mock<IMediaController>();
            mediaController.Setup(m => m.GetMediaControllerName()).Returns(new Dictionary<string, IBusinessAttributeValue>());
            container.RegisterInstance(configuration.Object);
            container.RegisterInstance(mediaController.Object);
            container.RegisterInstance(new Mock<ISecondTimer>().Object);
            container.RegisterInstance(new Mock<IJukebox>().Object);
            container.RegisterInstance(new Mock<IStateDurationHelper>().Object);
            // The place's dictionary is a registration named "ConfigPlace", as the summary says.
            container.RegisterInstance("ConfigPlace", place ?? new Mock<IConfigDictionary>().Object);
            container.RegisterInstance(new Mock<IEnterpriseServiceProvider>().Object);
            // A real event aggregator, so events published by the core reach their subscribers.
            container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
            container.RegisterInstance(new Mock<Torravan.Desktop.Modules.Core.Model.Configuration.IConfigurationHelper>().Object);
            // ContainerControlledLifetimeManager makes the agent a singleton, so every
            // Resolve<IAgent> in a test returns the same agent.
            container.RegisterType(typeof(IAgent), Type.GetType("Torravan.Desktop.Modules.Core.Model.Agents.Agent, Torravan.Desktop.Modules.Core", true), new ContainerControlledLifetimeManager());
            Fixtures.Register<IPlace>(container, "Model.Agents.Place");
            Fixtures.Register<IMyAgentState>(container, "Model.Agents.MyAgentState");
            Fixtures.Register<IMediaState>(container, "Model.Agents.MediaState");
            Fixtures.Register<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>(container, "Model.Interactions.InteractionManager", true);
            return container;
        }

        [Fact]
        public void TheAgentLogsInOnItsPlaceAndFollowsTheReadyAndNotReadyItsChannelReports()
        {
            var container = CreateContainer();
            var agent = container.Resolve<IAgent>();
            agent.UserName = "jdoe";
            agent.Place = container.Resolve<IPlace>();
            agent.Place.AutoLoad = false;
            agent.Place.PlaceName = "#IsNoRequiredPlace#";
            agent.Place.Load();
            var voice = new ServerMedia(container, agent);
            agent.Place.ListOfPossibleMedia.Add(voice);
            var loggedIn = 0;
            agent.LoggedIn += (s, e) => loggedIn++;

            agent.Login();
            // The agent's state changes only when the channel reports it, not when a command is
            // sent.
            voice.ServerReports(Status.NotReady);

            Assert.Equal(1, loggedIn);
            Assert.Contains(voice, agent.Place.ListOfMedia);
            Assert.Equal(Status.NotReady, agent.MyState.State);

            agent.Ready();
            voice.ServerReports(Status.Ready);
            Assert.Equal(Status.Ready, agent.MyState.State);

            agent.NotReady("Break");
            voice.ServerReports(Status.NotReadyActionCode, "Break");
            Assert.Equal(Status.NotReadyActionCode, agent.MyState.State);
            Assert.Equal("Break", agent.MyState.ActionCode);
            // Each agent call reached the media once: Login sent LogOn, Ready sent Ready, and
            // NotReady("Break") sent "NotReady Break".
            Assert.Equal(new[] { "LogOn", "Ready", "NotReady Break" }, voice.Requests);
            Assert.Same(voice, agent.FirstMediaVoice);
        }

        [Fact]
        public void TheAgentLoadedAtLoginMonitorsTheAgentsOfTheGroupsItSupervises()
        {
            // The in-process configuration server is disposed when the test ends.
            using (var server = new ConfigurationServer())
            {
                server.Application(99, "confserv", Torravan.Platform.Configuration.Protocols.Types.CfgAppType.CFGConfigServer);
                server.Application(201, "IW_Desktop", Torravan.Platform.Configuration.Protocols.Types.CfgAppType.CFGInteractionWorkspace);
                server.Tenant(1, "Resources");
                server.Person(101, "jdoe", "John", "Doe");
                server.Person(102, "asmith", "Ann", "Smith");
                server.Person(103, "bwhite", "Bob", "White");
                // jdoe (101) is in the first list of Team Smith only, with asmith (102) in its
                // second list; in Team Doe jdoe sits in the second list, with bwhite (103).
                server.AgentGroup(1101, "Team Smith", new[] { 101 }, new[] { 102 });
                server.AgentGroup(1102, "Team Doe", new[] { 102 }, new[] { 101, 103 });
                // The agent with the core services its load uses, registered as the core module does.
                var container = ConfigurationServer.CreateContainer();
                container.RegisterInstance(new Mock<ISecondTimer>().Object);
                container.RegisterInstance(new Mock<IStateDurationHelper>().Object);
                container.RegisterInstance(new Mock<IEnterpriseServiceProvider>().Object);
                container.RegisterType(typeof(IAgent), Type.GetType("Torravan.Desktop.Modules.Core.Model.Agents.Agent, Torravan.Desktop.Modules.Core", true), new ContainerControlledLifetimeManager());
                Fixtures.Register<IMyAgentState>(container, "Model.Agents.MyAgentState");
                Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgAgent>(container, "DisplayFormat.FormattedCfgAgent");
                Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgApplication>(container, "DisplayFormat.FormattedCfgApplication");
                // Connects the container's configuration services to the in-process server.
                server.Connect(container);
                var agent = container.Resolve<IAgent>();

                // The login loads its agent by the user name.
                agent.UserName = "jdoe";
                agent.Load();

                // Only Team Smith is monitored, so asmith is the one monitored person and bwhite
                // is not.
                Assert.Equal("Team Smith", Assert.Single(agent.MonitoredAgentGroups).GroupInfo.Name);
                Assert.Equal("asmith", Assert.Single(agent.MonitoredCfgPersonAgents).UserName);
                Assert.Equal(new[] { "E-102" }, agent.MonitoredAgents);
            }
        }

        [Fact]
        public void TheLoginRegistersEachChannelOfTheAgentsMediasWithTheInteractionManagerOnceAndTheReleaseUnregistersIt()
        {
            var container = CreateContainer();
            var extension = new Mock<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManagerMediaExtension>();
            extension.Setup(e => e.Type).Returns("MediaVoice");
            // Registered under the name "voice" with the type "MediaVoice", the Type every
            // ServerMedia reports.
            container.RegisterInstance("voice", extension.Object);
            var agent = container.Resolve<IAgent>();
            agent.Place = container.Resolve<IPlace>();
            agent.Place.AutoLoad = false;
            agent.Place.PlaceName = "#IsNoRequiredPlace#";
            agent.Place.Load();
            var shared = new Mock<Torravan.Enterprise.Model.Channel.IClientChannel>().Object;
            var own = new Mock<Torravan.Enterprise.Model.Channel.IClientChannel>().Object;
            // Two medias on one channel (the handler gets every event of its channel) and one on another.
            foreach (var channel in new[] { shared, shared, own })
                agent.Place.ListOfPossibleMedia.Add(new ServerMedia(container, agent) { Channel = channel, IsSelected = true });

            agent.Login();
            extension.Verify(e => e.Register(It.IsAny<IMedia>(), It.IsAny<IEnterpriseServiceProvider>(), It.IsAny<Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>>()), Times.Exactly(2));
            // Nothing is unregistered while the agent is logged in.
            extension.Verify(e => e.Unregister(It.IsAny<IMedia>(), It.IsAny<IEnterpriseServiceProvider>(), It.IsAny<Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>>()), Times.Never());

            agent.Release();
            // Release unregisters the same two channels.
            extension.Verify(e => e.Unregister(It.IsAny<IMedia>(), It.IsAny<IEnterpriseServiceProvider>(), It.IsAny<Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>>()), Times.Exactly(2));
        }

        [Fact]
        public void AMediaGivenAnotherChannelFollowsOnlyTheNewOne()
        {
            var container = CreateContainer();
            var media = new ServerMedia(container, container.Resolve<IAgent>()) { ConnectedEvent = new System.Threading.ManualResetEvent(false) };
            var first = new Mock<Torravan.Enterprise.Model.Channel.IClientChannel>();
            var second = new Mock<Torravan.Enterprise.Model.Channel.IClientChannel>();
            media.Channel = first.Object;
            // The second assignment replaces the first channel.
            media.Channel = second.Object;
            media.Attemps = 3;

            first.Raise(c => c.Opened += null, EventArgs.Empty);
            // The old channel opening leaves Attemps at 3, so the media no longer follows it.
            Assert.Equal(3, media.Attemps);

            second.Raise(c => c.Opened += null, EventArgs.Empty);
            // The new channel opening resets Attemps to 0.
            Assert.Equal(0, media.Attemps);
        }

        [Fact]
        public void ABundleWhoseMediasWereAllOutOfServiceIsNoLongerOutOfServiceOnceOneLogsOut()
        {
            var container = CreateContainer();
            var agent = container.Resolve<IAgent>();
            var voice = new ServerMedia(container, agent);
            var chat = new ServerMedia(container, agent);
            var bundle = new ServerBundle(container);
            bundle.Medias.Add(voice);
            bundle.Medias.Add(chat);
            voice.ServerReports(Status.OutOfService);
            chat.ServerReports(Status.OutOfService);
            // Both medias are out of service before Initialize, so the bundle starts out of
            // service.
            bundle.Initialize();
            Assert.True(bundle.IsOutOfService);

            // Only one media changes; the other stays OutOfService.
            chat.ServerReports(Status.Logout);

            // The bundle's state becomes Logout as soon as one media logs out, and it stops being
            // out of service.
            Assert.Equal(Status.Logout, bundle.MediaState.State);
            Assert.False(bundle.IsOutOfService);
        }
    }
}
