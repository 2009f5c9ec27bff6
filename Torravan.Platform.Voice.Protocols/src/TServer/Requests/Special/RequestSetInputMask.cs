using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{

/// <summary>
/// Sets the event class mask against the mask specified in TServer's
/// [common] section.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestSetInputMask : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
        /// <summary>
        /// This field is never assigned here, so Endpoint returns null unless a subclass sets
        /// end_point.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// The protocol description is read from the factory's static field per instance.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// protId stays 0 unless a subclass assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// default constructor
        /// </summary>
        internal RequestSetInputMask()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestSetInputMask Create()
        {
        // This returns a request with InputMask not set from any argument. Sending it as-is
        // depends on the EventMask default in RequestSetInputMaskData.
        return new RequestSetInputMaskData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestSetInputMask Create(EventMask inputMask)
        {
        // InputMask is the only field passed in. ReferenceID must be set through its property.
        return new RequestSetInputMaskData(inputMask);
        }


        /// <summary>
        /// Gets or sets the ReferenceID field.
        /// </summary>
        public abstract int ReferenceID {  get; set; }


        /// <summary>
        /// Gets or sets the InputMask field.
        /// </summary>
        public abstract EventMask InputMask {  get; set; }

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

        public const string MessageName = "RequestSetInputMask";
        /// <summary>
        /// MessageId 7 identifies this request type and must stay unique among the request
        /// constants.
        /// </summary>
        public const int MessageId = 7; 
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
