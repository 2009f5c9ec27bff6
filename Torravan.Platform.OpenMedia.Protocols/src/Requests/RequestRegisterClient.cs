using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    /// <summary>
    /// Registration request sent when the channel opens; the server answers with EventAck or
    /// EventError.
    /// </summary>
    [Serializable]
    public abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "RequestRegisterClient";
        /// <summary>
        /// Wire message id; it must not change, since the server identifies the message by it.
        /// </summary>
        public const int MessageId = 100;
    
        protected Endpoint end_point;
        /// <summary>
        /// Every request carries the interaction server's protocol description so it is routed to
        /// this protocol.
        /// </summary>
        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
        protected int protId;
    

        //--- Fields
    
        public abstract int ReferenceId { get; set; }
 
        /// <summary>
        /// Used only for proxy clients.
        /// </summary>
        public abstract int ProxyClientId { get; set; }
 
        /// <summary>
        /// Used only for media server clients.
        /// </summary>
        public abstract string MediaType { get; set; }
 
        public abstract KeyValueCollection Extension { get; set; }
 
        public abstract InteractionClient ClientType { get; set; }
 
        public abstract string ClientName { get; set; }
 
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

        internal RequestRegisterClient() {}

        /// <summary>
        /// Creates an instance of RequestRegisterClient.
        /// </summary>
        public static RequestRegisterClient Create()
        {
            return new RequestRegisterClientData();
        }

        /// <summary>
        /// Creates an instance of RequestRegisterClient.
        /// </summary>
    
        /// <param name="proxyClientId"> ProxyClientId. </param>
    
        /// <param name="mediaType"> MediaType. </param>
    
        /// <param name="extension"> Extension. </param>
    
        /// <param name="clientType"> ClientType. </param>
    
        /// <param name="clientName"> ClientName. </param>
        public static RequestRegisterClient Create(int proxyClientId, string mediaType, KeyValueCollection extension, InteractionClient clientType, string clientName)
        {
            return new RequestRegisterClientData(proxyClientId, mediaType, extension, clientType, clientName);
        }

        /// <summary>
        /// Creates an instance of RequestRegisterClient.
        /// </summary>
    
        /// <param name="clientType"> ClientType. </param>
    
        /// <param name="clientName"> ClientName. </param>
        public static RequestRegisterClient Create(InteractionClient clientType, string clientName)
        {
            return new RequestRegisterClientData(clientType, clientName);
        }
        /// <summary>Protocol message name</summary>
        public string Name
        {
            get { return MessageName; }
        }

        /// <summary>Protocol message type id</summary>
        public int Id
        {
            get { return MessageId; }
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// Message's sender.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        /// <summary>
        /// Gets the protocol description.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        ///<summary>
        /// Gets protocol identifier, value of which matches one of ProtocolId enumeration.
        ///</summary>
        public int ProtocolId
        {
            // Zero unless a derived class assigns it.
            get { return protId; }
        }
    }
}
