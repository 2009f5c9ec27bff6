/*
 * Declares the email operations of the agent's place. The setters hand the service its open media
 * service, contact service and contact server channel. Emails are then created new or as replies
 * to an inbound email, loaded, updated with attached data, sent to a queue, stopped or deleted.
 * Event handlers are registered per channel and receive interaction envelopes.
 */
using System;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The emails of the agent's place on the interaction server: new ones and replies are
    /// submitted, updated, sent to an outbound queue, stopped.
    /// </summary>
    [EnterpriseService("emailService")]
    public interface IEmailService
    {
        void SetOpenMediaService(IOpenMediaService openMediaService);
        void SetContactService(IContactService contactService);
        void SetContactServerChannel(IClientChannel channel);
        /// <summary>
        /// Looks up, by interaction id, whether the latest update through the contact service
        /// succeeded.
        /// </summary>
        bool GetLastContactServiceUpdateSuccessful(string interactionId);

        /// <summary>
        /// The inbound interaction id is passed as a string, together with the direction, subtype
        /// and target queue. Message, action and attachment data travel as separate collections.
        /// </summary>
        IEnvelope<IEmailInteraction> MakeEmail(IDevice agentDevice, string content, MediaDirectionType type, string subtype, string inboundIxnIdAsStr, string queue,
            KeyValueCollection messageParameters, KeyValueCollection actionsParameters, KeyValueCollection attachmentUdata, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// The Reply overloads name the inbound email either by id, optionally with a data source,
        /// or by the interaction itself together with user data.
        /// </summary>
        IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, string inboundEmailId, string queue, bool replyAll, string correlatorData);
        IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, string inboundEmailId, string queue, bool replyAll, string correlatorData, DataSourceType dataSource);
        IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, IEmailInteraction inboundEmail, string queue, KeyValueCollection userData, bool replyAll, string correlatorData);
        /// <summary>
        /// Returns the interaction directly, not an envelope.
        /// </summary>
        IEmailInteraction LoadEmail(IEmailInteraction email);
        /// <summary>
        /// The attached data is optional and defaults to null.
        /// </summary>
        IEnvelope<IEmailInteraction> Update(IEmailInteraction email, KeyValueCollection attachedData = null);
        /// <summary>
        /// The stopProcessing flag is passed along with the send to the queue.
        /// </summary>
        IEnvelope<IEmailInteraction> Send(IEmailInteraction email, string queue, KeyValueCollection reasons, KeyValueCollection extensions, bool stopProcessing, string correlatorData);
        IEnvelope<IEmailInteraction> StopEmail(IEmailInteraction email, KeyValueCollection reasons);
        IEnvelope<IEmailInteraction> Delete(IEmailInteraction email, KeyValueCollection reasons, bool stopProcessing);

        IEmailService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler);
        IEmailService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler);
    }
}
