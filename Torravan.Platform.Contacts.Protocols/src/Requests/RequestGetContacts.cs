using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Searches contacts. Id 5 pairs with the response id 105.
    /// </summary>
    [Serializable]
    public class RequestGetContacts : AbstractMessage
    {
        public const string MessageName = "RequestGetContacts";
        public const Int32 MessageId = 5;

        public RequestGetContacts()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Specify a tenant's DBID.
        /// </summary>
        [XmlSerializable]
        public NullableInt TenantId
        {
            get { return this["TenantId"] as NullableInt; }
            set { this["TenantId"] = value; }
        }

        /// <summary>
        /// Unique identifier for the subscriber.
        /// </summary>
        [XmlSerializable]
        public String SubscriberId
        {
            get { return this["SubscriberId"] as String; }
            set { this["SubscriberId"] = value; }
        }

        /// <summary>
        /// Specify whether there are restrictions on the search results.
        /// </summary>
        [XmlSerializable]
        public NullableBool Restricted
        {
            get { return this["Restricted"] as NullableBool; }
            set { this["Restricted"] = value; }
        }

        /// <summary>
        /// Specify whether the attribute returns the number of contacts. If this field is omitted, the ContactCount field in the EventGetContacts message is omitted.
        /// </summary>
        [XmlSerializable]
        public NullableBool ContactCount
        {
            // When left null, the response leaves its count field out, so readers of the response
            // must handle a null count.
            get { return this["ContactCount"] as NullableBool; }
            set { this["ContactCount"] = value; }
        }

        /// <summary>
        /// List of attribute names.
        /// </summary>
        [XmlSerializable]
        public StringList AttributeList
        {
            // Names the attributes to return for each contact.
            get { return this["AttributeList"] as StringList; }
            set { this["AttributeList"] = value; }
        }

        /// <summary>
        /// Search for contacts using search criteria.
        /// </summary>
        [XmlSerializable]
        public SearchCriteriaCollection SearchCriteria
        {
            get { return this["SearchCriteria"] as SearchCriteriaCollection; }
            set { this["SearchCriteria"] = value; }
        }

        /// <summary>
        /// 	List of SortCriteriaInfo.
        /// </summary>
        [XmlSerializable]
        public SortCriteriaCollection SortCriteria
        {
            get { return this["SortCriteria"] as SortCriteriaCollection; }
            set { this["SortCriteria"] = value; }
        }

        /// <summary>
        /// 	Specifies the index of the match to start listing at.
        /// </summary>
        [XmlSerializable]
        public NullableInt IndexOfFirst
        {
            // Together with MaxCount this pages the results. For example, IndexOfFirst 20 with
            // MaxCount 10 asks for the matches from index 20 onward, at most 10 of them.
            get { return this["IndexOfFirst"] as NullableInt; }
            set { this["IndexOfFirst"] = value; }
        }

        /// <summary>
        /// 	Specifies the maximum number of contact records to send in the response to this message.
        /// </summary>
        [XmlSerializable]
        public NullableInt MaxCount
        {
            // Caps the contacts in a single response; the response's TotalCount can still report
            // more matches.
            get { return this["MaxCount"] as NullableInt; }
            set { this["MaxCount"] = value; }
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestGetContacts"/> class.
        /// </summary>
        public static RequestGetContacts Create()
        {
            return new RequestGetContacts();
        }

        /// <summary>
        /// Gets a message name.
        /// </summary>
        public override string Name
        {
          get { return MessageName; }
        }

        /// <summary>
        /// Gets a message type ID.
        /// </summary>
        public override Int32 Id
        {
          get { return MessageId; }
        }
    }
}
