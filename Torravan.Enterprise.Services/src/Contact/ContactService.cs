/*
 * Wraps the contact server's document and interaction-content requests. Each method builds a
 * request, sends it over the given channel's protocol and maps the reply to an enterprise model,
 * giving null when the reply is not the expected event type. GetInteractionContent and
 * GetAttachments store the channel they used in m_channel. The email-only GetAttachments overload
 * reuses that stored channel, so one of those two must run first. The nested Attachment class is
 * the shared document model: GetAttachment fills its content, while the list methods leave it
 * empty.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Sends the contact server's document requests on the given channel and waits for the answer.
    /// </summary>
    public partial class ContactService : IContactService
    {
        public int CreatorAppId { get; set; }

        /// <summary>
        /// A negative timeout sends the request with no time limit; otherwise it is read as
        /// milliseconds, so 5000 waits up to five seconds. Binary content is requested, so the
        /// returned Attachment carries the document bytes; a reply of another type gives null.
        /// </summary>
        public IAttachment GetAttachment(IClientChannel channel, string attachmentId, DataSourceType dataSource, int timeout)
        {
            RequestGetDocument request = RequestGetDocument.Create();
            request.DocumentId = attachmentId;
            request.IncludeBinaryContent = true;
            request.DataSource = dataSource;
            IMessage answer = timeout < 0 ? channel.Protocol.Request(request) : channel.Protocol.Request(request, TimeSpan.FromMilliseconds(timeout));
            EventGetDocument document = answer as EventGetDocument;
            if (document == null) return null;
            // A missing or null size becomes 0.
            return new Attachment(attachmentId, document.TheName, document.MimeType,
                document.TheSize != null && !document.TheSize.IsNull ? (int)document.TheSize : 0, document.Content);
        }

        /// <summary>
        /// Uploads new content to the interaction; the size sent is the byte count, or 0 for null
        /// content. Returns the server's id for the new document, or null when the reply is not
        /// EventAddDocument.
        /// </summary>
        public string AddAttachment(IClientChannel channel, string interactionId, string name, byte[] content, string mimeType)
        {
            RequestAddDocument request = RequestAddDocument.Create();
            request.InteractionId = interactionId;
            request.TheName = name;
            request.MimeType = mimeType;
            request.Content = content;
            request.TheSize = content != null ? content.Length : 0;
            EventAddDocument added = channel.Protocol.Request(request) as EventAddDocument;
            return added != null ? added.DocumentId : null;
        }

        /// <summary>
        /// Links an existing document by id instead of sending content; the returned id is the one
        /// the server's reply carries.
        /// </summary>
        public string AddAttachment(IClientChannel channel, string interactionId, string documentId)
        {
            RequestAddDocument request = RequestAddDocument.Create();
            request.InteractionId = interactionId;
            request.DocumentId = documentId;
            EventAddDocument added = channel.Protocol.Request(request) as EventAddDocument;
            return added != null ? added.DocumentId : null;
        }

        /// <summary>
        /// The reply is discarded; the method returns as soon as the request call does.
        /// </summary>
        public void RemoveAttachment(IClientChannel channel, string interactionId, string documentId)
        {
            RequestRemoveDocument request = RequestRemoveDocument.Create();
            request.InteractionId = interactionId;
            request.DocumentId = documentId;
            channel.Protocol.Request(request);
        }

        /// <summary>
        /// Channel of the most recent GetInteractionContent or GetAttachments call. The
        /// IEmailInteraction overload of GetAttachments depends on it and gets null until one of
        /// those has run.
        /// </summary>
        private IClientChannel m_channel;

        /// <summary>
        /// Reads from the main data source.
        /// </summary>
        public IInteraction GetInteractionContent(IClientChannel channel, string interactionId)
        {
            return GetInteractionContent(channel, interactionId, DataSourceType.Main);
        }

        /// <summary>
        /// An email (media "email") gets its addresses from the server's email attributes; any
        /// other media is an open media interaction with the server's id, media, subtype, parent
        /// and subject.
        /// </summary>
        public IInteraction GetInteractionContent(IClientChannel channel, string interactionId, DataSourceType dataSource)
        {
            // Recorded before the request so that a later GetAttachments(IEmailInteraction)
            // reaches the same server.
            m_channel = channel;
            RequestGetInteractionContent request = RequestGetInteractionContent.Create();
            request.InteractionId = interactionId;
            request.IncludeAttachments = true;
            // Attachment bytes are left out here; only attachment metadata comes back.
            request.IncludeBinaryContent = false;
            request.DataSource = dataSource;
            EventGetInteractionContent answer = channel.Protocol.Request(request) as EventGetInteractionContent;
            // Without attributes there is nothing to build, so null.
            if (answer == null || answer.InteractionAttributes == null) return null;
            InteractionAttributes attributes = answer.InteractionAttributes;
            // The match is exact and case-sensitive, so a media id of "Email" builds a plain open
            // media interaction.
            Torravan.Enterprise.Interaction.OpenMediaInteraction interaction = attributes.MediaTypeId == "email"
                ? new Torravan.Enterprise.Interaction.EmailInteraction(null)
                : new Torravan.Enterprise.Interaction.OpenMediaInteraction();
            // The identity fields are set together through SetProperties under these keys.
            interaction.SetProperties(new System.Collections.Hashtable {
                { "InteractionId", attributes.Id }, { "InteractionMediatype", attributes.MediaTypeId },
                { "InteractionSubtype", attributes.SubtypeId }, { "InteractionParentInteractionId", attributes.ParentId } });
            // A null subject leaves the interaction's own value in place.
            if (attributes.Subject != null) interaction.Subject = attributes.Subject;
            Torravan.Enterprise.Interaction.EmailInteraction email = interaction as Torravan.Enterprise.Interaction.EmailInteraction;
            // Non-email interactions stop here, without message text or addresses.
            if (email == null) return interaction;
            // Text, structured text and MIME types are copied only when the reply carries content.
            if (answer.InteractionContent != null)
            {
                email.MessageText = answer.InteractionContent.Text;
                email.StructuredText = answer.InteractionContent.StructuredText;
                email.StructuredTextMimeType = answer.InteractionContent.StructTextMimeType;
                email.MimeMessageType = answer.InteractionContent.MimeType;
            }
            // The entity attributes are either inbound or outbound. Only inbound supplies Mailbox.
            // If they are neither, the sender and address fields stay unset.
            EmailInEntityAttributes inbound = answer.EntityAttributes as EmailInEntityAttributes;
            EmailOutEntityAttributes outbound = answer.EntityAttributes as EmailOutEntityAttributes;
            if (inbound != null)
            {
                email.From = inbound.FromAddress;
                email.FromPersonal = inbound.FromPersonal;
                email.To = Addresses(inbound.ToAddresses);
                email.Cc = Addresses(inbound.CcAddresses);
                email.Bcc = Addresses(inbound.BccAddresses);
                email.ReplyTo = inbound.ReplyToAddress;
                email.Mailbox = inbound.Mailbox;
            }
            else if (outbound != null)
            {
                email.From = outbound.FromAddress;
                email.FromPersonal = outbound.FromPersonal;
                email.To = Addresses(outbound.ToAddresses);
                email.Cc = Addresses(outbound.CcAddresses);
                email.Bcc = Addresses(outbound.BccAddresses);
                email.ReplyTo = outbound.ReplyToAddress;
            }
            return email;
        }

        /// <summary>
        /// Splits a semicolon- or comma-separated list, dropping empty pieces but not trimming, so
        /// "a;;b, c" gives "a", "b" and " c". A null or empty list gives null, not an empty array.
        /// </summary>
        private static string[] Addresses(string list)
        {
            return string.IsNullOrEmpty(list) ? null : list.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Records the channel the same way as GetInteractionContent. An empty list means the
        /// interaction has no attachments; null means the reply was not EventGetInteractionContent.
        /// Each Attachment built here has null content, keeps the server's description, and gets
        /// size 0 when none is given.
        /// </summary>
        public ICollection<IAttachment> GetAttachments(IClientChannel channel, string interactionId, bool includeBinaryContent)
        {
            m_channel = channel;
            RequestGetInteractionContent request = RequestGetInteractionContent.Create();
            request.InteractionId = interactionId;
            request.IncludeAttachments = true;
            request.IncludeBinaryContent = includeBinaryContent;
            EventGetInteractionContent answer = channel.Protocol.Request(request) as EventGetInteractionContent;
            if (answer == null) return null;
            List<IAttachment> attachments = new List<IAttachment>();
            if (answer.Attachments != null)
                foreach (Platform.Contacts.Protocols.ContactServer.Attachment document in answer.Attachments)
                    attachments.Add(new Attachment(document.DocumentId, document.TheName, document.MimeType,
                        document.TheSize != null && !document.TheSize.IsNull ? (int)document.TheSize : 0, null) { Description = document.Description });
            return attachments;
        }

        /// <summary>
        /// Uses the channel stored by the last GetInteractionContent or GetAttachments call and
        /// asks without binary content. Returns null when no channel is stored yet or email is
        /// null.
        /// </summary>
        public ICollection<IAttachment> GetAttachments(IEmailInteraction email)
        {
            return m_channel != null && email != null ? GetAttachments(m_channel, email.Id, false) : null;
        }

        /// <summary>
        /// Fixed at construction except Description, which is set afterwards.
        /// </summary>
        private class Attachment : IAttachment
        {
            public Attachment(string id, string name, string mimeType, int size, byte[] content)
            {
                Id = id;
                Name = name;
                MimeType = mimeType;
                Size = size;
                Content = content;
            }

            public string Id { get; private set; }
            public string Name { get; private set; }
            public string MimeType { get; private set; }
            public string Description { get; set; }
            /// <summary>
            /// Always holds a value, since the constructor takes a plain int.
            /// </summary>
            public int? Size { get; private set; }
            public byte[] Content { get; private set; }
        }
    }
}
