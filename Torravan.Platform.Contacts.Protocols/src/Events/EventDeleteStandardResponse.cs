/*
 * Defines the event that acknowledges deletion of a standard response. Like
 * EventUpdateStandardResponse, it declares no properties, so instances of the two differ only in
 * what the Name and Id overrides return from the constants below.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This events confirms the deletion of a standard response.
    /// No extra payload is returned with the event.
    /// </summary>
    [Serializable]
    public class EventDeleteStandardResponse : AbstractMessage
    {
        #region Members 
        public const string MessageName = "EventDeleteStandardResponse";
        /// <summary>
        /// 158 is unique among the message ids in this document, which run from 51 to 60 for
        /// requests and from 150 to 159 for events.
        /// </summary>
        public const int    MessageId = 158;
        #endregion
        
        #region Constructors
        public EventDeleteStandardResponse()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Methods
        public static EventDeleteStandardResponse Create()
        {
            return new EventDeleteStandardResponse();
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
