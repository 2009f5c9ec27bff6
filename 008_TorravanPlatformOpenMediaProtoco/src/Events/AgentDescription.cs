using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Serialization;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Identifies an agent by tenant, place and optional agent id.
    /// </summary>
    [Serializable]
    public abstract class AgentDescription : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "AgentDescription";

        //--- Fields
 
        public abstract int TenantId { get; set; }
 
        public abstract string PlaceId { get; set; }
 
        public abstract string AgentId { get; set; }
 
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

        internal AgentDescription() {}

        /// <summary>
        /// Creates an instance of AgentDescription.
        /// </summary>
        public static AgentDescription Create()
        {
            return new AgentDescriptionData();
        }

        /// <summary>
        /// Creates an instance of AgentDescription.
        /// </summary>
 
        /// <param name="tenantId"> TenantId. </param>
 
        /// <param name="placeId"> PlaceId. </param>
 
        /// <param name="agentId"> AgentId. </param>
        public static AgentDescription Create(int tenantId, string placeId, string agentId)
        {
            return new AgentDescriptionData(tenantId, placeId, agentId);
        }

        /// <summary>
        /// Creates an instance of AgentDescription.
        /// </summary>
 
        /// <param name="tenantId"> TenantId. </param>
 
        /// <param name="placeId"> PlaceId. </param>
        public static AgentDescription Create(int tenantId, string placeId)
        {
            return new AgentDescriptionData(tenantId, placeId);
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
