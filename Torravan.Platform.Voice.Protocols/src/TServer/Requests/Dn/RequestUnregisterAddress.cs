using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{

/// <summary>
/// Unregisters the specified DN from telephony events distribution.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class RequestUnregisterAddress : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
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
        internal RequestUnregisterAddress()
        {
        }
       /// <summary>
        /// Special static create with predefined name
        /// </summary>
        public static RequestUnregisterAddress Create()
        {
        // This returns a request with no fields set from arguments, so ThisDN and ControlMode must
        // be set afterwards.
        return new RequestUnregisterAddressData();
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestUnregisterAddress Create(string thisDN, ControlMode controlMode, KeyValueCollection extensions)
        {
        // Unregistering takes a ControlMode but no RegisterMode or AddressType, unlike
        // RequestRegisterAddress.
        return new RequestUnregisterAddressData(thisDN, controlMode, extensions);
        }
       /// <summary>
        /// Special static create with all mandatory fields
        /// </summary>
        public static RequestUnregisterAddress Create(string thisDN, ControlMode controlMode)
        {
        // Extensions is left to the RequestUnregisterAddressData default.
        return new RequestUnregisterAddressData(thisDN, controlMode);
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
        /// Gets or sets the ControlMode field.
        /// </summary>
        public abstract ControlMode ControlMode {  get; set; }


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

        public const string MessageName = "RequestUnregisterAddress";
        /// <summary>
        /// MessageId 4 identifies this request type. The shown request ids jump from 4 to 7, so 5
        /// and 6 must not be reused here.
        /// </summary>
        public const int MessageId = 4; 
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
