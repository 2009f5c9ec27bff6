/*
 * Exercises the voice media's make-call and make-IM command chains and its off-hook handling
 * against the shared MiddleLayer fixture. Each test builds a media through VoiceMedia.Create from
 * a per-instance Unity container that carries one dial plan rule and the fixture's service
 * provider. The two command tests register a handler on the fixture's voice service before running
 * a chain, block on a ManualResetEventSlim until the matching EventDialing arrives, and unregister
 * in finally so the handler does not outlive the test. The third test drives a DN event directly
 * and records which command chains are asked for.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Outbound.Tests;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  /// <summary>The agent's voice media commands, with the voice media as VoiceModule registers it, against the telephony stand-in.</summary>
  [Collection("Voice")]
  public class VoiceMediaCommandTests
  {
    /// <summary>
    /// The fixture of the "Voice" collection, handed in by xUnit and shared by every test of that
    /// collection, so handlers registered on it must be removed before a test ends.
    /// </summary>
    readonly MiddleLayer middle;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own container holding only
    /// the internal dial plan rule.
    /// </summary>
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" } });

    public VoiceMediaCommandTests(MiddleLayer middle)
    {
      this.middle = middle;
      // Commands and media resolved from this container then reach the fixture's services rather
      // than their own.
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
    }

    static Type VoiceType(string name)
    {
      return VoiceMedia.Type(name);
    }

    /// <summary>
    /// Every call builds a new media, so tests never share one.
    /// </summary>
    object Media()
    {
      return VoiceMedia.Create(container, middle);
    }

    [Fact]
    public void MakeCallCommandDialsTheDialPlannedNumberFromTheVoiceMedia()
    {
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)Media();
      IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> dialing = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      // Only the first EventDialing toward 125 is kept. The chain is given 5125, so the test
      // passes only if the dial plan rule turns 5125 into 125. The dialing == null check stops a
      // later event from overwriting the captured one.
      Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> handler = e => { if (dialing == null && e.Header.CurrentContext.msg.Name == "EventDialing" && Convert.ToString(e.Header.CurrentContext.msg["OtherDN"]) == "125") { dialing = e; arrived.Set(); } };
      // Registered before the command runs, so an event arriving quickly is not missed.
      middle.Voice.RegisterEvents(middle.Channel, handler);
      try
      {
        // "MediaVoiceMakeCall" chain.
        var command = (IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.MakeCallCommand"));
        // The chain's Execute is expected to return false; the dial result is checked through the
        // event, not the return value.
        Assert.False(command.Execute(new Dictionary<string, object> { { "CommandParameter", media }, { "Destination", "5125" }, { "MakeCallType", Torravan.Enterprise.Model.Interaction.MakeCallType.Regular } }, null));
        // Waits up to MiddleLayer.Timeout. On a timeout this assertion throws, so dialing is never
        // null at the final check.
        Assert.True(arrived.Wait(MiddleLayer.Timeout));
      }
      finally
      {
        middle.Voice.UnRegisterEvents(middle.Channel, handler);
      }
      // The dialing event must come from the media's own DN.
      Assert.Equal("1001", dialing.Header.CurrentContext.msg["ThisDN"].ToString());
    }

    [Fact]
    public void MakeIMCommandStartsTheIMSessionFromTheVoiceMedia()
    {
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)Media();
      // Adds the "im" capacity, whose protocol the helper below adds to the channel.
      media.MediaCapacities.Add("im");
      // Set through reflection because the property is reached from the media's runtime type
      // rather than from IMediaVoice.
      media.GetType().GetProperty("IMService").SetValue(media, middle.Provider.Resolve<IIMService>("IMService"));
      // The media's start adds the enterprise protocols of its capacities (the IM session's chat media) to its channel.
      VoiceMedia.Type("Model.Agents.MediaVoiceHelper").GetMethod("AddESDKProtocol").Invoke(null, new object[] { middle.Channel, media, new Torravan.Platform.Commons.Logging.NullLogger() });
      IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> dialing = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> handler = e => { if (dialing == null && e.Header.CurrentContext.msg.Name == "EventDialing" && Convert.ToString(e.Header.CurrentContext.msg["OtherDN"]) == "1006") { dialing = e; arrived.Set(); } };
      middle.Voice.RegisterEvents(middle.Channel, handler);
      // Kept in a variable because the chain writes a "UserData" entry back into this dictionary,
      // and that entry is read after the call.
      var parameters = new Dictionary<string, object> { { "CommandParameter", media }, { "Destination", "1006" }, { "MakeCallType", Torravan.Enterprise.Model.Interaction.MakeCallType.Regular }, { "IW_FirstMessage", "hi" } };
      try
      {
        // "MediaVoiceMakeIM" chain: the first message travels in the session's user data.
        Assert.False(((IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.MakeIMCommand"))).Execute(parameters, null));
        Assert.True(arrived.Wait(MiddleLayer.Timeout));
      }
      finally
      {
        middle.Voice.UnRegisterEvents(middle.Channel, handler);
      }
      // The first message from IW_FirstMessage must have been copied into the UserData collection
      // the chain built.
      Assert.Equal("hi", ((Torravan.Platform.Commons.Collections.KeyValueCollection)parameters["UserData"]).GetAsString("IW_FirstMessage"));
    }

    [Fact]
    public void GoingOffHookOnAReservedDataCenterDoesNotLogTheAgentOff()
    {
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)Media();
      // Collects the chain names handed to the action installed on the command manager's proxy;
      // the last assertion checks that the log-off chain is not among them.
      var asked = new List<string>();
      ((Holder)System.Runtime.Remoting.RemotingServices.GetRealProxy(container.Resolve<ICommandManager>())).Values["GetChainOfCommandByName()"] = (Action<object[]>)(args => asked.Add((string)args[0]));
      // The media is on a reserved data center of the cluster, and the preferred one's channel is open.
      var opened = Holder.Of<IClientChannel>(new Dictionary<string, object> { { "State", Torravan.Platform.Commons.Protocols.ChannelState.Opened } });
      // A data center that is not the preferred one but whose channel is open. It is returned both
      // as the current and as the preferred data center.
      var reserved = Holder.Of<Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDataCenter>(new Dictionary<string, object> { { "IsPreferred", false }, { "Channel", opened } });
      // Only a media marked as on a SIP cluster consults the cluster's disaster recovery.
      media.IsSIPCluster = true;
      media.ClusterDisasterRecovery = Holder.Of<Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDisasterRecovery>(
        new Dictionary<string, object> { { "GetCurrentDataCenter", reserved }, { "GetPreferredDataCenter", reserved } });
      // The media starts Ready, so the off-hook event is not refused merely because the agent is
      // in another state.
      media.MediaState.State = Status.Ready;
      // An off-hook event on the agent's DN; the IDN it arrives on has no values set.
      var offHook = Torravan.Platform.Voice.Protocols.TServer.Events.EventOffHook.Create();
      offHook.ThisDN = "1001";
      try
      {
        media.DnEvent(new Torravan.Enterprise.Core.Envelope.Envelope<Torravan.Enterprise.Core.IDN>(Holder.Of<Torravan.Enterprise.Core.IDN>(new Dictionary<string, object>()),
          new Torravan.Enterprise.Core.Envelope.Header(new Torravan.Enterprise.Core.PayLoadContext(offHook, Torravan.Enterprise.Model.Interaction.ContextStateType.Unknown, Torravan.Enterprise.Model.Interaction.ReasonTypes.None))));
      }
      finally
      {
        // Stops the wait for the end of the call.
        media.EmergencyLogoff();
      }
      // The off-hook on a reserved data center must not have started the MediaVoiceLogOff chain.
      Assert.DoesNotContain("MediaVoiceLogOff", asked);
    }
  }
}
