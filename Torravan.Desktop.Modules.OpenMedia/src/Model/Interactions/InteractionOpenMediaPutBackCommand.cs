using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Sends the interaction back to the queue it came from through a synchronous PlaceInQueue
    /// call.
    /// </summary>
    internal class InteractionOpenMediaPutBackCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the InteractionOpenMediaPutBackCommand
        /// </summary>
        /// <param name="container"></param>
        public InteractionOpenMediaPutBackCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
        /// <summary>
        /// Interaction Put back command method :
        /// The logic attached to the "PutBack" command.
        /// </summary>
        /// <param name="parameters">The command parameters dictionary. This
        /// dictionary contains a key "CommandParameter" corresponding to the main
        /// parameter of the command : the IInteractionOpenMedia interaction instance.
        /// The dictionary may also contains other optional parameters.</param>
        /// <param name="progressUpdater">The given command progress updater object.</param>
        /// <returns>Returns a value indicating whether the command execution
        /// is complete.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaPutBackCommand");
            // The parameter may be either an enterprise interaction or the desktop wrapper, and
            // each shape is tried in turn.
            IOpenMediaInteraction interaction = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;
            IInteractionOpenMedia interactionOpenMedia = null;

            if (interaction == null)
            {
                interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
                // A wrapper with no current enterprise interaction is treated the same as a
                // missing parameter.
                if (interactionOpenMedia == null || interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent == null)
                {
                    log.Error("InteractionOpenMediaPutBackCommand esdkOpenMediaInteraction is null");
                    return true;
                }
                interaction = interactionOpenMedia.EntrepriseOpenMediaInteractionCurrent;
            }
            try
            {
                // This reserved destination makes the server return the interaction to the queue
                // where it was started or transferred, instead of a named queue.
                const string BackDestination = "__BACK__"; //put interaction back into the queue on which is was initiated or transfered
                IEnvelope<IOpenMediaInteraction> pullInteractionEnvelope = openMediaService.PlaceInQueue(interaction, BackDestination, null, null);
                // A null envelope means no response came back, so the attempt is reported as a
                // failure and the chain stops.
                if (pullInteractionEnvelope == null)
                {
                    string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Error.PlaceInQueue", "Text");

                    string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message);
                    // interactionOpenMedia is null when the parameter was an enterprise
                    // interaction, so these logs may show an empty value.
                    log.WarnFormat("PutBack failed, {0}",  interactionOpenMedia);
                    return true;
                }

                // Header.CurrentContext is not null-checked before .msg is read; if it is null,
                // the exception is caught below.
                if (pullInteractionEnvelope.Header != null && pullInteractionEnvelope.Header.CurrentContext.msg != null)
                {
                    // Both error event names are treated as a failure of the placement.
                    if (pullInteractionEnvelope.Header.CurrentContext.msg.Name == "EventError" ||
                        pullInteractionEnvelope.Header.CurrentContext.msg.Name == "ErrorEvent")
                    {
                        string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Error", "Text", "PlaceInQueue");

                        string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message);
                        log.WarnFormat("PutBack returns an error,{0}", interactionOpenMedia);
                        return true;
                    }
                }
               
            }
            catch (System.Exception e)
            {
                // An exception is only logged and stops the chain; no failure is recorded in the
                // command context.
                log.Error("InteractionOpenMediaPutBackCommand, Exception " + interactionOpenMedia, e);
                return true;
			}
			// False continues the chain only when the server did not report an error.
			return false;
        }
        #endregion
    }
}
