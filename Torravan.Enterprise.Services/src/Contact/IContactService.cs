using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services.Contact;
using Torravan.Platform.Commons.Collections;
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
        string AddAttachment(IClientChannel channel, string interactionId, string documentId);

        /// <summary>
        /// Takes the document off the interaction.
        /// </summary>
        void RemoveAttachment(IClientChannel channel, string interactionId, string documentId);

        /// <summary>
        /// The interaction as the contact server keeps it (an email with its addresses and text),
        /// from the main store or the one given; null when the server answers anything else.
        /// </summary>
        IInteraction GetInteractionContent(IClientChannel channel, string interactionId);
        IInteraction GetInteractionContent(IClientChannel channel, string interactionId, DataSourceType dataSource);

        /// <summary>
        /// The documents of the interaction, with their content when includeBinaryContent is set;
        /// those of the email are asked on the channel the service was last given.
        /// </summary>
        ICollection<IAttachment> GetAttachments(IClientChannel channel, string interactionId, bool includeBinaryContent);
        ICollection<IAttachment> GetAttachments(IEmailInteraction email);

        /// <summary>
        /// The caches of the standard response library, by name ("categories", "responses").
        /// </summary>
        IDictionary<string, IContactCache> Caches { get; }

        /// <summary>
        /// Raised with the tenant id when a refresh of the library finds it changed on the server.
        /// </summary>
        event Action<int> OnSRLUpdate;

        /// <summary>
        /// The category; the flags ask the server for its sub-categories and its responses.
        /// </summary>
        ICategory GetCategory(IClientChannel channel, string categoryId);
        ICategory GetCategory(IClientChannel channel, string categoryId, int tenantId, bool returnChildrenCategories, bool returnChildrenSRInfo);

        ICategory[] GetRootCategories(IClientChannel channel, int tenantId);

        /// <summary>
        /// The whole library of the tenant in the language (null: all languages). useCache answers
        /// from the cache while its entry is fresh; refresh asks the server even then.
        /// </summary>
        ICategory[] GetAllCategories(IClientChannel channel, int tenantId, string language, bool useCache, bool refresh);

        /// <summary>
        /// The response with its text and attachments; useCache answers from the cache while its
        /// entry is fresh. tenantId is the tenant whose library holds it.
        /// </summary>
        IStandardResponse GetStandardResponse(IClientChannel channel, string responseId, int tenantId, bool useCache);

        IStandardResponse[] GetAgentStdRespFavorites(IClientChannel channel, int agentId, bool useCache);
        void AddAgentStdRespFavorite(IClientChannel channel, int agentId, string responseId);
        void DeleteAgentStdRespFavorite(IClientChannel channel, int agentId, string responseId);

        /// <summary>
        /// The responses the server's "srl" index finds for the query, at most maxResults.
        /// </summary>
        IStandardResponse[] SearchSRLs(IClientChannel channel, string query, int maxResults);

        /// <summary>
        /// The text with its field codes filled in by the server from the interaction, the agent
        /// and the custom field codes (any may be null).
        /// </summary>
        string RenderFieldCodes(IClientChannel channel, string text, IInteraction interaction, IAgent agent, KeyValueCollection customFieldCodes);

        /// <summary>
        /// Records that the agent used the response in the interaction.
        /// </summary>
        void AddStdRespUsage(IClientChannel channel, int agentId, string responseId, string interactionId, ResponseType responseType);

        /// <summary>
        /// Asks the server for its search indexes; EndGetIndexProperties gives them to the callback.
        /// </summary>
        IAsyncResult BeginGetIndexProperties(IClientChannel channel, AsyncCallback callback);
        IndexData[] EndGetIndexProperties(IAsyncResult asyncResult);
    }
}
