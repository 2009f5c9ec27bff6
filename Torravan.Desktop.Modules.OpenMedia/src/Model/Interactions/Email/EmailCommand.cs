/*
 * Chain-of-command steps for e-mail interactions. A base class resolves the enterprise e-mail,
 * open-media, contact and channel services for each instance and wires the contact channel into
 * the e-mail service. Each subclass overrides Execute to do one step. Steps pass data through the
 * shared parameters dictionary: AddSignatureParametersEmailCommand writes signature entries that
 * ReplyEmailCommand later reads, and IsNotOpenedIdEmailCommand can hand its parameters to another
 * named chain on an interaction that is already open. Execute returns true on paths that end the
 * work here (bad input, a UCS outage, a failed service call, an e-mail already loaded, or a
 * handoff to another chain) and false to let the chain go on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services.Multimedia;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using IInteractionEmail = Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;




using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Protocols;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Base for all e-mail steps. Its own Execute does nothing and returns false, so any subclass
    /// that does not override it passes straight through.
    /// </summary>
    class InteractionEmailCommand : IElementOfCommand
    {
        protected const Int32 timeout = 10000;

        protected readonly IUnityContainer container;
        protected IUnityContainer Container { get { return container; } }
        protected ILogger log;
        protected Torravan.Enterprise.Services.IEmailService eMailService = null;
        protected Torravan.Enterprise.Services.IOpenMediaService openMediaService = null;
        protected Torravan.Enterprise.Services.IContactService contactServiceESDK = null;
        protected Torravan.Enterprise.Services.IChannelService channelService = null;
        protected Torravan.Enterprise.Model.Channel.IClientChannel channel = null;

        /// <summary>
        /// The field is static, so every instance of every subclass shares one agent. It is
        /// resolved from the container of whichever instance first reads Agent, and later instances
        /// reuse it.
        /// </summary>
        private static Torravan.Desktop.Modules.Core.Model.Agents.IAgent agent = null;
        protected Torravan.Desktop.Modules.Core.Model.Agents.IAgent Agent
        {
            get
            {
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }

        /// <summary>
        /// Resolved lazily from ContainerAccessPoint.Container, not from the container passed to
        /// the constructor. If the resolve yields null, the field stays null and the next read
        /// tries again.
        /// </summary>
        Torravan.Desktop.Infrastructure.Theming.IThemeManager theManager = null;
        public bool IsHighContrast
        {
            get
            {
                if (theManager == null)
                {
                    theManager = ContainerAccessPoint.Container.Resolve<Torravan.Desktop.Infrastructure.Theming.IThemeManager>();
                }
                if (theManager == null) return false;
                // A null manager is reported as not high contrast. When a manager exists, its
                // current theme decides.
                return theManager.CurrentTheme.IsHighContrast;
            }
        }

        /// <summary>
        /// Only the e-mail service lookup is inside a try. A failure there is logged and leaves
        /// eMailService null, which skips both wiring blocks below. A failure resolving the
        /// channel, open-media or contact service propagates out of the constructor.
        /// </summary>
        public InteractionEmailCommand(IUnityContainer container)
        {
            this.container = container;

            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("InteractionEmailCommand");

            IEnterpriseServiceProvider enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
            try
            {
                eMailService = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IEmailService>("emailService");
            }
            catch (Exception e)
            {
                log.Error("\n!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n eMailService !!!!,", e);
            }
            channelService = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IChannelService>("channelService");
            openMediaService = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IOpenMediaService>("openmediaService");
            contactServiceESDK = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");

            // The e-mail service gets the contact channel and the contact service only when both
            // services exist. SetContactServerChannel is called even if Register returned null.
            if ((eMailService != null) && (contactServiceESDK != null))
            {
                // get service
                Torravan.Desktop.Modules.Core.SDK.Contact.IContactService manager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager chanelManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();

                /// Register an UCSApp with Id = IW@ContactService
                channel = chanelManager.Register(manager.UCSApp, "IW@ContactService");

                /// Add Enterprise Protocol contacts
                if (channel != null && !channel.EnterpriseProtocols.ContainsKey("contacts"))
                {
                    channel.EnterpriseProtocols.Add("contacts", Torravan.Enterprise.Protocols.ContactProtocolRequest.CreateCommands("contactsControl"));
                    log.Debug("Add Enterprise Protocol contacts");
                }

                eMailService.SetContactServerChannel(channel);
                eMailService.SetContactService(contactServiceESDK);
            }

            // This wiring is separate from the contact wiring, so an e-mail service without a
            // contact service still gets the open-media service.
            if ((eMailService != null) && (openMediaService != null))
            {
                eMailService.SetOpenMediaService(openMediaService);
            }
        }

        #region IElementOfCommand Members


        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }

        /// <summary>
        /// Maps an option string to a Visibility, ignoring case. For example, "INT" lowers to "int"
        /// and gives Interaction, and "vip" gives International. Null, empty or any unknown value
        /// keeps the default All.
        /// </summary>
        protected Torravan.Enterprise.Model.ComponentModel.Visibility GetVisibility(string value)
        {
            Visibility visibility = Visibility.All;

            if (!string.IsNullOrEmpty(value))
            {
                switch (value.ToLower())
                {
                    case "all":
                        visibility = Visibility.All;
                        break;
                    case "int":
                        visibility = Visibility.Interaction;
                        break;
                    case "vip":
                        visibility = Visibility.International;
                        break;
                }
            }

            return visibility;
        }

        /// <summary>
        /// Checks the UCS link on the interaction itself. When the link is down, it logs, publishes
        /// a UcsIsDown error alert and returns false. The alert goes to the e-mail's case, or to
        /// the public alert section when the case id is null or empty.
        /// </summary>
        public bool IsUcsConnectionOpened(string commandName, IInteractionEmail email)
        {
            if (email == null) // If there was no email, there is nothing for us to check; user action will lead to a runtime error.
                return true;

            if (!email.IsUcsConnectionOpened())
            {
                log.Error(commandName + " Ucs Connection is down");
                string target = email.CaseId;
                if (String.IsNullOrEmpty(target))
                {
                    target = AlertSection.Public;
                }

                var eventAgg = this.container.Resolve<IEventAggregator>();
                eventAgg.GetEvent<AlertEvent>()
                    .Publish(new AlertError(target)
                    {
                        Id = "Warning.EmailActionAborted.UcsIsDown",
                        Target = "Text",
                        Parameters = new object[0]
                    });

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the UCS link from the container-wide IUcsConnectionState instead of an
        /// interaction. A missing state object counts as down.
        /// </summary>
        public bool IsUcsConnectionOpened(string commandName, IDictionary<string, object> parameters)
        {
            IUcsConnectionState ucsConnectionState = container.Resolve<IUcsConnectionState>();
            if (ucsConnectionState == null || !ucsConnectionState.IsUcsConnectionOpened)
            {
                string warningMessage = LanguageDictionary.Current.TranslateFormat("Warning.EmailActionAborted.UcsIsDown", "Text");
                // The translated warning is first offered to MultipleInteractionsCommandContext.
                // The alert is published only when that call returns false, so the user does not
                // get a separate popup for an interaction that is handled as part of a
                // multi-interaction context.
                if (MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, warningMessage) == false)
                {
                    string target = null;
                    if (parameters != null)
                    {
                        // The alert target comes from the optional WarningMessageTarget parameter
                        // and falls back to AlertSection.Public when that is absent or empty. The
                        // method returns false whether or not an alert was published.
                        target = parameters.TryGetValue("WarningMessageTarget") as string;
                    }
                    if (String.IsNullOrEmpty(target))
                    {
                        target = AlertSection.Public;
                    }

                    var eventAgg = this.container.Resolve<IEventAggregator>();
                    eventAgg.GetEvent<AlertEvent>()
                        .Publish(new AlertError(target)
                        {
                            Id = "Warning.EmailActionAborted.UcsIsDown",
                            Target = "Text",
                            Parameters = new object[0]
                        });
                }
                return false;
            }
            return true;
        }

        #endregion
    }


    [ElementOfCommandAttribute(parameters =
            "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class LoadEmailCommand : InteractionEmailCommand
    {
        public LoadEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("LoadEmailCommand");

            IInteractionEmail email = parameters.TryGetValue("CommandParameter") as IInteractionEmail;
            // A missing e-mail or a missing enterprise interaction returns true without touching
            // the loading state.
            if ((email == null) || (email.EntrepriseEmailInteractionCurrent == null))
            {
                log.Error("LoadEmailCommand EntrepriseEmailInteractionCurrent is null");
                return true;
            }

            if (!this.IsUcsConnectionOpened("LoadEmailCommand", email))
            {
                return true;
            }

            // Any state other than NoContentLoaded, including BeginContentLoad from a load still
            // running, skips the load. This keeps two commands from loading and
            // re-owning the same e-mail at once.
            if (email.IsFullContentLoaded != StateContentLoading.Nothing)
            {
                log.Debug("[.Email.] email.IsFullContentLoaded :   IsFullContentLoaded =  " +
                          email.IsFullContentLoaded + ")... Do not Load email again!");
                return true;
            }

            try
            {
                // The state is marked before the service call so that a second LoadEmailCommand
                // arriving meanwhile hits the check above. It only moves on to FullContentLoaded
                // when the load returns an interaction. A null result or an exception puts it back
                // to NoContentLoaded.
                email.IsFullContentLoaded = StateContentLoading.BeginContentLoad;


                // The service returns the loaded interaction, or null when nothing was loaded. A
                // null result skips the ownership logic and the attachment fetch from the loaded
                // interaction.
                Torravan.Enterprise.Model.Interaction.IEmailInteraction eIOut = eMailService.LoadEmail(email.EntrepriseEmailInteractionCurrent);
                if (eIOut != null)
                {
                    if (eIOut.OwnerID == 0) // Means we open an interaction which was not taken into account by the router strategy
                    {
                        // An owner id of 0 means unowned. The current agent's configuration DBID
                        // becomes the owner, and Update stores the change on the server.
                        eIOut.OwnerID = Agent.ConfPerson.DBID;
                        eMailService.Update(eIOut);
                    }
                    else
                    {
                        // For an outbound e-mail the agent is only monitoring (silently or as
                        // monitor), the owner is left untouched. In every other case the owner is
                        // overwritten with the current agent only when it differs, which avoids an
                        // Update call when the agent already owns it.
                        if ((email.Type == "InteractionOutboundEmail") &&
                            (email.IsSilentMonitoring || email.IsMonitoredByMe))
                        {
                            // The agent is monitoring the request; so we should not update the interaction owner: It should be the other agent
                        }
                        else
                        {
                            if (eIOut.OwnerID != Agent.ConfPerson.DBID)
                            {
                                eIOut.OwnerID = Agent.ConfPerson.DBID;
                                eMailService.Update(eIOut);
                            }
                        }
                    }

                    // The loaded interaction replaces the model's current enterprise interaction.
                    // The later log lines and the channel-based attachment fetch read ids from it.
                    email.EntrepriseInteractionCurrent = eIOut;

                    log.Debug("[.Email.] LoadEmailCommand :   email (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                              ") loaded");
                    log.Debug("[.Email.] LoadEmailCommand :   email message text = " +
                              email.EntrepriseEmailInteractionCurrent.MessageText);
                    log.Debug("[.Email.] LoadEmailCommand :   email structured text = " +
                              email.EntrepriseEmailInteractionCurrent.StructuredText);
                }
                else
                {
                    log.Debug("[.Email.] LoadEmailCommand :   email (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                      ") NOT loaded");
                }


                // This flag is just "eIOut is not null". When set, attachments come from the
                // loaded interaction itself.
                bool haveIeWnewAPI = false;
                if (eIOut != null)
                {
                    haveIeWnewAPI = true;
                }

                if (haveIeWnewAPI)
                {
                    log.Debug("[.Email.] LoadEmailCommand :   email (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                              ") ... get Attachments... from Loaded Email Interaction");

                    email.EntrepriseEmailAttachments = contactServiceESDK.GetAttachments(eIOut);

                    if (email.EntrepriseEmailAttachments != null)
                    {
                        log.Debug("[.Email.] LoadEmailCommand :   NbAttachments (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                            ") = " + email.EntrepriseEmailAttachments.Count);
                    }
                    else
                    {
                        log.Debug("[.Email.] LoadEmailCommand :   Attachments (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                          ") = NULL");
                    }
                }
                else if ((channel != null) && (channel.State == Torravan.Platform.Commons.Protocols.ChannelState.Opened))
                {
                    log.Debug("[.Email.] LoadEmailCommand :   email (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                              ") ... get Attachments...");

                    email.EntrepriseEmailAttachments = contactServiceESDK.GetAttachments(channel, email.EntrepriseEmailInteractionCurrent.Id, false);

                    if (email.EntrepriseEmailAttachments != null)
                    {
                        log.Debug("[.Email.] LoadEmailCommand :   NbAttachments (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                            ") = " + email.EntrepriseEmailAttachments.Count);


                    }
                    else
                    {
                        log.Debug("[.Email.] LoadEmailCommand :   Attachments (emailId = " + email.EntrepriseEmailInteractionCurrent.Id +
                          ") = NULL");
                    }
                }
                else
                {
                    log.Debug("[.Email.] LoadEmailCommand :   Attachments NO CHANNEL or channel not opened");
                }


                // A null load result puts the state back to Nothing, so a later LoadEmailCommand
                // will try again. The method still returns false in that case because the service
                // call itself did not fail.
                if (eIOut != null)
                {
                    email.IsFullContentLoaded = StateContentLoading.FullContentLoaded;
                }
                else
                {
                    email.IsFullContentLoaded = StateContentLoading.Nothing;
                }
                return false;
            }
            catch (Exception e)
            {
                log.Error("LoadEmailCommand LoadEmail, Exception " + email, e);
                // An exception also resets the state to Nothing, so the e-mail does not stay stuck
                // in BeginContentLoad, which would block every later load.
                email.IsFullContentLoaded = StateContentLoading.Nothing;
                return true;
            }
        }
    }


    [ElementOfCommandAttribute(parameters =
            "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail")]
    class AddSignatureParametersEmailCommand : InteractionEmailCommand
    {
        public AddSignatureParametersEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AddSignatureParametersEmailCommand");


            // Application-wide options are the fallback. When the parameter is an inbound e-mail,
            // a fresh instance built from that interaction's contextual configuration replaces
            // them, so per-interaction settings win.
            OpenMediaOptions openMediaOptions = OpenMediaOptions.Default;
            log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... DEFAULT EmailSignatureOptionValue from application = " + openMediaOptions.EmailSignature);

            IInteractionInboundEmail email = parameters.TryGetValue("CommandParameter") as IInteractionInboundEmail;

            Torravan.Enterprise.Model.Interaction.IEmailInteraction eIEmail = null;
            if (email != null)
            {
                eIEmail = email.EntrepriseEmailInteractionCurrent;

                openMediaOptions = OpenMediaOptions.CreateNewInstance(email.ContextualConfigManager);
                log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... OVERRIDE EmailSignatureOptionValue from interaction = " + openMediaOptions.EmailSignature);
            }

            string emailSignatureOptionValue = openMediaOptions.EmailSignature;
            if (string.IsNullOrEmpty(emailSignatureOptionValue))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... no EmailSignature Option ");
                // Release is called on every return path after the options are obtained, including
                // this early exit when no signature option is set.
                openMediaOptions.Release();
                return false;
            }
            log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... EmailSignatureOptionValue = " + emailSignatureOptionValue);

            string filePrefix = "file:";
            // The prefix test ignores case, and the path is whatever follows the five-character
            // prefix. For example, "FILE:C:\sig.txt" gives "C:\sig.txt".
            if (emailSignatureOptionValue.ToLower().StartsWith(filePrefix))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... EmailSignature Option Starts with file:... ");

                string filePath = emailSignatureOptionValue.Substring(filePrefix.Length);
                IDictionary<string, object> signatureParameters = EmailUtils.GetSignatureParametersFromFile(filePath, log);
                // Signature parameters read from the file are stored only when the file yields at
                // least one entry. An unreadable or empty file adds nothing, and the chain
                // continues.
                if ((signatureParameters != null) && (signatureParameters.Count > 0))
                {
                    log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... add EmailSignature parameters from file to the command parameters");
                    parameters["SignatureParameters"] = signatureParameters;
                }
            }
            else
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersEmailCommand... EmailSignature Option not a file, add Option value to the command parameters");
                // A value without the file prefix is passed on as is, together with the enterprise
                // inbound e-mail, which is null when CommandParameter was not an inbound e-mail.
                parameters["SignatureOptionValue"] = emailSignatureOptionValue;
                parameters["ESDKInboundEmail"] = eIEmail;
            }

            openMediaOptions.Release();
            return false;
        }
    }


    [ElementOfCommandAttribute(parameters =
      "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail|\r\n                ReplyAll: System.String|\r\n                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n                SignatureParameters: System.Collections.Generic.Dictionary<string, object>")]
    class ReplyEmailCommand : InteractionEmailCommand
    {
        public ReplyEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Only the exact string "true" turns on reply-all. For example, "True" or "1" gives a
            // plain reply.
            string replyAll = parameters.TryGetValue("ReplyAll") as string;

            bool isReplyAll = false;
            if (!string.IsNullOrEmpty(replyAll))
            {
                if (replyAll == "true")
                {
                    isReplyAll = true;
                }
            }

            log.Info("ReplyEmailCommand (replyAll = " + isReplyAll + ")");

            IInteractionInboundEmail email = parameters.TryGetValue("CommandParameter") as IInteractionInboundEmail;

            if (!this.IsUcsConnectionOpened("ReplyEmailCommand", email))
            {
                return true;
            }


            // UserData is the caller's own collection, so the marker removals below and the
            // _ParentAttachmentsInfo entry added later change it in place for the rest of the
            // chain.
            KeyValueCollection userDataPerEmail = parameters.TryGetValue("UserData") as KeyValueCollection;


            log.Debug("[.Email.] ReplyEmailCommand :   CaseId - " + email.CaseId);
            log.Debug("[.Email.] ReplyEmailCommand : BundleId - " + email.BundleId);
            log.Debug("[.Email.] ReplyEmailCommand :   ESdkId - " + email.EntrepriseEmailInteractionCurrent.Id);

            // These markers would otherwise be copied onto the reply, making it look as if it had
            // been created by a resend or an inline forward.
            if (userDataPerEmail != null)
            {
                //[OM-6948]
                if (userDataPerEmail.ContainsKey("IW_EmailCreatedFromResendAction"))
                {
                    log.Debug("[.Email.Resend.] ReplyEmailCommand : remove IWEmailCreatedFromResendAction from UserData if any!");
                    userDataPerEmail.Remove("IW_EmailCreatedFromResendAction");
                }
                //[OM-16865]
                if (userDataPerEmail.ContainsKey("IW_EmailCreatedFromInLineForwardAction"))
                {
                    log.Debug("[.Email.InLineForward.] ReplyEmailCommand : remove IWEmailCreatedFromInLineForwardAction from UserData if any!");
                    userDataPerEmail.Remove("IW_EmailCreatedFromInLineForwardAction");
                }
            }

            try
            {
                // The agent is resolved fresh here rather than through the cached Agent property.
                // The reply is sent from the device place of the agent's first e-mail media, and
                // the step aborts if there is none.
                IAgent agent = container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>();
                if (agent == null)
                {
                    log.Error("ReplyEmailCommand : agent is null");
                    return true;
                }

                IMediaOpenMedia openMedia = agent.FirstMediaEmail as IMediaOpenMedia;

                if (openMedia == null)
                {
                    log.Error("ReplyEmailCommand : no media email for the agent");
                    return true;
                }


                // This picks up what AddSignatureParametersEmailCommand stored from a signature
                // file. The value is used only if it is a Dictionary<string, object>, otherwise
                // null is passed on.
                Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;

                ReplyEmailContext replyEmailContext = email.GetReplyEmailContext(signatureParameters);


                string sContextOut = null;
                // The context string starts as null, and each AddContext call returns the grown
                // string. It ends up carrying the EmailCreated=Reply flag and the reply context to
                // whatever handles the created e-mail.
                sContextOut = container.Resolve<IContextManager>().AddContext(sContextOut, "EmailCreated", "Reply");

                sContextOut = container.Resolve<IContextManager>().AddContext(sContextOut, "ReplyEmailContext", replyEmailContext);


                //let's try to pass attachements Info as reply attachements Info for mail documents mirroring


                KeyValueCollection allAttachmentInfo = email.GetAttachedData("_AttachmentsInfo") as KeyValueCollection;

                // Only documentId survives from each attachment's info. For example,
                // {a1:{documentId:D1, name:x}, a2:{name:y}} becomes {a1:{documentId:D1}}. The
                // result is written under _ParentAttachmentsInfo even if no entry had a
                // documentId, but nothing is written when the parent has no attachment info.
                if ((allAttachmentInfo != null) && (allAttachmentInfo.Count > 0))
                {
                    if (userDataPerEmail == null)
                    {
                        userDataPerEmail = new KeyValueCollection();
                    }

                    KeyValueCollection parentAttInfoParam = new KeyValueCollection();

                    foreach (string key in allAttachmentInfo.AllKeys)
                    {
                        KeyValueCollection attInfoData = allAttachmentInfo[key] as KeyValueCollection;

                        if ((attInfoData != null) && (attInfoData.Count > 0))
                        {
                            string documentId = attInfoData.GetAsString("documentId");

                            if (!string.IsNullOrEmpty(documentId))
                            {
                                KeyValueCollection DocInfoToKeep = new KeyValueCollection();

                                DocInfoToKeep.Add("documentId", documentId);

                                parentAttInfoParam.Add(key, DocInfoToKeep);
                            }
                        }
                    }

                    userDataPerEmail["_ParentAttachmentsInfo"] = parentAttInfoParam;
                }


                Torravan.Enterprise.Model.Interaction.IEmailInteraction eIEmail = email.EntrepriseEmailInteractionCurrent;

                IEnvelope<Torravan.Enterprise.Model.Interaction.IEmailInteraction> sendEmailEnvelope = 


                    eMailService.Reply(
                    openMedia.AgentMultimedia.DevicePlace,
                    eIEmail,
                    OpenMediaOptions.Default.EmailDefaultQueue,
                    userDataPerEmail, isReplyAll, sContextOut);

                // A null envelope, or a header whose State is above zero, counts as failure. An
                // envelope with a null header counts as success.
                if ((sendEmailEnvelope == null) || ((sendEmailEnvelope != null) && (sendEmailEnvelope.Header != null) && (sendEmailEnvelope.Header.State > 0)))
                {
                    log.Error("ReplyEmailCommand ReplyEmail failed ");

                    var eventAgg = this.container.Resolve<IEventAggregator>();
                    eventAgg.GetEvent<AlertEvent>()
                        .Publish(new AlertWarning(email.CaseId)
                        {
                            Id = "Warning.ActionAborted.CannotPerform.Reply",
                            Target = "Text"
                        });

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("ReplyEmailCommand ReplyEmail, Exception " + email, e);
                return true;
            }
        }
    }


    [ElementOfCommandAttribute(parameters =
      "CommandParameter: System.String|\r\n                OpenedInteractionCommand: System.String")]
    class IsNotOpenedIdEmailCommand : InteractionEmailCommand
    {
        public IsNotOpenedIdEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsNotOpenedIdEmailCommand");

            // Only the exact string "true" bypasses the check and lets the chain continue.
            string doNotCheckForParentIdParameter = parameters.TryGetValue("DoNotCheckForParentId") as string;
            if (!string.IsNullOrEmpty(doNotCheckForParentIdParameter))
            {
                if (doNotCheckForParentIdParameter.Equals("true"))
                {
                    log.DebugFormat("IsNotOpenedIdEmailCommand: Bypassing check for opened id.");
                    return false;
                }
            }

            string emailId = parameters.TryGetValue("CommandParameter") as string;
            if (String.IsNullOrEmpty(emailId))
            {
                log.Error("IsNotOpenedIdEmailCommand : emailId in CommandParameter is null or empty ");
                return true;
            }

            // Without a chain to hand off to, the open-interaction check is pointless, so the step
            // lets the chain continue.
            string chainOfCommandName = parameters.TryGetValue("OpenedInteractionCommand") as string;
            if (String.IsNullOrEmpty(chainOfCommandName))
            {
                log.Debug("IsNotOpenedIdEmailCommand : no command defined to launch if the interaction is still opened... ");
                return false;
            }


            IInteractionManager interactionManager = container.Resolve<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>();
            if (interactionManager != null)
            {
                Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction = interactionManager.GetInteractionByEntrepriseId(emailId);
                // Only an open interaction whose media has the "email" capacity counts. Anything
                // else falls through to returning false.
                if ((interaction != null) && (interaction.Media.IsMediaCapacity("email")))
                {
                    log.Debug("[.Email.] IsNotOpenedIdEmailCommand : interaction corresponding to emailId(" + emailId + ") found in opened interactions... launch command on active interaction!");

                    ICommandManager commandManager = container
                            .Resolve<ICommandManager>();
                    if (commandManager != null)
                    {
                        IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName(chainOfCommandName);
                        if (chainOfCommand != null)
                        {
                            // The handoff gets a shallow copy of the parameters, so replacing
                            // CommandParameter and UserData does not change the caller's
                            // dictionary. A UserData collection taken from the parameters is still
                            // the same object, and the case and bundle ids are added to it
                            // directly.
                            IDictionary<string, object> cParameters = new Dictionary<string, object>(parameters);

                            KeyValueCollection userDataPerInteraction = null;
                            if (parameters.ContainsKey("UserData"))
                            {
                                userDataPerInteraction = parameters["UserData"] as KeyValueCollection;
                            }
                            else
                            {
                                userDataPerInteraction = new KeyValueCollection();
                            }

                            bool forAttachedDataModified = false;
                            if (interaction.CaseId != null)
                            {
                                userDataPerInteraction.Add("IW_CaseUid", interaction.CaseId);
                                forAttachedDataModified = true;
                            }

                            if (interaction.BundleId != null)
                            {
                                userDataPerInteraction.Add("IW_BundleUid", interaction.BundleId);
                                forAttachedDataModified = true;
                            }

                            // UserData in the copy is replaced only when a case or bundle id was
                            // added. A newly created collection that stayed empty is dropped.
                            if (forAttachedDataModified)
                            {
                                cParameters["UserData"] = userDataPerInteraction; // replace the user data
                            }

                            cParameters["CommandParameter"] = interaction;

                            log.Debug("[.Email.] IsNotOpenedIdEmailCommand : launch " + chainOfCommandName + " on opened interaction!");
                            // The other chain is started asynchronously, so this step does not
                            // wait for it or see its result.
                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, cParameters, null);
                        }
                        else
                        {
                            log.Debug("IsNotOpenedIdEmailCommand : " + chainOfCommandName + " not found !");
                            return true;
                        }

                    }
                    // Once a matching open e-mail is found, true is returned whether the chain was
                    // launched, could not be found, or no command manager was available.
                    return true;
                }
            }

            return false;
        }
    }


    [ElementOfCommandAttribute(parameters =
      "CommandParameter: System.String|WarningMessageTarget: System.String|DoNotCheckForParentId: System.String")]
    class NoChildrenOpenedIdEmailCommand : InteractionEmailCommand
    {
        public NoChildrenOpenedIdEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("NoChildrenOpenedIdEmailCommand");

            string doNotCheckForParentIdParameter = parameters.TryGetValue("DoNotCheckForParentId") as string;
            if (!string.IsNullOrEmpty(doNotCheckForParentIdParameter))
            {
                if (doNotCheckForParentIdParameter.Equals("true"))
                {
                    log.DebugFormat("NoChildrenOpenedIdEmailCommand: Bypassing check for parent id.");
                    return false;
                }
            }

            string parentEmailId = parameters.TryGetValue("CommandParameter") as string;
            if (String.IsNullOrEmpty(parentEmailId))
            {
                log.Error("NoChildrenOpenedIdEmailCommand : parentEmailId in CommandParameter is null or empty ");
                return true;
            }

            // With no WarningMessageTarget there is nowhere to show a warning, so the child check
            // is skipped and the chain continues.
            string target = parameters.TryGetValue("WarningMessageTarget") as string;
            if (String.IsNullOrEmpty(target))
            {
                log.Debug("NoChildrenOpenedIdEmailCommand : WarningMessageTarget is null or empty... no need to check it ");
                return false;
            }

            IInteractionManager interactionManager = container.Resolve<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>();
            if (interactionManager != null)
            {
                // FS 131764
                foreach (var email in interactionManager.Interactions.ToArray())
                {
                    IInteractionEmail emailInteraction = email as IInteractionEmail;
                    // A child matches when its enterprise ParentID equals the given parent id.
                    // Children created by a resend action are ignored, so an open resent copy does
                    // not block the action.
                    if (emailInteraction != null && emailInteraction.EntrepriseEmailInteractionCurrent != null && !string.IsNullOrEmpty(emailInteraction.EntrepriseEmailInteractionCurrent.ParentID) &&
                        emailInteraction.EntrepriseEmailInteractionCurrent.ParentID == parentEmailId &&  
                        !emailInteraction.IsCreatedFromResendAction())
                    {
                        log.Debug("[.Email.] NoChildrenOpenedIdEmailCommand : opened child found... do not launch next actions in the chain"); 
                        string warningMessage = LanguageDictionary.Current.TranslateFormat("Warning.EmailActionNotPossible.ChildIsOpened", "Text");
                        // As in the UCS check, a multi-interaction context takes the failure
                        // first, and the alert is published only when that context did not record
                        // it.
                        if (MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, warningMessage) == false)
                        {
                            var eventAgg = this.container.Resolve<IEventAggregator>();
                            eventAgg.GetEvent<AlertEvent>()
                                .Publish(new AlertWarning(target)
                                {
                                    Id = "Warning.EmailActionNotPossible.ChildIsOpened",
                                    Target = "Text",
                                    Parameters = new object[0]
                                });
                        }
                        return true;
                    }
                }
                // end of FS 131764
            }

            return false;
        }
    }


}
