using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using System;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <summary>
	///This class represents TRouteCall from Universal Routing Protocol (URS).
	/// <para />Send this request to request that URS route a call (as below), or instruct a DN to initiate a call to the switch at the specified destination.
	/// URS follows a destination's route point instructions and applies specified call strategies to complete the call at the <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ThisDN">thisDN</see>.
	/// Setting <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ConnID">connID</see> to the attribute value <c>CALL_ID</c> in the <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.Reasons">reasons</see> attribute indicates
	///that the switch should queue the call based on the route point and URS instructions.
	///This allows the switch to act on requests while the TRouteCall message is still in transit.
	///<para><see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.OtherDN">otherDN</see> MUST contain the destination (e.g., a DN of type RoutePoint, or for direct-* route types a DN to route to directly) to which the call is to be routed.</para>
	///<para>InfrastructureSide</para>
	/// Internal Tserver to Tserver call
	///<para>CallPropagation</para>
	/// Forwarded to its destination
	///<para>ClassOfService</para>
	/// Nonchat interaction, no real time constraint if 1st flag is unset
	///</summary>
	[System.Serializable]
	internal sealed class RequestRouteCallData : RequestRouteCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region ATTRIBUTE INFO
		/// <summary>
		/// Static metadata shared by every instance, keyed by the same property names used in the
		/// properties dictionary; it is filled once in the static constructor and read through
		/// AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;

	    #region Codec info

        /// <summary>
        /// <para>Attribute Info for ReferenceID</para>
        /// <para>Attribute Codec: int</para>
        /// <para>Attribute Name: AttributeReferenceID</para>
        /// <para>Attribute Id: 2</para>
        /// </summary>
        /// <remarks>
        /// Unique data item identifier, within a call context.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for ThisDN</para>
        /// <para>Attribute Codec: string</para>
        /// <para>Attribute Name: AttributeThisDN</para>
        /// <para>Attribute Id: 20</para>
        /// </summary>
        /// <remarks>
        /// Directory Number of the DN associated with the T-Server client that registers this message.
        /// The request is accepted if thisDN corresponds to one of the virtual routing points configured in Application Parameters | TServer | URM section.
        /// is used as the default queue for enqueued calls. See Note below for important information regarding version support.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for ConnID</para>
        /// <para>Attribute Codec: ConnectionId</para>
        /// <para>Attribute Name: AttributeConnID</para>
        /// <para>Attribute Id: 9</para>
        /// </summary>
        /// <remarks>
        /// Connection ID which should be used to initiate a call.
        /// This field is optional. When included, it can have the be the call UUID of the parent call or the telephony token UUID.
        /// For switches supporting UUIDs (that is, Universal T-Servers 8.5.2 or higher, and the switch Meteor PG release 7.5.000.74 or higher), if this alternate format is used, it must be declared by setting routing strategy parameter 
        /// ExtendedAttributeFormat = ConnIDType_UUID. See Note below for important information regarding version support..
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for OtherDN</para>
        /// <para>Attribute Codec: string</para>
        /// <para>Attribute Name: AttributeOtherDN</para>
        /// <para>Attribute Id: 24</para>
        /// </summary>
        /// <remarks>
        /// Applicable when a Route Point is used.
        /// Destination represents the target of the Route.
        /// In the case of a route type that involves the immediate connection of both parties.
        /// This field determines the DN to be used to complete the call.
        /// Setting OtherDN to the attribute value CALL_ID in the Reasons attribute indicates
        /// that the switch should queue the call.
        /// This allows the switch to act on Requests before the Interaction Server has internally registered the call.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for RouteType</para>
        /// <para>Attribute Codec: RouteType</para>
        /// <para>Attribute Name: AttributeRouteType</para>
        /// <para>Attribute Id: 60</para>
        /// </summary>
        /// <remarks>
        /// Specifies a desired type of route to be applied by URS in routing the call.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for Location</para>
        /// <para>Attribute Codec: string</para>
        /// <para>Attribute Name: AttributeLocation</para>
        /// <para>Attribute Id: 69</para>
        /// </summary>
        /// <remarks>
        /// Specifies the location of the destination.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for DNIS</para>
        /// <para>Attribute Codec: string</para>
        /// <para>Attribute Name: AttributeDNIS</para>
        /// <para>Attribute Id: 18</para>
        /// </summary>
        /// <remarks>
        /// Dialed Number Identification Service for call use tracking.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for Reasons</para>
        /// <para>Attribute Codec: KeyValueCodec</para>
        /// <para>Attribute Name: AttributeReasons</para>
        /// <para>Attribute Id: 17</para>
        /// </summary>
        /// <remarks>
        /// Received by the T-Server client in the EventRouteUsed.
        /// LocalTDcc device collects all the reasons that the call went through local TDcc until the call was eventually sent to the Front End device.
        /// The local TDcc server continues adding to the reasons until either an EventRouteUsed is received in response or the call is released at the local TDcc.
        /// The local TDcc uses the value of key RouteCallID to create a correlation ID and stores it in the TDCC_CORRELATION_ID global variable.
        /// The correlation ID is added inside the UserData of the CTI messages EventRouteUsed and EventEstablished.
        ///     RouteCallID for calls placed directly from agents is hard coded to 10.
        /// Contact Center Analyzer can find the records with specific reasons and extensions using the reasons.
        /// It can also find records using a wildcard character in place of a specific value.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for Extensions</para>
        /// <para>Attribute Codec: KeyValueCodec</para>
        /// <para>Attribute Name: AttributeExtensions</para>
        /// <para>Attribute Id: 53</para>
        /// </summary>
        /// <remarks>
        /// Extensions received by the T-Server client in EventQueued message.
        /// LocalTDcc device collects all the extensions that the call went through local TDcc until the call was eventually sent to the Front End device.
        /// The local TDcc server continues adding to the extensions until either an EventRouteUsed is received in response or the call is released at the local TDcc.
        /// Data includes all the extension pairs that were received from the other switch devices in the message.
        /// The Front End device adds this information to the EventEstablished and the EventRouteUsed messages.
        /// For each routing decision a new RouteCallID extension is added.
        /// It contains a unique ID of the routing decision.
        /// For detail see CallUUID.
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for ClientID</para>
        /// <para>Attribute Codec: int</para>
        /// <para>Attribute Name: AttributeClientID</para>
        /// <para>Attribute Id: 102</para>
        /// </summary>
        /// <remarks>
        /// Unique identifier of the client, as known to the server. Filled by the protocol layer.
        /// </remarks>
	    #endregion
        #endregion

        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        /// <summary/>
        public CodecLazyParser LazyParser
        {
            // The parser is created in the constructor with this instance, so every getter that
            // consults it can assume it is never null.
            get { return lazyParser; }
        }

        /// <summary>
        ///  The simple constructor to create an empty instance.
        /// </summary>
        public RequestRouteCallData()
        {
            // The lazy parser holds a back reference to this message; the lazily decoded getters
            // below depend on it existing before any property is read.
            lazyParser = new CodecLazyParser(this);
        }
        
        /// <summary>
        /// Turns a raw enum integer into display text through the TServer enum tables, so each
        /// attribute's enum value can be printed by name.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// HybridDictionary keeps a small list for few entries and switches to a hashtable as it
        /// grows, which suits messages that set only a handful of fields. A key that is present
        /// means the field was set, even when its value is null.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// The constructor with all of the required/known parameters.
        /// </summary>
        /// <param name="thisDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ThisDN">thisDN</see> attribute's value.</param>
        /// <param name="connID">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ConnID">connID</see> attribute's value.</param>
        /// <param name="otherDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.OtherDN">otherDN</see> attribute's value.</param>
        /// <param name="routeType">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.RouteType">routeType</see> attribute's value.</param>
        /// <param name="location">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.Location">location</see> attribute's value.</param>
        /// <param name="dNIS">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.DNIS">dNIS</see> attribute's value.</param>
        /// <param name="reasons">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.Reasons">reasons</see> attribute's value.</param>
        /// <param name="extensions">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.Extensions">extensions</see> attribute's value.</param>
        public RequestRouteCallData(string thisDN, 
			ConnectionId connID, 
			string otherDN, 
			RouteType routeType, 
			string location, 
			string dNIS, 
			KeyValueCollection reasons, 
			KeyValueCollection extensions)
			: this()
		{
			// Every field is stored even when the argument is null, so Contains reports these keys
			// as present and RetrieveReference-style checks treat them as set.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
			properties["RouteType"] = routeType;
			properties["Location"] = location;
			properties["DNIS"] = dNIS;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        #region ATTRIBUTE INFO INITIALIZATION
		/// <summary>
		/// Each entry maps a property name to its type, wire name and attribute id; the
		/// codec-backed entries (ConnID, Reasons, Extensions) are the ones whose getters decode
		/// lazily.
		/// </summary>
		static RequestRouteCallData()
		{
			attrsInfo = new Hashtable();
		    
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
		    
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
		    
			// ConnID uses a dedicated codec rather than a plain type, which is why its getter asks
			// the lazy parser before reading the dictionary.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
		    
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
		    
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
		    
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
		    
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
		    
			// Reasons and Extensions share the key-value codec, so both are decoded on first read
			// in the same way.
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
		    
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		    
			// ClientID is the only entry whose third boolean flag is false, unlike all the other
			// attributes here.
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, false, false);
		}
        #endregion

        /// <summary>
        /// The constructor with the basic parameters.
        /// </summary>
        /// <param name="thisDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ThisDN">thisDN</see> attribute's value.</param>
        /// <param name="connID">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.ConnID">connID</see> attribute's value.</param>
        /// <param name="otherDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.OtherDN">otherDN</see> attribute's value.</param>
        /// <param name="routeType">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestRouteCallData.RouteType">routeType</see> attribute's value.</param>
        public RequestRouteCallData(string thisDN, 
			ConnectionId connID, 
			string otherDN, 
			RouteType routeType)
			: this()
		{
			// Fields left out of this constructor stay absent from the dictionary rather than
			// being stored as null, so Contains returns false for them.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
			properties["RouteType"] = routeType;
		}
		
        /// <summary>
        /// Unique data item identifier, within a call context.
        /// </summary>
        public override int ReferenceID
		{
			get					{ 
				// Plain-typed fields never consult the lazy parser; when unset they fall back to
				// the type's registered null value instead of throwing.
				return properties.Contains("ReferenceID")
				                       ? (int) properties["ReferenceID"]
				                       : (int) NullValues.GetDefault(typeof(int));
			}
			set { 
				properties["ReferenceID"] = value; 
			}
		}
		
        /// <summary>
        /// Directory Number of the DN associated with the T-Server client that registers this message.
        /// The request is accepted if thisDN corresponds to one of the virtual routing points configured in Application Parameters | TServer | URM section.
        /// is used as the default queue for enqueued calls. See Note below for important information regarding version support.
        /// </summary>
        public override string ThisDN
		{
			get					{ 
				return properties.Contains("ThisDN")
				                       ? (string) properties["ThisDN"]
				                       : (string) NullValues.GetDefault(typeof(string));
			}
			set { 
				properties["ThisDN"] = value; 
			}
		}
		
        /// <summary>
        /// Connection ID which should be used to initiate a call.
        /// This field is optional. When included, it can have the be the call UUID of the parent call or the telephony token UUID.
        /// For switches supporting UUIDs (that is, Universal T-Servers 8.5.2 or higher, and the switch Meteor PG release 7.5.000.74 or higher), if this alternate format is used, it must be declared by setting routing strategy parameter 
        /// ExtendedAttributeFormat = ConnIDType_UUID. See Note below for important information regarding version support.
        /// </summary>
        public override ConnectionId ConnID
		{
			get					{ 
				// Decodes the encoded ConnID only on the first read; once the decoded value is in
				// the dictionary, later reads skip the parser. A value set directly also skips
				// decoding, so it is never overwritten by the encoded one.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
				    lazyParser.Parse("ConnID");
				}
				// If parsing placed nothing under the key, the getter still returns the registered
				// default rather than failing.
				return properties.Contains("ConnID")
				                       ? (ConnectionId) properties["ConnID"]
				                       : (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set { 
				properties["ConnID"] = value; 
			}
		}
		
        /// <summary>
        /// Applicable when a Route Point is used.
        /// Destination represents the target of the Route.
        /// In the case of a route type that involves the immediate connection of both parties.
        /// This field determines the DN to be used to complete the call.
        /// Setting OtherDN to the attribute value CALL_ID in the Reasons attribute indicates
        /// that the switch should queue the call.
        /// This allows the switch to act on Requests before the Interaction Server has internally registered the call.
        /// </summary>
        public override string OtherDN
		{
			get					{ 
				return properties.Contains("OtherDN")
				                       ? (string) properties["OtherDN"]
				                       : (string) NullValues.GetDefault(typeof(string));
			}
			set { 
				properties["OtherDN"] = value; 
			}
		}
		
        /// <summary>
        /// Specifies a desired type of route to be applied by URS in routing the call.
        /// </summary>
        public override RouteType RouteType
		{
			get					{ 
				return properties.Contains("RouteType")
				                       ? (RouteType) properties["RouteType"]
				                       : (RouteType) NullValues.GetDefault(typeof(RouteType));
			}
			set { 
				properties["RouteType"] = value; 
			}
		}
		
        /// <summary>
        /// Specifies the location of the destination.
        /// </summary>
        public override string Location
		{
			get					{ 
				return properties.Contains("Location")
				                       ? (string) properties["Location"]
				                       : (string) NullValues.GetDefault(typeof(string));
			}
			set { 
				properties["Location"] = value; 
			}
		}
		
        /// <summary>
        /// Dialed Number Identification Service for call use tracking.
        /// </summary>
        public override string DNIS
		{
			get					{ 
				return properties.Contains("DNIS")
				                       ? (string) properties["DNIS"]
				                       : (string) NullValues.GetDefault(typeof(string));
			}
			set { 
				properties["DNIS"] = value; 
			}
		}
		
        /// <summary>
        /// Received by the T-Server client in the EventRouteUsed.
        /// LocalTDcc device collects all the reasons that the call went through local TDcc until the call was eventually sent to the Front End device.
        /// The local TDcc server continues adding to the reasons until either an EventRouteUsed is received in response or the call is released at the local TDcc.
        /// The local TDcc uses the value of key RouteCallID to create a correlation ID and stores it in the TDCC_CORRELATION_ID global variable.
        /// The correlation ID is added inside the UserData of the CTI messages EventRouteUsed and EventEstablished.
        ///     RouteCallID for calls placed directly from agents is hard coded to 10.
        /// Contact Center Analyzer can find the records with specific reasons and extensions using the reasons.
        /// It can also find records using a wildcard character in place of a specific value.
        /// </summary>
        public override KeyValueCollection Reasons
		{
			get					{ 
				// Same first-read decoding as ConnID; the returned collection is the stored
				// instance, so changes to it change this message.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
				    lazyParser.Parse("Reasons");
				}
				return properties.Contains("Reasons")
				                       ? (KeyValueCollection) properties["Reasons"]
				                       : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { 
				properties["Reasons"] = value; 
			}
		}
		
        /// <summary>
        /// Extensions received by the T-Server client in EventQueued message.
        /// LocalTDcc device collects all the extensions that the call went through local TDcc until the call was eventually sent to the Front End device.
        /// The local TDcc server continues adding to the extensions until either an EventRouteUsed is received in response or the call is released at the local TDcc.
        /// Data includes all the extension pairs that were received from the other switch devices in the message.
        /// The Front End device adds this information to the EventEstablished and the EventRouteUsed messages.
        /// For each routing decision a new RouteCallID extension is added.
        /// It contains a unique ID of the routing decision.
        /// For detail see CallUUID.
        /// </summary>
        public override KeyValueCollection Extensions
		{
			get					{ 
				// Same first-read decoding as Reasons, through the shared key-value codec.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
				    lazyParser.Parse("Extensions");
				}
				return properties.Contains("Extensions")
				                       ? (KeyValueCollection) properties["Extensions"]
				                       : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { 
				properties["Extensions"] = value; 
			}
		}
		
        /// <summary>
        /// Unique identifier of the client, as known to the server. Filled by the protocol layer.
        /// </summary>
        protected override int ClientID
		{
			// Stored and read like the other fields, but kept protected because the protocol layer
			// fills it.
			get					{ 
				return properties.Contains("ClientID")
				                       ? (int) properties["ClientID"]
				                       : (int) NullValues.GetDefault(typeof(int));
			}
			set { 
				properties["ClientID"] = value; 
			}
		}
		
        /// <summary>
        /// Returns a collection of non-null field values in key/value pair format. Do not modify any returned key/value.
        /// </summary>
        public System.Collections.IDictionary Properties
		{
			// Returns the live dictionary rather than a copy; callers that change it change this
			// message directly, and fields not yet decoded are missing from it.
			get					{ return properties;}
		}

		/// <summary>
        /// Returns a collection of fields metadata in key/value pair format. Do not modify any returned key/value.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get					{ return attrsInfo; }
		}
			
		/// <summary>
        /// Returns the <see cref="Endpoint"/> value which created this message.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			// Reads go through the inherited Endpoint member while writes set the backing field
			// directly.
			set { end_point = value; }
		}


		/// <summary>
        /// Stores the given <see cref="ProtocolDescription"/> instance for future use.
		/// </summary>
        /// <param name="pd"></param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
        /// Stores the given protocol ID for future use.
		/// </summary>
        /// <param name="prot_id"></param>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
			
		/// <summary>
		///   Returns the <see cref="IList"/> instance of custom packagers.
		/// </summary>
		public IList CustomPackagers
		{
			// Nothing in this class assigns packagers, so this returns null unless it is set
			// elsewhere.
			get { return packagers; }
		}


		/// <summary>
		/// Returns ReferenceID.
		/// </summary>
		public object RetrieveReference()
		{
			// An unset ReferenceID yields null here, not the default integer the ReferenceID
			// getter would return, so callers can tell unset from zero.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}
		
		/// <summary>
		/// Sets ReferenceID to the value of the object parameter.
		/// </summary>
		/// <param name="reference"></param>
		public void UpdateReference(object reference)
		{
			// A null reference leaves any existing ReferenceID as it was; a non-null value that is
			// not a boxed int throws InvalidCastException.
			if (reference == null) return;
			ReferenceID = (int) reference;
		}


        /// <summary>
        /// Returns a field value in indexer fashion. Use getter to retrieve a field value by attribute name. Use a setter to set a field value by attribute name.
        /// </summary>
        /// <param name="name">Attribute name for which value is retrieved.</param>
        /// <returns></returns>
        public override object this[string name]
		{
			get			{
				// A name already in the dictionary is returned without parsing, so a value set
				// directly wins over the encoded one.
				if (properties.Contains(name))
				{
				    return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
				    lazyParser.Parse(name);
				}
				// An unknown name, or one the parser did not fill, reads as null through
				// IDictionary rather than throwing.
				return properties[name];
			}
			set			{
				// Each block compares the name ordinally against one known field and casts the
				// value to that field's type; a wrong type throws InvalidCastException, and a name
				// matching none of the blocks is silently ignored.
				switch (string.Compare(name, "ReferenceID")) {
				case 0:
				    properties[name] = (int)value;
				    break;
				}
				switch (string.Compare(name, "ThisDN")) {
				case 0:
				    properties[name] = (string)value;
				    break;
				}
				switch (string.Compare(name, "ConnID")) {
				case 0:
				    properties[name] = (ConnectionId)value;
				    break;
				}
				switch (string.Compare(name, "OtherDN")) {
				case 0:
				    properties[name] = (string)value;
				    break;
				}
				switch (string.Compare(name, "RouteType")) {
				case 0:
				    properties[name] = (RouteType)value;
				    break;
				}
				switch (string.Compare(name, "Location")) {
				case 0:
				    properties[name] = (string)value;
				    break;
				}
				switch (string.Compare(name, "DNIS")) {
				case 0:
				    properties[name] = (string)value;
				    break;
				}
				switch (string.Compare(name, "Reasons")) {
				case 0:
				    properties[name] = (KeyValueCollection)value;
				    break;
				}
				switch (string.Compare(name, "Extensions")) {
				case 0:
				    properties[name] = (KeyValueCollection)value;
				    break;
				}
			}
		}
		
		/// <summary>
		/// Determines if message has an attribute.
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>True - has attribute, False - don't have.</returns>
		public override bool Contains(string name)
		{
			// True for a field that is still only encoded, so Contains can be true while
			// Properties does not yet hold the key.
			return properties.Contains(name)
				|| this.lazyParser.HasAttribute(name);
		}


        /// <summary>
        /// Converts all of the instance attributes to the string representation.
        /// </summary>
        /// <returns>A string of attributes.</returns>
        /// <remarks>The method is used internally by ToString() and can be used by derived classes.</remarks>
        /// <param name="hide">Hides the attributes carrying a security information</param>
        /// <param name="truncate">If true, then the size of the message integer attributes is printed instead of its value.  An array size is printed as the sizeof(array)/size of element.  This is useful for debugging irregularities from different sides of distribution.</param>    
       public override string ToString(bool hide, bool truncate)
       {
           // Formatting is handed to the shared helper, which works from this instance's
           // Properties and AttrsInfo.
           return ToStringHelper.ToString(this, hide, truncate);
       }
    }
}
