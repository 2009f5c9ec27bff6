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
            object fieldValue = null;
            // Keys appear in the order they are added. Reordering these blocks changes the order
            // of the message's entries.
            var collection = new KeyValueCollection();
            // An entry is written only when the converter returns a non-null value. In that case
            // the key is left out, not sent as false.
            fieldValue = BoolConverter.FromBool(obj.ReturnUnique);
            if (fieldValue != null)
            {
                collection.Add("ReturnUnique", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.UpdateUserData);
            if (fieldValue != null)
            {
                collection.Add("UpdateUserData", fieldValue);
            }
            // DatePattern goes through the date converter. The key is left out when the result is
            // null.
            fieldValue = DateTimeConverter.FromDateTime(obj.DatePattern);
            if (fieldValue != null)
            {
                collection.Add("DatePattern", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.CreateContact);
            if (fieldValue != null)
            {
                collection.Add("CreateContact", fieldValue);
            }
            fieldValue = obj.TenantId;
            if (fieldValue != null)
            {
                collection.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null)
            {
                collection.Add("SubscriberId", fieldValue);
            }
            fieldValue = obj.MediaType;
            if (fieldValue != null)
            {
                collection.Add("MediaType", fieldValue);
            }
            fieldValue = obj.OtherFields;
            if (fieldValue != null)
            {
                // A KeyValueCollection is merged as a whole. Any other IDictionary is copied entry
                // by entry, and every key must be a string, or the cast throws
                // InvalidCastException partway through the copy. A value of any other type is
                // skipped without notice. Merged entries come after the named fields, so they are
                // sent last.
                if (fieldValue is KeyValueCollection)
                {
                    collection.Add((KeyValueCollection) fieldValue);
                }
                else if (fieldValue is IDictionary)
                {
                    // Entries are copied in the dictionary's own enumeration order. For a
                    // Hashtable that order is not fixed.
                    foreach(DictionaryEntry kvp in (IDictionary)fieldValue)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            // If this property is a nullable type, an unset value leaves the key out. A boxed
            // non-nullable value is never null, so it would always be written.
            fieldValue = obj.NumberOfContactsFound;
            if (fieldValue != null)
            {
                collection.Add("NumberOfContactsFound", fieldValue);
            }
            fieldValue = obj.ContactIdList;
            if (fieldValue != null)
            {
                // Each list item becomes its own "ContactIdList" entry under the same repeated
                // key, and list order is kept. An empty list adds nothing, so on the wire it looks
                // the same as a null list.
                foreach(var item in obj.ContactIdList)
                {
                    collection.Add("ContactIdList", item);
                }
            }
            fieldValue = BoolConverter.FromBool(obj.ContactCreated);
            if (fieldValue != null)
            {
                collection.Add("ContactCreated", fieldValue);
            }
            fieldValue = obj.ContactId;
            if (fieldValue != null)
            {
                collection.Add("ContactId", fieldValue);
            }
            fieldValue = obj.OtherFields;
            if (fieldValue != null)
            {
                // This merges the same way as in the RequestIdentifyContact overload. Only string
                // keys are accepted, and values that are not dictionaries are dropped.
                if (fieldValue is KeyValueCollection)
                {
                    collection.Add((KeyValueCollection) fieldValue);
                }
                else if (fieldValue is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)fieldValue)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.Reason;
            if (fieldValue != null)
            {
                collection.Add("Reason", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.Delete);
            if (fieldValue != null)
            {
                collection.Add("Delete", fieldValue);
            }
            fieldValue = obj.InteractionId;
            if (fieldValue != null)
            {
                collection.Add("InteractionId", fieldValue);
            }
            fieldValue = obj.InteractionType;
            if (fieldValue != null)
            {
                collection.Add("InteractionType", fieldValue);
            }
            fieldValue = obj.MediaType;
            if (fieldValue != null)
            {
                collection.Add("MediaType", fieldValue);
            }
            fieldValue = obj.TenantId;
            if (fieldValue != null)
            {
                collection.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null)
            {
                collection.Add("SubscriberId", fieldValue);
            }
            fieldValue = obj.OtherFields;
            if (fieldValue != null)
            {
                // This merges the same way as in the RequestIdentifyContact overload. Only string
                // keys are accepted, and values that are not dictionaries are dropped.
                if (fieldValue is KeyValueCollection)
                {
                    collection.Add((KeyValueCollection) fieldValue);
                }
                else if (fieldValue is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)fieldValue)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.AgentId;
            if (fieldValue != null)
            {
                collection.Add("AgentId", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.StandardResponses;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.AgentId;
            if (fieldValue != null)
            {
                collection.Add("AgentId", fieldValue);
            }
            fieldValue = obj.StandardResponse;
            if (fieldValue != null)
            {
                // "StdResp" is the same key the favourites event uses for its items. The receiver
                // relies on this name.
                collection.Add("StdResp", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.AgentId;
            if (fieldValue != null)
            {
                collection.Add("AgentId", fieldValue);
            }
            // DeleteAll is converted like the other flags and left out when the converter returns
            // null.
            fieldValue = BoolConverter.FromBool(obj.DeleteAll);
            if (fieldValue != null)
            {
                collection.Add("DeleteAll", fieldValue);
            }
            fieldValue = obj.StandardResponse;
            if (fieldValue != null)
            {
                collection.Add("StdResp", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.TenantId;
            if (fieldValue != null)
            {
                collection.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null)
            {
                collection.Add("SubscriberId", fieldValue);
            }
            fieldValue = obj.PageMaxSize;
            if (fieldValue != null)
            {
                collection.Add("PageMaxSize", fieldValue);
            }
            // The enum is converted before it is added. When the converter returns null, no
            // "DataSource" entry is sent.
            fieldValue = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
            if (fieldValue != null)
            {
                collection.Add("DataSource", fieldValue);
            }
            fieldValue = obj.SearchCriteria;
            if (fieldValue != null)
            {
                // Each criterion marshals itself and receives this factory, so the concrete
                // criterion type decides its own layout. The nested result is added under the
                // repeated "SearchCriteria" key.
                foreach(BaseSearchCriteria item in obj.SearchCriteria)
                {
                    collection.Add("SearchCriteria", item.Marshal(this));
                }
            }
            fieldValue = obj.SortCriteria;
            if (fieldValue != null)
            {
                foreach(var item in obj.SortCriteria)
                {
                    // Each sort criterion is nested as its own collection. Which overload is
                    // picked depends on the item's static type.
                    collection.Add("SortCriteria", Marshal(item));
                }
            }
            fieldValue = obj.AttributeList;
            if (fieldValue != null)
            {
                foreach(var item in obj.AttributeList)
                {
                    collection.Add("AttributeList", item);
                }
            }
            // The entity type is written under "EntityTypeId" only when its converter returns a
            // non-null value.
            fieldValue = EntityTypesEnumConverter.FromEnum(obj.EntityTypeId);
            if (fieldValue != null)
            {
                collection.Add("EntityTypeId", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = BoolConverter.FromBool(obj.HasNext);
            if (fieldValue != null)
            {
                collection.Add("HasNext", fieldValue);
            }
            fieldValue = obj.PageSize;
            if (fieldValue != null)
            {
                collection.Add("PageSize", fieldValue);
            }
            // The server's scroll id is passed through unchanged. The next-page and release
            // requests send it back under the same key.
            fieldValue = obj.ScrollId;
            if (fieldValue != null)
            {
                collection.Add("ScrollId", fieldValue);
            }
            fieldValue = obj.InteractionData;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.ContactIndex;
            if (fieldValue != null)
            {
                collection.Add("ContactIndex", fieldValue);
            }
            fieldValue = obj.Id;
            if (fieldValue != null)
            {
                collection.Add("Id", fieldValue);
            }
            fieldValue = obj.Attributes;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            // This is the scroll id taken from the earlier list event. It is left out when null.
            fieldValue = obj.ScrollId;
            if (fieldValue != null)
            {
                collection.Add("ScrollId", fieldValue);
            }
            fieldValue = obj.PageMaxSize;
            if (fieldValue != null)
            {
                collection.Add("PageMaxSize", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = BoolConverter.FromBool(obj.HasNext);
            if (fieldValue != null)
            {
                collection.Add("HasNext", fieldValue);
            }
            fieldValue = obj.PageSize;
            if (fieldValue != null)
            {
                collection.Add("PageSize", fieldValue);
            }
            fieldValue = obj.InteractionData;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            // This names the server-side list to release. It is left out when null.
            fieldValue = obj.ScrollId;
            if (fieldValue != null)
            {
                collection.Add("ScrollId", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.TenantId;
            if (fieldValue != null)
            {
                collection.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null)
            {
                collection.Add("SubscriberId", fieldValue);
            }
            fieldValue = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
            if (fieldValue != null)
            {
                collection.Add("DataSource", fieldValue);
            }
            fieldValue = obj.SearchCriteria;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.TotalCount;
            if (fieldValue != null)
            {
                collection.Add("TotalCount", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.IndexName;
            if (fieldValue != null)
            {
                collection.Add("IndexName", fieldValue);
            }
            fieldValue = obj.MaxResults;
            if (fieldValue != null)
            {
                collection.Add("MaxResults", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null)
            {
                collection.Add("SubscriberId", fieldValue);
            }
            fieldValue = obj.TenantId;
            if (fieldValue != null)
            {
                collection.Add("TenantId", fieldValue);
            }
            fieldValue = obj.Query;
            if (fieldValue != null)
            {
                collection.Add("Query", fieldValue);
            }
            fieldValue = obj.DefaultFields;
            if (fieldValue != null)
            {
                collection.Add("DefaultFields", fieldValue);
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.FoundDocuments;
            if (fieldValue != null)
            {
                collection.Add("FoundDocuments", fieldValue);
            }
            fieldValue = obj.ReturnedDocuments;
            if (fieldValue != null)
            {
                collection.Add("ReturnedDocuments", fieldValue);
            }
            fieldValue = obj.Documents;
            if (fieldValue != null)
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
            object fieldValue = null;
            var collection = new KeyValueCollection();
            fieldValue = obj.DocumentIndex;
            if (fieldValue != null)
            {
                collection.Add("DocumentIndex", fieldValue);
            }
            fieldValue = obj.BoostFactor;
            if (fieldValue != null)
            {
                collection.Add("BoostFactor", fieldValue);
            }
            fieldValue = obj.Fields;
            if (fieldValue != null)
            {
                // Fields are flattened into this document's own collection, not nested under a
                // "Fields" key. Keys equal to "DocumentIndex" or "BoostFactor" are then added next
                // to the named entries.
                if (fieldValue is KeyValueCollection)
                {
                    collection.Add((KeyValueCollection) fieldValue);
                }
                else if (fieldValue is IDictionary)
                {
                    foreach(DictionaryEntry kvp in (IDictionary)fieldValue)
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
