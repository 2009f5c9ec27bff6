/*
 * Creates a new outbound email interaction. If "UserData" holds a MAIL_TO value, each comma- or
 * semicolon-separated address is checked first. The first malformed address publishes a public
 * warning alert and ends the method with true. Next, the email, contact and open media services
 * are resolved by name. The correlator data is built with an "EmailCreated" = "New" context, plus
 * the signature parameters when present. MakeEmail is called with subtype "OutboundNew", the
 * default queue, the parent interaction id, the user data and the extensions. A header state above
 * Ok returns true. On success, the current agent is made the owner of the new email. Exceptions
 * are logged and the method returns false.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia|\r\n" +
        "\t\t\t\tParentInteractionId: System.String|\r\n" +
        "                InitialEmail: System.String|\r\n" +
        "                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n" +
        "                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|\r\n" +
        "                SignatureParameters: System.Collections.Generic.Dictionary<string, object>"
    )]
    class CreateNewOutboundEmailCommand : MediaEmailCommand
    {
        #region Constructor //////////////////////////////////////////

        public CreateNewOutboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }
        #endregion

        #region Implementation of IElementOfCommand ///////////////////

        /// <summary>
        /// Executes the element.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress">The progress updater.</param>
        /// <returns></returns>

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("CreateNewOutboundEmailCommand");
            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // Check the email address
            // 
            if (userData != null) {
                // A missing MAIL_TO becomes an empty string. That splits into no entries, so the
                // check passes.
                string emailAddress = userData.GetAsString(EmailInteraction.MAIL_TO) ?? string.Empty;
                string[] emailAddresses = emailAddress.Trim().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string emailAddressInList in emailAddresses) {
                    if (!MediaInfo.IsStringValidEmailAddress(emailAddressInList)) {
                        log.Debug("CreateNewOutboundEmailCommand : don't create a new email "
                                + "with a wrong formatted address (" + emailAddressInList + ")");

                        // The loop stops at the first invalid entry, so the alert names only that
                        // address even if later ones are also malformed.
                        IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                        {
                            Id = "Warning.NewEmailActionAborted.WrongEmailAddressFormat",
                            Target = "Text",
                            Parameters = new object[] { emailAddressInList }
                        });
                        // This returns before any service is resolved, so no interaction is
                        // created.
                        return true;
                    }
                }
            }
            // else 
            // Can't check the email address at this stage !!!
            // In outbound campaign, the calling list works on the SCXML platform
            // In this case, Email outbout.New In PM done by IW (command CreateNewOutboundEmailCommand)
            // can not address the email, the email is addressed in SCXML
            //


            Torravan.Desktop.Modules.Core.SDK.Contact.IContactService contactClient= this.container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
            IChannelManager channelManager= this.container.Resolve<IChannelManager>();

            // CommandParameter must hold an IMediaOpenMedia, because its
            // AgentMultimedia.DevicePlace is dereferenced inside the try block below.
            IMediaOpenMedia agentMultimedia = parameters.TryGetValue("CommandParameter") as IMediaOpenMedia;

            IEnterpriseServiceProvider          eServiceProvider = this.container.Resolve<IEnterpriseServiceProvider>();
            // The three services are looked up by fixed names. Each lookup may yield null, which
            // is checked below.
            IEmailService           eMailService     = eServiceProvider.Resolve<IEmailService>       ("emailService"  );
            Torravan.Enterprise.Services.IContactService contactService = eServiceProvider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");
            IOpenMediaService       openMediaService = eServiceProvider.Resolve<IOpenMediaService>   ("openmediaService");

            // If any of the three services is missing, no email is made and the method still
            // returns false.
            if (eMailService != null && contactService != null && openMediaService != null)
            {
                // Create the email interaction and MakeEmail
                try
                {
                   // Starting from null, each AddContext call returns the correlator string that
                   // the next call extends, so the order of the calls decides what reaches
                   // MakeEmail.
                   string correlatorData = null;

                    // set "EmailCreated" to "New" in context for prefix [New] or [Resend] or [InLineFwd]
                    correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "EmailCreated", "New");

                    // get SignatureParameters
                    Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;
                    // Without signature parameters, only the "EmailCreated" context is passed.
                    if (signatureParameters != null)
                    {
                        correlatorData = this.container.Resolve<IContextManager>()
                                        .AddContext(correlatorData, "SignatureParametersContext", signatureParameters);
                        log.Debug("[.Email.Sign.] CreateNewOutboundEmailCommand : Add SignatureParametersContext to ContextManager... "
                                 +"to call MakeEmail with correlatorData...");
                    }


                    // The email service is given the contact and open media services before
                    // MakeEmail is called.
                    eMailService.SetContactService(contactService);
                    eMailService.SetOpenMediaService(openMediaService);
                    log.Debug("                   ... call eMailService.MakeEmail... ");

                    // The interaction is created as Outbound with subtype "OutboundNew". Content
                    // and the message and action parameters are null, and the parent id is
                    // optional.
                    IEnvelope<IEmailInteraction> envelope = eMailService.MakeEmail(
                                               agentDevice : agentMultimedia.AgentMultimedia.DevicePlace,
                                                  content: null,
                                                    type: MediaDirectionType.Outbound,
                                                subtype : "OutboundNew",
                                        inboundIxnIdAsStr: parameters.TryGetValue("ParentInteractionId") as String,
                                                    queue: OpenMediaOptions.Default.EmailDefaultQueue,
                                        messageParameters: null,
                                        actionsParameters: null,
                                          attachmentUdata: parameters.TryGetValue("UserData"   ) as KeyValueCollection,
                                               extensions: parameters.TryGetValue("Extensions" ) as KeyValueCollection,
                                          correlatorData : correlatorData);

                    // Any header state ordered after Ok counts as failure. A null envelope or
                    // header skips this check.
                    if (envelope != null && envelope.Header != null && envelope.Header.State > MessageState.Ok)
                    {
                        log.Error("CreateNewOutboundEmailCommand MakeEmail failed !");
                        return true;
                    }

                    if (envelope != null && envelope.Body != null)
                    {
                        //Workaround for getting an owner
                        // job of IW media client, done in CreateNewOutboundEmailCommand
                        log.Debug("[.Email.]                    ... call eMailService.Update(newEmail)... ");
                        // Update is called only when the owner differs, so an email already owned
                        // by the agent is not sent back to the service.
                        if (envelope.Body.OwnerID != (Agent.ConfPerson.DBID))
                        {
                            envelope.Body.OwnerID = Agent.ConfPerson.DBID;
                            eMailService.Update(envelope.Body);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure inside the try block, including a null CommandParameter, is only
                    // logged. Control then falls through to return false.
                    log.Error("CreateNewOutboundEmailCommand MakeEmail, Exception",  exc);
                }
            }

            return false;
        }
        #endregion
    }
}
