/*
 * Places an open media interaction in a queue through the open media service and reports the
 * outcome to any multi-selection command context. Execute takes the interaction from
 * CommandParameter. If an earlier command in the chain set AutoCloseInteraction, it also registers
 * a close-interaction context under correlator data. It then sends the PlaceInQueue request with
 * the base class's 10000 timeout. A null envelope or an error event in its header records a
 * failure and calls NotePad.NotePadRollBack; otherwise a success is recorded, and Execute returns
 * false only on that success path and true on every other path.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;

using ESDKCollections = Torravan.Platform.Commons.Collections;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;

using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// The parameters string declares the keys Execute reads: CommandParameter, Destination, Reason
    /// and Extensions. AutoCloseInteraction and CorrelatorData are also read but are not declared
    /// here.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia" + "|\r\n                " + "Destination: System.String|\r\n                " + "Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|\r" + "\n                " + "Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionOpenMediaPlaceInQueueCommand : InteractionOpenMediaCommand
    {        
        public InteractionOpenMediaPlaceInQueueCommand(IUnityContainer container)
            : base(container)
        {
            
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaPlaceInQueueCommand");
            // CommandParameter may hold either the enterprise interaction itself or the desktop
            // IInteractionOpenMedia wrapper, and the enterprise type is tried first.
            var esdkOpenMediaInteraction = parameters.TryGetValue("CommandParameter")
                as Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction;

            // This stays null when the enterprise interaction was passed directly. After this
            // point it is used only in log messages.
            IInteractionOpenMedia interactionOpenMedia = null;
            if (esdkOpenMediaInteraction == null)
            {
                interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
                if (interactionOpenMedia == null || interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent == null)
                {
                    log.Error("InteractionOpenMediaPlaceInQueueCommand esdkOpenMediaInteraction is null");
                    // A missing interaction ends the command with true without recording any
                    // result in a multi-selection context.
                    return true;
                }

                esdkOpenMediaInteraction = interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent;
            }
            try
            {
                string correlatorData = null;
                // Only the presence of the key matters, not its value.
                // InteractionOpenMediaSetInteractionAutoClose sets it earlier in the same
                // parameter dictionary.
                if (parameters.ContainsKey("AutoCloseInteraction"))
                {
                    correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                    var commandInteractionOpenMediaContext = new InteractionOpenMedia.CommandInteractionOpenMediaContext()
                    {
                        // The state the acknowledgement of a place in queue gives: an outbound one waits there Queued.
                        State = esdkOpenMediaInteraction.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.Out ? InteractionStateType.Queued : InteractionStateType.Completed,
                        Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
                    };
                    // AddContext receives the incoming CorrelatorData, which may be null, and its
                    // returned string replaces it. That returned string is what the request below
                    // sends, so the response can be matched to the close-interaction context.
                    correlatorData = container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", commandInteractionOpenMediaContext);
                    log.DebugFormat("Request AutoCloseInteraction Command {0} , correlatorData:{1}",interactionOpenMedia,correlatorData);
                }
                // Destination, Reason and Extensions are passed through as found, and a value of
                // another type arrives as null because of the as casts.
                Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction> header = openMediaService.PlaceInQueue(
                                                        esdkOpenMediaInteraction,
                                                        parameters.TryGetValue("Destination") as string,
                                                        parameters.TryGetValue("Reason") as ESDKCollections.KeyValueCollection,
                                                        parameters.TryGetValue("Extensions") as ESDKCollections.KeyValueCollection,
                    // If the correlatorData is not null, then register it, we want to be notified when the result comes back, or when the timeout expires.
                                                        timeout,
                                                        correlatorData);

                // A null envelope means no response was obtained. The failure is recorded with a
                // fixed, untranslated message, and execution then falls through to the final
                // return true.
                if (header == null)
                {
                    string msgToUser = "PlaceInQueue failed";

                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, msgToUser);
                    log.WarnFormat("PlaceInQueue failed, {0}",interactionOpenMedia);
                    NotePad.NotePadRollBack(parameters);
                }
                else
                {
                    // The envelope can be non-null yet carry an error event, so the message name
                    // is checked before success is recorded.
                    if ((header.Header != null) && (header.Header.CurrentContext.msg != null))
                    {
                        if (header.Header.CurrentContext.msg.Name == "EventError" ||
                            header.Header.CurrentContext.msg.Name == "ErrorEvent")
                        {
                            // The translated reason text is inserted into the translated
                            // action-failed message that is stored for the user.
                            string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Error.PlaceInQueue", "Text");
                            string msgToUser = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);

                            MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, msgToUser);
                            log.WarnFormat("PlaceInQueue returns an error,{0}",interactionOpenMedia);
                            NotePad.NotePadRollBack(parameters);
                            return true;
                        }
                    }
                    // Success is recorded whenever no error event is found, including when the
                    // header or its message is null.
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from context registration or the service call is logged, the
                // notepad is rolled back and true is returned. No failure is recorded in a
                // multi-selection context on this path.
                log.Error("InteractionOpenMediaPlaceInQueueCommand PlaceInQueue, Exception " + interactionOpenMedia, ex);
                NotePad.NotePadRollBack(parameters);
                return true;
            }
            return true;
        }
    }
}
