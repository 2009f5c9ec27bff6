using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Serialization;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Describes who acted on an interaction; which id fields apply depends on ActorType.
    /// </summary>
    [Serializable]
    public abstract class ActorInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "ActorInfo";

        //--- Fields
 
        public abstract ActorType ActorType { get; set; }
 
        public abstract string ActorMediaServerId { get; set; }
 
        public abstract int ActorTenantId { get; set; }
 
        public abstract string ActorStrategyId { get; set; }
 
        public abstract string ActorRouterId { get; set; }
 
        public abstract string ActorPlaceId { get; set; }
 
        public abstract string ActorAgentId { get; set; }
 
        public abstract string AgentLoginSessionId { get; set; }
 
        /// <summary>
        /// Time the agent logged in, meaningful together with AgentLoginSessionId.
        /// </summary>
        public abstract DateTime LoggedInAt { get; set; }
 
        //----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the values of the indexer
        /// </summary>
        public abstract object this[string name] { get; set; }
 
        /// <summary>
        /// Determines is the value of indexer defined
        /// </summary>
        public abstract bool Contains(string name);
        /// <summary>
        /// Published fields
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        //----------------------------------------------------------------------------

        internal ActorInfo() {}

        /// <summary>
        /// Creates an instance of ActorInfo.
        /// </summary>
        public static ActorInfo Create()
        {
            return new ActorInfoData();
        }

        /// <summary>
        /// Creates an instance of ActorInfo.
        /// </summary>
 
        /// <param name="actorType"> ActorType. </param>
 
        /// <param name="actorMediaServerId"> ActorMediaServerId. </param>
 
        /// <param name="actorTenantId"> ActorTenantId. </param>
 
        /// <param name="actorStrategyId"> ActorStrategyId. </param>
 
        /// <param name="actorRouterId"> ActorRouterId. </param>
 
        /// <param name="actorPlaceId"> ActorPlaceId. </param>
 
        /// <param name="actorAgentId"> ActorAgentId. </param>
 
        /// <param name="agentLoginSessionId"> AgentLoginSessionId. </param>
 
        /// <param name="loggedInAt"> LoggedInAt. </param>
        public static ActorInfo Create(ActorType actorType, string actorMediaServerId, int actorTenantId, string actorStrategyId, string actorRouterId, string actorPlaceId, string actorAgentId, string agentLoginSessionId, DateTime loggedInAt)
        {
            return new ActorInfoData(actorType, actorMediaServerId, actorTenantId, actorStrategyId, actorRouterId, actorPlaceId, actorAgentId, agentLoginSessionId, loggedInAt);
        }

        /// <summary>
        /// Creates an instance of ActorInfo.
        /// </summary>
 
        /// <param name="actorType"> ActorType. </param>
        public static ActorInfo Create(ActorType actorType)
        {
            return new ActorInfoData(actorType);
        }
        /// <summary>Protocol message name</summary>
        public string Name
        {
            get { return MessageName; }
        }
        
        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Default text form hides and truncates values.
            return ToString(true, true);
        }
    }
}
