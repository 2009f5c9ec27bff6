using System;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Sends the contact server's document requests on the given channel and waits for the answer.
    /// </summary>
    public class ContactService : IContactService
    {
        public int CreatorAppId { get; set; }

        public IAttachment GetAttachment(IClientChannel channel, string attachmentId, DataSourceType dataSource, int timeout)
        {
            RequestGetDocument request = RequestGetDocument.Create();
            request.DocumentId = attachmentId;
            request.IncludeBinaryContent = true;
            request.DataSource = dataSource;
            IMessage answer = timeout < 0 ? channel.Protocol.Request(request) : channel.Protocol.Request(request, TimeSpan.FromMilliseconds(timeout));
            EventGetDocument document = answer as EventGetDocument;
            if (document == null) return null;
            return new Attachment(attachmentId, document.TheName, document.MimeType,
                document.TheSize != null && !document.TheSize.IsNull ? (int)document.TheSize : 0, document.Content);
        }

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

        public void AddAttachment(IClientChannel channel, string interactionId, string documentId)
        {
            RequestAddDocument request = RequestAddDocument.Create();
            request.InteractionId = interactionId;
            request.DocumentId = documentId;
            channel.Protocol.Request(request);
        }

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
            public int Size { get; private set; }
            public byte[] Content { get; private set; }
        }
    }
}
