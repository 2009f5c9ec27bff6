using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event confirms the addition of a standard response.
    /// The ID attribute of the added standard response is returned along with confirmation of success or failure, if it is needed later.
    /// </summary>
    [Serializable]
    public class EventAddStandardResponse : AbstractMessage
    {
        #region Members 
        /// <summary>
        /// The reply to RequestAddStandardResponse (56).
        /// </summary>
        public const string MessageName = "EventAddStandardResponse";
        public const int    MessageId = 156;
        #endregion
        
        #region Constructors
        public EventAddStandardResponse()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The ID of the created StandardResponse if the operation success
        /// </summary>
        [XmlSerializable]
        public String StandardResponseId
        {
            // The server-assigned id of the new response. Keep it, because update and delete need
            // it, and it is null when the add failed.
            get { return this["StandardResponseId"] as String; }
            set { this["StandardResponseId"] = value; }
        }
        #endregion
        
        #region Methods
        public static EventAddStandardResponse Create()
        {
            return new EventAddStandardResponse();
        }
        
        public override string Name
        {
            get { return MessageName; }
        }

        public override int Id
        {
            get { return MessageId; }
        }
        #endregion
    }
}
