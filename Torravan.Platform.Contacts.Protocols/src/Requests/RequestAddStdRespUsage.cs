using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// This request is used to add a standard response usage.
    /// The server will increment the usage count for the given standard response.
    /// If no agent id is provided the global usage will be incremented.
    /// If an agent id is provided the individual agent usage will be incremented.
    /// When incrementing the individual agent usage the global usage will also be incremented.
    /// It is mandatory to provide an unique reference ID for this message.Please see reference_id spec for more details.
    /// </summary>
    [Serializable]
    public class RequestAddStdRespUsage : AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Request id 51 pairs with EventAddStdRespUsage id 151; keep the 100 offset if new pairs
        /// are added.
        /// </summary>
        public const string MessageName = "RequestAddStdRespUsage";
        public const int	MessageId = 51;
    	#endregion	
        
        #region Constructor
        
        public RequestAddStdRespUsage()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion

        #region Properties
        /// <summary>
        /// ID of the agent whose usage to increment.
        /// This must be the *PERSON* id.
        /// Optional.
        /// This value must not be set eather when the agent usage is not incremented.
        /// </summary>
        [XmlSerializable]
        public NullableInt AgentId
        {
            // Leave this null for a global-only increment. When it is set, the agent's usage and
            // the global usage are both incremented, so setting it never skips the global count.
            get { return this["AgentId"] as NullableInt; }
            set { this["AgentId"] = value; }
        }

        /// <summary>
        /// ID of the standard response for which to increment the usage.
        /// Mandatory value.
        /// This id uniquely identifies the standard response which usage is incremented.
        /// </summary>
        [XmlSerializable]
        public String StandardResponseId
        {
            // Mandatory; without it the server has no response whose count it can increment.
            get { return this["StandardResponseId"] as String; }
            set { this["StandardResponseId"] = value; }
        }

        /// <summary>
        /// ID of the interaction for which the standard response is used.
        /// Optional.
        /// The ID of the interaction for which this standard response is used.
        /// This ID does not have any meaning for the Contact Server.
        /// The usage of this ID is optional, as there can be applications in which interactions and users have no relation.
        /// </summary>
        [XmlSerializable]
        public String InteractionId
        {
            get { return this["InteractionId"] as String; }
            set { this["InteractionId"] = value; }
        }

        /// <summary>
        /// Type of response.
        /// </summary>
        [XmlSerializable]
        public NullableResponseType ResponseType
        {
            get { return this["ResponseType"] as NullableResponseType; }
            set { this["ResponseType"] = value; }
        }

        #endregion 

        #region Methods
        public static RequestAddStdRespUsage Create()
        {
            return new RequestAddStdRespUsage();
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
