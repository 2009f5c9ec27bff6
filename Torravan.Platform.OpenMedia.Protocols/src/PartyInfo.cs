using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Describes a party in an interaction: the source fields say who it is, the Target fields say
    /// where it points.
    /// </summary>
    [Serializable]
    public abstract class PartyInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "PartyInfo";

        //--- Fields
 
        public abstract PartyType PartyType { get; set; }
 
        public abstract int TenantId { get; set; }
 
        public abstract string StrategyId { get; set; }
 
        public abstract string RouterId { get; set; }
 
        public abstract string PlaceId { get; set; }
 
        public abstract string AgentId { get; set; }
 
        /// <summary>
        /// TargetType selects which of the Target fields below is relevant.
        /// </summary>
        public abstract TargetType TargetType { get; set; }
 
        public abstract string TargetQueue { get; set; }
 
        public abstract string TargetWorkbin { get; set; }
 
        public abstract string TargetPlace { get; set; }
 
        public abstract string TargetAgent { get; set; }
 
        public abstract string TargetPlaceGroup { get; set; }
 
        public abstract string TargetAgentGroup { get; set; }
 
        /// <summary>
        /// Controls how this party is shown to others in the interaction.
        /// </summary>
        public abstract VisibilityMode VisibilityMode { get; set; }
 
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

        internal PartyInfo() {}

        /// <summary>
        /// Creates an instance of PartyInfo.
        /// </summary>
        public static PartyInfo Create()
        {
            return new PartyInfoData();
        }

        /// <summary>
        /// Creates an instance of PartyInfo.
        /// </summary>
 
        /// <param name="partyType"> PartyType. </param>
 
        /// <param name="tenantId"> TenantId. </param>
 
        /// <param name="strategyId"> StrategyId. </param>
 
        /// <param name="routerId"> RouterId. </param>
 
        /// <param name="placeId"> PlaceId. </param>
 
        /// <param name="agentId"> AgentId. </param>
 
        /// <param name="targetType"> TargetType. </param>
 
        /// <param name="targetQueue"> TargetQueue. </param>
 
        /// <param name="targetWorkbin"> TargetWorkbin. </param>
 
        /// <param name="targetPlace"> TargetPlace. </param>
 
        /// <param name="targetAgent"> TargetAgent. </param>
 
        /// <param name="targetPlaceGroup"> TargetPlaceGroup. </param>
 
        /// <param name="targetAgentGroup"> TargetAgentGroup. </param>
 
        /// <param name="visibilityMode"> VisibilityMode. </param>
        public static PartyInfo Create(PartyType partyType, int tenantId, string strategyId, string routerId, string placeId, string agentId, TargetType targetType, string targetQueue, string targetWorkbin, string targetPlace, string targetAgent, string targetPlaceGroup, string targetAgentGroup, VisibilityMode visibilityMode)
        {
            return new PartyInfoData(partyType, tenantId, strategyId, routerId, placeId, agentId, targetType, targetQueue, targetWorkbin, targetPlace, targetAgent, targetPlaceGroup, targetAgentGroup, visibilityMode);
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
