using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The contact service: the documents the contact server keeps for interactions, asked for on
    /// the channel the caller registered to that server.
    /// </summary>
    [EnterpriseService("contactService")]
    public interface IContactService
    {
        /// <summary>
        /// The configuration id of the application the interactions it records are created by.
        /// </summary>
        int CreatorAppId { get; set; }

        /// <summary>
        /// The document with its content; null when the server answers anything else or nothing
        /// within timeout milliseconds (a negative timeout waits the channel's own time).
        /// </summary>
        IAttachment GetAttachment(IClientChannel channel, string attachmentId, DataSourceType dataSource, int timeout);

        /// <summary>
        /// Stores a new document for the interaction; its id, or null when the server refuses it.
        /// </summary>
        string AddAttachment(IClientChannel channel, string interactionId, string name, byte[] content, string mimeType);

        /// <summary>
        /// Attaches a document the server already keeps to the interaction.
        /// </summary>
        void AddAttachment(IClientChannel channel, string interactionId, string documentId);
    }
}
