using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Queries
{

/// <summary>
/// Requests information about the current status of T-Server.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestQueryServer : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
        /// <summary>
        /// This field is never assigned in this class, so Endpoint returns null unless a subclass
        /// sets end_point.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// This field initializer reads the factory's static protocolDescription when each instance
        /// is constructed. The static value must therefore be ready before the first request is
        /// created.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// protId is never written here, so ProtocolId reads 0 unless a subclass assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// default constructor
        /// </summary>
        internal RequestQueryServer()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestQueryServer Create()
        {
        // This returns a request with no field taken from arguments, so Extensions and ReferenceID
        // are left to RequestQueryServerData.
        return new RequestQueryServerData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestQueryServer Create(KeyValueCollection extensions)
        {
        // Extensions is the only argument. ReferenceID must be set through its property.
        return new RequestQueryServerData(extensions);
        }


        /// <summary>
        /// Gets or sets the ReferenceID field.
        /// </summary>
        public abstract int ReferenceID {  get; set; }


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

        public const string MessageName = "RequestQueryServer";
        /// <summary>
        /// MessageId 1 identifies this request type. Every request class declares its own constant
        /// value, so no two may be given the same number.
        /// </summary>
        public const int MessageId = 1; 
        public string Name { get { return MessageName; } }         
        public int Id { get { return MessageId; }}  
        public override string ToString () { return ToString(true, true); }
        /// <summary>
        /// Endpoint is virtual, so a subclass may report an endpoint other than end_point.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }
    }
}
