using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// The agent's open medias on its place, made and joined as the login makes them (the module's open media
  /// extension lists them and initializes each one), logged on and made ready against the interaction server stand-in.
  /// </summary>
  [Collection("OpenMedia")]
  public class OpenMediaLogOnTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());

    static Type ModuleType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.OpenMedia." + name + ", Torravan.Desktop.Modules.OpenMedia", true);
    }

    public OpenMediaLogOnTests(MiddleLayer middle)
    {
      this.middle = middle;
      middle.Drain();
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      var person = OpenMediaCommandTests.Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>("employeeID", "agent-om");
      var tenant = OpenMediaCommandTests.Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgTenant>();
      tenant.DBID = 101;
      container.RegisterInstance(Fake<IAgent>.Create(new Dictionary<string, object> { { "ConfPerson", person }, { "Tenant", tenant }, { "EntrepriseService", middle.Provider } }));
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      // The core's channel manager gives the medias the interaction server's channel.
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object> { { "Register", middle.Channel } }));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<IStateDurationHelper>.Create(new Dictionary<string, object>()));
      Fixtures.Register<IMediaState>(container, "Model.Agents.MediaState");
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      // OpenMediaModule's chains of the place's and the medias' log-on, log-off and states.
      foreach (var chain in new[] { "LogOnPlace", "LogOn", "LogOff", "Ready", "NotReady" })
        OpenMediaCommandTests.AddChain(container, "MediaOpenMedia" + chain, "Model.Agents." + chain + "OpenMediaCommand", chain);
      // As OpenMediaModule registers the medias and their agent.
      container.RegisterType(typeof(Model.Agents.IAgentMultimedia), ModuleType("Model.Agents.AgentMultimedia"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Model.Agents.IMediaOpenMedia), ModuleType("Model.Agents.MediaOpenMedia"));
    }

    /// <summary>
    /// A media of the place as the open media extension lists it and initializes it at login (its class needs
    /// WPF's assemblies, so its steps are taken here): the media's own logon registers the place. (Typed object:
    /// test discovery must not load the desktop core before the middle layer is made.)
    /// </summary>
    object Media(string identity)
    {
      var identities = middle.Provider.Resolve<IIdentityService>("identityService");
      var agentMultimedia = container.Resolve<Model.Agents.IAgentMultimedia>();
      if (agentMultimedia.EntrepriseAgent == null)
      {
        agentMultimedia.EntrepriseAgent = (Torravan.Enterprise.Agent.IAgent)identities.CreateIdentity("agent-om", null);
        agentMultimedia.IdentityService = identities;
        agentMultimedia.ChannelService = middle.Provider.Resolve<IChannelService>("channelService");
        agentMultimedia.DeviceService = middle.Provider.Resolve<IDeviceService>("deviceService");
        agentMultimedia.Mode = "Media";
        agentMultimedia.Channel = middle.Channel;
        identities.RegisterEvents(agentMultimedia.EntrepriseAgent, agentMultimedia.AgentEvent);
      }
      var media = container.Resolve<Model.Agents.IMediaOpenMedia>();
      media.PlaceName = "Place-om";
      media.Identity = identity;
      media.Name = identity;
      media.Device = middle.Provider.Resolve<IDeviceService>("deviceService").CreateDevice(identity, DeviceType.ACDQueue);
      media.AddMediaCapacity(identity);
      media.Channel = middle.Channel;
      media.Initialize();
      media.ConnectedEvent = new System.Threading.ManualResetEvent(false);
      media.EntrepriseAgent = agentMultimedia.EntrepriseAgent;
      media.IdentityService = identities;
      media.AgentMultimedia = agentMultimedia;
      media.DeviceService = agentMultimedia.DeviceService;
      identities.RegisterEvents(media.EntrepriseAgent, media.AgentEvent);
      return media;
    }

    /// <summary>Whether the condition comes true (the agent's events reach the medias off the caller's thread).</summary>
    static bool Comes(Func<bool> condition)
    {
      return System.Threading.SpinWait.SpinUntil(condition, 10000);
    }

    [Fact]
    public void EmailAndChatAreNotReadyAfterLogOnAndReadyOnTheAgentsCommand()
    {
      var email = (Model.Agents.IMediaOpenMedia)Media("email");
      var chat = (Model.Agents.IMediaOpenMedia)Media("chat");
      Assert.True(email.LogOn());
      Assert.True(chat.LogOn());
      Assert.True(Comes(() => email.MediaState.State == Status.NotReady));
      Assert.True(Comes(() => chat.MediaState.State == Status.NotReady));
      // The agent's Ready on the email channel (its "MediaOpenMediaReady" chain).
      email.Ready();
      Assert.True(Comes(() => email.MediaState.State == Status.Ready));
      Assert.Equal(Status.NotReady, chat.MediaState.State);
      email.NotReady();
      Assert.True(Comes(() => email.MediaState.State == Status.NotReady));
    }

    [Fact]
    public void ChannelLoggedOffAloneShowsLogoutAndTheOtherKeepsItsState()
    {
      var email = (Model.Agents.IMediaOpenMedia)Media("email");
      var chat = (Model.Agents.IMediaOpenMedia)Media("chat");
      Assert.True(email.LogOn());
      Assert.True(chat.LogOn());
      Assert.True(Comes(() => chat.MediaState.State == Status.NotReady));
      // The agent logs the chat channel off in My Channels (its "MediaOpenMediaLogOff" chain).
      chat.LogOff();
      Assert.True(Comes(() => chat.MediaState.State == Status.Logout));
      Assert.Equal(Status.NotReady, email.MediaState.State);
    }
  }
}
