using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Agent
{

/// <summary>
/// Indicates that the agent is ready to accept a call.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestAgentReady : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
        /// <summary>
        /// This field is never assigned here, so Endpoint returns null unless a subclass sets
        /// end_point.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// The protocol description is taken from the factory's static field at construction.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// protId stays 0 unless a subclass assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// default constructor
        /// </summary>
        internal RequestAgentReady()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestAgentReady Create()
        {
        // This returns a request with no fields set from arguments, so ThisDN and AgentWorkMode
        // must be assigned afterwards.
        return new RequestAgentReadyData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestAgentReady Create(string thisDN, AgentWorkMode agentWorkMode, string thisQueue, KeyValueCollection reasons, KeyValueCollection extensions)
        {
        // The argument order matches RequestAgentLogin without agentID and password. thisDN and
        // thisQueue are both strings, so swapping them still compiles.
        return new RequestAgentReadyData(thisDN, agentWorkMode, thisQueue, reasons, extensions);
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestAgentReady Create(string thisDN, AgentWorkMode agentWorkMode)
        {
        // Only ThisDN and AgentWorkMode are set. ThisQueue, Reasons and Extensions stay at the
        // RequestAgentReadyData defaults.
        return new RequestAgentReadyData(thisDN, agentWorkMode);
        }


        /// <summary>
        /// Gets or sets the ReferenceID field.
        /// </summary>
        public abstract int ReferenceID {  get; set; }


        /// <summary>
        /// Gets or sets the ThisDN field.
        /// </summary>
        public abstract string ThisDN {  get; set; }


        /// <summary>
        /// Gets or sets the AgentWorkMode field.
        /// </summary>
        public abstract AgentWorkMode AgentWorkMode {  get; set; }


        /// <summary>
        /// Gets or sets the ThisQueue field.
        /// </summary>
        public abstract string ThisQueue {  get; set; }


        /// <summary>
        /// Gets or sets the Reasons field.
        /// </summary>
        public abstract KeyValueCollection Reasons {  get; set; }


        /// <summary>
        /// Gets or sets the Extensions field.
        /// </summary>
        public abstract KeyValueCollection Extensions {  get; set; }

        /// <summary>
        /// Universal fields accessor by index.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract object this[string name]          { get; set;}

        /// <summary>
        /// Check if the field is present in message.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract bool Contains(string name);
 
        /// <summary>
        /// Convert fields as a string.
        /// </summary>
        /// <returns>String representation of the all fields.</returns>
        public abstract string ToString(bool hide, bool truncate); 

        public const string MessageName = "RequestAgentReady";
        /// <summary>
        /// MessageId 10 identifies this request type and must stay unique among the request
        /// constants.
        /// </summary>
        public const int MessageId = 10; 
        public string Name { get { return MessageName; } }         
        public int Id { get { return MessageId; }}  
        public override string ToString () { return ToString(true, true); }
        /// <summary>
        /// Endpoint is virtual, so a subclass may override it.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }
    }
}
