/*
 * Builds the voice module's agent voice media for tests by registering everything its resolution
 * needs in a container supplied by the caller, then wiring the result to the middle layer. Type
 * resolves module types by name, so nothing here names a voice-module class directly. Create first
 * initialises the voice options from the config manager and then registers the dial plan and the
 * media state. It then registers Holder.Of objects over empty dictionaries for the remaining
 * services, resolves MediaVoice, and finally sets its capacity, agent, channel and voice service.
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
using Torravan.Enterprise.Services.Tests;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  static class VoiceMedia
  {
    public static Type Type(string name)
    {
      // The name is relative to the voice module namespace, for example
      // "Model.DialPlan.DialNumber"; an unknown name throws.
      return System.Type.GetType("Torravan.Desktop.Modules.Voice." + name + ", Torravan.Desktop.Modules.Voice", true);
    }

    /// <summary>
    /// The voice media on the agent's DN, as VoiceModule registers it and the core's place loading sets it up
    /// (typed object: test discovery must not load the desktop core before the middle layer is built).
    /// </summary>
    public static object Create(IUnityContainer container, MiddleLayer middle)
    {
      // Runs first, before anything that reads the voice options is resolved; it is invoked by
      // reflection because VoiceOptions is reached only by name.
      Type("VoiceOptions").GetMethod("CreateInstance").Invoke(null, new object[] { container.Resolve<IConfigManager>() });
      // There is one DialPlanManager per container, while rules and numbers are created anew on
      // each resolve.
      container.RegisterType(typeof(IDialPlanManager), Type("Model.DialPlan.DialPlanManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), Type("Model.DialPlan.DialPlanRule"));
      container.RegisterType(typeof(IDialNumber), Type("Model.DialPlan.DialNumber"));
      Fixtures.Register<IMediaState>(container, "Model.Agents.MediaState");
      container.RegisterInstance(Holder.Of<ICommandManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Voice.DisplayFormat.IFormattedDisplayMediaVoice>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPDisasterRecovery>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Voice.Model.Agents.IAgentReservationManager>(new Dictionary<string, object>()));
      // The interaction manager is the only dependency given a value up front: an empty observable
      // Interactions collection.
      container.RegisterInstance(Holder.Of<IInteractionManager>(new Dictionary<string, object> { { "Interactions", new ObservableCollection<IInteraction>() } }));
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object>()));
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)container.Resolve(Type("Model.Agents.MediaVoice"));
      // Only the "voice" capacity is added here; the IM test adds "im" to the returned media
      // afterwards.
      media.MediaCapacities.Add("voice");
      media.EntrepriseAgent = middle.Agent;
      media.Channel = middle.Channel;
      // VoiceService is set by reflection through the runtime type's property, after the agent and
      // channel are set.
      media.GetType().GetProperty("VoiceService").SetValue(media, middle.Voice);
      return media;
    }
  }
}
