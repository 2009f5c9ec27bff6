using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Agent
{

/// <summary>
/// requests the agent's login on the same devices, while initializing the live
/// connection between the device and T-Server.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestAgentLogin : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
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
        internal RequestAgentLogin()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestAgentLogin Create()
        {
        // This returns a request with no fields set from arguments, so ThisDN and AgentWorkMode
        // must be assigned afterwards.
        return new RequestAgentLoginData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestAgentLogin Create(string thisDN, AgentWorkMode agentWorkMode, string thisQueue, string agentID, string password, KeyValueCollection reasons, KeyValueCollection extensions)
        {
        // The full overload has four string parameters: thisDN, thisQueue, agentID and password,
        // in that order. Swapping any two still compiles, and swapping agentID with password would
        // put the password in the agent id field.
        return new RequestAgentLoginData(thisDN, agentWorkMode, thisQueue, agentID, password, reasons, extensions);
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestAgentLogin Create(string thisDN, AgentWorkMode agentWorkMode)
        {
        // The short overload sets only ThisDN and AgentWorkMode. AgentID, Password, ThisQueue,
        // Reasons and Extensions stay at the RequestAgentLoginData defaults.
        return new RequestAgentLoginData(thisDN, agentWorkMode);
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
        /// Gets or sets the AgentID field.
        /// </summary>
        public abstract string AgentID {  get; set; }


        /// <summary>
        /// Gets or sets the Password field.
        /// </summary>
        public abstract string Password {  get; set; }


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

        public const string MessageName = "RequestAgentLogin";
        /// <summary>
        /// MessageId 8 identifies this request type and must stay unique among the request
        /// constants.
        /// </summary>
        public const int MessageId = 8; 
        public string Name { get { return MessageName; } }         
        public int Id { get { return MessageId; }}  
        /// <summary>
        /// The default string form passes hide as true. This request carries a Password field, so
        /// changing this default affects what gets printed.
        /// </summary>
        public override string ToString () { return ToString(true, true); }
        /// <summary>
        /// Endpoint is virtual, so a subclass may override it.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }
    }
}
