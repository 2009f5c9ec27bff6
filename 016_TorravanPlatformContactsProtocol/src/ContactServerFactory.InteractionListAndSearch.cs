using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Attribute = Torravan.Platform.Contacts.Protocols.ContactServer.Attribute;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// The binding factory for Contact Server library.
    /// </summary>
    public partial class ContactServerFactory : AbstractBindingFactory
    {

        #region Marshaling functions

        /// <summary>
        /// Marshals RequestIdentifyContact to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestIdentifyContact obj)
        {
            object tmpObj = null;
            // Keys appear in the order they are added. Reordering these blocks changes the order
            // of the message's entries.
            var collection = new KeyValueCollection();
            // An entry is written only when the converter returns a non-null value. In that case
            // the key is left out, not sent as false.
            tmpObj = BoolConverter.FromBool(obj.ReturnUnique);
            if (tmpObj != null)
            {
                collection.Add("ReturnUnique", tmpObj);
            }
            tmpObj = BoolConverter.FromBool(obj.UpdateUserData);
            if (tmpObj != null)
            {
                collection.Add("UpdateUserData", tmpObj);
            }
            // DatePattern goes through the date converter. The key is left out when the result is
            // null.
            tmpObj = DateTimeConverter.FromDateTime(obj.DatePattern);
            if (tmpObj != null)
            {
                collection.Add("DatePattern", tmpObj);
            }
            tmpObj = BoolConverter.FromBool(obj.CreateContact);
            if (tmpObj != null)
            {
                collection.Add("CreateContact", tmpObj);
            }
            tmpObj = obj.TenantId;
            if (tmpObj != null)
            {
                collection.Add("TenantId", tmpObj);
            }
            tmpObj = obj.SubscriberId;
            if (tmpObj != null)
            {
                collection.Add("SubscriberId", tmpObj);
            }
            tmpObj = obj.MediaType;
            if (tmpObj != null)
            {
                collection.Add("MediaType", tmpObj);
            }
            tmpObj = obj.OtherFields;
            if (tmpObj != null)
            {
                // A KeyValueCollection is merged as a whole. Any other IDictionary is copied entry
                // by entry, and every key must be a string, or the cast throws
                // InvalidCastException partway through the copy. A value of any other type is
                // skipped without notice. Merged entries come after the named fields, so they are
                // sent last.
                if (tmpObj is KeyValueCollection)
                {
                    collection.Add((IDictionary) (KeyValueCollection) tmpObj);
                }
                else if (tmpObj is IDictionary)
                {
                    // Entries are copied in the dictionary's own enumeration order. For a
                    // Hashtable that order is not fixed.
                    foreach(DictionaryEntry kvp in (IDictionary)tmpObj)
                    {
                        collection.Add((string)kvp.Key, kvp.Value);
                    }
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventIdentifyContact to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventIdentifyContact obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            // If this property is a nullable type, an unset value leaves the key out. A boxed
            // non-nullable value is never null, so it would always be written.
            tmpObj = obj.NumberOfContactsFound;
            if (tmpObj != null)
            {
                collection.Add("NumberOfContactsFound", tmpObj);
            }
            tmpObj = obj.ContactIdList;
            if (tmpObj != null)
            {
                // Each list item becomes its own "ContactIdList" entry under the same repeated
                // key, and list order is kept. An empty list adds nothing, so on the wire it looks
                // the same as a null list.
                foreach(var item in obj.ContactIdList)
                {
                    collection.Add("ContactIdList", item);
                }
            }
            tmpObj = BoolConverter.FromBool(obj.ContactCreated);
            if (tmpObj != null)
            {
                collection.Add("ContactCreated", tmpObj);
            }
            tmpObj = obj.ContactId;
            if (tmpObj != null)
            {
                collection.Add("ContactId", tmpObj);
            }
            tmpObj = obj.OtherFields;
            if (tmpObj != null)
            {
                // This merges the same way as in the RequestIdentifyContact overload. Only string
                // keys are accepted, and values that are not dictionaries are dropped.
                if (tmpObj is KeyValueCollection)
                {
                    collection.Add((IDictionary) (KeyValueCollection) tmpObj);
                }
                else if (tmpObj is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)tmpObj)
                    {
                        collection.Add((string)kvp.Key, kvp.Value);
                    }
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals RequestStopInteraction to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestStopInteraction obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.Reason;
            if (tmpObj != null)
            {
                collection.Add("Reason", tmpObj);
            }
            tmpObj = BoolConverter.FromBool(obj.Delete);
            if (tmpObj != null)
            {
                collection.Add("Delete", tmpObj);
            }
            tmpObj = obj.InteractionId;
            if (tmpObj != null)
            {
                collection.Add("InteractionId", tmpObj);
            }
            tmpObj = obj.InteractionType;
            if (tmpObj != null)
            {
                collection.Add("InteractionType", tmpObj);
            }
            tmpObj = obj.MediaType;
            if (tmpObj != null)
            {
                collection.Add("MediaType", tmpObj);
            }
            tmpObj = obj.TenantId;
            if (tmpObj != null)
            {
                collection.Add("TenantId", tmpObj);
            }
            tmpObj = obj.SubscriberId;
            if (tmpObj != null)
            {
                collection.Add("SubscriberId", tmpObj);
            }
            tmpObj = obj.OtherFields;
            if (tmpObj != null)
            {
                // This merges the same way as in the RequestIdentifyContact overload. Only string
                // keys are accepted, and values that are not dictionaries are dropped.
                if (tmpObj is KeyValueCollection)
                {
                    collection.Add((IDictionary) (KeyValueCollection) tmpObj);
                }
                else if (tmpObj is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)tmpObj)
                    {
                        collection.Add((string)kvp.Key, kvp.Value);
                    }
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventStopInteraction to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventStopInteraction obj)
        {
            // This event carries no fields of its own, so the collection is always empty.
            var collection = new KeyValueCollection();
            return collection;
        }
        /// <summary>
        /// Marshals RequestGetAgentStdRespFavorites to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestGetAgentStdRespFavorites obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.AgentId;
            if (tmpObj != null)
            {
                collection.Add("AgentId", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventGetAgentStdRespFavorites to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventGetAgentStdRespFavorites obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.StandardResponses;
            if (tmpObj != null)
            {
                // The wire key is "StdResp", not the property name. Each response is added under
                // that repeated key, and an empty list sends no key at all.
                foreach(var item in obj.StandardResponses)
                {
                    collection.Add("StdResp", item);
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals RequestAddAgentStdRespFavorite to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestAddAgentStdRespFavorite obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.AgentId;
            if (tmpObj != null)
            {
                collection.Add("AgentId", tmpObj);
            }
            tmpObj = obj.StandardResponse;
            if (tmpObj != null)
            {
                // "StdResp" is the same key the favourites event uses for its items. The receiver
                // relies on this name.
                collection.Add("StdResp", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventAddAgentStdRespFavorite to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventAddAgentStdRespFavorite obj)
        {
            // This event has no marshalled fields, so an empty collection is always returned.
            var collection = new KeyValueCollection();
            return collection;
        }
        /// <summary>
        /// Marshals RequestDeleteAgentStdRespFavorite to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestDeleteAgentStdRespFavorite obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.AgentId;
            if (tmpObj != null)
            {
                collection.Add("AgentId", tmpObj);
            }
            // DeleteAll is converted like the other flags and left out when the converter returns
            // null.
            tmpObj = BoolConverter.FromBool(obj.DeleteAll);
            if (tmpObj != null)
            {
                collection.Add("DeleteAll", tmpObj);
            }
            tmpObj = obj.StandardResponse;
            if (tmpObj != null)
            {
                collection.Add("StdResp", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventDeleteAgentStdRespFavorite to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventDeleteAgentStdRespFavorite obj)
        {
            // This event has no marshalled fields, so an empty collection is always returned.
            var collection = new KeyValueCollection();
            return collection;
        }
        /// <summary>
        /// Marshals RequestInteractionListGet to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestInteractionListGet obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.TenantId;
            if (tmpObj != null)
            {
                collection.Add("TenantId", tmpObj);
            }
            tmpObj = obj.SubscriberId;
            if (tmpObj != null)
            {
                collection.Add("SubscriberId", tmpObj);
            }
            tmpObj = obj.PageMaxSize;
            if (tmpObj != null)
            {
                collection.Add("PageMaxSize", tmpObj);
            }
            // The enum is converted before it is added. When the converter returns null, no
            // "DataSource" entry is sent.
            tmpObj = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
            if (tmpObj != null)
            {
                collection.Add("DataSource", tmpObj);
            }
            tmpObj = obj.SearchCriteria;
            if (tmpObj != null)
            {
                // Each criterion marshals itself and receives this factory, so the concrete
                // criterion type decides its own layout. The nested result is added under the
                // repeated "SearchCriteria" key.
                foreach(BaseSearchCriteria item in obj.SearchCriteria)
                {
                    collection.Add("SearchCriteria", item.Marshal(this));
                }
            }
            tmpObj = obj.SortCriteria;
            if (tmpObj != null)
            {
                foreach(var item in obj.SortCriteria)
                {
                    // Each sort criterion is nested as its own collection. Which overload is
                    // picked depends on the item's static type.
                    collection.Add("SortCriteria", Marshal(item));
                }
            }
            tmpObj = obj.AttributeList;
            if (tmpObj != null)
            {
                foreach(var item in obj.AttributeList)
                {
                    collection.Add("AttributeList", item);
                }
            }
            // The entity type is written under "EntityTypeId" only when its converter returns a
            // non-null value.
            tmpObj = EntityTypesEnumConverter.FromEnum(obj.EntityTypeId);
            if (tmpObj != null)
            {
                collection.Add("EntityTypeId", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventInteractionListGet to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventInteractionListGet obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = BoolConverter.FromBool(obj.HasNext);
            if (tmpObj != null)
            {
                collection.Add("HasNext", tmpObj);
            }
            tmpObj = obj.PageSize;
            if (tmpObj != null)
            {
                collection.Add("PageSize", tmpObj);
            }
            // The server's scroll id is passed through unchanged. The next-page and release
            // requests send it back under the same key.
            tmpObj = obj.ScrollId;
            if (tmpObj != null)
            {
                collection.Add("ScrollId", tmpObj);
            }
            tmpObj = obj.InteractionData;
            if (tmpObj != null)
            {
                foreach(var item in obj.InteractionData)
                {
                    // Each row is nested as a separate collection under the repeated
                    // "InteractionData" key. A null or empty list gives no such key.
                    collection.Add("InteractionData", Marshal(item));
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals InteractionData to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(InteractionData obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.ContactIndex;
            if (tmpObj != null)
            {
                collection.Add("ContactIndex", tmpObj);
            }
            tmpObj = obj.Id;
            if (tmpObj != null)
            {
                collection.Add("Id", tmpObj);
            }
            tmpObj = obj.Attributes;
            if (tmpObj != null)
            {
                foreach(var item in obj.Attributes)
                {
                    // Attributes are written under the singular key "Attribute", one nested
                    // collection per attribute, in list order.
                    collection.Add("Attribute", Marshal(item));
                }
            }
            // This runs after every field has been added, so it receives the finished collection.
            // The "as" cast passes null when InteractionData does not implement
            // INullableAttributes.
            NullAttributesManager.PrepareKVList(collection, obj as INullableAttributes);
            return collection;
        }
        /// <summary>
        /// Marshals RequestInteractionListGetNextPage to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestInteractionListGetNextPage obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            // This is the scroll id taken from the earlier list event. It is left out when null.
            tmpObj = obj.ScrollId;
            if (tmpObj != null)
            {
                collection.Add("ScrollId", tmpObj);
            }
            tmpObj = obj.PageMaxSize;
            if (tmpObj != null)
            {
                collection.Add("PageMaxSize", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventInteractionListGetNextPage to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventInteractionListGetNextPage obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = BoolConverter.FromBool(obj.HasNext);
            if (tmpObj != null)
            {
                collection.Add("HasNext", tmpObj);
            }
            tmpObj = obj.PageSize;
            if (tmpObj != null)
            {
                collection.Add("PageSize", tmpObj);
            }
            tmpObj = obj.InteractionData;
            if (tmpObj != null)
            {
                foreach(var item in obj.InteractionData)
                {
                    // This uses the same nested, per-row layout as the first page, so both page
                    // replies can be read by one routine.
                    collection.Add("InteractionData", Marshal(item));
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals RequestInteractionListRelease to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestInteractionListRelease obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            // This names the server-side list to release. It is left out when null.
            tmpObj = obj.ScrollId;
            if (tmpObj != null)
            {
                collection.Add("ScrollId", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventInteractionListRelease to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventInteractionListRelease obj)
        {
            // This event has no marshalled fields, so an empty collection is always returned.
            var collection = new KeyValueCollection();
            return collection;
        }
        /// <summary>
        /// Marshals RequestCountInteractions to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestCountInteractions obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.TenantId;
            if (tmpObj != null)
            {
                collection.Add("TenantId", tmpObj);
            }
            tmpObj = obj.SubscriberId;
            if (tmpObj != null)
            {
                collection.Add("SubscriberId", tmpObj);
            }
            tmpObj = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
            if (tmpObj != null)
            {
                collection.Add("DataSource", tmpObj);
            }
            tmpObj = obj.SearchCriteria;
            if (tmpObj != null)
            {
                foreach(BaseSearchCriteria item in obj.SearchCriteria)
                {
                    // This is the same per-item, self-marshalling scheme as in
                    // RequestInteractionListGet. Criteria keep their list order.
                    collection.Add("SearchCriteria", item.Marshal(this));
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventCountInteractions to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventCountInteractions obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.TotalCount;
            if (tmpObj != null)
            {
                collection.Add("TotalCount", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals RequestSearch to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestSearch obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.IndexName;
            if (tmpObj != null)
            {
                collection.Add("IndexName", tmpObj);
            }
            tmpObj = obj.MaxResults;
            if (tmpObj != null)
            {
                collection.Add("MaxResults", tmpObj);
            }
            tmpObj = obj.SubscriberId;
            if (tmpObj != null)
            {
                collection.Add("SubscriberId", tmpObj);
            }
            tmpObj = obj.TenantId;
            if (tmpObj != null)
            {
                collection.Add("TenantId", tmpObj);
            }
            tmpObj = obj.Query;
            if (tmpObj != null)
            {
                collection.Add("Query", tmpObj);
            }
            tmpObj = obj.DefaultFields;
            if (tmpObj != null)
            {
                collection.Add("DefaultFields", tmpObj);
            }
            return collection;
        }
        /// <summary>
        /// Marshals EventSearch to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(EventSearch obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.FoundDocuments;
            if (tmpObj != null)
            {
                collection.Add("FoundDocuments", tmpObj);
            }
            tmpObj = obj.ReturnedDocuments;
            if (tmpObj != null)
            {
                collection.Add("ReturnedDocuments", tmpObj);
            }
            tmpObj = obj.Documents;
            if (tmpObj != null)
            {
                foreach(DocumentData item in obj.Documents)
                {
                    // Each document is nested as its own collection under the repeated "Documents"
                    // key.
                    collection.Add("Documents", Marshal(item));
                }
            }
            return collection;
        }
        /// <summary>
        /// Marshals DocumentData to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(DocumentData obj)
        {
            object tmpObj = null;
            var collection = new KeyValueCollection();
            tmpObj = obj.DocumentIndex;
            if (tmpObj != null)
            {
                collection.Add("DocumentIndex", tmpObj);
            }
            tmpObj = obj.BoostFactor;
            if (tmpObj != null)
            {
                collection.Add("BoostFactor", tmpObj);
            }
            tmpObj = obj.Fields;
            if (tmpObj != null)
            {
                // Fields are flattened into this document's own collection, not nested under a
                // "Fields" key. Keys equal to "DocumentIndex" or "BoostFactor" are then added next
                // to the named entries.
                if (tmpObj is KeyValueCollection)
                {
                    collection.Add((IDictionary) (KeyValueCollection) tmpObj);
                }
                else if (tmpObj is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)tmpObj)
                    {
                        collection.Add((string)kvp.Key, kvp.Value);
                    }
                }
            }
            // This runs last for the same reason as in the InteractionData overload. It is given
            // the collection after the merged Fields have been added.
            NullAttributesManager.PrepareKVList(collection, obj as INullableAttributes);
            return collection;
        }
        /// <summary>
        /// Marshals RequestGetIndexProperties to key:value store.
        /// </summary>
        /// <param name="obj">An object to marshal.</param>
        /// <returns>Key:value store with properties of the source object.</returns>
        public KeyValueCollection Marshal(RequestGetIndexProperties obj)
        {
            // This request carries no fields, so the collection is always empty.
            var collection = new KeyValueCollection();
            return collection;
        }
        #endregion
    }
}
