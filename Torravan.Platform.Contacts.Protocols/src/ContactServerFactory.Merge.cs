/*
 * Turns contact-server messages about contact attributes, merge lists, unmerging, errors and
 * contact interactions into KeyValueCollection trees. Each Marshal overload starts from an empty
 * collection, reads the message's properties in a fixed order, and adds a property under a fixed
 * string key only when its value is not null, so absent fields leave no entry at all. List
 * properties add one entry per element, all under the same key. Nested structures become child
 * collections by calling other Marshal overloads of this factory. Enums, booleans and dates go
 * through converter helpers first, and some overloads end with NullAttributesManager.PrepareKVList
 * after their regular fields. The overloads keep no state between calls, so the order of Add calls
 * alone fixes the order of entries in each result.
 */
using System;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Collections.Binding;
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    public partial class ContactServerFactory : AbstractBindingFactory
    {
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventGetAttributes.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventGetAttributes obj)
        {
            // Holding each value as object lets one null test cover strings, collections and
            // nullable numbers alike; a nullable value type with no value boxes to null and is
            // skipped.
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // A null Attributes list gives an empty collection rather than an error, because the
            // loop is only entered past this check.
            v = obj.Attributes;
            if (null != v)
            {
                // Each header is added under the same "Attributes" key, so two headers produce two
                // Add calls with that key, each holding a nested collection built by the
                // AttributesHeader overload.
                foreach (AttributesHeader header in obj.Attributes)
                    kvc.Add("Attributes", Marshal(header));
            }
            return kvc;
        }///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestUpdateAttributes.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestUpdateAttributes obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // The three identifiers are added before any lists, so in the output they come ahead
            // of the delete, insert and update entries.
            v = obj.ContactId;
            if (null != v)
                kvc.Add("ContactId", v);

            v = obj.TenantId;
            if (null != v)
                kvc.Add("TenantId", v);

            v = obj.SubscriberId;
            if (null != v)
                kvc.Add("SubscriberId", v);

            // The three lists are written in the order delete, insert, update, and each repeats
            // its own key once per element; an empty or null list contributes nothing.
            v = obj.DeleteAttributes;
            if (null != v)
            {
                // Delete entries are nested through the DeleteAttributesInfo overload, while
                // insert and update entries share the AttributesHeader overload.
                foreach (DeleteAttributesInfo deleteInfo in obj.DeleteAttributes)
                    kvc.Add("DeleteAttributes", Marshal(deleteInfo));
            }

            v = obj.InsertAttributes;
            if (null != v)
            {
                foreach (AttributesHeader header in obj.InsertAttributes)
                    kvc.Add("InsertAttributes", Marshal(header));
            }

            v = obj.UpdateAttributes;
            if (null != v)
            {
                foreach (AttributesHeader header in obj.UpdateAttributes)
                    kvc.Add("UpdateAttributes", Marshal(header));
            }
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>DeleteAttributesInfo.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(DeleteAttributesInfo obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // AttrName is a single value, but AttrId below is a list.
            v = obj.AttrName;
            if (null != v)
                kvc.Add("AttrName", v);

            v = obj.AttrId;
            if (null != v)
            {
                // AttrId strings are added directly, not as child collections, so three ids give
                // three flat "AttrId" entries.
                foreach (String attrId in obj.AttrId)
                    kvc.Add("AttrId", attrId);
            }

            #region NULL attributes
            // Runs after the regular fields, so whatever it adds follows them in the result; the
            // as cast yields null instead of throwing when the message type does not implement
            // INullableAttributes.
            NullAttributesManager.PrepareKVList(kvc, obj as INullableAttributes);
            #endregion
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventUpdateAttributes.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventUpdateAttributes obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            v = obj.Attributes;
            if (null != v)
            {
                foreach (AttributesHeader header in obj.Attributes)
                    kvc.Add("Attributes", Marshal(header));
            }
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventError.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventError obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // FaultCode is first turned into its wire form by ErrorCodesEnumConverter, and the
            // null test then applies to the converter's output, not to the enum itself.
            v = ErrorCodesEnumConverter.FromEnum(obj.FaultCode);
            if (null != v)
                kvc.Add("FaultCode", v);

            v = obj.ErrorDescription;
            if (null != v)
                kvc.Add("ErrorDescription", v);

            // ErrorDescription and FaultString are independent, so either one may be present
            // without the other.
            v = obj.FaultString;
            if (null != v)
                kvc.Add("FaultString", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestUnMergeContacts.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestUnMergeContacts obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // Only the contact id is sent; when it is null the request marshals to an empty
            // collection.
            v = obj.ContactId;
            if (null != v)
                kvc.Add("ContactId", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventUnMergeContacts.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventUnMergeContacts obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // The source and destination ids are tested separately, so a result can hold one
            // without the other.
            v = obj.SourceContactId;
            if (null != v)
                kvc.Add("SourceContactId", v);

            v = obj.DestinationContactId;
            if (null != v)
                kvc.Add("DestinationContactId", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestMergeListGet.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestMergeListGet obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // AgentId and PageMaxSize are the only fields; a null PageMaxSize is simply left out.
            v = obj.AgentId;
            if (null != v)
                kvc.Add("AgentId", v);

            v = obj.PageMaxSize;
            if (null != v)
                kvc.Add("PageMaxSize", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventMergeListGet.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventMergeListGet obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // HasNext is written through BoolConverter rather than as a raw bool, and is added
            // only when the converter returns something non-null.
            v = Torravan.Platform.Commons.Protocols.Internal.Custom.BoolConverter.FromBool(obj.HasNext);
            if (null != v)
                kvc.Add("HasNext", v);

            // MergeListId is sent here in the first-page event; the next-page event leaves it out,
            // since that request already carries the list id.
            v = obj.MergeListId;
            if (null != v)
                kvc.Add("MergeListId", v);

            v = obj.RecordCount;
            if (null != v)
                kvc.Add("RecordCount", v);

            // Each merge record becomes a child collection built by the MergeDataDetails overload,
            // which the next-page event also uses, so both events shape records the same way.
            v = obj.MergeData;
            if (null != v)
            {
                foreach (MergeDataDetails details in obj.MergeData)
                    kvc.Add("MergeData", Marshal(details));
            }
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>MergeDataDetails.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(MergeDataDetails obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // The record's ids, description and reason are copied as they are; only the date below
            // goes through a converter.
            v = obj.MergeId;
            if (null != v)
                kvc.Add("MergeId", v);

            v = obj.Description;
            if (null != v)
                kvc.Add("Description", v);

            v = obj.SourceContactId;
            if (null != v)
                kvc.Add("SourceContactId", v);

            v = obj.DestinationContactId;
            if (null != v)
                kvc.Add("DestinationContactId", v);

            v = obj.Reason;
            if (null != v)
                kvc.Add("Reason", v);

            // MergeDate is formatted by DateTimeConverter, and the entry is skipped when the
            // converter returns null.
            v = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.FromDateTime(obj.MergeDate);
            if (null != v)
                kvc.Add("MergeDate", v);

            #region NULL attributes
            // Called last for the same reason as in the DeleteAttributesInfo overload, so its
            // entries follow MergeDate.
            NullAttributesManager.PrepareKVList(kvc, obj as INullableAttributes);
            #endregion
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestMergeListGetNextPage.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestMergeListGetNextPage obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // The list id picks which server-side list to page through, and PageMaxSize may differ
            // from the one sent with the first request.
            v = obj.MergeListId;
            if (null != v)
                kvc.Add("MergeListId", v);

            v = obj.PageMaxSize;
            if (null != v)
                kvc.Add("PageMaxSize", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventMergeListGetNextPage.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventMergeListGetNextPage obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // Same layout as the first-page event except for the missing MergeListId, so HasNext,
            // RecordCount and MergeData keep their keys and order.
            v = Torravan.Platform.Commons.Protocols.Internal.Custom.BoolConverter.FromBool(obj.HasNext);
            if (null != v)
                kvc.Add("HasNext", v);

            v = obj.RecordCount;
            if (null != v)
                kvc.Add("RecordCount", v);

            v = obj.MergeData;
            if (null != v)
            {
                foreach (MergeDataDetails details in obj.MergeData)
                    kvc.Add("MergeData", Marshal(details));
            }
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestMergeListRelease.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestMergeListRelease obj)
        {
            // Releasing a list needs only its id; a null id leaves the collection empty.
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            v = obj.MergeListId;
            if (null != v)
                kvc.Add("MergeListId", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventMergeListRelease.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventMergeListRelease obj)
        {
            // The message has no fields to write, so obj is never read and the result is always
            // empty.
            KeyValueCollection kvc = new KeyValueCollection();
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestGetInteractionsForContact.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestGetInteractionsForContact obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // Attribute names are added as flat strings under the repeated "AttributeList" key,
            // one entry per name.
            v = obj.AttributeList;
            if (null != v)
            {
                foreach (String attributeName in obj.AttributeList)
                    kvc.Add("AttributeList", attributeName);
            }

            v = obj.ContactId;
            if (null != v)
                kvc.Add("ContactId", v);

            v = obj.SearchCriteria;
            if (null != v)
            {
                // Each criterion marshals itself by calling back into this factory, so the
                // concrete criterion type, not this method, picks the overload that builds its
                // child collection.
                foreach (BaseSearchCriteria criteria in obj.SearchCriteria)
                    kvc.Add("SearchCriteria", criteria.Marshal(this));
            }

            v = obj.SortCriteria;
            if (null != v)
            {
                // Sort criteria, unlike search criteria, are dispatched here directly through the
                // SortCriteria overload.
                foreach (SortCriteria sortCriteria in obj.SortCriteria)
                    kvc.Add("SortCriteria", Marshal(sortCriteria));
            }

            v = obj.TenantId;
            if (null != v)
                kvc.Add("TenantId", v);

            // DataSource goes through DataSourceTypeEnumConverter, and it is added only if the
            // converted value is non-null.
            v = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
            if (null != v)
                kvc.Add("DataSource", v);

            v = obj.SubscriberId;
            if (null != v)
                kvc.Add("SubscriberId", v);
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>EventGetInteractionsForContact.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(EventGetInteractionsForContact obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            v = obj.ContactInteractions;
            if (null != v)
            {
                // Each interaction becomes one "ContactInteractions" child collection, in the
                // order the list yields them.
                foreach (ContactInteraction interaction in obj.ContactInteractions)
                    kvc.Add("ContactInteractions", Marshal(interaction));
            }
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>ContactInteraction.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(ContactInteraction obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // The key is "Index", not the property name, so anything reading this collection must
            // look for "Index".
            v = obj.InteractionIndex;
            if (null != v)
                kvc.Add("Index", v);

            v = obj.InteractionId;
            if (null != v)
                kvc.Add("InteractionId", v);

            v = obj.InteractionAttributes;
            if (null != v)
            {
                // Each element is marshalled through the overload that matches its Attribute type
                // and added under the repeated "InteractionAttributes" key.
                foreach (Attribute attribute in obj.InteractionAttributes)
                    kvc.Add("InteractionAttributes", Marshal(attribute));
            }

            #region NULL attributes
            // Called last for the same reason as in the DeleteAttributesInfo overload, so its
            // entries follow the attribute list.
            NullAttributesManager.PrepareKVList(kvc, obj as INullableAttributes);
            #endregion
            return kvc;
        }
        ///<summary>
        ///Creates key/value collection from a message
        ///</summary>
        ///<param name="obj">Message to marshal</param>
        ///<remarks>RequestInsertInteraction.</remarks>
        ///<returns>Key/value collection</returns>
        public KeyValueCollection Marshal(RequestInsertInteraction obj)
        {
            object v = null;
            KeyValueCollection kvc = new KeyValueCollection();

            // These three properties are single objects, not lists, so each adds at most one child
            // collection; the property is read once for the null test and again for the Marshal
            // call.
            v = obj.InteractionAttributes;
            if (null != v)
                kvc.Add("InteractionAttributes", Marshal(obj.InteractionAttributes));

            v = obj.InteractionContent;
            // InteractionContent is nested through its own Marshal overload, like the attribute
            // blocks before and after it.
            if (null != v)
                kvc.Add("InteractionContent", Marshal(obj.InteractionContent));

            v = obj.EntityAttributes;
            if (null != v)
                kvc.Add("EntityAttributes", Marshal(obj.EntityAttributes));
            return kvc;
        }
    }
}
