using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// This request is used to update a standard response.
    /// The following input attributes are mandatory and must be set by the client application in order to select and update the correct standard response:
    /// ? StandardResponse.ID
    /// ? StandardResponse.Version
    /// The remaining input attributes may be set by the application if desired, otherwise defaults will be used:
    /// ? StandardResponse.Name
    /// ? StandardResponse.Description
    /// ? StandardResponse.Availability
    /// ? StandardResponse.AvailabilityProperties
    /// ? StandardResponse.Language
    /// ? StandardResponse.EntryType
    /// ? StandardResponse.DocumentType
    /// ? StandardResponse.Keywords
    /// ? StandardResponse.Title
    /// ? StandardResponse.Subject
    /// ? StandardResponse.Attributes
    /// When updating a standard response all categories the standard response currently belongs to will be dissociated and the associations specified by LibraryName and CategoryName will be applied.
    /// The Content of the standard response cannot be changed once it has been added.
    /// Adding a time wait to any of the complex structures (StandardResponse.AvailabilityProperties, StandardResponse.Attributes) will disable update and create the possibility of loosing the time wait.
    /// </summary>
    [Serializable]
    public class RequestUpdateStandardResponse : AbstractMessage
    {
        #region Members 
        /// <summary>
        /// Paired with EventUpdateStandardResponse (157).
        /// </summary>
        public const string MessageName = "RequestUpdateStandardResponse";
        public const int	MessageId = 57;
        #endregion

        #region Constructors
        public RequestUpdateStandardResponse()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The standard response to update including changes
        /// </summary>
        [XmlSerializable]
        public StandardResponse StandardResponse
        {
            // ID and Version are mandatory. Content cannot change after the add, and existing
            // category links are replaced by LibraryName and CategoryName.
            get { return this["StandardResponse"] as StandardResponse; }
            set { this["StandardResponse"] = value; }
        }
        #endregion

        #region Methods
        public static RequestUpdateStandardResponse Create()
        {
            return new RequestUpdateStandardResponse();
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
