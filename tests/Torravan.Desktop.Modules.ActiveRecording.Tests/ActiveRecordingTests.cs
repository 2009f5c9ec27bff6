/*
 * Tests the active recording module's commands and control against the middle layer, which reaches
 * an in-process TServer over a channel named sip. MiddleLayer is shared by the collection: it
 * connects once and exposes the requests the server receives as a queue. Each test class instance
 * empties that queue, builds the module's options from a configuration holding the recorder URI,
 * and registers fakes for the services the module resolves. Run resolves a command class by name
 * and executes it on a fake voice call. The test then takes the next request and checks its
 * private service fields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Xunit;
using IMessage = Torravan.Platform.Commons.Protocols.IMessage;

namespace Torravan.Desktop.Modules.ActiveRecording.Tests
{
  /// <summary>
  /// The middle layer's channel connected to the telephony stand-in (as a SIP server). Made once for the collection,
  /// before the WPF-typed modules load (the service provider scans the loaded assemblies).
  /// </summary>
  public sealed class MiddleLayer : IDisposable
  {
    public const int Timeout = 10000;
    readonly TServerStandIn server = new TServerStandIn();
    /// <summary>
    /// The server's queue, filled with each request the server receives, in arrival order.
    /// </summary>
    public readonly BlockingCollection<IMessage> Requests;
    /// <summary>
    /// The provider is given null. The channel service and the device service are both resolved
    /// from it by name.
    /// </summary>
    public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
    public readonly IChannelService Channels;
    public readonly IClientChannel Channel;

    public MiddleLayer()
    {
      Requests = server.Requests;
      Channels = Provider.Resolve<IChannelService>("channelService");
      Channels.CreateChannel("sip", new TServerConfiguration("sip") { Uri = server.Uri });
      Channel = Channels.GetChannel("sip");
      // Connect waits up to Timeout, which is 10 s.
      Channels.Connect(Channel, Timeout);
    }

    public IMessage Next()
    {
      IMessage request;
      // Waits up to Timeout for the next request and throws if none comes, so a command that sends
      // nothing fails the test instead of hanging.
      if (!Requests.TryTake(out request, Timeout)) throw new TimeoutException("no request");
      return request;
    }

    public void Dispose()
    {
      // Disconnects first, then disposes the provider and the server the channel is connected to.
      Channels.Disconnect(Channel);
      Provider.Dispose();
      server.Dispose();
    }
  }

  /// <summary>
  /// Collection fixture: one MiddleLayer serves all test classes of the collection. It is made
  /// before the first test and disposed after the last.
  /// </summary>
  [CollectionDefinition("ActiveRecording")]
  public class ActiveRecordingCollection : ICollectionFixture<MiddleLayer> { }

  /// <summary>The module's recording commands and control, as the module registers them, on a call of the stand-in.</summary>
  [Collection("ActiveRecording")]
  public class ActiveRecordingTests
  {
    const string Module = ", Torravan.Desktop.Modules.ActiveRecording";
    readonly MiddleLayer middle;
    /// <summary>
    /// A fresh container for each test. The recorder URI is the value the commands put in the dest
    /// extension of their requests.
    /// </summary>
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "active-recording.voice.recorder-uri", "sip:recorder@127.0.0.1" } });

    public ActiveRecordingTests(MiddleLayer middle)
    {
      this.middle = middle;
      IMessage earlier;
      // Empties requests left by earlier tests, so Next returns one sent by this test.
      while (middle.Requests.TryTake(out earlier)) { }
      // The module's options, made as its Initialize makes them.
      Type.GetType("Torravan.Desktop.Modules.ActiveRecording.ActiveRecordingOptions" + Module, true).GetMethod("CreateInstance").Invoke(null, new object[] { container.Resolve<IConfigManager>() });
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Fake<Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Core.Model.Interactions.IInteractionManager>.Create(new Dictionary<string, object>()));
      // Registered under the name ActiveRecordingControl with one instance per container, so the
      // tests resolve it by that name and each test gets its own control.
      container.RegisterType(typeof(IActiveRecordingControl), Type.GetType("Torravan.Desktop.Modules.ActiveRecording.Model.Control.ActiveRecordingControl" + Module, true),
        "ActiveRecordingControl", new ContainerControlledLifetimeManager());
    }

    /// <summary>A call on DN 5001 of the stand-in, on SIP media.</summary>
    object Call()
    {
      // The device for DN 5001, which the requests carry as ThisDN.
      var dn = middle.Provider.Resolve<IDeviceService>("deviceService").CreateDevice("5001", "Resources", DeviceType.Extension);
      var call = Fake<Enterprise.Model.Interaction.IInteraction>.Create(new Dictionary<string, object> { { "ActiveChannel", middle.Channel }, { "Id", "0000000000001001" } });
      return Fake<Voice.Model.Interactions.IInteractionVoice>.Create(new Dictionary<string, object>
      {
        { "Media", Fake<Core.Model.Agents.IMedia>.Create(new Dictionary<string, object> { { "IsSIPMedia", true } }) },
        { "TConnectionId", "0000000000001001" }, { "Device", new[] { dn } }, { "EntrepriseInteractionCurrent", call }, { "InteractionId", "call-1" }
      });
    }

    void Run(string command, object call)
    {
      // Each command class is resolved by type through the container, which builds it from the
      // registrations made in the constructor.
      var element = (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.ActiveRecording." + command + Module, true));
      // The call goes in as CommandParameter, and the progress updater is null.
      element.Execute(new Dictionary<string, object> { { "CommandParameter", call } }, null);
    }

    [Fact]
    public void StartsPausesResumesAndStopsRecordingTheCall()
    {
      var call = Call();
      var steps = new[]
      {
        Tuple.Create("StartRecordingVoiceCallCommand", 3013), Tuple.Create("PauseRecordingVoiceCallCommand", 3015),
        Tuple.Create("ResumeRecordingVoiceCallCommand", 3016), Tuple.Create("StopRecordingVoiceCallCommand", 3014)
      };
      foreach (var step in steps)
      {
        Run(step.Item1, call);
        // Requests are taken one per command, in turn, so any extra request from a command would
        // shift the checks of the next step.
        var request = middle.Next();
        Assert.Equal("RequestPrivateService", request.Name);
        // Each command must send the PrivateMsgID listed beside it in steps.
        Assert.Equal(step.Item2, request["PrivateMsgID"]);
        Assert.Equal("5001", request["ThisDN"]);
        Assert.Equal("sip:recorder@127.0.0.1", ((KeyValueCollection)request["Extensions"])["dest"]);
      }
    }

    [Fact]
    public void VoiceRecordingCountsOnlyCallsBeingRecorded()
    {
      var control = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
      control.SetVoiceRecordingState("call-1", (int)ActiveRecordingState.Recording);
      control.SetVoiceRecordingState("call-2", (int)ActiveRecordingState.Paused);
      Assert.True(control.IsSomeVoiceRecording);
      // Setting -1 for call-1 ends the count: call-2 is only Paused, which does not make
      // IsSomeVoiceRecording true.
      control.SetVoiceRecordingState("call-1", -1);
      Assert.False(control.IsSomeVoiceRecording);
      Assert.Equal(-1, control.GetCurrentVoiceRecordingState("call-1"));
      Assert.Equal((int)ActiveRecordingState.Paused, control.GetCurrentVoiceRecordingState("call-2"));
    }

    [Fact]
    public void ScreenStateOfTheSipServerWinsUnlessNotRecording()
    {
      var control = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
      EventUserEvent indication = EventUserEvent.Create();
      indication.UserData = new KeyValueCollection();
      indication.UserData.Add("screen-capture-indication", "Paused");
      // A user event whose screen-capture-indication is Paused sets the screen state to Paused.
      control.HandleTUserEvents(indication);
      Assert.Equal((int)ActiveRecordingState.Paused, control.GetCurrentScreenRecordingState());
      indication.UserData["screen-capture-indication"] = "unknown";
      // An unknown value leaves the state as it was.
      control.HandleTUserEvents(indication);
      Assert.Equal((int)ActiveRecordingState.Paused, control.GetCurrentScreenRecordingState());
      control.RecordingStateScreenIXN = (int)ActiveRecordingState.Recording;
      indication.UserData["screen-capture-indication"] = "disabled";
      // With the interaction's screen state set to Recording, a disabled indication does not
      // change the reported state.
      control.HandleTUserEvents(indication);
      Assert.Equal((int)ActiveRecordingState.Recording, control.GetCurrentScreenRecordingState());
    }
  }
}
