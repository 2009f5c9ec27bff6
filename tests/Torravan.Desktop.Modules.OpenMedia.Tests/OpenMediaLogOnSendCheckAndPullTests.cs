/*
 * Tests the open media module's logon, its e-mail send check and its interaction pulls against the
 * shared middle layer of the "OpenMedia" collection. Each test builds its own Unity container of
 * fakes and resolves module classes by name from the module's assembly. It then runs one chain
 * step through IElementOfCommand.Execute or calls the media directly. QuickOpeningChannel is a
 * proxy channel whose OpenStraightWay marks it open and runs a callback before returning. The pull
 * tests check that the next request the middle layer saw was RequestPull.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// A channel that is closed until it is opened, and whose open completes before OpenStraightWay returns (as a quick
  /// connect does: the channel's Opened handler runs on the connecting thread).
  /// </summary>
  class QuickOpeningChannel : RealProxy
  {
    /// <summary>
    /// Runs inside OpenStraightWay on the caller's thread, before the call returns; the logon test
    /// passes a callback that sets the media's ConnectedEvent.
    /// </summary>
    readonly Action opened;
    /// <summary>
    /// Only OpenStraightWay sets this, so get_State reports Closed until the channel is opened and
    /// Opened from then on.
    /// </summary>
    bool open;

    QuickOpeningChannel(Action opened) : base(typeof(IClientChannel)) { this.opened = opened; }

    public static IClientChannel Create(Action opened) { return (IClientChannel)new QuickOpeningChannel(opened).GetTransparentProxy(); }

    public override IMessage Invoke(IMessage message)
    {
      var call = (IMethodCallMessage)message;
      var method = (System.Reflection.MethodInfo)call.MethodBase;
      object value = null;
      // The flag is set before the callback runs, so code woken by the callback already reads
      // State as Opened.
      if (method.Name == "OpenStraightWay") { open = true; opened(); }
      else if (method.Name == "get_State") value = open ? Torravan.Platform.Commons.Protocols.ChannelState.Opened : Torravan.Platform.Commons.Protocols.ChannelState.Closed;
      else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void)) value = Activator.CreateInstance(method.ReturnType);
      // The reply carries no out arguments and reuses the call's logical context.
      return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
    }
  }

  /// <summary>The open media channel's logon, the e-mail send check and the pulls of an interaction, against the stand-in.</summary>
  [Collection("OpenMedia")]
  public class OpenMediaLogOnSendCheckAndPullTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());

    public OpenMediaLogOnSendCheckAndPullTests(MiddleLayer middle)
    {
      this.middle = middle;
      // Drained before this test sends anything, so each pull test's middle.Next() reads the
      // request that test made rather than one left by an earlier test of the collection.
      middle.Drain();
      container.RegisterInstance<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object>()));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
      // The options are built from the config manager this container resolves.
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
    }

    static Type ModuleType(string name)
    {
      // The true argument makes a missing class throw at once rather than yield null, which would
      // otherwise fail later inside Resolve.
      return Type.GetType("Torravan.Desktop.Modules.OpenMedia." + name + ", Torravan.Desktop.Modules.OpenMedia", true);
    }

    bool Run(string commandType, Dictionary<string, object> parameters)
    {
      // Resolving the concrete step lets Unity inject the registrations made above. The step gets
      // no second argument, and its boolean result is what the tests assert on.
      return ((IElementOfCommand)container.Resolve(ModuleType(commandType))).Execute(parameters, null);
    }

    [Fact]
    public void LogOnOnAClosedChannelThatOpensAtOnceGoesOn()
    {
      Fixtures.Register<Torravan.Desktop.Modules.Core.Model.Agents.IMediaState>(container, "Model.Agents.MediaState");
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IStateDurationHelper>.Create(new Dictionary<string, object>()));
      // The place is not bound yet, so the logon opens the channel and registers the place (refused here).
      var agentMultimedia = Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "DevicePlace", middle.Place }, { "IsUnBoundDevice", true } });
      var media = (Model.Agents.IMediaOpenMedia)container.Resolve(ModuleType("Model.Agents.MediaOpenMedia"));
      media.ConnectedEvent = new System.Threading.ManualResetEvent(false);
      media.AgentMultimedia = agentMultimedia;
      // The channel is set last, after ConnectedEvent and AgentMultimedia, because its open
      // callback sets the event that the logon waits on.
      media.Channel = QuickOpeningChannel.Create(() => media.ConnectedEvent.Set());
      // The logon runs on a pool thread, so a logon that never returns fails the five-second Wait
      // below instead of blocking the run.
      var logOn = System.Threading.Tasks.Task.Run(() => media.LogOn());
      Assert.True(logOn.Wait(5000));
      // The channel opens, but the logon still returns false because the place registration is
      // refused.
      Assert.False(logOn.Result);
    }

    [Fact]
    public void OutboundEmailWithAnInputQueueAndAttachmentsOverTheQuotaIsNotSent()
    {
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object>()));
      var current = Fake<IEmailInteraction>.Create(new Dictionary<string, object> { { "InputQueues", new List<string> { "Email Out" } } });
      var email = Fake<Model.Interactions.Email.IInteractionOutboundEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", current }, { "IsUcsConnectionOpened", true }, { "CaseId", "case-1" },
        { "UserData", new Dictionary<string, object> { { "IsTotalAttachmentsSizeExceeded", bool.TrueString }, { "EmailMaxAttachmentsSize", "10" } } }
      });
      // The first step of EmailModule's "InteractionEmailSend" chain: true stops the chain.
      Assert.True(Run("Model.Interactions.Email.PossibleToSendEmailCommand", new Dictionary<string, object> { { "CommandParameter", email } }));
    }

    [Fact]
    public void RefusedPullOfAnInteractionToOpenStopsTheChain()
    {
      // The pull step of the "InteractionOpenMediaPull" chains: the server refuses the pull with an error.
      Assert.True(Run("Model.Interactions.PullInteractionOpenMediaCommand", new Dictionary<string, object> { { "CommandParameter", "itx-unknown" } }));
      // The refusal happened after a real pull request reached the server, so the chain stopped on
      // the server's error rather than before it asked.
      Assert.Equal("RequestPull", middle.Next().Name);
    }

    [Fact]
    public void RefusedRestorePullStopsTheChain()
    {
      var interaction = Fake<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction>.Create(new Dictionary<string, object>
      {
        { "EntrepriseInteractionCurrent", Fake<IOpenMediaInteraction>.Create(new Dictionary<string, object> { { "Id", "itx-unknown" } }) }
      });
      // The restore re-pulls the interaction to renew its session; a refused pull closes it instead of going on.
      Assert.True(Run("Model.Interactions.InteractionOpenMediaRestoreCommand", new Dictionary<string, object> { { "CommandParameter", interaction } }));
      // The restore command sent its own pull, so it is the server's refusal of that pull that
      // closes the interaction.
      Assert.Equal("RequestPull", middle.Next().Name);
    }

    [Fact]
    public void RefusedPullOfAnEmailByIdStopsTheChain()
    {
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object>()));
      // The step of EmailModule's "InteractionEmailPullById" chain: the server refuses the pull with an error.
      Assert.True(Run("Model.Interactions.Email.PullParentInteractionCommand", new Dictionary<string, object> { { "CommandParameter", "itx-unknown" } }));
      // The e-mail pull by id sends the same RequestPull as the open media pull.
      Assert.Equal("RequestPull", middle.Next().Name);
    }
  }
}
