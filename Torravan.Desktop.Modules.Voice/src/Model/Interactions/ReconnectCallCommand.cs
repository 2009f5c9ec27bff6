/*
 * Command classes for voice calls. Each Execute reads its inputs from the parameters dictionary by
 * key ("CommandParameter", "Reasons", "Extensions" and a few keys specific to one command), casts
 * them with as, and passes them to a voice service call. Interaction commands start from an
 * IInteractionVoice and use its EntrepriseInteractionCurrent. Conference and listen commands start
 * from a Party and use its Interaction and Name. Most commands wrap the service call in a try
 * block, log a caught exception with the interaction id, and return true after that exception and
 * false otherwise. Reconnect and make-call also resolve IInteractionManager from the container to
 * find related interactions.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Extensions;
using Microsoft.Practices.Unity;

using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  #region Voice

  /// <summary>
  /// Implements Reconnect Call associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class ReconnectCallCommand : InteractionVoiceCommand
  {
    /// <summary>
    /// The container goes to the base class, and Execute later uses the inherited container to
    /// resolve IInteractionManager when it needs the parent interaction.
    /// </summary>
    public ReconnectCallCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Chooses one of three paths from where the interaction sits in a consultation. A child either
    /// reconnects to its parent or releases its own call, depending on the end-consultation option.
    /// A parent reconnects to its first child. Returns true only after a caught exception or an
    /// unrecognized option value. A successful call, a non-reconnectable interaction, and an
    /// interaction that is neither child nor parent all return false.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      // The option value is logged before any branching, so every outcome in the log shows which
      // end-consultation method was in effect.
      log.InfoFormat("ReconnectCallCommand::Execute in mode '{0}'", VoiceOptions.Default.EndConsultationMethod);
      var interaction =
        parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      // Nothing is sent unless the interaction reports that a reconnect is possible. Otherwise
      // only the warning in the else branch is written.
      if (interaction.IsItPossibleToReconnect == true)
      {
        if (interaction.IsChildInteraction == true)
        {
          log.DebugFormat("ReconnectCallCommand::Execute from a child voice interaction");
          // The configured end-consultation method is matched against the two known constants. The
          // reconnect method joins child and parent, the release method drops the child call, and
          // any other value ends in the warning below.
          if (VoiceOptions.END_CONSULT_METHOD_RECONNECT == VoiceOptions.Default.EndConsultationMethod)
          {
            log.DebugFormat("ReconnectCallCommand::Execute as a regular Reconnect Call");
            // Retrieve the IInteractionVoice Parent regarding its interactionId
            var ppIM = container.Resolve<IInteractionManager>();
            // The parent is found by ParentInteractionId. If the result is not an
            // IInteractionVoice, the as cast gives null and reading its enterprise interaction
            // below throws inside the try. That ends in the logged error and a true result.
            var parentInteraction = ppIM.GetInteractionById(interaction.ParentInteractionId) as IInteractionVoice;

            try
            {
              // Argument order is child first and parent second. The parent-side branch below
              // keeps the same order, taking the child from ChildInteractions[0] and the
              // interaction itself as the parent.
              voiceService.ReconnectCall(
                interaction.EntrepriseInteractionCurrent,
                parentInteraction.EntrepriseInteractionCurrent,
                interaction.Media.Channel,
                parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
            }
            catch (System.Exception exc)
            {
              log.Error("ReconnectCallCommand::Execute, Exception during ReconnectCall service [" +
                        interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                        (interaction.EntrepriseInteractionCurrent == null ? "]" : interaction.EntrepriseInteractionCurrent.Id), exc);
              return true;
            }
          }
          else if (VoiceOptions.END_CONSULT_METHOD_RELEASE == VoiceOptions.Default.EndConsultationMethod)
          {
            log.DebugFormat("ReconnectCallCommand::Execute as a release call");
            try
            {
              // Release needs only the child's own enterprise interaction, so no parent lookup
              // happens on this path.
              voiceService.ReleaseCall(
                   interaction.EntrepriseInteractionCurrent,
                   parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                   parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
            }
            catch (System.Exception exc)
            {
              log.Error("ReconnectCallCommand::Execute, Exception during ReleaseCall service [" +
                        interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                        (interaction.EntrepriseInteractionCurrent == null
                           ? "]"
                           : interaction.EntrepriseInteractionCurrent.Id), exc);
              return true;
            }
          }
          else
          {
            // Reached when the option matches neither constant. No service call is made, and true
            // is returned, the same result as a failed service call.
            log.WarnFormat(
              "ReconnectCallCommand::Execute cannot be executed because option voice.end-consultation-method is not set to a valid value [{0}]",
              interaction);
            return true;
          }
        }
        else if (interaction.HasChildInteraction == true)
        {
          // Parent side: only the first entry of ChildInteractions is reconnected. Example: a
          // parent with children A and B passes A's enterprise interaction first and its own
          // second, and B is not touched.
          log.DebugFormat("ReconnectCallCommand::Execute from a parent voice interaction");
          // Find the child interaction and reconnect to it
          try
          {
            voiceService.ReconnectCall(
              interaction.ChildInteractions[0].EntrepriseInteractionCurrent,
              interaction.EntrepriseInteractionCurrent,
                interaction.Media.Channel,
              parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
              parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
          }
          catch (System.Exception exc)
          {
            // The log line names the first child's and the parent's enterprise interactions, the
            // same pair that was passed to ReconnectCall.
            log.Error("ReconnectCall, Exception [" +
                      interaction.ChildInteractions[0].EntrepriseInteractionCurrent +
                      "," + interaction.EntrepriseInteractionCurrent + "]", exc);
            return true;
          }
        }
      }
      else
      {
        // A non-reconnectable interaction gets only a warning and falls through to the false
        // result, the same value a success returns.
        log.WarnFormat("ReconnectCallCommand is not possible for interaction: {0}", interaction);
      }
      // Shared exit for a successful service call, for the warning above, and for an interaction
      // that is neither a child nor has a child.
      return false;
    }
  }

  /// <summary>
  /// Implements SetMuteOn associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                                    Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                                    Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class MuteOnCommand : InteractionVoiceCommand
  {
    public MuteOnCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Passes the interaction's enterprise interaction to SetMuteOn with the Reasons and Extensions
    /// collections. An entry of another type becomes null through the as cast. Returns false on
    /// success and true after a logged exception.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("MuteOnCommand");
      var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      try
      {
        voiceService.SetMuteOn(interaction.EntrepriseInteractionCurrent,
                    parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                    parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
        return false;
      }
      catch (System.Exception exc)
      {
        // When there is an enterprise interaction, its Id is appended after the object itself, so
        // the failing call can be matched in the log.
        log.Error("SetMuteOn, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                  (interaction.EntrepriseInteractionCurrent == null ? "]" : interaction.EntrepriseInteractionCurrent.Id), exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements SetMuteOff associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                                    Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                                    Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class MuteOffCommand : InteractionVoiceCommand
  {
    public MuteOffCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Mirror of MuteOnCommand that calls SetMuteOff, with the same parameter keys and the same
    /// false or true results.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("MuteOffCommand");
      var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      try
      {
        voiceService.SetMuteOff(interaction.EntrepriseInteractionCurrent,
                    parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                    parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
        return false;
      }
      catch (System.Exception exc)
      {
        log.Error("SetMuteOff, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                  (interaction.EntrepriseInteractionCurrent == null ? "]" : interaction.EntrepriseInteractionCurrent.Id), exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements SendDTMF associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                DtmfDigits: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class SendDTMFCommand : InteractionVoiceCommand
  {
    public SendDTMFCommand(IUnityContainer container)
      : base(container)
    {
    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("SendDTMFCommand");
      var interaction =
        parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      // The digits are read with as string. A value of another type becomes null and is passed to
      // SendDtmf unchanged.
      var dtmfDigits = parameters.TryGetValue("DtmfDigits") as string;
      try
      {
        voiceService.SendDtmf(interaction.EntrepriseInteractionCurrent, dtmfDigits,
          parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
          parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);

        return false;
      }
      catch (System.Exception exc)
      {
        // The digits are added to the error line only when there is no enterprise interaction.
        // Otherwise the interaction Id takes that place.
        log.Error("SendDtmf, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                  (interaction.EntrepriseInteractionCurrent == null ? "] " + dtmfDigits : interaction.EntrepriseInteractionCurrent.Id),
                  exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements AddVideo associated with Interaction Voice
  /// </summary>
  internal class AddVideoCommand : InteractionVoiceCommand
  {
    public AddVideoCommand(IUnityContainer container)
      : base(container)
    {
    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("AddVideoCommand");
      var interaction =
        parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      return false;
    }
  }

  /// <summary>
  /// Implements RemoveVideo associated with Interaction Voice
  /// </summary>
  internal class RemoveVideoCommand : InteractionVoiceCommand
  {
    public RemoveVideoCommand(IUnityContainer container)
      : base(container)
    {
    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("RemoveVideoCommand");
      var interaction =
        parameters.TryGetValue("CommandParameter") as IInteractionVoice;
      return false;
    }
  }

  /// <summary>
  /// Implements DeleteFromConference associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.Party|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class DeleteFromConferenceCommand : InteractionVoiceCommand
  {
    public DeleteFromConferenceCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Works from a Party rather than an interaction. The conference call is the party's
    /// Interaction, and the member to remove is identified by the party's Name.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("DeleteFromConferenceCommand");
      var partyToDelete =
        parameters.TryGetValue("CommandParameter") as Party;
      try
      {
        voiceService.DeleteFromConference(partyToDelete.Interaction.EntrepriseInteractionCurrent, partyToDelete.Name,
                parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
        return false;
      }
      catch (System.Exception exc)
      {
        // The log key is built from the party's interaction. The party name is added only when
        // that interaction has no enterprise interaction.
        log.Error("DeleteFromConference, Exception [" + partyToDelete.Interaction.InteractionId + "/" +
                  partyToDelete.Interaction.EntrepriseInteractionCurrent +
                  (partyToDelete.Interaction.EntrepriseInteractionCurrent == null ? "]" + partyToDelete.Name : partyToDelete.Interaction.EntrepriseInteractionCurrent.Id),
                  exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements ListenDisconnect associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.Party|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class ListenDisconnectCommand : InteractionVoiceCommand
  {
    public ListenDisconnectCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Same Party-based shape as DeleteFromConferenceCommand. The party's Interaction supplies the
    /// call and its Name is the target of ListenDisconnect.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("ListenDisconnectCommand");
      var partyToDisconnect =
        parameters.TryGetValue("CommandParameter") as Party;
      try
      {
        voiceService.ListenDisconnect(partyToDisconnect.Interaction.EntrepriseInteractionCurrent, partyToDisconnect.Name,
                parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
        return false;
      }
      catch (System.Exception exc)
      {
        log.Error("ListenDisconnect, Exception [" + partyToDisconnect.Interaction.InteractionId + "/" +
                  partyToDisconnect.Interaction.EntrepriseInteractionCurrent +
                  (partyToDisconnect.Interaction.EntrepriseInteractionCurrent == null ? "]" + partyToDisconnect.Name : partyToDisconnect.Interaction.EntrepriseInteractionCurrent.Id),
                  exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements ListenReconnect associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.Party|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class ListenReconnectCommand : InteractionVoiceCommand
  {
    public ListenReconnectCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Counterpart of ListenDisconnectCommand with the same inputs and the same false or true
    /// results, calling ListenReconnect instead.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("ListenReconnectCommand");
      var partyToConnect =
        parameters.TryGetValue("CommandParameter") as Party;
      try
      {
        voiceService.ListenReconnect(partyToConnect.Interaction.EntrepriseInteractionCurrent, partyToConnect.Name,
                parameters.TryGetValue("Reasons") as Platform.Commons.Collections.KeyValueCollection,
                parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);

        return false;
      }
      catch (System.Exception exc)
      {
        log.Error("ListenReconnect, Exception [" + partyToConnect.Interaction.InteractionId + "/" +
                  partyToConnect.Interaction.EntrepriseInteractionCurrent +
                  (partyToConnect.Interaction.EntrepriseInteractionCurrent == null ? "]" + partyToConnect.Name : partyToConnect.Interaction.EntrepriseInteractionCurrent.Id),
                  exc);
        return true;
      }
    }
  }

  /// <summary>
  /// Implements Make Call operation. Allows to make a call from the agent desktop towards a destination.
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Agents.IMediaVoice|
                Destination: System.String|
                Location: System.String|
                MakeCallType: Torravan.Entreprise.Interaction.MakeCallType|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
  internal class MakeCallCommand : MediaVoiceCommand
  {
    public MakeCallCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Runs three stages in order. It holds other active calls on the same media, builds the
    /// correlator data from optional contexts, and then places the call. For the two switch policy
    /// labels checked below, it then answers the call directly. Returns false whenever it
    /// completes, and a failed hold is logged without stopping the new call.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("MakeCallCommand");
      var vMedia =
        parameters.TryGetValue("CommandParameter") as Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice;
      var pIM = container.Resolve<IInteractionManager>();
      // ToArray iterates over a snapshot, so changes to Interactions made while calls are being
      // held do not disturb the enumeration.
      foreach (var intr in pIM.Interactions.ToArray())
      {
        var interVoice = intr as IInteractionVoice;
        // An interaction is held only if all of these hold: it is a voice interaction on this same
        // media, it has an enterprise interaction that IsNonIdle reports as true, and its state is
        // not Terminated, Releasing or Initiating. Example: a connected call on this media is put
        // on hold before dialing, while a call still Initiating is left alone.
        if (interVoice != null && interVoice.Media == vMedia &&
            interVoice.EntrepriseInteractionCurrent != null &&
            interVoice.EntrepriseInteractionCurrent.IsNonIdle() == true &&
            interVoice.EntrepriseInteractionCurrent.State != Torravan.Enterprise.Model.Interaction.InteractionStateType.Terminated &&
            interVoice.EntrepriseInteractionCurrent.State != Torravan.Enterprise.Model.Interaction.InteractionStateType.Releasing &&
            interVoice.EntrepriseInteractionCurrent.State != Torravan.Enterprise.Model.Interaction.InteractionStateType.Initiating)
        {
          try
          {
            // For each hold, the voice service is resolved by the name "voiceService" from the
            // enterprise service provider. The Reasons and Extensions of the make-call request are
            // reused for the hold.
            container.Resolve<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>().Resolve<Torravan.Enterprise.Services.IVoiceService>("voiceService").HoldCall(
              interVoice.EntrepriseInteractionCurrent,
              parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
              parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
          }
          catch (System.Exception exc)
          {
            log.Error("MakeCallCommand HoldCall , Exception [" + interVoice.InteractionId + "/" +
                      interVoice.EntrepriseInteractionCurrent +
                      (interVoice.EntrepriseInteractionCurrent == null ? "]" : interVoice.EntrepriseInteractionCurrent.Id),
                      exc);
          }
        }
      }

      // Optional routing context. When present, it is registered under "RoutingBaseVoiceContext",
      // and the value AddContext returns replaces correlatorData. The incoming CorrelatorData
      // string is the starting point.
      var context = parameters.TryGetValue("RoutingBaseVoiceContext") as Voice.Model.RoutingBase.RoutingBaseVoiceContext;
      var correlatorData = parameters.TryGetValue("CorrelatorData") as string;
      if (context != null)
      {
        correlatorData = container.Resolve<Core.Utils.Context.IContextManager>().AddContext(correlatorData, "RoutingBaseVoiceContext", context);
      }
      // The clean-up list is added as a second context on top of the first result, so one
      // correlator string can carry both contexts. The list is wrapped in an
      // InteractionVoiceContext with the CleanUpInteraction command.
      var cleanUpInteraction = parameters.TryGetValue("CleanUpInteractionVoice") as IList<IInteractionVoice>;
      if (cleanUpInteraction != null)
      {
        correlatorData = container.Resolve<Core.Utils.Context.IContextManager>().AddContext(correlatorData, "InteractionVoiceContext",
          new InteractionVoiceContext { Command = InteractionVoiceContextCommand.CleanUpInteraction, UserData = new Dictionary<string, object> {{"CleanUpInteractionVoice", cleanUpInteraction}}});
      }

      // Place a call
      var manageAnswerCallAfterMakeCallOrConsult = true;

      // Two variables are kept. correlatorData holds the built value for the direct answer after
      // MakeCall. correlatorDataToSent is what MakeCall receives, and it may be cleared below.
      var correlatorDataToSent = correlatorData;
      if (VoiceOptions.Default.VoiceNortelDMS100AnswerCall)
      {
        // With the answer-call option on and one of the two labels matched, MakeCall gets no
        // correlator data and is told not to manage answering; the block after MakeCall answers
        // instead. Example: option on and label matched gives MakeCall(null, false), then
        // AnswerCall with the built data. Option off gives MakeCall(built data, true) and no
        // AnswerCall.
        if ((vMedia.SwitchPolicyLabel == "NortelDMS100" || vMedia.SwitchPolicyLabel == "NortelDMS100::PDNMode") == true) // For Nortel PDN mode
        {
          correlatorDataToSent = null;
          manageAnswerCallAfterMakeCallOrConsult = false;
        }
      }

      // MakeCallType is cast directly rather than with as, so that entry must hold a MakeCallType
      // value.
      vMedia.MakeCall(parameters.TryGetValue("Destination") as string,
        parameters.TryGetValue("Location") as string,
        (Torravan.Enterprise.Model.Interaction.MakeCallType)parameters.TryGetValue("MakeCallType"),
        parameters.TryGetValue("UserData") as Torravan.Platform.Commons.Collections.KeyValueCollection,
        parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
        parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection,
        correlatorDataToSent, manageAnswerCallAfterMakeCallOrConsult);

      {
        // Re-checks the same condition used before MakeCall. When it holds, the media's device is
        // answered on its channel with the full correlator data, including any contexts added
        // above.
        if (VoiceOptions.Default.VoiceNortelDMS100AnswerCall)
        {
          if ((vMedia.SwitchPolicyLabel == "NortelDMS100" || vMedia.SwitchPolicyLabel == "NortelDMS100::PDNMode") == true)
          {
            var pIS = container.Resolve<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>();
            var theVoiceService = pIS.Resolve<Torravan.Enterprise.Services.IVoiceService>("voiceService");
            theVoiceService.AnswerCall(new[] { vMedia.Device }, vMedia.Channel,
              parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection, correlatorData);
          }
        }
      }
      return false;
    }
  }

  /// <summary>
  /// Implements ReportBadQualityOfMedia
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
  internal class ReportBadQualityOfMediaCommand : InteractionVoiceCommand
  {
    public ReportBadQualityOfMediaCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// The report is sent only for the concrete InteractionVoice type. A null parameter, or another
    /// IInteractionVoice implementation, sends nothing. False is returned in every case.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("ReportBadQualityOfMediaCommand");

      var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

      if (interaction != null)
      {
        var interactionVoice = interaction as InteractionVoice;
        if (interactionVoice != null)
        {
          voiceService.SendRequestPrivateServiceForReportingBadQualityOfMedia(interactionVoice, log);
        }
        return false;
      }

      return false;
    }
  }

  /// <summary>
  /// Implements RecordCall associated with Interaction Voice
  /// </summary>
  [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
  internal class RecordCallCommand : InteractionVoiceCommand
  {
    public RecordCallCommand(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Chooses a recording mechanism from the ActiveVoiceRecordingType option, compared ignoring
    /// case. NETANN uses a single-step conference, MSML sends a private recording-start request,
    /// and any other value is logged as an error. Every path, including a caught exception, returns
    /// false.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("RecordCallCommand");

      var interaction =
        parameters.TryGetValue("CommandParameter") as IInteractionVoice;

      if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("NETANN", System.StringComparison.InvariantCultureIgnoreCase))
      {
        try
        {
          // GCTI_RECORD is passed as the conference target, with an empty string as the final
          // argument.
          voiceService.SingleStepConference(interaction.EntrepriseInteractionCurrent, GCTI_RECORD, "");

          return false;
        }
        catch (System.Exception exc)
        {
          log.Error("SingleStepConference, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent +
                    (interaction.EntrepriseInteractionCurrent == null ? "]" : interaction.EntrepriseInteractionCurrent.Id), exc);
          // Unlike the other commands here, a failure on this path is logged but still returns
          // false.
          return false;
        }
      }
      else if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("MSML", System.StringComparison.InvariantCultureIgnoreCase))
      {
        var interactionVoice = interaction as InteractionVoice;
        if(interactionVoice != null)
        {
          // Only the concrete InteractionVoice can be sent with GSIP_RECORD_START. For other
          // implementations nothing is sent, and false is still returned.
          voiceService.SendRequestPrivateServiceForRecording(SIPActiveRecord.GSIP_RECORD_START, interactionVoice, log);
        }
        return false;
      }
      else
      {
        // An unmatched recording type is logged at error level, and no request is sent.
        log.ErrorFormat("StartActiveVoiceRecording, Exception Unknown RecorderType {0}", VoiceOptions.Default.ActiveVoiceRecordingType);
        return false;
      }
    }
  }
  #endregion
}
