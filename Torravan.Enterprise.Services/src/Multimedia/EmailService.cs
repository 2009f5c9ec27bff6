using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using EmailInteraction = Torravan.Enterprise.Interaction.EmailInteraction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Emails over the open media service: a new email (or a reply) is an interaction of the
    /// "email" media submitted to the queue, its addresses and subject in its user data; it is
    /// sent by placing it in an outbound queue.
    /// </summary>
    public class EmailService : CustomSubscriber<IEnvelope<IEmailInteraction>>, IEmailService
    {
        private IOpenMediaService m_openMedia;
        private IContactService m_contacts;
        private IClientChannel m_contactChannel;
        private readonly Dictionary<string, bool> m_contactUpdates = new Dictionary<string, bool>();
        private readonly Dictionary<Action<IEnvelope<IInteraction>>, Action<IEnvelope<IInteraction>>> m_handlers = new Dictionary<Action<IEnvelope<IInteraction>>, Action<IEnvelope<IInteraction>>>();
        private string m_Description;

        [InjectionConstructor]
        public EmailService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return "emailService"; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        private IOpenMediaService OpenMedia { get { return m_openMedia ?? (m_openMedia = Provider.Resolve<IOpenMediaService>("openmediaService")); } }

        public void SetOpenMediaService(IOpenMediaService openMediaService) { m_openMedia = openMediaService; }
        public void SetContactService(IContactService contactService) { m_contacts = contactService; }
        public void SetContactServerChannel(IClientChannel channel) { m_contactChannel = channel; }

        /// <summary>Whether the last save of the email's text on the contact server went through (true when none was made).</summary>
        public bool GetLastContactServiceUpdateSuccessful(string interactionId)
        {
            bool done;
            lock (m_contactUpdates) return interactionId == null || !m_contactUpdates.TryGetValue(interactionId, out done) || done;
        }

        private static IEnvelope<IEmailInteraction> Email(IEnvelope<IOpenMediaInteraction> answer)
        {
            return answer != null ? new Envelope<IEmailInteraction>(answer.Body as IEmailInteraction, answer.Header) : null;
        }

        public IEnvelope<IEmailInteraction> MakeEmail(IDevice agentDevice, string content, MediaDirectionType type, string subtype, string inboundIxnIdAsStr, string queue,
            KeyValueCollection messageParameters, KeyValueCollection actionsParameters, KeyValueCollection attachmentUdata, KeyValueCollection extensions, string correlatorData)
        {
            var service = (OpenMediaService)OpenMedia;
            var userData = attachmentUdata != null ? new KeyValueCollection(attachmentUdata) : new KeyValueCollection();
            var answer = Email(service.MakeInteraction(service.ChannelOf(agentDevice), agentDevice, null, "email", type, subtype, inboundIxnIdAsStr, queue,
                messageParameters, actionsParameters, userData, extensions, Timeout.Infinite, correlatorData));
            if (answer != null && answer.Body != null) answer.Body.MessageText = content;
            if (answer != null && answer.Body != null && m_contactChannel != null)
            {
                // The new email is kept on the contact server too, whose record each save updates.
                var insert = RequestInsertInteraction.Create();
                insert.InteractionAttributes = new InteractionAttributes { Id = answer.Body.Id, MediaTypeId = "email", TypeId = ((EmailInteraction)answer.Body).InteractionType,
                    SubtypeId = subtype, ParentId = inboundIxnIdAsStr, EntityTypeId = type == MediaDirectionType.In ? EntityTypes.EmailIn : EntityTypes.EmailOut };
                insert.InteractionContent = new InteractionContent { Text = content };
                m_contactChannel.Protocol.Request(insert);
            }
            return answer;
        }

        public IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, string inboundEmailId, string queue, bool replyAll, string correlatorData)
        {
            var inbound = OpenMedia.GetInteractions(inboundEmailId).OfType<IEmailInteraction>().FirstOrDefault();
            if (inbound == null)
            {
                var properties = OpenMedia.GetInteractionProperties(OpenMedia.ChannelOf(agentDevice), agentDevice, inboundEmailId, null);
                inbound = properties != null ? properties.Body as IEmailInteraction : null;
            }
            if (inbound == null) throw new InvalidOperationException("No email " + inboundEmailId);
            return Reply(agentDevice, inbound, queue, null, replyAll, correlatorData);
        }

        /// <summary>
        /// A reply to the inbound email of that id, wherever it is stored (the interaction
        /// server gives its properties).
        /// </summary>
        public IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, string inboundEmailId, string queue, bool replyAll, string correlatorData, DataSourceType dataSource)
        {
            return Reply(agentDevice, inboundEmailId, queue, replyAll, correlatorData);
        }

        /// <summary>
        /// A reply to the inbound email: to its sender (and, replying to all, to its other
        /// recipients), from the mailbox it came to, with its subject.
        /// </summary>
        public IEnvelope<IEmailInteraction> Reply(IDevice agentDevice, IEmailInteraction inboundEmail, string queue, KeyValueCollection userData, bool replyAll, string correlatorData)
        {
            // Submitted with them (its user data): the desktop makes the reply's view as soon as the reply is created.
            var data = userData != null ? new KeyValueCollection(userData) : new KeyValueCollection();
            data[EmailInteraction.MAIL_TO] = (string.IsNullOrEmpty(inboundEmail.ReplyTo) ? inboundEmail.From : inboundEmail.ReplyTo) ?? "";
            if (replyAll) data[EmailInteraction.MAIL_CC] = string.Join(";", (inboundEmail.To ?? new string[0]).Concat(inboundEmail.Cc ?? new string[0]).Where(a => a != inboundEmail.Mailbox));
            data[EmailInteraction.MAIL_FROM] = data[EmailInteraction.MAIL_BOX] = inboundEmail.Mailbox ?? "";
            data["Subject"] = inboundEmail.Subject != null && !inboundEmail.Subject.StartsWith("Re:", StringComparison.OrdinalIgnoreCase) ? "Re: " + inboundEmail.Subject : inboundEmail.Subject ?? "";
            var answer = MakeEmail(agentDevice, null, MediaDirectionType.Out, "OutboundReply", inboundEmail.Id, queue, null, null, data, null, correlatorData);
            if (answer == null || answer.Body == null) return answer;
            Update(answer.Body);
            return answer;
        }

        /// <summary>The email with the properties the server holds now and the text the contact server keeps.</summary>
        public IEmailInteraction LoadEmail(IEmailInteraction email)
        {
            var answer = OpenMedia.GetInteractionProperties(email.ActiveChannel, null, email.Id, null);
            if (answer == null || answer.Header.State != 0) return null;
            var stored = m_contacts != null && m_contactChannel != null ? m_contacts.GetInteractionContent(m_contactChannel, email.Id) as IEmailInteraction : null;
            if (stored != null)
            {
                email.MessageText = stored.MessageText;
                email.StructuredText = stored.StructuredText;
                email.StructuredTextMimeType = stored.StructuredTextMimeType;
            }
            return email;
        }

        /// <summary>
        /// Saves the email's user data (its addresses, its subject) on the interaction server and
        /// its text with the interaction on the contact server.
        /// </summary>
        public IEnvelope<IEmailInteraction> Update(IEmailInteraction email, KeyValueCollection attachedData = null)
        {
            if (attachedData != null) foreach (string key in attachedData.AllKeys) email.AttachedDataInformation[key] = attachedData[key];
            var answer = Email(OpenMedia.SaveAttachedData(email));
            if (m_contactChannel == null) return answer;
            var request = RequestUpdateInteraction.Create();
            request.InteractionAttributes = new InteractionAttributes { Id = email.Id, Subject = email.Subject };
            request.InteractionContent = new InteractionContent { Text = email.MessageText, StructuredText = email.StructuredText, StructTextMimeType = email.StructuredTextMimeType };
            var done = m_contactChannel.Protocol.Request(request) is EventUpdateInteraction;
            lock (m_contactUpdates) m_contactUpdates[email.Id] = done;
            return answer;
        }

        /// <summary>Saves the email and places it in the outbound queue, which sends it.</summary>
        public IEnvelope<IEmailInteraction> Send(IEmailInteraction email, string queue, KeyValueCollection reasons, KeyValueCollection extensions, bool stopProcessing, string correlatorData)
        {
            var saved = Update(email);
            if (saved == null || saved.Header.State > 0) return saved;
            lock (m_contactUpdates) m_contactUpdates.Remove(email.Id);
            return Email(OpenMedia.PlaceInQueue(email, queue, reasons, extensions, Timeout.Infinite, correlatorData));
        }

        public IEnvelope<IEmailInteraction> StopEmail(IEmailInteraction email, KeyValueCollection reasons)
        {
            return Email(OpenMedia.StopProcessing(email, reasons, null));
        }

        public IEnvelope<IEmailInteraction> Delete(IEmailInteraction email, KeyValueCollection reasons, bool stopProcessing)
        {
            lock (m_contactUpdates) m_contactUpdates.Remove(email.Id);
            return Email(stopProcessing ? OpenMedia.DeleteInteraction(email) : null);
        }

        /// <summary>The handler gets the envelopes of the emails of the channel.</summary>
        public IEmailService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            // A handler the open media service gives the interactions to already gets the emails from it.
            Action<IEnvelope<IInteraction>> emails = e => { if (e.Body is IEmailInteraction && !((OpenMediaService)OpenMedia).Delivers(handler)) handler(e); };
            lock (m_handlers) m_handlers[handler] = emails;
            OpenMedia.RegisterEvents(channel, emails);
            return this;
        }

        public IEmailService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            Action<IEnvelope<IInteraction>> emails;
            lock (m_handlers) if (m_handlers.TryGetValue(handler, out emails)) m_handlers.Remove(handler);
            if (emails != null) OpenMedia.UnRegisterEvents(channel, emails);
            return this;
        }
    }
}
