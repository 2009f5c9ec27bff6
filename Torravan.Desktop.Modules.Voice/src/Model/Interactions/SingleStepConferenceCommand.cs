/*
 * Adds a Destination to the current call of the IInteractionVoice in CommandParameter in one step,
 * with no consultation leg. The destination is only cleaned against the interaction's allowed
 * phone-number characters. Unlike the two-step commands, it is not passed through DialPlanManager,
 * no IW_BundleUid is added, and no UserData collection is created. On success RecentMediaStatus
 * becomes "conference" and false is returned; a null interaction or an exception is logged and
 * returns true.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Single step conference at a destination.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Destination: System.String|
                Location: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class SingleStepConferenceCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleStepConferenceCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public SingleStepConferenceCommand(Microsoft.Practices.Unity.IUnityContainer container)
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
            log.Info("SingleStepConferenceCommand");
            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                if (interactionVoice != null)
                {
                    // The consultation key is removed before the destination is read, so it is
                    // already gone even if cleaning or the service call later throws.
                    RemoveConsultationKey(interactionVoice);
                    string destination = parameters.TryGetValue("Destination") as string;
                    CoreOptions options = CoreOptions.GetContextualInstance(interactionVoice);
                    // The cleaned number goes straight to the service and is sent without any
                    // dial-plan resolution.
                    destination = VoiceUtils.CleanContent(destination, options.ExpressionPhoneNumberSupportedChars);

                    // Recording keys are not removed here, and a missing or non-collection
                    // UserData entry is passed on as null.
                    voiceService.SingleStepConference(interactionVoice.EntrepriseInteractionCurrent,
                                                   destination,
                                                   parameters.TryGetValue("Location") as string,
                                                   parameters.TryGetValue("UserData") as KeyValueCollection,
                                                   parameters.TryGetValue("Reasons") as KeyValueCollection,
                                                   parameters.TryGetValue("Extensions") as KeyValueCollection);

                    // It is recorded as "conference" rather than "consult", matching
                    // CompleteConferenceCommand, since no consultation leg remains after this
                    // call.
                    parameters["RecentMediaStatus"] = "conference";
                    return false;
                }
                else
                {
                    log.Error("SingleStepConferenceCommand, no available interactionVoice");
                    return true;
                }
            }
            catch (Exception exc)
            {
                // interactionVoice is non-null in this catch because only the non-null branch can
                // throw; the enterprise interaction Id is guarded with an empty-string fallback.
                log.Error("SingleStepConferenceCommand, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}
