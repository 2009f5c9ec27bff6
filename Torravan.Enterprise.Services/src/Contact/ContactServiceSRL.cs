/*
 * Serves the standard response library from the contact server: categories and responses are
 * fetched on demand, turned into read-only wrappers and kept in two time-limited caches.
 * GetAllCategories also tracks each tenant's library update time. When that time moves, the
 * response cache is emptied and OnSRLUpdate is raised, so cached responses do not outlive a
 * changed library. Favorites, search hits and single lookups all produce the same StandardResponse
 * wrapper. The index-properties request follows the Begin/End async pattern.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services.Contact;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The standard response library of the contact server: categories, responses, the agent's
    /// favorites, the "srl" search index, field code rendering and usage records. The library and
    /// the responses are kept in the caches "categories" and "responses".
    /// </summary>
    public partial class ContactService
    {
        /// <summary>
        /// Category trees keyed by "tenant/language".
        /// </summary>
        private readonly SRLCache<ICategory[]> categories = new SRLCache<ICategory[]>();
        /// <summary>
        /// Responses keyed by response id; emptied whenever a tenant's library update time changes.
        /// </summary>
        private readonly SRLCache<IStandardResponse> responses = new SRLCache<IStandardResponse>();
        /// <summary>
        /// Last update time seen per tenant, null when the server sent none; guarded by locking on
        /// the dictionary itself.
        /// </summary>
        private readonly Dictionary<int, DateTime?> libraryUpdates = new Dictionary<int, DateTime?>();
        private IDictionary<string, IContactCache> caches;

        /// <summary>
        /// Built on first read and hands out the same cache instances the methods use, so setting
        /// CacheRefreshInterval through it changes their expiry.
        /// </summary>
        public IDictionary<string, IContactCache> Caches
        {
            get
            {
                if (caches == null)
                    caches = new Dictionary<string, IContactCache> { { "categories", categories }, { "responses", responses } };
                return caches;
            }
        }

        /// <summary>
        /// Raised with the tenant id after a library change is detected, once the response cache
        /// has already been cleared.
        /// </summary>
        public event Action<int> OnSRLUpdate;

        public ICategory GetCategory(IClientChannel channel, string categoryId)
        {
            RequestGetCategory request = RequestGetCategory.Create();
            request.CategoryId = categoryId;
            EventGetCategory answer = channel.Protocol.Request(request) as EventGetCategory;
            return answer != null ? ToCategory(answer.Category) : null;
        }

        /// <summary>
        /// Asks the server to include child categories and child response info according to the two
        /// flags; the returned tree is built by ToCategory.
        /// </summary>
        public ICategory GetCategory(IClientChannel channel, string categoryId, int tenantId, bool returnChildrenCategories, bool returnChildrenSRInfo)
        {
            RequestGetCategory request = RequestGetCategory.Create();
            request.CategoryId = categoryId;
            request.ReturnChildrenCategories = returnChildrenCategories;
            request.ReturnChildrenSRInfo = returnChildrenSRInfo;
            EventGetCategory answer = channel.Protocol.Request(request) as EventGetCategory;
            return answer != null ? ToCategory(answer.Category) : null;
        }

        /// <summary>
        /// Not cached. A reply of another type gives null, and an empty category list gives an
        /// empty array.
        /// </summary>
        public ICategory[] GetRootCategories(IClientChannel channel, int tenantId)
        {
            RequestGetRootCategories request = RequestGetRootCategories.Create();
            request.TenantId = tenantId;
            EventGetRootCategories answer = channel.Protocol.Request(request) as EventGetRootCategories;
            return answer != null ? ToCategories(answer.Categories) : null;
        }

        public ICategory[] GetAllCategories(IClientChannel channel, int tenantId, string language, bool useCache, bool refresh)
        {
            // Tenant 101 with language "en" gives the key "101/en"; a null language gives "101/".
            string key = tenantId + "/" + language;
            ICategory[] all;
            // refresh forces a server round trip even when a fresh entry exists, and the new
            // result then replaces the cached one.
            if (useCache && !refresh && categories.TryGet(key, out all))
                return all;

            RequestGetAllCategories request = RequestGetAllCategories.Create();
            request.TenantId = tenantId;
            request.Language = language;
            EventGetAllCategories answer = channel.Protocol.Request(request) as EventGetAllCategories;
            // A failed fetch leaves both the cache and the update record untouched.
            if (answer == null)
                return null;
            all = ToCategories(answer.SRLContent);
            categories.Set(key, all);

            // A library whose last update differs from the one seen before has changed on the server.
            DateTime? lastUpdate = answer.LastUpdate != null && !answer.LastUpdate.IsNull ? (DateTime?)answer.LastUpdate.Value : null;
            DateTime? seen;
            bool changed;
            lock (libraryUpdates)
            {
                // The first fetch for a tenant only records the time and does not count as a
                // change. Later, a seen time of 10:00 against a new 10:05 counts as changed, and
                // so does null to a value or a value to null; two nulls do not.
                changed = libraryUpdates.TryGetValue(tenantId, out seen) && seen != lastUpdate;
                libraryUpdates[tenantId] = lastUpdate;
            }
            // The clear and the event run outside the lock. Only responses are cleared; category
            // entries for the tenant's other languages stay until they expire.
            if (changed)
            {
                responses.Clear();
                // Copying the delegate first means a handler removed between the check and the
                // call cannot cause a call on null.
                Action<int> handler = OnSRLUpdate;
                if (handler != null)
                    handler(tenantId);
            }
            return all;
        }

        public IStandardResponse GetStandardResponse(IClientChannel channel, string responseId, int tenantId, bool useCache)
        {
            IStandardResponse response;
            // A response is cached only after a successful fetch, so a missing response is
            // requested again on every call.
            if (useCache && responses.TryGet(responseId, out response))
                return response;

            RequestGetStandardResponse request = RequestGetStandardResponse.Create();
            request.StandardResponseId = responseId;
            EventGetStandardResponse answer = channel.Protocol.Request(request) as EventGetStandardResponse;
            if (answer == null || answer.StandardResponse == null)
                return null;
            response = new StandardResponse(answer.StandardResponse);
            responses.Set(responseId, response);
            return response;
        }

        /// <summary>
        /// The favorites list itself is always fetched; useCache applies only to the per-id
        /// lookups, each of which may cost one request. Ids that cannot be resolved are dropped,
        /// and the rest keep the server's order.
        /// </summary>
        public IStandardResponse[] GetAgentStdRespFavorites(IClientChannel channel, int agentId, bool useCache)
        {
            RequestGetAgentStdRespFavorites request = RequestGetAgentStdRespFavorites.Create();
            request.AgentId = agentId;
            EventGetAgentStdRespFavorites answer = channel.Protocol.Request(request) as EventGetAgentStdRespFavorites;
            if (answer == null)
                return null;
            List<IStandardResponse> favorites = new List<IStandardResponse>();
            if (answer.StandardResponses != null)
                foreach (string id in answer.StandardResponses)
                {
                    IStandardResponse response = GetStandardResponse(channel, id, 0, useCache);
                    if (response != null)
                        favorites.Add(response);
                }
            return favorites.ToArray();
        }

        public void AddAgentStdRespFavorite(IClientChannel channel, int agentId, string responseId)
        {
            RequestAddAgentStdRespFavorite request = RequestAddAgentStdRespFavorite.Create();
            request.AgentId = agentId;
            request.StandardResponse = responseId;
            channel.Protocol.Request(request);
        }

        public void DeleteAgentStdRespFavorite(IClientChannel channel, int agentId, string responseId)
        {
            RequestDeleteAgentStdRespFavorite request = RequestDeleteAgentStdRespFavorite.Create();
            request.AgentId = agentId;
            request.StandardResponse = responseId;
            channel.Protocol.Request(request);
        }

        /// <summary>
        /// Queries the index named "srl"; maxResults is passed to the server unchanged.
        /// </summary>
        public IStandardResponse[] SearchSRLs(IClientChannel channel, string query, int maxResults)
        {
            RequestSearch request = RequestSearch.Create();
            request.IndexName = "srl";
            request.Query = query;
            request.MaxResults = maxResults;
            EventSearch answer = channel.Protocol.Request(request) as EventSearch;
            if (answer == null)
                return null;
            // Each document found carries the response's attributes as its fields.
            List<IStandardResponse> found = new List<IStandardResponse>();
            if (answer.Documents != null)
                foreach (DocumentData document in answer.Documents)
                {
                    // Documents without fields are skipped rather than producing empty responses.
                    if (document == null || document.Fields == null)
                        continue;
                    // The field values are copied into a protocol StandardResponse so that search
                    // hits share the wrapper used for direct lookups.
                    Platform.Contacts.Protocols.ContactServer.StandardResponse fields = new Platform.Contacts.Protocols.ContactServer.StandardResponse();
                    fields.Id = document.Fields.GetAsString("Id");
                    fields.TheName = document.Fields.GetAsString("TheName");
                    fields.CategoryId = document.Fields.GetAsString("CategoryId");
                    fields.Description = document.Fields.GetAsString("Description");
                    fields.Subject = document.Fields.GetAsString("Subject");
                    fields.Body = document.Fields.GetAsString("Body");
                    fields.StructuredBody = document.Fields.GetAsString("StructuredBody");
                    found.Add(new StandardResponse(fields));
                }
            return found.ToArray();
        }

        /// <summary>
        /// Sends the text with whatever context is given; a null interaction, agent or custom set
        /// is simply left off the request. Returns the rendered text, or null when the reply is not
        /// EventRenderFieldCodes.
        /// </summary>
        public string RenderFieldCodes(IClientChannel channel, string text, IInteraction interaction, IAgent agent, KeyValueCollection customFieldCodes)
        {
            RequestRenderFieldCodes request = RequestRenderFieldCodes.Create();
            request.Text = text;
            if (interaction != null)
            {
                IOpenMediaInteraction openMedia = interaction as IOpenMediaInteraction;
                // Only open media interactions supply a subject; other interactions send their id
                // alone.
                request.Interaction = new ContactInteractionProperties { Id = interaction.Id, Subject = openMedia != null ? openMedia.Subject : null };
            }
            if (agent != null)
                request.Agent = new AgentProperties { FullName = agent.Name };
            if (customFieldCodes != null)
            {
                PropertyList properties = new PropertyList();
                // Each custom value is sent as its ToString text, and a null value as null.
                foreach (string name in customFieldCodes.AllKeys)
                {
                    object value = customFieldCodes[name];
                    properties.Add(new Property { Name = name, Value = value != null ? value.ToString() : null });
                }
                request.CustomProperties = new CustomProperties { Properties = properties };
            }
            EventRenderFieldCodes answer = channel.Protocol.Request(request) as EventRenderFieldCodes;
            return answer != null ? answer.Text : null;
        }

        public void AddStdRespUsage(IClientChannel channel, int agentId, string responseId, string interactionId, ResponseType responseType)
        {
            RequestAddStdRespUsage request = RequestAddStdRespUsage.Create();
            request.AgentId = agentId;
            request.StandardResponseId = responseId;
            request.InteractionId = interactionId;
            request.ResponseType = responseType;
            channel.Protocol.Request(request);
        }

        /// <summary>
        /// The protocol goes in as the async state so EndGetIndexProperties can find it without the
        /// channel; pass that method the result returned here.
        /// </summary>
        public IAsyncResult BeginGetIndexProperties(IClientChannel channel, AsyncCallback callback)
        {
            return channel.Protocol.BeginRequest(RequestGetIndexProperties.Create(), callback, channel.Protocol);
        }

        public IndexData[] EndGetIndexProperties(IAsyncResult asyncResult)
        {
            // The cast expects the async state set by BeginGetIndexProperties, so only its result
            // may be passed in.
            EventGetIndexProperties answer = ((IProtocol)asyncResult.AsyncState).EndRequest(asyncResult) as EventGetIndexProperties;
            if (answer == null || answer.Indexes == null)
                return null;
            List<IndexData> indexes = new List<IndexData>();
            // Copied into a new array so callers do not hold the reply's collection.
            foreach (IndexData index in answer.Indexes)
                indexes.Add(index);
            return indexes.ToArray();
        }

        /// <summary>
        /// A null list gives an empty array, and null entries are skipped. It is mutually recursive
        /// with ToCategory, so a whole subtree is converted in one pass.
        /// </summary>
        private static ICategory[] ToCategories(CategoryList list)
        {
            List<ICategory> result = new List<ICategory>();
            if (list != null)
                foreach (Category category in list)
                    if (category != null)
                        result.Add(ToCategory(category));
            return result.ToArray();
        }

        /// <summary>
        /// A null category gives null. Child responses are wrapped, and child categories are
        /// converted through ToCategories.
        /// </summary>
        private static ICategory ToCategory(Category category)
        {
            if (category == null)
                return null;
            List<IStandardResponse> children = new List<IStandardResponse>();
            if (category.ChildrenStdResponses != null)
                foreach (Platform.Contacts.Protocols.ContactServer.StandardResponse response in category.ChildrenStdResponses)
                    if (response != null)
                        children.Add(new StandardResponse(response));
            return new SRLCategory(category.CategoryId, category.Name, ToCategories(category.ChildrenCategories), children.ToArray());
        }

        /// <summary>
        /// Fixed node of the category tree; ToString gives the name, for display in lists.
        /// </summary>
        private class SRLCategory : ICategory
        {
            public SRLCategory(string id, string name, ICategory[] childrenCategories, IStandardResponse[] standardResponses)
            {
                CategoryId = id;
                Name = name;
                ChildrenCategories = childrenCategories;
                StandardResponses = standardResponses;
            }

            public string CategoryId { get; private set; }
            public string Name { get; private set; }
            public ICategory[] ChildrenCategories { get; private set; }
            public IStandardResponse[] StandardResponses { get; private set; }
            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Read-only view over the protocol object. Every property reads through to it, so nothing
        /// is copied at construction.
        /// </summary>
        private class StandardResponse : IStandardResponse
        {
            private readonly Platform.Contacts.Protocols.ContactServer.StandardResponse response;
            private IAttachment[] attachments;

            public StandardResponse(Platform.Contacts.Protocols.ContactServer.StandardResponse response)
            {
                this.response = response;
            }

            /// <summary>
            /// Falls back to StandardResponseId when Id is null.
            /// </summary>
            public string Id { get { return response.Id ?? response.StandardResponseId; } }
            public string Name { get { return response.TheName; } }
            public string CategoryId { get { return response.CategoryId; } }
            public string Description { get { return response.Description; } }
            public string Subject { get { return response.Subject; } }
            public string Body { get { return response.Body; } }
            public string StructuredBody { get { return response.StructuredBody; } }
            /// <summary>
            /// Reading this builds the attachment array if it is not built yet.
            /// </summary>
            public bool HasAttachments { get { return Attachments.Length > 0; } }
            /// <summary>
            /// An unset flag counts as active.
            /// </summary>
            public bool IsActive { get { return response.IsActive == null || response.IsActive.IsNull || (bool)response.IsActive; } }
            public DateTime? StartDate { get { return response.StartDate != null && !response.StartDate.IsNull ? (DateTime?)response.StartDate.Value : null; } }
            public DateTime? ExpirationDate { get { return response.ExpirationDate != null && !response.ExpirationDate.IsNull ? (DateTime?)response.ExpirationDate.Value : null; } }

            /// <summary>
            /// Built once on first read and kept. Null entries are skipped, content stays null, and
            /// a missing size becomes 0.
            /// </summary>
            public IAttachment[] Attachments
            {
                get
                {
                    if (attachments == null)
                    {
                        List<IAttachment> list = new List<IAttachment>();
                        if (response.Attachments != null)
                            foreach (Platform.Contacts.Protocols.ContactServer.Attachment attachment in response.Attachments)
                                if (attachment != null)
                                    list.Add(new Attachment(attachment.DocumentId, attachment.TheName, attachment.MimeType,
                                        attachment.TheSize != null && !attachment.TheSize.IsNull ? (int)attachment.TheSize : 0, null) { Description = attachment.Description });
                        attachments = list.ToArray();
                    }
                    return attachments;
                }
            }
        }

        /// <summary>
        /// Entries by key, each kept until CacheRefreshInterval seconds have passed since it was
        /// fetched.
        /// </summary>
        private class SRLCache<T> : IContactCache
        {
            /// <summary>
            /// Each value is stored with its UTC fetch time.
            /// </summary>
            private readonly Dictionary<string, KeyValuePair<DateTime, T>> entries = new Dictionary<string, KeyValuePair<DateTime, T>>();

            /// <summary>
            /// In seconds; zero or negative means entries never expire.
            /// </summary>
            public double CacheRefreshInterval { get; set; }

            public bool TryGet(string key, out T value)
            {
                KeyValuePair<DateTime, T> entry;
                lock (entries)
                {
                    // With an interval of 300, an entry set 200 s ago is returned and one set 300
                    // s ago is not, since the check is strict. Expired entries stay in the
                    // dictionary until a later Set replaces them. A null key never matches.
                    if (key != null && entries.TryGetValue(key, out entry)
                        && (CacheRefreshInterval <= 0 || (DateTime.UtcNow - entry.Key).TotalSeconds < CacheRefreshInterval))
                    {
                        value = entry.Value;
                        return true;
                    }
                }
                value = default(T);
                return false;
            }

            /// <summary>
            /// Stamps the value with the current UTC time; a null key is ignored.
            /// </summary>
            public void Set(string key, T value)
            {
                lock (entries)
                    if (key != null)
                        entries[key] = new KeyValuePair<DateTime, T>(DateTime.UtcNow, value);
            }

            public void Clear()
            {
                lock (entries)
                    entries.Clear();
            }
        }
    }
}
