using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using System;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <summary>
	///This class represents TGiveSilenceTreatment from Universal Routing Protocol (URS).
	/// <para />Send this request to ask the receiving T-Server to play silence for the other party (the party on the other end of the connection) for the call identified by the <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ThisDN">thisDN</see> and <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ConnID">connID</see> parameters until an error occurs or a new connection is established for the party.
	///Connection ID must be that received in a previous T-Server event, such as <see cref="T:Torravan.Platform.Voice.Protocols.TServer.Events.EventRouteRequestData"/>.
	///A party cannot hear silence until put on hold, the call is queued, or dialing progress is detected by the T-Server as being put on hold.
	///<para>InfrastructureSide</para>
	/// Internal Tserver to Tserver call
	///<para>CallPropagation</para>
	/// Forwarded to its destination
	///<para>ClassOfService</para>
	/// Non chat interaction, no real time constraint if 1st flag is unset
	///</summary>
	[System.Serializable]
	internal sealed class RequestGiveSilenceTreatmentData : RequestGiveSilenceTreatment, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region ATTRIBUTE INFO
		/// <summary>
		/// Static metadata shared by all instances, keyed like properties and filled once in the
		/// static constructor.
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
        /// </remarks>

        /// <summary>
        /// <para>Attribute Info for ConnID</para>
        /// <para>Attribute Codec: ConnectionId</para>
        /// <para>Attribute Name: AttributeConnID</para>
        /// <para>Attribute Id: 9</para>
        /// </summary>
        /// <remarks>
        /// Connection ID which should be used to initiate a call.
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
	    #endregion
        #endregion

        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        /// <summary/>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        ///  The simple constructor to create an empty instance.
        /// </summary>
        public RequestGiveSilenceTreatmentData()
        {
            // The parser holds a back reference to this message and must exist before lazy getters
            // run.
            lazyParser = new CodecLazyParser(this);
        }
        
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// A key that is present marks the field as set even with a null value.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// The constructor with all of the required/known parameters.
        /// </summary>
        /// <param name="thisDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ThisDN">thisDN</see> attribute's value.</param>
        /// <param name="connID">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ConnID">connID</see> attribute's value.</param>
        /// <param name="reasons">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.Reasons">reasons</see> attribute's value.</param>
        /// <param name="extensions">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.Extensions">extensions</see> attribute's value.</param>
        public RequestGiveSilenceTreatmentData(string thisDN, 
			ConnectionId connID, 
			KeyValueCollection reasons, 
			KeyValueCollection extensions)
			: this()
		{
			// All four fields are stored even when null, so Contains reports each one as present.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        #region ATTRIBUTE INFO INITIALIZATION
		/// <summary>
		/// There is no ClientID or MusicPath entry, so only these five names carry metadata.
		/// </summary>
		static RequestGiveSilenceTreatmentData()
		{
			attrsInfo = new Hashtable();
		    
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
		    
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
		    
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
		    
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
		    
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
        #endregion

        /// <summary>
        /// The constructor with the basic parameters.
        /// </summary>
        /// <param name="thisDN">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ThisDN">thisDN</see> attribute's value.</param>
        /// <param name="connID">The <see cref="P:Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestGiveSilenceTreatmentData.ConnID">connID</see> attribute's value.</param>
        public RequestGiveSilenceTreatmentData(string thisDN, 
			ConnectionId connID)
			: this()
		{
			// Reasons and Extensions stay absent, so their getters try the parser and then return
			// defaults.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}
		
        /// <summary>
        /// Unique data item identifier, within a call context.
        /// </summary>
        public override int ReferenceID
		{
			get					{ 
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
        /// </summary>
        public override ConnectionId ConnID
		{
			get					{ 
				// Decodes on first read only; a value set directly is kept.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
				    lazyParser.Parse("ConnID");
				}
				return properties.Contains("ConnID")
				                       ? (ConnectionId) properties["ConnID"]
				                       : (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set { 
				properties["ConnID"] = value; 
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
				// Key-value decoding on first read; the returned collection is the stored
				// instance.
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
        /// Returns a collection of non-null field values in key/value pair format. Do not modify any returned key/value.
        /// </summary>
        public System.Collections.IDictionary Properties
		{
			// Returns the live dictionary, without any still-encoded fields.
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
			get { return packagers; }
		}


		/// <summary>
		/// Returns ReferenceID.
		/// </summary>
		public object RetrieveReference()
		{
			// Unset gives null rather than the int default.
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
			// Null keeps the existing value; a non-int value throws InvalidCastException.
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
				if (properties.Contains(name))
				{
				    return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
				    // Parsing is expected to place the decoded value under the same key read on
				    // the next line.
				    lazyParser.Parse(name);
				}
				return properties[name];
			}
			set			{
				// Names outside these five are ignored without error; casts throw on a wrong type.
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
			// True for encoded fields that Properties does not yet contain.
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
           return ToStringHelper.ToString(this, hide, truncate);
       }
    }
}
