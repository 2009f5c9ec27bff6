using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Queries
{

/// <summary>
/// Requests information about the current state of the specified Address DN.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestQueryAddress : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
        /// <summary>
        /// This field is never assigned in this class, so Endpoint returns null unless a subclass
        /// sets end_point.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// The protocol description is copied from the factory's static field at construction time,
        /// per instance.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// protId is never written here, so ProtocolId is 0 unless a subclass assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// default constructor
        /// </summary>
        internal RequestQueryAddress()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestQueryAddress Create()
        {
        // This returns a request with no fields set from arguments, so ThisDN, AddressType and
        // AddressInfoType must be assigned afterwards.
        return new RequestQueryAddressData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestQueryAddress Create(string thisDN, AddressType addressType, AddressInfoType addressInfoType, string thisQueue, KeyValueCollection extensions, string protocolVersion, EventMask inputMask)
        {
        // The full overload takes two strings separated by other types: thisDN first, thisQueue
        // fourth, and protocolVersion, also a string, sixth. Passing them in the wrong slots still
        // compiles.
        return new RequestQueryAddressData(thisDN, addressType, addressInfoType, thisQueue, extensions, protocolVersion, inputMask);
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestQueryAddress Create(string thisDN, AddressType addressType, AddressInfoType addressInfoType)
        {
        // The short overload sets only ThisDN, AddressType and AddressInfoType. ThisQueue,
        // Extensions, ProtocolVersion and InputMask stay whatever RequestQueryAddressData defaults
        // them to.
        return new RequestQueryAddressData(thisDN, addressType, addressInfoType);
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
        /// Gets or sets the AddressType field.
        /// </summary>
        public abstract AddressType AddressType {  get; set; }


        /// <summary>
        /// Gets or sets the AddressInfoType field.
        /// </summary>
        public abstract AddressInfoType AddressInfoType {  get; set; }


        /// <summary>
        /// Gets or sets the ThisQueue field.
        /// </summary>
        public abstract string ThisQueue {  get; set; }


        /// <summary>
        /// Gets or sets the Extensions field.
        /// </summary>
        public abstract KeyValueCollection Extensions {  get; set; }


        /// <summary>
        /// Gets or sets the ProtocolVersion field.
        /// </summary>
        public abstract string ProtocolVersion {  get; set; }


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

        public const string MessageName = "RequestQueryAddress";
        /// <summary>
        /// MessageId 2 identifies this request type and must stay unique among the request
        /// constants.
        /// </summary>
        public const int MessageId = 2; 
        public string Name { get { return MessageName; } }         
        public int Id { get { return MessageId; }}  
        public override string ToString () { return ToString(true, true); }
        /// <summary>
        /// Endpoint is virtual, so a subclass may override what end_point alone would return.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }
    }
}
