using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Merges a source contact into a destination contact. Id 9 pairs with the response id 109.
    /// </summary>
    [Serializable]
    public class RequestMergeContacts : AbstractMessage
    {
        public const string MessageName = "RequestMergeContacts";
        public const Int32 MessageId = 9;

        public RequestMergeContacts()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// 	Identifies a client specific user or admin making the change that triggers this event in the contact database.
        /// </summary>
        [XmlSerializable]
        public NullableInt AgentId
        {
            get { return this["AgentId"] as NullableInt; }
            set { this["AgentId"] = value; }
        }

        /// <summary>
        /// 	Describes the reason for updating the contact attributes from a client agent or attribute.
        /// </summary>
        [XmlSerializable]
        public String Description
        {
            get { return this["Description"] as String; }
            set { this["Description"] = value; }
        }

        /// <summary>
        /// 	A unique contact identifier.
        /// </summary>
        [XmlSerializable]
        public String SourceContactId
        {
            // Keep the source and destination ids distinct and do not swap them, because they set
            // the direction of the merge.
            get { return this["SourceContactId"] as String; }
            set { this["SourceContactId"] = value; }
        }

        /// <summary>
        /// 	A unique contact identifier.
        /// </summary>
        [XmlSerializable]
        public String DestinationContactId
        {
            get { return this["DestinationContactId"] as String; }
            set { this["DestinationContactId"] = value; }
        }

        /// <summary>
        /// 	Provides a general explanation of why something has been changed in the contact database. This is freeform text so each component may put any information they need in this section.
        /// </summary>
        [XmlSerializable]
        public String Reason
        {
            // Free text recorded with the change; any component may put its own information here.
            get { return this["Reason"] as String; }
            set { this["Reason"] = value; }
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
        /// Initializes a new instance of the <see cref="RequestMergeContacts"/> class.
        /// </summary>
        public static RequestMergeContacts Create()
        {
            return new RequestMergeContacts();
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
