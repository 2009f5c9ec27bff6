using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// This request is used to delete a standard response.
    /// The following attributes are mandatory in order to specify the standard response to delete:
    /// ? StandardResponseId
    /// ? Version
    /// </summary>
    [Serializable]
    public class RequestDeleteStandardResponse : AbstractMessage
    {
        #region Members 
        /// <summary>
        /// Paired with EventDeleteStandardResponse (158).
        /// </summary>
        public const string MessageName = "RequestDeleteStandardResponse";
        public const int	MessageId = 58;
        #endregion

        #region Constructors
        public RequestDeleteStandardResponse()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Standard response ID
        /// </summary>
        [XmlSerializable]
        public String StandardResponseId
        {
            get { return this["StandardResponseId"] as String; }
            set { this["StandardResponseId"] = value; }
        }
        
        /// <summary>
        /// Standard response version
        /// </summary>
        [XmlSerializable]
        public NullableInt Version
        {
            // Mandatory together with the id; the version is sent along with it to select the
            // response to delete.
            get { return this["Version"] as NullableInt; }
            set { this["Version"] = value; }
        }
        #endregion

        #region Methods
        public static RequestDeleteStandardResponse Create()
        {
            return new RequestDeleteStandardResponse();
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
