/*
 * Gathers email-signature and subject-prefix settings into the shared parameters dictionary for
 * later commands in the same chain, which read keys such as SignatureParameters or
 * SignatureOptionValue, OverriddenActionPrefixValue, ESDKInboundEmail and
 * interactionAttachedDataFromIxnSvr. It resolves OpenMedia options in this order of precedence:
 * attached data from an "interactionEsdk" open-media interaction, then from a workbin
 * interaction's RawContent, then from email content fetched from the contact service, and
 * otherwise the application defaults. The resolved signature is added either as parameters read
 * from a file, when the option starts with "file:", or as the raw option value. Options are
 * released before every return, and Execute returns false on every path, so the chain always
 * continues.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// The declared CommandParameter string is read in Execute as the interaction id used to fetch
    /// email content from the contact service.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String")]
    class AddSignatureParametersIdEmailCommand : InteractionEmailCommand
    {
        public AddSignatureParametersIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// This command is supposed to always be followed by InteractionEmailCreateCommand where we process the Data parameter among other things
        /// So we just add some parameters to the execution parameters and return false
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AddSignatureParametersIdEmailCommand");

            // Application-wide defaults are the fallback. They are replaced below when attached
            // data or fetched email content yields contextual options.
            OpenMediaOptions openMediaOptions = OpenMediaOptions.Default;

            log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... DEFAULT EmailSignatureOptionValue from application = " + openMediaOptions.EmailSignature);

            KeyValueCollection interactionAttachedData = null;

            // to get email signature
            // in current command's parameters object can be "interaction"(WorkbinInteraction) : generic way, because... not always IInteractionEmailType instance!!!
            // or ESDK Email/ OpenMedia Interaction... we check both to get email signature option...
            // 1) check if object is a WorkbinInteraction (if "edit draft" only "interaction" parameter is set in command parameters...)
            WorkbinInteraction wbInteraction = (parameters.TryGetValue("interaction") as WorkbinInteraction);
            // Only a workbin interaction with RawContent contributes attached data. A null
            // RawContent is just logged and leaves the data null.
            if ((wbInteraction != null) && (wbInteraction.RawContent != null))
            {
                log.Debug("AddSignatureParametersIdEmailCommand : interaction as WorkbinInteraction found in command parameters and RawContent != null");
                interactionAttachedData = Torravan.Enterprise.Commons.Collections.KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(wbInteraction.RawContent);
            }
            else
            {
                if ((wbInteraction != null) && (wbInteraction.RawContent == null))
                {
                    log.Debug("AddSignatureParametersIdEmailCommand : interaction as WorkbinInteraction found in command parameters BUT RawContent == null");
                }
            }
            // 2) otherwise, check if object from "interactionEsdk" is an OpenMedia Interaction
            IOpenMediaInteraction openMediaInteractionEsdk = parameters.TryGetValue("interactionEsdk") as IOpenMediaInteraction;
            // This check comes after the workbin interaction, so when both parameters are present
            // the attached data from "interactionEsdk" overwrites the workbin data.
            if (openMediaInteractionEsdk != null)
            {
                log.Debug("AddSignatureParametersIdEmailCommand : interactionEsdk as IOpenMediaInteraction found in command parameters... get its attached data");
                interactionAttachedData = openMediaService.GetAttachedData(openMediaInteractionEsdk);
            }
            if (interactionAttachedData != null)
            {
                // The parsed data selects a contextual config manager whose options replace the
                // defaults. The data is also stored under "interactionAttachedDataFromIxnSvr",
                // where ReplyIdEmailCommand reads it to override its own options and to merge the
                // data into the reply's user data.
                interactionAttachedData = KeyValueCollectionParser.Parse(interactionAttachedData);
                IConfigManager interactionConfigManager = ModelHelper.GetContextualConfigManager(container, interactionAttachedData);
                openMediaOptions = OpenMediaOptions.CreateNewInstance(interactionConfigManager);

                log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... OVERRIDE EmailSignatureOptionValue from interaction (InxSrv) = " + openMediaOptions.EmailSignature);
                parameters["interactionAttachedDataFromIxnSvr"] = interactionAttachedData;
            }


            // get Email Signature for current Contact or default one

            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            string useSearch = parameters.TryGetValue("DataSourceType") as string;
            IEmailInteraction esdkEmail = null;
            // Content is fetched only with a non-empty id and an opened channel. Otherwise
            // ESDKInboundEmail is not set and the options come from attached data or the defaults.
            if (!string.IsNullOrEmpty(interactionId) && channel != null && channel.State == Torravan.Platform.Commons.Protocols.ChannelState.Opened)
            {
                // Only the exact, case-sensitive value "Archive" selects the archive data source;
                // any other value reads from the main source.
                if (!string.IsNullOrEmpty(useSearch) && useSearch.Equals("Archive"))
                {
                    esdkEmail = contactServiceESDK.GetInteractionContent(channel, interactionId, DataSourceType.Archive) as IEmailInteraction;
                }
                else
                {
                    esdkEmail = contactServiceESDK.GetInteractionContent(channel, interactionId) as IEmailInteraction;
                }
                // The value is stored even when the fetch returns null or a non-email object.
                // ReplyIdEmailCommand reuses it and fetches again only when it is null.
                parameters["ESDKInboundEmail"] = esdkEmail;

                // Options derived from the fetched email are used only when no attached data was
                // found, so attached data takes precedence.
                if (interactionAttachedData == null)
                {
                    openMediaOptions = InteractionOpenMedia.GetOpenMediaOptions(container.Resolve<IObjectContainer>(), esdkEmail);
                    log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... OVERRIDE EmailSignatureOptionValue from interaction (UCS) = " + openMediaOptions.EmailSignature);
                }
            }
            
            // try to get email signature
            string emailSignature = openMediaOptions.EmailSignature;

            // set action prefix value
            string chainOfCommandName = parameters.TryGetValue("ChainOfCommandName") as string;
            // A chain name containing "InLineForward" gets the forward prefix, and any other named
            // chain, such as reply or resend, gets the reply prefix. With no chain name, no prefix
            // override is added.
            if (chainOfCommandName != null)
            {
                if (chainOfCommandName.Contains("InLineForward"))
                {
                    parameters["OverriddenActionPrefixValue"] = openMediaOptions.EmailInLineForwardPrefix;
                    log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... + OverriddenActionPrefixValue for InLineFwd to parameters : " + openMediaOptions.EmailInLineForwardPrefix);
                }
                else
                {
                    parameters["OverriddenActionPrefixValue"] = openMediaOptions.EmailReplyPrefix;
                    log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... + OverriddenActionPrefixValue for Reply (or Resend) to parameters : " + openMediaOptions.EmailReplyPrefix);
                }
            }

            // With no signature configured, no signature key is added and the chain simply
            // continues.
            if (string.IsNullOrEmpty(emailSignature))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... no EmailSignature Option ");
                openMediaOptions.Release();
                // continue with next actions in the chain
                return false;
            }
            log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... EmailSignatureOptionValue = " + emailSignature);

            // email signature can be a file: idem New Action when we want to fill template response... 
            string filePrefix = "file:";
            // The prefix test is case-insensitive, but the substring keeps the original casing,
            // e.g. "FILE:Sig.txt" gives fileSignatureName "Sig.txt".
            if (emailSignature.ToLower().StartsWith(filePrefix))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... EmailSignature Option Starts with file:... ");
                string fileSignatureName = emailSignature.Substring(filePrefix.Length);
                IDictionary<string, object> signatureParametersInFile = EmailUtils.GetSignatureParametersFromFile(fileSignatureName, log);
                // A null or empty result from the file adds nothing. The raw option value is then
                // not used as a fallback either.
                if ((signatureParametersInFile != null) && (signatureParametersInFile.Count != 0))
                {
                    log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... add EmailSignature parameters from file to the command parameters");
                    // to be used in InteractionCreate
                    parameters["SignatureParameters"] = signatureParametersInFile;
                }
            }
            else
            {
                // to be used in InteractionCreate
                log.Debug("[.Email.Sign.] AddSignatureParametersIdEmailCommand... EmailSignature Option not a file, add Option value to the command parameters");
                // This key is set only for non-file signatures, so a later command receives either
                // SignatureParameters or SignatureOptionValue from this method, never both.
                parameters["SignatureOptionValue"] = emailSignature; 
            }

            // Every path returns false, so this command never halts the chain.
            openMediaOptions.Release();
            // continue with next actions in the chain
            return false;
        }
    }
}
