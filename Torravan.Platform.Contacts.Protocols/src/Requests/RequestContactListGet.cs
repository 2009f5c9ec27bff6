using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Xml.Serialization;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Gets a list of contacts from the Contact Server database.
    /// </summary>
    [Serializable]
    public class RequestContactListGet : AbstractMessage
    {
        #region Constructors

        /// <summary>
        /// Creates an empty <c>RequestContactListGet</c> instance.
        /// </summary>
        public RequestContactListGet()
        {
            // Every message must point to the protocol description it belongs to.
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
        #region Factory

        /// <summary>
        /// Creates new instance of <see cref="RequestContactListGet"/> message.
        /// </summary>
        /// <returns>new instance.</returns>
        public static RequestContactListGet Create()
        {
            return new RequestContactListGet();
        }
        #endregion

        #region Fields and Properties


        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public override string Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// The name constant of the message.
        /// </summary>
        public const string MessageName = "RequestContactListGet";

        /// <summary>
        /// Gets the message identifier.
        /// </summary>
        public override int Id
        {
            get { return MessageId; }
        }

        /// <summary>
        /// The message identifier.
        /// </summary>
        public const int MessageId = 2;


        /// <summary>
        /// Gets or sets the Tenant ID.
        /// </summary>
        [XmlSerializable]
        public NullableInt TenantId
        {
            // All properties are stored in the message's own field collection by name; the "as"
            // cast returns null when a field is unset or has another type.
            get { return this["TenantId"] as NullableInt; }
            set { this["TenantId"] = value; }
        }

        /// <summary>
        /// Gets or sets the key for subscriber identification.
        /// </summary>
        [XmlSerializable]
        public string SubscriberId
        {
            get { return this["SubscriberId"] as string; }
            set { this["SubscriberId"] = value; }
        }

        /// <summary>
        /// Specifies whether or not to include the number of contacts available on the server.
        /// </summary>
        [XmlSerializable]
        public NullableBool ContactCount
        {
            // Null means the flag is not sent, which is different from sending false.
            get { return this["ContactCount"] as NullableBool; }
            set { this["ContactCount"] = value; }
        }

        /// <summary>
        /// Gets or sets the restricted flag.
        /// </summary>
        [XmlSerializable]
        public NullableBool Restricted
        {
            get { return this["Restricted"] as NullableBool; }
            set { this["Restricted"] = value; }
        }

        /// <summary>
        /// Specifies the maximum number of contacts in one DataPage object.
        /// </summary>
        [XmlSerializable]
        public NullableInt PageMaxSize
        {
            // Null leaves the field out, so the server chooses the page size.
            get { return this["PageMaxSize"] as NullableInt; }
            set { this["PageMaxSize"] = value; }
        }

        /// <summary>
        /// Specifies a list of contact-information attributes that the client application requests from Contact Server.
        /// </summary>
        [XmlSerializable]
        public StringList AttributeList
        {
            get { return this["AttributeList"] as StringList; }
            set { this["AttributeList"] = value; }
        }

        /// <summary>
        /// Specifies a list of search criteria that the server uses to perform its search.
        /// </summary>
        [XmlSerializable]
        public SearchCriteriaCollection SearchCriteria
        {
            // The collection is stored as one field; its criteria are encoded by the XmlCodec2 on
            // BaseSearchCriteria.
            get { return this["SearchCriteria"] as SearchCriteriaCollection; }
            set { this["SearchCriteria"] = value; }
        }

        /// <summary>
        /// Specifies a list of sort criteria that the server uses to order the results.
        /// </summary>
        [XmlSerializable]
        public SortCriteriaCollection SortCriteria
        {
            get { return this["SortCriteria"] as SortCriteriaCollection; }
            set { this["SortCriteria"] = value; }
        }

        #endregion
    }

}
