/*
 * Builds a new outbound email that forwards an inbound email in line. Execute first checks that
 * the parameter is an inbound email and that the UCS connection is open, then gathers four things:
 * attached data parsed from the enterprise interaction's "AllAttributes", the caller's UserData,
 * the inbound email's attachments and the signature parameters. It threads these through a chain
 * of context-manager entries, cleans and extends UserData, and calls MakeEmail on the current
 * agent's first email media. The new email's owner is then set to the current agent. Each early
 * failure logs and returns true; once the media is found, every remaining path returns false,
 * including when MakeEmail throws.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    #region Interaction Commands : CreateInLineForwardInboundEmailCommand

    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail|\r\n" +
        "                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n" +
        "                SignatureParameters: System.Collections.Generic.Dictionary<string, object>")]
    internal class CreateInLineForwardInboundEmailCommand : InteractionEmailCommand
    {
        public CreateInLineForwardInboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // The command parameter must be an inbound email; anything else, including null, ends
            // the command before any service is used.
            IInteractionInboundEmail interaction = parameters.TryGetValue("CommandParameter") as IInteractionInboundEmail;
            if (interaction == null)
            {
                log.Error("CreateInLineForwardInboundEmailCommand CommandParameter is Null or not a IInteractionInboundEmail");
                return true;
            }
            if (!IsUcsConnectionOpened("CreateInLineForwardInboundEmailCommand", interaction))
                return true;

            KeyValueCollection extractedAttachedData = null;
            Platform.Commons.Collections.KeyValueCollection enterpriseInteractionAttributes = null;
            // The enterprise attributes are read only when the current enterprise interaction is
            // an EmailInteraction; otherwise extractedAttachedData stays null and nothing is
            // merged into UserData.
            if (interaction.EntrepriseEmailInteractionCurrent != null)
            {
                Torravan.Enterprise.Interaction.EmailInteraction entrepriseEmailInteraction = interaction.EntrepriseEmailInteractionCurrent as Torravan.Enterprise.Interaction.EmailInteraction;
                if (entrepriseEmailInteraction != null)
                    enterpriseInteractionAttributes = entrepriseEmailInteraction.getInteractionAttributes();
            }
            if (enterpriseInteractionAttributes != null && enterpriseInteractionAttributes.ContainsKey("AllAttributes"))
            {
                Platform.Commons.Collections.KeyValueCollection enterpriseInteractionAllAttributes = enterpriseInteractionAttributes["AllAttributes"] as Platform.Commons.Collections.KeyValueCollection;
                Torravan.Platform.Commons.Collections.KeyValueCollection enterpriseInteractionAllAttributesConverted = null;
                // An "AllAttributes" entry that is empty or not a KeyValueCollection leaves the
                // converted value null, so ExtractAttachedData returns null and no attached data
                // is carried over.
                if (enterpriseInteractionAllAttributes != null && enterpriseInteractionAllAttributes.Count > 0)
                {
                    enterpriseInteractionAllAttributesConverted = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(enterpriseInteractionAllAttributes);
                }
                extractedAttachedData = ExtractAttachedData(enterpriseInteractionAllAttributesConverted);
                // If the parsed attached data has no ContactId but the top-level attributes do,
                // the top-level value is copied in as a string, so the forward keeps the contact
                // link.
                if (extractedAttachedData != null && !extractedAttachedData.ContainsKey("ContactId") && enterpriseInteractionAttributes.ContainsKey("ContactId"))
                {
                    extractedAttachedData.Add("ContactId", enterpriseInteractionAttributes.GetAsString("ContactId"));
                }
            }
            // UserData from the caller is optional; a fresh collection is used when it is missing
            // or of another type, so later Add and Remove calls never see null.
            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
            if (userData == null)
            {
                userData = new KeyValueCollection();
            }
            if (extractedAttachedData != null)
            {
                // The parsed attached data is merged into the caller's UserData collection, which
                // is modified in place.
                userData.Add(extractedAttachedData);
                log.Debug("[.Email.InLineForward.] CreateInLineForwardInboundEmailCommand... attachedDataFiltered added to userData...");
            }
            ICollection<IAttachment> attachments = null;
            if (interaction.EntrepriseEmailInteractionCurrent != null)
            {
                // Attachments are read from the contact service only when an enterprise
                // interaction exists; otherwise they stay null and no attachment context is added.
                attachments = contactServiceESDK.GetAttachments(interaction.EntrepriseEmailInteractionCurrent);
            }
            Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;
            log.Debug("[.Email.InLineForward.] CreateInLineForwardInboundEmailCommand :   CaseId - " + interaction.CaseId);
            log.Debug("[.Email.InLineForward.] CreateInLineForwardInboundEmailCommand : BundleId - " + interaction.BundleId);
            if (interaction.EntrepriseEmailInteractionCurrent != null)
            {
                log.Debug("[.Email.InLineForward.] CreateInLineForwardInboundEmailCommand :   ESdkId - " + interaction.EntrepriseEmailInteractionCurrent.Id);
            }
            // Without an agent or an email media there is no place to create the outbound email
            // from, so the command stops here.
            IAgent agent = container.Resolve<IAgent>();
            if (agent == null)
            {
                log.Error("CreateInLineForwardInboundEmailCommand : agent is null");
                return true;
            }
            IMediaOpenMedia media = agent.FirstMediaEmail as IMediaOpenMedia;
            if (media == null)
            {
                log.Error("CreateInLineForwardInboundEmailCommand : no media email for the agent");
                return true;
            }
#region MakeEmail
            // If any of the three services is missing, the whole creation block is skipped and the
            // command still returns false.
            if (eMailService != null && contactServiceESDK != null && openMediaService != null)
            {
                try
                {
#region SetContext
                    string context = null;
                    // The reply context is built from the inbound email and the optional signature
                    // parameters before any context entry is added.
                    ReplyEmailContext originalMediaCreatedEventArgs = interaction.GetInLineForwardEmailContext(signatureParameters);
                    // The context starts as null and each AddContext call returns the value passed
                    // to the next one, so every entry ends up on the single context handed to
                    // MakeEmail.
                    context = container.Resolve<IContextManager>().AddContext(context, "EmailCreated", "InLineForward");
                    context = container.Resolve<IContextManager>().AddContext(context, "ReplyEmailContext", originalMediaCreatedEventArgs);
#endregion
                    var relatedInteractionResourceId = "";
                    // The related resource id stays an empty string when there is no current
                    // OpenMediaInteraction; otherwise it links the new email to the inbound
                    // interaction.
                    Torravan.Enterprise.Interaction.OpenMediaInteraction interactionToUse = (interaction as IInteractionOpenMedia).EntrepriseOpenMediaInteractionCurrent as Torravan.Enterprise.Interaction.OpenMediaInteraction;
                    if (interactionToUse != null)
                    {
                        relatedInteractionResourceId = interactionToUse.Id;
                    }
                    if (signatureParameters != null)
                    {
                        context = container.Resolve<IContextManager>().AddContext(context, "SignatureParametersContext", signatureParameters);
                        log.Debug("[.Email.InLineForward.Sign.] CreateInLineForwardInboundEmailCommand : Add SignatureParametersContext to ContextManager... to call MakeEmail with correlatorData...");
                    }
                    if (attachments != null)
                    {
                        context = container.Resolve<IContextManager>().AddContext(context, "AttachmentsContext", attachments);
                        // The attachments entry is always paired with a data-source entry marking
                        // them as coming from the database.
                        context = container.Resolve<IContextManager>().AddContext(context, "AttachmentsDataSourceTypeContext", Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.DataBase);
                        log.Debug("[.Email.InLineFwd.] CreateInLineForwardInboundEmailCommand : Add AttachmentsContext to ContextManager... to call MakeEmail with correlatorData...");
                    }
#region UserDataManagement
                    // Both action markers are removed if present, so a marker copied in from the
                    // inbound data does not reach the new email.
                    if (userData.ContainsKey("IW_EmailCreatedFromResendAction"))
                    {
                        log.Debug("[.Email.InLineFwd.] CreateInLineForwardInboundEmailCommand : remove IWEmailCreatedFromResendAction from UserData ");
                        userData.Remove("IW_EmailCreatedFromResendAction");
                    }
                    if (userData.ContainsKey("IW_EmailCreatedFromInLineForwardAction"))
                    {
                        log.Debug("[.Email.InLineFwd.] CreateInLineForwardInboundEmailCommand : remove IWEmailCreatedFromInLineForwardAction from UserData ");
                        userData.Remove("IW_EmailCreatedFromInLineForwardAction");
                    }
                    // The current agent's employee id is recorded as the original agent, and also
                    // under the GD_ key when the GAD option is set.
                    userData.Add("IW_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    // Integrity GAD - get the original agent employee Id
                    if (CoreOptions.Default.IsGADCompliant)
                    {
                        userData.Add("GD_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    }
                    // The "_AttachmentsInfo" entry is reduced to document ids only. Example:
                    // {"a1": {documentId: "D1", name: "x"}, "a2": {name: "y"}} becomes {"a1":
                    // {documentId: "D1"}}; "a2" is dropped because it has no documentId.
                    var attachmentInfoAttachedData = interaction.GetAttachedData("_AttachmentsInfo") as KeyValueCollection;
                    if (attachmentInfoAttachedData != null && attachmentInfoAttachedData.Count > 0)
                    {
                        var attachmentInfoToAdd = new KeyValueCollection();
                        foreach (var key in attachmentInfoAttachedData.AllKeys)
                        {
                            var valueTyped = attachmentInfoAttachedData[key] as KeyValueCollection;
                            if (valueTyped != null && valueTyped.Count > 0)
                            {
                                var documentId = valueTyped.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    var valueToAdd = new KeyValueCollection();
                                    valueToAdd.Add("documentId", documentId);
                                    attachmentInfoToAdd.Add(key, valueToAdd);
                                }
                            }
                        }
                        // The filtered collection replaces the original entry, even when no key
                        // survived and it is empty.
                        userData["_AttachmentsInfo"] = attachmentInfoToAdd;
                    }
#endregion
                    log.Debug("                   ... call eMailService.MakeEmail... ");
                    // The email is created as outbound with type "OutboundNew" in the configured
                    // default email queue, carrying the cleaned UserData, any "Extensions"
                    // parameter and the context chain.
                    var newEmail = eMailService.MakeEmail(media.AgentMultimedia.DevicePlace, null, MediaDirectionType.Outbound, "OutboundNew", relatedInteractionResourceId, OpenMediaOptions.Default.EmailDefaultQueue, null, null, userData, parameters.TryGetValue("Extensions") as KeyValueCollection, context);
                    // A header state above zero is treated as a failed MakeEmail; only a result
                    // with a body goes on to the owner update.
                    if (newEmail != null && newEmail.Header != null && newEmail.Header.State > 0)
                    {
                        log.Error("CreateInLineForwardInboundEmailCommand MakeEmail failed !");
                        return true;
                    }
                    else if (newEmail != null && newEmail.Body != null)
                    {
#region UpdateContactId
                        log.Debug("[.Email.InLineForward.]                    ... call eMailService.Update(newEmail)... ");
                        // The body is updated only when its owner differs from the current agent,
                        // which saves a service call when it already matches.
                        if (newEmail.Body.OwnerID != Agent.ConfPerson.DBID)
                        {
                            newEmail.Body.OwnerID = Agent.ConfPerson.DBID;
                            eMailService.Update(newEmail.Body);
                        }
#endregion
                    }
                }
                catch (Exception ex)
                {
                    log.Error("CreateInLineForwardInboundEmailCommand MakeEmail, Exception", ex);
                }
            }
#endregion
            return false;
        }

        /// <summary>
        /// Returns null for null input, otherwise the collection produced by
        /// KeyValueCollectionParser; a null result means no attached data is merged in Execute.
        /// </summary>
        public KeyValueCollection ExtractAttachedData(KeyValueCollection attachedData)
        {
            if (attachedData != null)
            {
                return KeyValueCollectionParser.Parse(attachedData);
            }
            return null;
        }
    }
    #endregion
}
