/*
 * Transfers the current call of the IInteractionVoice in CommandParameter to a Destination in one
 * step, choosing between a single-step transfer and a mute transfer. A configured
 * VoiceOneStepTrsfMode forces the mode; otherwise the interaction's own capability flags decide,
 * preferring single-step, and when neither is available nothing is sent. The single-step path
 * merges optional SingleStepUserData into UserData. The mute path builds its own user data with
 * case and bundle ids, optional copies of attached data and a nested IWAttachedDataInformation
 * collection, and marks Extensions for separate consult user data. In every non-exception case
 * RecentMediaStatus becomes "transfer" and false is returned.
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
using System.Globalization;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Single step transfer of the current call to a destination.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Destination: System.String|
                Location: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class SingleStepTransferCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Default means no mode has been picked yet and is resolved from the interaction below;
        /// None means neither transfer is possible.
        /// </summary>
        private enum OneStepTransferMode { Default, SingleStepTransfer, MuteTransfer, None };

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleStepTransferCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public SingleStepTransferCommand(Microsoft.Practices.Unity.IUnityContainer container)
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
            log.Info("SingleStepTransferCommand");

            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                if (interactionVoice != null)
                {
                    OneStepTransferMode oneStepTransferMode = OneStepTransferMode.Default;

                    //
                    // Function might be disable by the user or not.
                    //
                    if (CoreOptions.Default.VoiceOneStepTrsfMode != null)
                    {
                        // The value is lower-cased with the invariant culture, so matching ignores
                        // case and the current locale. For example, "Mute-Transfer" becomes
                        // "mute-transfer" and selects MuteTransfer, while an unrecognised value
                        // leaves the mode at Default.
                        string trsfMode = CoreOptions.Default.VoiceOneStepTrsfMode.ToLower(CultureInfo.InvariantCulture);
                        if (trsfMode == "mute-transfer")
                        {
                            oneStepTransferMode = OneStepTransferMode.MuteTransfer;
                        }
                        else if (trsfMode == "single-step-transfer")
                        {
                            oneStepTransferMode = OneStepTransferMode.SingleStepTransfer;
                        }
                    }

                    //
                    // Verify if the interacion can be Transfered.
                    //
                    if (oneStepTransferMode == OneStepTransferMode.Default)
                    {
                        // This is reached only when the option is unset or unrecognised; a
                        // configured mode skips these capability checks entirely, even if the
                        // interaction reports that mode as impossible.
                        if (interactionVoice.IsItPossibleToSingleStepTransfer)
                        {
                            oneStepTransferMode = OneStepTransferMode.SingleStepTransfer;
                        }
                        else if (interactionVoice.IsItPossibleToMuteTransfer)
                        {
                            oneStepTransferMode = OneStepTransferMode.MuteTransfer;
                        }
                        else
                        {
                            // With None, the switch below has no matching case, so no transfer
                            // request is sent, yet RecentMediaStatus is still set and false is
                            // returned.
                            oneStepTransferMode = OneStepTransferMode.None;
                        }
                    }

                    // This runs before the mode switch, so the consultation key is removed even
                    // when the mode is None.
                    RemoveConsultationKey(interactionVoice);
                    string destination = parameters.TryGetValue("Destination") as string;
                    CoreOptions options = CoreOptions.GetContextualInstance(interactionVoice);
                    destination = VoiceUtils.CleanContent(destination, options.ExpressionPhoneNumberSupportedChars);
                    // The destination is cleaned and dial-plan resolved once here and shared by
                    // both transfer modes.
                    destination = DialPlanManager.ResolveDestination(destination);

                    //
                    // Perform transfer.
                    //
                    KeyValueCollection singleStepUserData = parameters.TryGetValue("SingleStepUserData") as KeyValueCollection;
                    switch (oneStepTransferMode)
                    {
                        case OneStepTransferMode.SingleStepTransfer:
                            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                            // When SingleStepUserData is present it is merged into UserData. A
                            // UserData collection taken from parameters is modified in place,
                            // while a freshly created one is used only for this call and not
                            // stored back.
                            if (singleStepUserData != null)
                            {
                                if (userData == null)
                                {
                                    userData = new KeyValueCollection();
                                }

                                userData.Add(singleStepUserData);
                            }

                            // userData may still be null here when neither UserData nor
                            // SingleStepUserData was supplied.
                            voiceService.SingleStepTransfer(interactionVoice.EntrepriseInteractionCurrent,
                                                                               destination,
                                                                               parameters.TryGetValue("Location") as string,
                                                                               userData,
                                                                               parameters.TryGetValue("Reasons") as KeyValueCollection,
                                                                               parameters.TryGetValue("Extensions") as KeyValueCollection);
                            break;

                        case OneStepTransferMode.MuteTransfer:
                            // Extensions and UserData default to new local collections. Supplied
                            // ones are modified in place, so the ConsultUserData entry and the IW_
                            // keys become visible in the caller's dictionary.
                            KeyValueCollection extensions = parameters.TryGetValue("Extensions") as KeyValueCollection;
                            if (extensions == null)
                            {
                                extensions = new KeyValueCollection();
                            }

                            KeyValueCollection keyValueCollectionUserData = parameters.TryGetValue("UserData") as KeyValueCollection;
                            if (keyValueCollectionUserData == null)
                            {
                                keyValueCollectionUserData = new KeyValueCollection();
                            }

                            // Both ids are assigned by indexer, so they replace any IW_CaseUid or
                            // IW_BundleUid the caller supplied.
                            keyValueCollectionUserData["IW_CaseUid"] = interactionVoice.CaseId;
                            keyValueCollectionUserData["IW_BundleUid"] = System.Guid.NewGuid().ToString(); // Should be unique

                            // Attached data is copied only for the exact option value "public",
                            // and only for keys that are non-empty and not already present, so
                            // explicit user data and the two ids above win. For example, attached
                            // {A:1, IW_CaseUid:x} with UserData {A:2} keeps A=2 and the case id
                            // just set.
                            if (options.InteractionConsultUserData == "public")
                            {
                                KeyValueCollection attachedUserData = interactionVoice.ExtractAttachedData();
                                if (attachedUserData != null)
                                {
                                    foreach (string key in attachedUserData.Keys)
                                    {
                                        if (!(string.IsNullOrEmpty(key) || keyValueCollectionUserData.ContainsKey(key)))
                                        {
                                            keyValueCollectionUserData.Add(key, attachedUserData[key]);
                                        }
                                    }
                                }
                            }

                            if (singleStepUserData != null)
                            {
                                KeyValueCollection iwAttachedDataInformation = null;
                                // An existing IWAttachedDataInformation entry is reused. If it is
                                // absent, or GetAsKeyValueCollection yields null for it, a new
                                // collection replaces it, so SingleStepUserData is always nested
                                // rather than merged at the top level.
                                if (keyValueCollectionUserData.ContainsKey("IWAttachedDataInformation"))
                                {
                                    iwAttachedDataInformation = keyValueCollectionUserData.GetAsKeyValueCollection("IWAttachedDataInformation");
                                }

                                if (iwAttachedDataInformation == null)
                                {
                                    iwAttachedDataInformation = new KeyValueCollection();
                                    keyValueCollectionUserData["IWAttachedDataInformation"] = iwAttachedDataInformation;
                                }

                                iwAttachedDataInformation.Add(singleStepUserData);
                            }

                            if (!CoreOptions.Default.IsGADCompliant)
                            {
                                // Before the MuteTransfer, the new svt has to set the originale call in AttachedData with the "IW_SVTState" = "IW_SVTIsConsulted"
                                // in order to be selected in case of disconnection of the current call, after consultation with a TServer
                                // with MuteTransfer for support. A SetAttachedData has to be done in the same bundle.
                                try
                                {
                                    // The attached-data update is wrapped separately, so a failure
                                    // is only logged as a warning and the mute transfer still
                                    // proceeds.
                                    KeyValueCollection setAttachedDataMuteUserData = parameters.TryGetValue("SetAttachedDataMuteUserData") as KeyValueCollection;
                                    if (setAttachedDataMuteUserData != null)
                                    {
                                        interactionVoice.SetAttachedData(setAttachedDataMuteUserData);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    log.Warn("SingleStepTransferCommand, SetAttachedDataMuteUserData " + interactionVoice + ", Exception", exc);
                                }
                            }

                            // This is added after all user-data assembly, just before
                            // MuteTransfer, so the request carries the marker alongside whatever
                            // Extensions the caller passed.
                            extensions.Add("ConsultUserData", "separate");
                            voiceService.MuteTransfer(interactionVoice.EntrepriseInteractionCurrent,
                                                                       destination,
                                                                       parameters.TryGetValue("Location") as string,
                                                                       keyValueCollectionUserData,
                                                                       parameters.TryGetValue("Reasons") as KeyValueCollection,
                                                                       extensions);
                            break;
                    }

                    // This line is reached after either case or neither, so "transfer" is recorded
                    // whenever no exception was thrown.
                    parameters["RecentMediaStatus"] = "transfer";
                    return false;
                }
                else
                {
                    log.Error("SingleStepTransferCommand, no available interactionVoice");
                    return true;
                }
            }
            catch (Exception exc)
            {
                // interactionVoice is non-null here because exceptions arise only inside the
                // non-null branch; the enterprise interaction Id is guarded because that
                // interaction may be null.
                log.Error("SingleStepTransferCommand, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}
