using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Asks for the next page of a listing. Id 3 pairs with the response id 103.
    /// </summary>
    [Serializable]
    public class RequestContactListGetNextPage : AbstractMessage
    {
        public const string MessageName = "RequestContactListGetNextPage";
        public const Int32 MessageId = 3;

        public RequestContactListGetNextPage()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Maximum number of records that should be delivered in a batch.
        /// </summary>
        [XmlSerializable]
        public NullableInt PageMaxSize
        {
            // Null leaves the page size to the server.
            get { return this["PageMaxSize"] as NullableInt; }
            set { this["PageMaxSize"] = value; }
        }

        /// <summary>
        /// Unique identifier of the data set being delivered in pages.
        /// </summary>
        [XmlSerializable]
        public String ScrollId
        {
            // Must hold the scroll id returned by the listing response, otherwise there is no data
            // set to continue.
            get { return this["ScrollId"] as String; }
            set { this["ScrollId"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestContactListGetNextPage"/> class.
        /// </summary>
        public static RequestContactListGetNextPage Create()
        {
            return new RequestContactListGetNextPage();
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
