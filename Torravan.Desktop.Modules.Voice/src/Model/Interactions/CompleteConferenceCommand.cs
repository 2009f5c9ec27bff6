/*
 * Completes a pending voice conference on the current enterprise interaction of the
 * IInteractionVoice passed as CommandParameter, forwarding the optional Reasons and Extensions
 * collections to the voice service unchanged. Once the request has been issued without an
 * exception, it writes "conference" into RecentMediaStatus in the same parameters dictionary and
 * returns false. A null interaction or any thrown exception is logged and returns true.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Complete the current conference.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class CompleteConferenceCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteConferenceCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public CompleteConferenceCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        #region ICommand Members
        /// <summary>
        /// Executes the command with the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress">The progress.</param>
        /// <returns>true if the command is executed without errors; false otherwise.</returns>
        public override bool Execute(IDictionary<string, object> parameters, Torravan.Desktop.Infrastructure.Commands.IProgressUpdater progress)
        {
            log.Info("CompleteConferenceCommand");
            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                // The as cast above turns a CommandParameter that is not an IInteractionVoice into
                // null, and that case is handled here instead of letting the dereference below
                // throw.
                if (interactionVoice != null)
                {
                    voiceService.CompleteConference(interactionVoice.EntrepriseInteractionCurrent,
                                                    parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                                    parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);

                    // This is set only after CompleteConference returns without throwing, so a
                    // failed completion leaves any earlier RecentMediaStatus value in the caller's
                    // dictionary untouched.
                    parameters["RecentMediaStatus"] = "conference";
                    return false;
                }
                else
                {
                    log.Error("CompleteConferenceCommmand, no available interactionVoice");
                    return true;
                }
            }
            catch (Exception exc)
            {
                // Only exceptions from the non-null branch reach this catch, so interactionVoice
                // is set; the enterprise interaction may still be null, which is why its Id is
                // guarded.
                log.Error("CompleteConference, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}
