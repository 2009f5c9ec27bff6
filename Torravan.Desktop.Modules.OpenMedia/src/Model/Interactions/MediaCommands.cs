/*
 * Commands that act on one open-media interaction, each reading its inputs by name from the shared
 * parameter dictionary passed to Execute. Most of them call the inherited openMediaService and
 * judge the returned envelope: a null envelope, or a header message named "EventError" or
 * "ErrorEvent", counts as failure. On failure the transfer and conference commands roll back the
 * notepad, and on success they record RecentMediaStatus for later steps in the chain. The
 * attached-data commands instead update the interaction's data, through the model or the service,
 * or pass it to a workbins view, and the last one reports to the multiple-interactions context on
 * every exit.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Modules.Core.Utils.Context;
    using Torravan.Desktop.Modules.OpenMedia.Interactions;
    using Torravan.Enterprise.Commons.Collections;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Enterprise.Extensions;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Interaction;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using Torravan.Enterprise.Model.ComponentModel;
    using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

    /// <summary>
    /// The attribute string lists each parameter the command accepts as "name: type" pairs
    /// separated by '|', with the line breaks and indentation kept inside the string.
    /// </summary>
    [ElementOfCommandAttribute(parameters = 
            "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|\r\n                " +
            "Destination: System.String|\r\n                " +
            "Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n\t\t\t\t" +
			"Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionOpenMediaTransferAgentCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// The container is handed to InteractionOpenMediaCommand. The log, openMediaService,
        /// timeout and container members used by the commands in this file are not declared in
        /// them, so they come from that base.
        /// </summary>
        public InteractionOpenMediaTransferAgentCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Transfers the current enterprise interaction to Destination. False comes back only when
        /// the service returns a non-null envelope without an error message. A missing interaction,
        /// a null envelope, an error reply or an exception all give true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaTransferAgentCommand");

            // The as cast yields null when the entry is absent or is not an IInteractionOpenMedia,
            // which sends control to the else branch with no service call.
            IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            try
            {
                if (interactionOpenMedia != null)
                {
                    // IsTransferring is set before the request and cleared on every path that
                    // follows a service call. This includes failure, error reply, success and
                    // exception, so the interaction never stays marked as transferring.
                    interactionOpenMedia.IsTransferring = true;

                    // Without the AutoCloseInteraction key this stays null, and null is what
                    // reaches TransferAgent as the correlator.
                    string correlatorData = null;
                    // Only the presence of the key matters here. Its value is never read, so any
                    // value, even false, asks for the interaction to be closed once the transfer
                    // is done.
                    if (parameters.ContainsKey("AutoCloseInteraction"))
                    {
                        // A caller may pass its own correlator under CorrelatorData. A missing
                        // entry, or one that is not a string, gives null, which AddContext then
                        // receives.
                        correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                        InteractionOpenMedia.CommandInteractionOpenMediaContext interactionOpenMediaContext = new InteractionOpenMedia.CommandInteractionOpenMediaContext
                        {
                            State = InteractionStateType.Done,
                            Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
                        };
                        // The close-on-done context is registered under the correlator before the
                        // request is sent, so the completion event for this transfer can be
                        // matched back to it. The correlator passed in may be null, and the one
                        // returned by AddContext replaces it.
                        correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", interactionOpenMediaContext);
                        // The logged correlator is the one AddContext returned, so it matches the
                        // value sent with the transfer below.
                        log.DebugFormat("Request AutoCloseInteraction Command {0} , correlatorData:{1}", interactionOpenMedia, correlatorData);
                    }

                    // Destination, Reason and Extensions are each read with an as cast, so a
                    // missing or mistyped entry reaches the service as null. -1 is passed in the
                    // timeout position here rather than the inherited timeout.
                    IEnvelope<IOpenMediaInteraction> result = openMediaService.TransferAgent(interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent, parameters.TryGetValue("Destination") as string,
                        parameters.TryGetValue("Reason") as KeyValueCollection, parameters.TryGetValue("Extensions") as KeyValueCollection, -1, correlatorData);
                    // A null envelope is treated as a failed request: the flag is cleared, the
                    // notepad is rolled back, and the method returns before the header is
                    // inspected.
                    if (result == null)
                    {
                        log.WarnFormat("TransferAgent failed, {0}", interactionOpenMedia);
                        interactionOpenMedia.IsTransferring = false;
                        NotePad.NotePadRollBack(parameters);
                        return true;
                    }
                    // A reply that arrives but carries an "EventError" or "ErrorEvent" message
                    // counts as a failure, the same as no reply at all. The flag is cleared and
                    // the notepad is rolled back so the agent's notes stay as they were before the
                    // transfer attempt.
                    if (result.Header != null && result.Header.CurrentContext.msg != null && (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent"))
                    {
                        log.WarnFormat("TransferAgent returns an error,{0}", interactionOpenMedia);
                        interactionOpenMedia.IsTransferring = false;
                        NotePad.NotePadRollBack(parameters);
                        return true;
                    }
                    interactionOpenMedia.IsTransferring = false;
                    // Later steps in the chain can read RecentMediaStatus to learn which operation
                    // succeeded.
                    parameters["RecentMediaStatus"] = "transfer";
                    // Returns false on success and true on every other outcome, which is the
                    // convention shared by all commands in this file.
                    return false;
                }
                else
                {
                    // No service call was made, so there is no flag to clear and nothing to roll
                    // back. Control falls through to the final return true.
                    log.Error("InteractionOpenMediaTransferAgentCommand, no available interactionOpenMedia");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged together with the interaction and not rethrown. The
                // caller sees the failure only through the true result.
                log.Error("InteractionOpenMediaTransferAgentCommand TransferAgent, Exception " + interactionOpenMedia, ex);
                // The notepad is rolled back on an exception as well, matching the failure and
                // error-reply paths.
                interactionOpenMedia.IsTransferring = false;
                NotePad.NotePadRollBack(parameters);
                return true;
            }
            // Only reached from the else branch, after a missing CommandParameter has been logged.
            return true;
        }
    }

    /// <summary>
    /// Same parameter format as the transfer command. Visibility is a string code that Execute maps
    /// to the Visibility enum.
    /// </summary>
    [ElementOfCommandAttribute(parameters = 
            "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|\r\n                " +
            "Visibility: System.String|\r\n                " +
            "Destination: System.String|\r\n                " +
            "Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionOpenMediaConferenceAgentCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// All state used by Execute comes from the base class built from this container.
        /// </summary>
        public InteractionOpenMediaConferenceAgentCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Adds Destination to a conference on the current enterprise interaction. It follows the
        /// same success and failure rules as the transfer command, but it sets no IsTransferring
        /// flag and registers no auto-close context.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaConferenceAgentCommand");

            IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            try
            {
                if (interactionOpenMedia != null)
                {
                    // Visibility defaults to All. It stays All when the parameter is missing,
                    // empty or not one of the known codes.
                    Visibility visibility = Visibility.All;
                    // A missing key and a key whose value is not a string both leave visibility at
                    // All, because the as cast gives null and the empty check then skips the
                    // switch.
                    if (parameters.ContainsKey("Visibility"))
                    {
                        string visi = parameters.TryGetValue("Visibility") as string;
                        if (!String.IsNullOrEmpty(visi))
                        {
                            // The codes are matched without regard to case, so "VIP" and "vip"
                            // both select Except.
                            switch (visi.ToLower())
                            {
                                case "all":
                                    visibility = Visibility.All;
                                    break;

                                // For example "Int" becomes "int" after ToLower and selects
                                // Visibility.Internal, while "external" falls to the default case
                                // and keeps All.
                                case "int":
                                    visibility = Visibility.Internal;
                                    break;

                                case "vip":
                                    visibility = Visibility.Except;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }

                    // Unlike the transfer, this call passes the inherited timeout and no
                    // correlator.
                    IEnvelope<IOpenMediaInteraction> result = openMediaService.ConferenceAgent(interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent, parameters.TryGetValue("Destination") as string,
                        visibility, parameters.TryGetValue("Extensions") as KeyValueCollection, timeout);
                    if (result == null)
                    {
                        log.WarnFormat("ConferenceAgent failed, {0}", interactionOpenMedia);
                        // A failed conference rolls back the notepad but has no transferring flag
                        // to reset.
                        NotePad.NotePadRollBack(parameters);
                        return true;
                    }
                    // The header check needs both Header and CurrentContext.msg to be non-null
                    // before Name is compared. An envelope without a header is accepted as
                    // success.
                    if (result.Header != null && result.Header.CurrentContext.msg != null && (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent"))
                    {
                        log.WarnFormat("ConferenceAgent returns an error,{0}", interactionOpenMedia);
                        NotePad.NotePadRollBack(parameters);
                        return true;
                    }
                    // Written only after a successful reply, so a later step that reads
                    // "conference" can rely on the request having been accepted.
                    parameters["RecentMediaStatus"] = "conference";
                    return false;
                }
                else
                {
                    log.Error("InteractionOpenMediaConferenceAgentCommand, no available interactionOpenMedia");
                }
            }
            catch (Exception ex)
            {
                // Even an exception thrown by the service call rolls back the notepad, so the
                // notes do not keep edits tied to a conference that did not happen.
                log.Error("InteractionOpenMediaConferenceAgentCommand ConferenceAgent, Exception " + interactionOpenMedia, ex);
                NotePad.NotePadRollBack(parameters);
                return true;
            }
            // Reached only when CommandParameter was missing or of the wrong type.
            return true;
        }
    }

    /// <summary>
    /// Public, unlike the transfer and conference commands. It takes only the interaction and an
    /// optional Extensions collection.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|\r\n                " +
            "Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    public class InteractionOpenMediaAcceptCommand : InteractionOpenMediaCommand
    {

        /// <summary>
        /// The container goes to the base class, which supplies the service, log and timeout.
        /// </summary>
        public InteractionOpenMediaAcceptCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Accepts the current enterprise interaction through the service. Neither the notepad nor
        /// RecentMediaStatus is touched, so a failure leaves nothing to undo here.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaAcceptCommand");

            // The result of this cast is used inside the try. Any exception raised while using it
            // is caught below and reported as true.
            IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            try
            {
                // Extensions is optional: a missing entry is cast to null and passed on as null.
                IEnvelope<IOpenMediaInteraction> result = openMediaService.AcceptInteraction(interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent,
                    parameters.TryGetValue("Extensions") as KeyValueCollection, timeout);
                if (result == null)
                {
                    log.WarnFormat("AcceptInteraction failed, {0}", interactionOpenMedia);
                    return true;
                }
                // An error message in the reply header is reported the same way as a missing
                // reply, by returning true after a warning.
                if (result.Header != null && result.Header.CurrentContext.msg != null && (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("AcceptInteraction returns an error,{0}", interactionOpenMedia);
                    return true;
                }
                // The accepted interaction itself is not read back from the envelope. Only its
                // presence and the error check decide the result.
                return false;
            }
            catch (Exception ex)
            {
                // The exception text includes the interaction so the failing item can be found in
                // the log.
                log.Error("InteractionOpenMediaAcceptCommand AcceptInteraction, Exception " + interactionOpenMedia, ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Lists the interaction, the decline reasons and optional extensions.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|\r\n                " +
            "Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n                " +
			"Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    public class InteractionOpenMediaDeclineCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// The base class built from this container supplies openMediaService, log and timeout.
        /// </summary>
        public InteractionOpenMediaDeclineCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Declines the current enterprise interaction, with the same false-on-success result and
        /// the same envelope checks as the accept command.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaDeclineCommand");

            IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            try
            {
                // The reasons are read from the "Reason" entry and the extensions from
                // "Extensions". Either one is passed as null when absent.
                IEnvelope<IOpenMediaInteraction> result = openMediaService.DeclineInteraction(interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent, parameters.TryGetValue("Reason") as KeyValueCollection,
                                                                                            parameters.TryGetValue("Extensions") as KeyValueCollection, timeout);
                if (result == null)
                {
                    log.WarnFormat("DeclineInteraction failed, {0}", interactionOpenMedia);
                    return true;
                }
                // A reply carrying EventError or ErrorEvent is logged as a warning and counts as a
                // failed decline.
                if (result.Header != null && result.Header.CurrentContext.msg != null && (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("DeclineInteraction returns an error,{0}", interactionOpenMedia);
                    return true;
                }
                // On success nothing is written back into parameters. Later commands learn of the
                // decline only from the false result.
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into a true result rather than propagated.
                log.Error("InteractionOpenMediaDeclineCommand DeclineInteraction, Exception " + interactionOpenMedia, ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Takes the desktop interaction model and a UserData collection to store on it.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|\r\n                " +
            "UserData: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionOpenMediaSaveAttachedDataCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Only the base class uses the container.
        /// </summary>
        public InteractionOpenMediaSaveAttachedDataCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Stores UserData on the interaction model through SetAttachedData. No envelope is checked
        /// here, so the only failure path is an exception.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaSaveAttachedDataCommand");

            IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            // Read outside the try, so a mistyped UserData entry becomes null and is skipped
            // rather than raising an error.
            KeyValueCollection attachedData = parameters.TryGetValue("UserData") as KeyValueCollection;
            try
            {
                if (attachedData != null)
                {
                    // The whole collection is handed to the model in one call. The model decides
                    // how it is merged.
                    interactionOpenMedia.SetAttachedData(attachedData);
                }
                // A null attachedData is treated as nothing to save, which is a success.
                return false;
            }
            catch (Exception ex)
            {
                // Any exception from SetAttachedData is logged and reported as true.
                log.Error("InteractionOpenMediaSaveAttachedDataCommand AcceptInteraction, Exception " + interactionOpenMedia, ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Works on the enterprise IOpenMediaInteraction directly rather than on the desktop wrapper
    /// used by the earlier commands.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction|\r\n                " +
            "UserData: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionEsdkSetAttachedDataCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Only the base class uses the container.
        /// </summary>
        public InteractionEsdkSetAttachedDataCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Sends UserData to the service for the given enterprise interaction. The checks run in a
        /// fixed order: a missing interaction fails first, then empty data succeeds without a
        /// request, and only then is the service called.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionEsdkSetAttachedDataCommand");

            var interactionEsdk = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;
            var attachedData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // A missing interaction is the one input error that returns true before any request is
            // made.
            if (interactionEsdk == null)
            {
                log.Error("InteractionEsdkSetAttachedDataCommand - Can't set attached data, because interactionEsdk is null");
                return true;
            }

            // A null or empty collection is a successful no-op, so no request is sent when there
            // is nothing to attach.
            if (attachedData == null || attachedData.Count == 0)
            {
                log.Debug("InteractionEsdkSetAttachedDataCommand - No need to set attached data, because provided attached data collection is empty");
                return false;
            }
            try
            {
                // The request waits at most 5000 ms, a fixed limit that does not use the inherited
                // timeout.
                openMediaService.SetAttachedData(interactionEsdk, attachedData, 5000, null);
                return false;
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, and true tells the caller the update
                // did not go through.
                log.Error("InteractionEsdkSetAttachedDataCommand, Exception ", ex);
                return true;
            }

        }
    }

    /// <summary>
    /// Takes the interaction, the data to show and a workbins view.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction|\r\n                " +
            "UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n                " +
            "ParentView:Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView.IWorkbinsView")]
    class UpdateCaseDataInteractionsFilterCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Only the base class uses the container.
        /// </summary>
        public UpdateCaseDataInteractionsFilterCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Pushes attached data into a workbins view so the case data shown for one interaction is
        /// refreshed. Whatever the outcome, the single-interaction context is first marked as
        /// succeeded.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("UpdateCaseDataInteractionsFilterCommand");

            // For example a collection with zero entries takes the first exit: success is recorded
            // in the context and false is returned, even when CommandParameter is absent.
            var attachedData = parameters.TryGetValue("UserData") as KeyValueCollection;
            // Empty data is checked first, so a run with nothing to show succeeds even when the
            // interaction or view is missing.
            if (attachedData == null || attachedData.Count == 0)
            {
                log.Debug("InteractionEsdkSetAttachedDataCommand - No need to set attached data, because provided attached data collection is empty");
                // Every exit reports success to the multiple-interaction context, including the
                // error exits. This lets a batch over several interactions continue even when one
                // of them cannot be shown.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                return false;
            }

            // This is checked only after the data is known to be non-empty, so a missing
            // interaction matters only when there is something to show.
            var interactionEsdk = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;
            if (interactionEsdk == null)
            {
                log.Error("UpdateCaseDataInteractionsFilterCommand - Can't update graphical view for attached data, because interactionEsdk is null");
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                return true;
            }

            // The view is read from the "WorkbinsView" entry. A missing entry or one of another
            // type gives null and ends the command with true.
            var workbinsView = parameters.TryGetValue("WorkbinsView") as IWorkbinsView;
            if (workbinsView == null)
            {
                log.Error("UpdateCaseDataInteractionsFilterCommand - Can't update graphical view for attached data, because ParentView is null");
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                return true;
            }

            // Only the view is updated here. Nothing is sent to the service, and the interaction
            // is identified to the view by its Id.
            workbinsView.UpdateCaseData(interactionEsdk.Id, attachedData);

            // Called on the success path too, so the context is updated on every exit from this
            // method.
            MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
            return false;
        }
    }

}
