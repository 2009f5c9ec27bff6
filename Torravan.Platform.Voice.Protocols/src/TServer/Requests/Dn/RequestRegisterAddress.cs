using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{

/// <summary>
/// Registers a given DN at ThisDN on the level of switch, T-server, or both.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestRegisterAddress : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
        /// <summary>
        /// This field is never assigned here, so Endpoint returns null unless a subclass sets
        /// end_point.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// The protocol description is read from the factory's static field whenever an instance is
        /// constructed.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// protId stays 0 unless a subclass assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// default constructor
        /// </summary>
        internal RequestRegisterAddress()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestRegisterAddress Create()
        {
        // This returns a request with no fields set from arguments. ThisDN, RegisterMode,
        // ControlMode and AddressType must then be set through their properties.
        return new RequestRegisterAddressData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestRegisterAddress Create(string thisDN, RegisterMode registerMode, ControlMode controlMode, AddressType addressType, KeyValueCollection extensions)
        {
        // This overload is the same as the four-argument one, plus Extensions. The enums come in
        // the order RegisterMode, then ControlMode, then AddressType.
        return new RequestRegisterAddressData(thisDN, registerMode, controlMode, addressType, extensions);
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestRegisterAddress Create(string thisDN, RegisterMode registerMode, ControlMode controlMode, AddressType addressType)
        {
        // Extensions is left to the RequestRegisterAddressData default.
        return new RequestRegisterAddressData(thisDN, registerMode, controlMode, addressType);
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
        /// Gets or sets the RegisterMode field.
        /// </summary>
        public abstract RegisterMode RegisterMode {  get; set; }


        /// <summary>
        /// Gets or sets the ControlMode field.
        /// </summary>
        public abstract ControlMode ControlMode {  get; set; }


        /// <summary>
        /// Gets or sets the AddressType field.
        /// </summary>
        public abstract AddressType AddressType {  get; set; }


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

        public const string MessageName = "RequestRegisterAddress";
        /// <summary>
        /// MessageId 3 identifies this request type and must stay unique among the request
        /// constants.
        /// </summary>
        public const int MessageId = 3; 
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
