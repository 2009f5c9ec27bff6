/*
 * Starts a conference consultation from the current call of the IInteractionVoice in
 * CommandParameter toward a Destination. The destination is first stripped to the phone-number
 * characters allowed by the interaction's contextual CoreOptions and then passed through
 * DialPlanManager. The UserData collection is made to exist, stamped with a fresh IW_BundleUid and
 * purged of recording keys. InitiateConference is then called with it plus Location, Reasons,
 * Extensions and CorrelatorData. Afterwards RecentMediaStatus becomes "consult"; a null
 * interaction or an exception is logged and returns true.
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
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Initiate a conference at a destination.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Destination: System.String|
                Location: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InitConferenceCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitConferenceCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InitConferenceCommand(Microsoft.Practices.Unity.IUnityContainer container)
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
            log.Info("InitConferenceCommand");
            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                if (interactionVoice != null)
                {
                    KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                    // A new collection is stored back into parameters so that the
                    // RemoveRecordingKeys call and the UserData lookup for InitiateConference
                    // below both work on this same object, which carries the bundle id.
                    if (userData == null)
                    {
                        userData = new KeyValueCollection();
                        parameters["UserData"] = userData;
                    }

                    string destination = parameters.TryGetValue("Destination") as string;
                    // Options are resolved per interaction rather than taken from
                    // CoreOptions.Default, so the allowed-characters expression can differ by
                    // context.
                    CoreOptions options = CoreOptions.GetContextualInstance(interactionVoice);
                    destination = VoiceUtils.CleanContent(destination, options.ExpressionPhoneNumberSupportedChars);
                    // Resolution runs on the already cleaned number, so the dial plan sees only
                    // the characters the expression allows.
                    destination = DialPlanManager.ResolveDestination(destination);
                    // The id is assigned by indexer unconditionally, so any IW_BundleUid the
                    // caller supplied is replaced by a new GUID for this conference.
                    userData["IW_BundleUid"] = System.Guid.NewGuid().ToString();

                    // Both helpers run before InitiateConference, so their removals are already in
                    // effect when the request is sent.
                    RemoveConsultationKey(interactionVoice);
                    RemoveRecordingKeys(parameters["UserData"] as KeyValueCollection);
                    voiceService.InitiateConference(interactionVoice.EntrepriseInteractionCurrent,
                                                    destination,
                                                    parameters.TryGetValue("Location") as string,
                                                    parameters.TryGetValue("UserData") as KeyValueCollection,
                                                    parameters.TryGetValue("Reasons") as KeyValueCollection,
                                                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                                                    parameters.TryGetValue("CorrelatorData") as string);

                    parameters["RecentMediaStatus"] = "consult";
                    return false;
                }
                else
                {
                    log.Error("InitiateConferenceCommand, no available interactionVoice");
                    return true;
                }
            }
            catch (Exception exc)
            {
                // Exceptions reach here only from the non-null branch, so interactionVoice can be
                // dereferenced; the enterprise interaction may be null, hence the empty-string
                // fallback for its Id.
                log.Error("InitiateConferenceCommand, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}
