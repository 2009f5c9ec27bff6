/*
 * Creates an outbound email that resends an earlier interaction. "DataSourceType" equal to
 * "Archive" makes the earlier email be fetched from the archive. When the contact channel is open,
 * the earlier interaction named by "InitialEmailId" is loaded and exposed as "ESDKInboundEmail".
 * Its ParentID becomes the parent id of the new email. A ReplyEmailContext built from it starts
 * the correlator data. Then "EmailCreated" = "ReSend" and the optional signature, attachment and
 * data-source contexts are added. Four IW_ keys are removed from the user data, and MakeEmail is
 * called with the chosen subtype. As for new emails, the current agent then becomes the owner. A
 * failed channel or fetch still creates the email, only without the reply context.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using Model;

    [ElementOfCommand(parameters =
        "CommandParameter: System.String|\r\n" +
        "\t\t\t\tParentInteractionId: System.String|\r\n" +
        "                InitialEmail: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia|\r\n" +
        "                InitialEmailId: System.String|\r\n" +
        "                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n" +
        "                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n" +
        "                SignatureParameters: System.Collections.Generic.Dictionary<string, object>"
    )]
    class CreateResendOutboundEmailCommand : MediaEmailCommand
    {
        #region Constructor //////////////////////////////////////////

        public CreateResendOutboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        #endregion Конструктор

        #region Implementation of IElementOfCommand //////////////////

        /// <summary>
        /// Executes the element.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress">The progress updater.</param>
        /// <returns></returns>

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("CreateResendOutboundEmailCommand");

            // an outbound with [Resend] from the History is a Resend                --> archive
            // an outbound with [Reply] or [InLineFwd] from the History is a Resend  --> active
            // differences are on correlator data (extra data) stored in Email
            string dataSourceType = parameters.TryGetValue("DataSourceType") as string;
            // This defaults to the active data source. Only the exact, case-sensitive value
            // "Archive" switches it; "archive" does not.
            bool checkArchive = false;
            if (!string.IsNullOrEmpty(dataSourceType))
            {
                if (dataSourceType.Equals("Archive"))
                {
                    checkArchive = true;
                }
            }

            Torravan.Desktop.Modules.Core.SDK.Contact.IContactService contactClient = this.container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
            IChannelManager             channelManager   = this.container.Resolve<IChannelManager>();
            IEnterpriseServiceProvider  eServiceProvider = this.container.Resolve<IEnterpriseServiceProvider>();
            IEmailService               eMailService     = eServiceProvider.Resolve<IEmailService>       ("emailService"  );
            Torravan.Enterprise.Services.IContactService contactService = eServiceProvider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");
            // The channel to the contact application is registered under the name
            // "IW@ContactService". Its state decides whether the earlier email can be read.
            Torravan.Enterprise.Model.Channel.IClientChannel channel = channelManager.Register (contactClient.UCSApp, "IW@ContactService");

            // This stays null unless the reply context is added below. The "EmailCreated" context
            // is then appended to whatever it holds.
            string correlatorData = null;

            // Despite its name, this is the agent's media object. Its AgentMultimedia.DevicePlace
            // is dereferenced inside the later try block, so "InitialEmail" must be supplied.
            IMediaOpenMedia newEmail               = parameters.TryGetValue("InitialEmail")        as IMediaOpenMedia;
            IOpenMediaService       openMediaService = eServiceProvider.Resolve<IOpenMediaService>("openmediaService");

            // This is the id of the earlier interaction to fetch. It is read as a string and may
            // be null.
            string inboundEmailId = parameters.TryGetValue("InitialEmailId") as String;

            // "OutboundNew" is used only when the key is absent.
            string resendOutboundEmailIxnSubtype = "OutboundNew";
            if (parameters.ContainsKey("InteractionSubtypeId"))
            {
                // A key that is present but holds null or a non-string value gives a null subtype,
                // not the default.
                resendOutboundEmailIxnSubtype = parameters.TryGetValue("InteractionSubtypeId") as String;
            }

            // Empty strings are passed on when the fetch fails. For example, with the channel
            // closed, MakeEmail receives "" as the parent id.
            string resendOutboundEmailCorrelationId  = "";
            string resendOutboundEmailEmailIgsId     = "";

            if (channel != null && channel.State == ChannelState.Opened)
            {
                IEmailInteraction resendOutboundEmail = null;

                IInteraction ix = null;
                if (checkArchive)
                {
                    // The archive variant passes DataSourceType.Archive. The other call uses the
                    // service's default source.
                    ix = contactService.GetInteractionContent(channel, inboundEmailId, Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive);
                }
                else
                {
                    // get correlation id and IGS id from inbound email
                    ix = contactService.GetInteractionContent(channel, inboundEmailId);
                }

                if (ix != null)
                {
                    // The fetched interaction is stored in the shared parameter dictionary
                    // whatever its type, even when it turns out not to be an email.
                    parameters["ESDKInboundEmail"] = ix;
                    // A non-email interaction gives null here and leads to the "returns NULL" log
                    // below.
                    resendOutboundEmail = ix as IEmailInteraction;
                }

                if (resendOutboundEmail != null)
                {
                    // The earlier email's ParentID, not its own id, becomes the parent id passed
                    // to MakeEmail.
                    resendOutboundEmailCorrelationId = resendOutboundEmail.ParentID;
                    log.Debug("[.Email.] CreateResendOutboundEmailCommand :   resendOutboundEmailIxnSubtype = "
                                +  resendOutboundEmailIxnSubtype);

                    // ExternalID is read only when the interaction is an OpenMediaInteraction;
                    // otherwise it stays "".
                    OpenMediaInteraction ixOM = resendOutboundEmail as OpenMediaInteraction;
                    if (ixOM != null)
                    {
                        resendOutboundEmailEmailIgsId = ixOM.ExternalID;
                    }

                    // The attached data is only used for these debug lines; nothing from it is
                    // copied.
                    KeyValueCollection attData = openMediaService.GetAttachedData(resendOutboundEmail);
                    if (attData != null)
                    {
                        log.Debug("[.Email.] CreateResendOutboundEmailCommand :   Inbound AttData.IWCaseUid = " + attData["IW_CaseUid"]);
                        log.Debug("[.Email.] CreateResendOutboundEmailCommand : Inbound AttData.IWBundleUid = " + attData["IW_BundleUid"]);
                    }

                    // GetSignatureParameters
                    Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;

                    // These arguments are passed straight to GetResendEmailContext. The prefix
                    // override may be null when the key is absent.
                    bool onlySpecificContext = true;
                    string resendOutboundEmailIxnPrefix = parameters.TryGetValue("OverriddenActionPrefixValue") as String;
                    log.Debug("[.Email.] CreateResendOutboundEmailCommand :   get OverriddenActionPrefixValue from parameters : " + resendOutboundEmailIxnPrefix);

                    ReplyEmailContext replyCtx = EmailUtils.GetResendEmailContext(
                                        null, resendOutboundEmail, "", null, null,
                                        signatureParameters,
                                        log, onlySpecificContext, resendOutboundEmailEmailIgsId, checkArchive,
                                        resendOutboundEmailIxnPrefix);
                    // The reply context is the first context in the correlator data, ahead of the
                    // ones added in the try block.
                    correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "ReplyEmailContext", replyCtx);
                }
                else
                {
                    log.Debug("CreateResendOutboundEmailCommand : can't get ReplyEmailContext because contactServiceESDK.GetInteractionContent(channel, inboundEmailId) returns NULL");
                }
            }
            else
            {
                // This is logged only; creation continues below with no reply context.
                log.Debug("CreateResendOutboundEmailCommand : can't get ReplyEmailContext because channel == null || channel.State != ChannelState.Opened");
            }


            // If any of the three services is missing, no email is made and the method returns
            // false. The "ESDKInboundEmail" entry may already have been written by then.
            if (eMailService != null && contactService != null && openMediaService != null)
            {
                // Create the email interaction and MakeEmail
                try
                {
                    // set "EmailCreated" to "ReSend" in context for prefix [New] or [Resend] or [InLineFwd]
                    correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "EmailCreated", "ReSend");

                    // get SignatureParameters
                    Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;
                    // This re-reads the same "SignatureParameters" key that was given to the reply
                    // context above, this time adding it as its own context.
                    if (signatureParameters != null)
                    {
                        correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "SignatureParametersContext", signatureParameters);
                        log.Debug("[.Email.Sign.] CreateResendOutboundEmailCommand : Add SignatureParametersContext to ContextManager... "
                                 +"to call MakeEmail with correlatorData...");
                    }

                    // Attachments must be an ICollection<IAttachment>; any other type is ignored
                    // by the cast.
                    ICollection<IAttachment> attachments = parameters.TryGetValue("Attachments") as ICollection<IAttachment>;
                    if (attachments != null)
                    {
                        correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "AttachmentsContext", attachments);

                        // The data source type is added only together with attachments. Without
                        // attachments, it is never placed in the correlator data.
                        if (!string.IsNullOrEmpty(dataSourceType))
                        {
                            correlatorData = this.container.Resolve<IContextManager>()
                                            .AddContext(correlatorData, "AttachmentsDataSourceTypeContext", dataSourceType);
                        }

                        log.Debug("[.Email.Resend.] CreateResendOutboundEmailCommand : Add AttachmentsContext to ContextManager... " +
                                 "to call MakeEmail with correlatorData...");
                    }


                    // This is the same object passed as attachmentUdata below, so the removals
                    // change both it and the caller's collection.
                    KeyValueCollection attachmentUdata =  parameters.TryGetValue("UserData"   ) as KeyValueCollection;
                    if (attachmentUdata != null)
                    {
                        // Each of the four keys is removed only if present, so the new email's
                        // user data carries none of them.
                        if (attachmentUdata.ContainsKey("IW_CaseUid"))
                        {
                            log.Debug("[.Email.Resend.] CreateResendOutboundEmailCommand : remove IWCaseUid from UserData ");
                            attachmentUdata.Remove("IW_CaseUid");
                        }
                        if (attachmentUdata.ContainsKey("IW_BundleUid"))
                        {
                            log.Debug("[.Email.Resend.] CreateResendOutboundEmailCommand : remove IWBundleUid from UserData ");
                            attachmentUdata.Remove("IW_BundleUid");
                        }
                        if (attachmentUdata.ContainsKey("IW_EmailCreatedFromResendAction"))
                        {
                            log.Debug("[.Email.Resend.] CreateResendOutboundEmailCommand : remove IWEmailCreatedFromResendAction from UserData ");
                            attachmentUdata.Remove("IW_EmailCreatedFromResendAction");
                        }
                        if (attachmentUdata.ContainsKey("IW_EmailCreatedFromInLineForwardAction"))
                        {
                            log.Debug("[.Email.Resend.InLineForward.] CreateResendOutboundEmailCommand : remove IWEmailCreatedFromInLineForwardAction from UserData ");
                            attachmentUdata.Remove("IW_EmailCreatedFromInLineForwardAction");
                        }
                    }


                    eMailService.SetContactService(contactService);
                    eMailService.SetOpenMediaService(openMediaService);
                    log.Debug("                   ... call eMailService.MakeEmail... ");
                    // The subtype and parent id come from the earlier steps. Both may be null or
                    // "" when those steps found nothing.
                    IEnvelope<IEmailInteraction> envelope = eMailService.MakeEmail(
                                    agentDevice: newEmail.AgentMultimedia.DevicePlace,
                                        content: null,
                                           type: MediaDirectionType.Outbound,
                                        subtype: resendOutboundEmailIxnSubtype,
                            inboundIxnIdAsStr: resendOutboundEmailCorrelationId,
                                          queue: OpenMediaOptions.Default.EmailDefaultQueue,
                                          messageParameters: null,
                                          actionsParameters: null,
                                          attachmentUdata: parameters.TryGetValue("UserData"   ) as KeyValueCollection,
                                          extensions: parameters.TryGetValue("Extensions" ) as KeyValueCollection,
                                          correlatorData: correlatorData);

                    // Any header state after Ok is treated as failure and returns true. A null
                    // envelope or header skips this check.
                    if (envelope != null && envelope.Header != null && envelope.Header.State > MessageState.Ok)
                    {
                        log.Error("CreateResendOutboundEmailCommand MakeEmail failed !");
                        return true;
                    }

                    if (envelope != null && envelope.Body != null)
                    {
                        //Workaround for getting an owner
                        log.Debug("[.Email.]                    ... call eMailService.Update(newEmail)... ");
                        // As in the new-email command, Update is called only when the owner
                        // differs from the current agent.
                        if (envelope.Body.OwnerID != (Agent.ConfPerson.DBID))
                        {
                            envelope.Body.OwnerID = Agent.ConfPerson.DBID;
                            eMailService.Update(envelope.Body);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions, including a missing "InitialEmail", are logged and the method
                    // falls through to return false.
                    log.Error("CreateResendOutboundEmailCommand MakeEmail, Exception",  exc);
                }
            }

            return false;
        }
        #endregion
    }
}
