/*
 * Creates a reply or reply-all to an inbound email whose id arrives in CommandParameter, and
 * records the outcome in the multiple-interactions command context. It checks the id, the UCS
 * connection and the agent's email media, then resolves OpenMedia options: from interaction-server
 * attached data left by an earlier command if present, otherwise from the fetched email content,
 * otherwise the defaults. When the email content is available and the channel is open, it builds a
 * ReplyEmailContext, collecting parent attachment document ids into the user data on the UI thread
 * first, and registers it with the context manager. It then calls eMailService.Reply, either by id
 * or with the email object and user data. Any failure halts the chain by returning true, and
 * success returns false so the chain continues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Commons.Collections.Internal;
using Tomers.WPF.Localization;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{

    [ElementOfCommand(parameters = @"CommandParameter: System.String|
                WorkbinId: System.String|
                ReplyAll: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                SignatureParameters: System.Collections.Generic.Dictionary<string, object>|
                ESDKInboundEmail: Torravan.Enterprise.Model.IEmailInteraction")]
    class ReplyIdEmailCommand : InteractionEmailCommand
    {
        public ReplyIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true to halt the chain of command,
        /// false to continue with the next item in the chain of command.
        /// </summary>
        /// <param name="progressUpdater">
        /// The Item allows you to report of progress of your command.
        /// Remember that when a command is executed Asynchronously a animated 
        /// wheel shows up in the interaction item to give visual feedback to the user that 
        /// indicates the progress being made.
        /// </param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // An exact "Archive" value here switches both the content fetch and the Reply call to
            // the archive data source.
            string useSearch = parameters.TryGetValue("DataSourceType") as string;
            string replyAllString = parameters.TryGetValue("ReplyAll") as string;

            bool replyAll = false;
            // The comparison is case-sensitive, so only "true" enables reply-all. For example,
            // "True" leaves replyAll false.
            if (!string.IsNullOrEmpty(replyAllString) && replyAllString == "true")
            {
                replyAll = true;
            }

            log.Info("ReplyIdEmailCommand (replyAll = " + replyAll + ")");

            string inboundEmailId = parameters.TryGetValue("CommandParameter") as string;
            // A missing id halts the chain with only a log entry; no failure is recorded in the
            // command context on this path.
            if (string.IsNullOrEmpty(inboundEmailId))
            {
                log.Error("ReplyIdEmailCommand : inboundEmailId in CommandParameter is null or empty ");
                // halt chain of commands
                return true;
            }

            // When the UCS connection check fails, the chain halts before anything is fetched or
            // created.
            if (!IsUcsConnectionOpened("ReplyIdEmailCommand", parameters))
            {
                return true;
            }
            
            string workbinId = parameters.TryGetValue("WorkbinId") as string;
            // A missing workbin id becomes an empty string and is passed on as the reply workbin
            // unless the in-progress workbin option overrides it.
            if (string.IsNullOrEmpty(workbinId))
            {
                log.Debug("ReplyIdEmailCommand workbinId is Null or Empty");
                workbinId = "";
            }

            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // interactionAttachedDataFromIxnSvr not null when current interaction is not opened and need to be read from the interaction server
            // => use this attached data to override the OpenMedia options
            KeyValueCollection interactionAttachedDataFromIxnSvr = parameters.TryGetValue("interactionAttachedDataFromIxnSvr") as KeyValueCollection;

            // These are the defaults. They are replaced by options built from interaction-server
            // attached data, or later by options derived from the fetched email when no such data
            // exists.
            OpenMediaOptions openMediaOptions = OpenMediaOptions.Default;

            log.Debug("[.Email.EmailIncludeOriginalTextInReply.] ReplyIdEmailCommand... DEFAULT EmailIncludeOriginalTextInReply from application = " + openMediaOptions.EmailIncludeOriginalTextInReply);

            KeyValueCollection attachedDataFiltered = null;
            // The filtered attached data is merged into userData only on the non-archive path
            // where an email object is available.
            if (interactionAttachedDataFromIxnSvr != null)
            {
                log.Debug("ReplyIdEmailCommand : interactionIxnSvrAttachedData found in command parameters... filter them and add them to the created interaction!");
                attachedDataFiltered = ExtractAttachedData(interactionAttachedDataFromIxnSvr);
                IConfigManager interactionConfigManager = ModelHelper.GetContextualConfigManager(container, interactionAttachedDataFromIxnSvr);
                openMediaOptions = OpenMediaOptions.CreateNewInstance(interactionConfigManager);

                log.Debug("[.Email.EmailIncludeOriginalTextInReply.] ReplyIdEmailCommand... OVERRIDE EmailIncludeOriginalTextInReply from interaction (InxSrv) = " + openMediaOptions.EmailIncludeOriginalTextInReply);
            }

            // Every return inside this try releases the options first. Any exception, including an
            // invalid cast of fetched content, ends in the catch below, which records a failure
            // and halts the chain.
            try
            {
                IAgent prdAgent = container.Resolve<IAgent>();
                if (prdAgent == null)
                {
                    log.Error("ReplyIdEmailCommand : agent is null");
                    openMediaOptions.Release();
                    // halt chain of commands
                    return true;
                }

                // An agent without an email media cannot reply, so a translated failure message is
                // recorded and the chain halts.
                if (prdAgent.FirstMediaEmail == null)
                {
                    string abortedReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoMediaEmail", "Text");
                    string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", abortedReason);
                    log.Error("ReplyIdEmailCommand : " + message);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, message);
                    openMediaOptions.Release();
                    // halt chain of commands
                    return true;
                }

                // Content fetched by an earlier command is reused. It is fetched here only when
                // absent and the channel is open.
                IEmailInteraction inboundEmail = parameters.TryGetValue("ESDKInboundEmail") as IEmailInteraction;                 
                string contextId = null;
    
                if ((channel != null) && (channel.State == ChannelState.Opened))
                {
                    if (inboundEmail == null)
                    {
                        if (!string.IsNullOrEmpty(useSearch)
                            && useSearch.Equals("Archive"))
                        {
                            log.Debug("ReplyIdEmailCommand : contactServiceESDK.GetInteractionContent from Archive...");
                            // The direct cast throws if the fetched content is not an email, and
                            // the outer catch turns that into a failure.
                            inboundEmail = (IEmailInteraction)contactServiceESDK.GetInteractionContent(channel, inboundEmailId, DataSourceType.Archive);
                        }
                        else
                        {
                            log.Debug("ReplyIdEmailCommand : contactServiceESDK.GetInteractionContent from Main...");
                            inboundEmail = (IEmailInteraction)contactServiceESDK.GetInteractionContent(channel, inboundEmailId);
                        }
                    }
                    if (inboundEmail != null)
                    {
                        Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;
                        if (!string.IsNullOrEmpty(inboundEmailId) && (channel != null) && (channel.State == ChannelState.Opened))
                        {
                            // The fetched email is stored back so that later commands in the chain
                            // can reuse it.
                            parameters["ESDKInboundEmail"] = inboundEmail;
                            // Options derived from the email are used only when no
                            // interaction-server attached data overrode them.
                            if (interactionAttachedDataFromIxnSvr == null)
                            {
                                openMediaOptions = InteractionOpenMedia.GetOpenMediaOptions(container.Resolve<IObjectContainer>(), inboundEmail);
                                log.Debug("[.Email.Sign.] ReplyIdEmailCommand... OVERRIDE EmailSignatureOptionValue from interaction (UCS) = " + openMediaOptions.EmailSignature);
                            }
                        }

                        bool bIncludeOriginalText = openMediaOptions.EmailIncludeOriginalTextInReply;
                        bool bFromArchive = false;
                        if (!string.IsNullOrEmpty(useSearch) && useSearch.Equals("Archive"))
                        {
                            bFromArchive = true;
                        }

                        string replyWorkbinId = workbinId;
                        // This flag is read from the default options, not the contextual ones.
                        // When it is set, the reply context gets the in-progress email workbin
                        // instead of the WorkbinId parameter.
                        if (OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
                        {
                            replyWorkbinId = WorkbinsOptions.Default.GetInProgressWorkbinId("email");
                        }

                        string defaultContactDisplayName = parameters.TryGetValue("DefaultContactDisplayName") as string;
                        log.Debug("[.Email.Reply.] ReplyIdEmailCommand : defaultContactDisplayName from defaultContactDisplayName parameter value = " + defaultContactDisplayName);

                        // Invoke runs the action synchronously on the UI dispatcher, so its
                        // changes to defaultContactDisplayName and userData are visible to the
                        // code after it. Without an application object the action is skipped, and
                        // the display name from the parameter is used.
                        if (Application.Current != null)
                        {
                            Dispatcher d = Application.Current.Dispatcher;
                            Action action = delegate()
                            {
                                IIWInteractionContent outboundInteractionContent = null;

                                // A contact-history view model takes precedence over a workbins
                                // view. Either one replaces the display name and supplies the
                                // currently shown interaction content.
                                IContactHistoryViewModel contactHistoryViewModel = parameters.TryGetValue("IContactHistoryViewModel") as IContactHistoryViewModel;
                                if (contactHistoryViewModel != null)
                                {
                                    defaultContactDisplayName = contactHistoryViewModel.GetInteractionEmailContactInformation();
                                    outboundInteractionContent = contactHistoryViewModel.GetInteractionContentCurrent();
                                    log.Debug("ReplyIdEmailCommand : defaultContactDisplayName from IContactHistoryViewModel parameter and GetInteractionEmailContactInformation returns : " + defaultContactDisplayName);
                                }
                                else
                                {
                                    IWorkbinsView workbinsView = parameters.TryGetValue("WorkbinsView") as IWorkbinsView;
                                    if (workbinsView != null)
                                    {
                                        defaultContactDisplayName = workbinsView.GetInteractionEmailContactInformation();
                                        outboundInteractionContent = workbinsView.GetInteractionContentCurrent();
                                        log.Debug("ReplyIdEmailCommand : defaultContactDisplayName from IContactHistoryViewModel parameter and GetInteractionEmailContactInformation returns : " + defaultContactDisplayName);
                                    }
                                    else
                                    {
                                        log.Debug("ReplyIdEmailCommand... WorkbinsView is null also can't calls GetInteractionEmailContactInformation...");
                                    }
                                }
                                try
                                {
                                    var interactionAttachmentsInfo = new KeyValueCollection();
                                    // Only document ids are copied from the parent's attachment
                                    // info. For example, {"a": {documentId: "d1", name: "x"}, "b":
                                    // {name: "y"}} yields {"a": {documentId: "d1"}}, and entries
                                    // without a documentId are dropped.
                                    if ((outboundInteractionContent != null)
                                        && (outboundInteractionContent.InteractionAttributes != null)
                                        && (outboundInteractionContent.InteractionAttributes.AllAttributes != null)
                                        && (outboundInteractionContent.InteractionAttributes.AllAttributes.ContainsKey("_AttachmentsInfo")))
                                    {
                                        Torravan.Platform.Commons.Collections.KeyValueCollection parentAttachmentsInfo = outboundInteractionContent.InteractionAttributes.AllAttributes["_AttachmentsInfo"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                                        if ((parentAttachmentsInfo != null) && (parentAttachmentsInfo.Count > 0))
                                        {
                                            foreach (var key in parentAttachmentsInfo.AllKeys)
                                            {
                                                Torravan.Platform.Commons.Collections.KeyValueCollection currentKvc = parentAttachmentsInfo[key] as Torravan.Platform.Commons.Collections.KeyValueCollection;

                                                if ((currentKvc != null) && (currentKvc.Count > 0))
                                                {
                                                    string docId = currentKvc.GetAsString("documentId");
                                                    if (!string.IsNullOrEmpty(docId))
                                                    {
                                                        var docKvc = new KeyValueCollection();
                                                        docKvc.Add("documentId", docId);
                                                        interactionAttachmentsInfo.Add(key, docKvc);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // userData is created only when at least one attachment id
                                    // survives, and the result is stored under
                                    // "_ParentAttachmentsInfo".
                                    if (interactionAttachmentsInfo.Count > 0)
                                    {
                                        if (userData == null)
                                        {
                                            userData = new KeyValueCollection();
                                        }
                                        userData["_ParentAttachmentsInfo"] = interactionAttachmentsInfo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors while collecting attachment info are logged and
                                    // swallowed, so the reply still proceeds without parent
                                    // attachment info.
                                    log.ErrorFormat("ReplyIdEmailCommand exception : {0}", ex.Message);
                                }
                            };
                            d.Invoke(action);
                        }
                        // The context combines the signature parameters from the earlier command,
                        // the original-text flag and the reply prefix from the resolved options,
                        // and the archive flag.
                        var replyEmailContext = EmailUtils.GetReplyEmailContext(inboundEmail, replyWorkbinId, null,
                                                    defaultContactDisplayName, signatureParameters,
                                                    log, bIncludeOriginalText, bFromArchive, openMediaOptions.EmailReplyPrefix
                                                    );

                        // contextId starts as null. The id returned here is passed into the next
                        // AddContext call and then to Reply, so both context entries travel with
                        // the same id.
                        contextId = container.Resolve<IContextManager>().AddContext(contextId, "ReplyEmailContext", replyEmailContext);
                    }
                    else
                    {
                        log.Debug("ReplyIdEmailCommand : can't get ReplyEmailContext because contactServiceESDK.GetInteractionContent(channel, inboundEmailId) returns NULL");
                    }
                }
                else
                {
                    log.Debug("ReplyIdEmailCommand : can't get ReplyEmailContext because channel == null || channel.State != ChannelState.Opened");
                }

                // keep for later use
                IDevice agDevice = prdAgent.FirstMediaEmail.Device;
                // When the email media is an open-media media with a multimedia agent, that
                // agent's place device replaces the media's own device.
                IMediaOpenMedia mediaOpenMedia = prdAgent.FirstMediaEmail as IMediaOpenMedia;
                if ((mediaOpenMedia != null) && (mediaOpenMedia.AgentMultimedia != null))
                {
                    agDevice = mediaOpenMedia.AgentMultimedia.DevicePlace;
                }

                // This runs even when no reply context was added, in which case contextId is still
                // null on input.
                contextId = container.Resolve<IContextManager>().AddContext(
                                 contextId, "EmailCreated", "Reply");

                Torravan.Enterprise.Model.Envelope.IEnvelope<IEmailInteraction> newInteraction = null;
                // The archive path replies by id only and passes no userData, so attached data and
                // parent attachment info are not sent on this path.
                if (!string.IsNullOrEmpty(useSearch)
                    && useSearch.Equals("Archive"))
                {
                    log.Debug("ReplyIdEmailCommand : calls eMailService.Reply with email Id... and Archive");
                    newInteraction = eMailService.Reply(agDevice, inboundEmailId, OpenMediaOptions.Default.EmailDefaultQueue, replyAll, contextId, DataSourceType.Archive);
                }
                else
                {
                    // With no email object, because the channel was closed or the fetch returned
                    // nothing, the reply is also made by id without userData.
                    if (inboundEmail == null)
                    {
                        log.Debug("ReplyIdEmailCommand : calls eMailService.Reply with email Id...");
                        newInteraction = eMailService.Reply(agDevice, inboundEmailId, OpenMediaOptions.Default.EmailDefaultQueue, replyAll, contextId);
                    }
                    else
                    {
                        // The filtered attached data becomes userData when there is none;
                        // otherwise it is added to the existing collection.
                        if (attachedDataFiltered != null)
                        {
                            if (userData == null)
                            {
                                userData = attachedDataFiltered;
                            }
                            else
                            {
                                userData.Add(attachedDataFiltered);
                            }
                            log.Debug("ReplyIdEmailCommand : wbInteractionAttachedDataFiltered added to userData...");
                        }
                        log.Debug("ReplyIdEmailCommand : calls eMailService.Reply with esdk email...");
                        newInteraction = eMailService.Reply(agDevice, inboundEmail, OpenMediaOptions.Default.EmailDefaultQueue, userData, replyAll, contextId);
                    }
                }

                // A null result or a header state greater than zero counts as failure. Any header
                // message is appended to the translated text before the failure is recorded and
                // the chain halts.
                if ((newInteraction == null) || (newInteraction != null && newInteraction.Header != null && newInteraction.Header.State > 0))
                {
                    string abortedReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Error.Reply", "Text");
                    string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", abortedReason);
                    if (newInteraction != null && !string.IsNullOrEmpty(newInteraction.Header.Message))
                    {
                        message = message + " " + newInteraction.Header.Message;
                    }
                    log.Error("ReplyIdEmailCommand id = " + inboundEmailId + ", " + message);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, message);
                    openMediaOptions.Release();
                    // halt chain of commands
                    return true;
                }
                else
                {
                    // SUCCESS
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                }
                // On success, the options are released and false is returned so the chain
                // continues.
                openMediaOptions.Release();
                return false;
            }
            catch (Exception e)
            {
                // The exception is logged with the email id, and a translated failure is recorded
                // for this interaction before the chain halts.
                string abortedReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", abortedReason);
                log.Error("ReplyIdEmailCommand id = " + inboundEmailId + ", " + message, e);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, message);
                openMediaOptions.Release();
                // halt chain of commands
                return true;
            }
        }

        /// <summary>
        /// Returns null for null input; otherwise returns the result of
        /// KeyValueCollectionParser.Parse, which is later merged into the reply's user data.
        /// </summary>
        public KeyValueCollection ExtractAttachedData(KeyValueCollection attachedData)
        {
            return attachedData != null ? KeyValueCollectionParser.Parse(attachedData) : null;
        }
    }
}
