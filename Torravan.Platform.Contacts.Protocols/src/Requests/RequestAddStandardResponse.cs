using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// This request is used to add a standard response.
    /// The following input attributes are mandatory and must be set by the application:
    /// ? StandardResponse.Name
    /// ? StandardResponse.LibraryName
    /// ? StandardResponse.CategoryName
    /// ? StandardResponse.Content
    /// The following input attributes may be set by the application if desired, otherwise defaults will be used:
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
    /// All other attributes of the StandardResponse should not be set by the application as either they have no meaning for addition or their value will be overridden by the server.
    ///
    /// All standard responses must belong to a category.
    /// If the provided category does not exist it will be created, however, a library must be specified as categories cannot exists on their own.
    /// The created category will belong to the provided library.
    /// If the provided library does not exist it will be created before adding the category.
    /// Keywords are separated by ' ' (space character).
    /// The ID and Version attributes of the StandardResponse are ignored by the server.
    /// The ID attribute is returned in one of the events specified for this request.
    /// </summary>
    [Serializable]
    public class RequestAddStandardResponse : AbstractMessage
    {
        #region Members 
        /// <summary>
        /// Paired with EventAddStandardResponse (156).
        /// </summary>
        public const string MessageName = "RequestAddStandardResponse";
        public const int	MessageId = 56;
        #endregion

        #region Constructors
        public RequestAddStandardResponse()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The standard response to add
        /// </summary>
        [XmlSerializable]
        public StandardResponse StandardResponse
        {
            // Name, LibraryName, CategoryName and Content must be set. Any ID and Version set here
            // are ignored, and a missing library or category is created by the server.
            get { return this["StandardResponse"] as StandardResponse; }
            set { this["StandardResponse"] = value; }
        }
        #endregion

        #region Methods
        public static RequestAddStandardResponse Create()
        {
            return new RequestAddStandardResponse();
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
