/*
 * Defines the event that acknowledges an update of a standard response. Create and the
 * parameterless constructor build identical instances, and each is tagged with the Universal
 * Contact Server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event confirms the update of a standard response.
    /// No extra payload is returned with the event.
    /// </summary>
    [Serializable]
    public class EventUpdateStandardResponse : AbstractMessage
    {
        #region Members 
        public const string MessageName = "EventUpdateStandardResponse";
        /// <summary>
        /// Lies between EventAddStandardResponse (156) and EventDeleteStandardResponse (158); the
        /// Id override returns this constant unchanged.
        /// </summary>
        public const int    MessageId = 157;
        #endregion
        
        #region Constructors
        public EventUpdateStandardResponse()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call returns a new instance, the same as calling the constructor directly.
        /// </summary>
        public static EventUpdateStandardResponse Create()
        {
            return new EventUpdateStandardResponse();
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
