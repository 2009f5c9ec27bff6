using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Frees a paged listing on the server. Id 4 pairs with the response id 104.
    /// </summary>
    [Serializable]
    public class RequestContactListRelease : AbstractMessage
    {
        public const string MessageName = "RequestContactListRelease";
        public const Int32 MessageId = 4;

        public RequestContactListRelease()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Unique identifier of the data set being delivered in pages.
        /// </summary>
        [XmlSerializable]
        public String ScrollId
        {
            // After release, this scroll id should not be used for further next-page requests.
            get { return this["ScrollId"] as String; }
            set { this["ScrollId"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestContactListRelease"/> class.
        /// </summary>
        public static RequestContactListRelease Create()
        {
            return new RequestContactListRelease();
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
