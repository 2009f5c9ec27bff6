/*
 * Starts a transfer consultation from the current call of the IInteractionVoice in
 * CommandParameter toward a Destination. The preparation follows the conference variant: UserData
 * is created if missing, the destination is cleaned and dial-plan resolved, and consultation and
 * recording keys are removed before InitiateTransfer. Unlike that variant, it keeps an
 * IW_BundleUid that the caller already supplied. When the make-call consultation option is on and
 * the current call is held on a media with a specific switch policy label, it rewrites the
 * parameters and hands them to the MediaVoiceMakeCall command chain instead of initiating a
 * transfer.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Initiate a transfer to a destination.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Destination: System.String|
                Location: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
				CorrelatorData:System.String")]
    class InitTransferCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitTransferCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InitTransferCommand(Microsoft.Practices.Unity.IUnityContainer container)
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
            log.Info("InitTransferCommand");
            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                if (interactionVoice != null)
                {
                    KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                    // Storing the new collection in parameters makes it the object read back later
                    // for RemoveRecordingKeys and InitiateTransfer, and the one that receives
                    // VirtualRelatedId on the make-call path.
                    if (userData == null)
                    {
                        userData = new KeyValueCollection();
                        parameters["UserData"] = userData;
                    }
                    string destination = parameters.TryGetValue("Destination") as string;
                    CoreOptions options = CoreOptions.GetContextualInstance(interactionVoice);
                    destination = VoiceUtils.CleanContent(destination, options.ExpressionPhoneNumberSupportedChars);
                    destination = DialPlanManager.ResolveDestination(destination);
                    // An existing IW_BundleUid is preserved; only a missing one gets a new GUID.
                    if (!userData.ContainsKey("IW_BundleUid"))
                    {
                        userData["IW_BundleUid"] = System.Guid.NewGuid().ToString();
                    }

                    // This runs before the make-call branch, so the consultation key is removed on
                    // both paths, whereas recording keys are removed only on the InitiateTransfer
                    // path.
                    RemoveConsultationKey(interactionVoice);

                    // Check if it's a hold transfer from consultation call for MEDIAS-2817
                    if (VoiceOptions.Default.VoiceEnableMakeCallConsultation)
                    {
                        IMediaVoice mediaVoice = interactionVoice.Media as IMediaVoice;

                        // All three conditions must hold; a media that is not IMediaVoice, a call
                        // that is not held, or any other switch policy label falls through to the
                        // ordinary transfer.
                        if (mediaVoice != null
                            && interactionVoice.EntrepriseInteractionCurrent.IsHeld()
                            && mediaVoice.SwitchPolicyLabel == "AspectCallCenter")
                        {
                            // userData is the same object as parameters["UserData"], so the held
                            // call's id travels to the make-call chain together with the rest of
                            // the user data.
                            userData["VirtualRelatedId"] = interactionVoice.EntrepriseInteractionCurrent.Id;
                            // These writes change the caller's dictionary in place:
                            // CommandParameter now holds the media rather than the interaction,
                            // and Destination holds the cleaned, resolved number.
                            parameters["CommandParameter"] = mediaVoice;
                            parameters["Destination"] = destination;
                            parameters["MakeCallType"] = MakeCallType.Regular;
                            // The chain's result is not examined and RecentMediaStatus is not set
                            // on this path; the command returns false once the chain has run.
                            container.Resolve<Torravan.Desktop.Infrastructure.Commands.ICommandManager>().GetChainOfCommandByName("MediaVoiceMakeCall").Execute(parameters);
                            return false;
                        }
                    }

                    RemoveRecordingKeys(parameters["UserData"] as KeyValueCollection);
                    voiceService.InitiateTransfer(interactionVoice.EntrepriseInteractionCurrent,
                                                   destination,
                                                   parameters.TryGetValue("Location") as string,
                                                   parameters.TryGetValue("UserData") as KeyValueCollection,
                                                   parameters.TryGetValue("Reasons") as KeyValueCollection,
                                                   parameters.TryGetValue("Extensions") as KeyValueCollection,
                                                   parameters.TryGetValue("CorrelatorData") as string);
                    // This is set only after InitiateTransfer returns without throwing.
                    parameters["RecentMediaStatus"] = "consult";
                    return false;
                }
                else
                {
                    log.Error("InitTransferCommand, no available interactionVoice");
                    return true;
                }
            }
            catch (Exception exc)
            {
                log.Error("InitTransferCommand, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}
