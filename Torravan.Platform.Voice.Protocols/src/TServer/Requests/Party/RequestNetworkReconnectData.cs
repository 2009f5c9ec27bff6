using System;
using System.Collections;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	#region message internal custom implementation
	/// This class is automatically generated. Do not attempt to change
    /// this code manually
	#endregion message internal custom implementation

	/// <summary>
	/// The RequestNetworkReconnect request, sent by either the new or the old
    ///	parent to a network T-Server, requests that the T-Server redirect the
    ///	corresponding call to its previous destination. In contrast to the
    ///	underlying voice protocol, the client's requests are executed in both
    ///	consultation and non-consultation conditions in a consistent way.
    ///	<br />
    ///	Both the new and the old parent can send this request, but a request
    ///	sent by the old parent is ignored if the new parent has already sent
    ///	its request.
    ///	

	/// </summary>
	[Serializable]
	#region message internal custom implementation
	internal sealed class RequestNetworkReconnectData : RequestNetworkReconnect, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	#endregion message internal custom implementation
	{
        #region Properties
        /// <summary>
        /// Static descriptor table shared by every instance; it maps each property name to its
        /// protocol attribute, numeric id and value type.
        /// </summary>
        private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
        #endregion Properties

        #region Enum descriptions
        /// <summary>
        /// Uses the shared T-Server enum description table.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
        	return TServerEnumDescription.GetDescription(enumType, val);
		}
        #endregion

        #region IMessageData Members
		/// <summary>
		/// Stores only attributes that are set or already decoded; an absent key means "not yet
		/// present" to the getters and to Contains.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		#region Constructors
		public RequestNetworkReconnectData()
		{
			// The parser is bound to this instance so that decoded values land in this object's
			// dictionary.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// All five keys are stored even when an argument is null, so those names are treated as
		/// present and are never lazily decoded.
		/// </summary>
		public RequestNetworkReconnectData(
								string thisDN
								, ConnectionId connID
								, string homeLocation
								, KeyValueCollection reasons
								, KeyValueCollection extensions) : this()
		{
        
		 	properties["ThisDN"] = thisDN;
			
		 	properties["ConnID"] = connID;
			
			properties["HomeLocation"] = homeLocation;
			
			properties["Reasons"] = reasons;
			
			properties["Extensions"] = extensions;
			
		}


        /// <summary>
        /// ConnID, Reasons and Extensions are registered with codecs because they are structured
        /// values; the other attributes are plain scalars.
        /// </summary>
        static RequestNetworkReconnectData()
        {
            attrsInfo = new Hashtable();

            attrsInfo["ReferenceID"] = new AttributeInfo(typeof (Int32), "AttributeReferenceID", "2", false, false, true, false);

            attrsInfo["ThisDN"] = new AttributeInfo(typeof (System.String), "AttributeThisDN", "20", false, false, true, false);

            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeConnID", "9", false, false, true, false);

            attrsInfo["HomeLocation"] = new AttributeInfo(typeof (System.String), "AttributeHomeLocation", "75", false, false, true, false);

            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeReasons", "17", false, false, true, false);

            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }

		/// <summary>
		/// Only ThisDN and ConnID are stored; the remaining attributes stay absent.
		/// </summary>
		public RequestNetworkReconnectData(string thisDN
								, ConnectionId connID) : this()
		{
        
		 	properties["ThisDN"] = thisDN;
			
		 	properties["ConnID"] = connID;
			
		}
		#endregion Constructors
		
		/// <summary>
		/// Identifies the reference to the call that the party will make or join, if the operation does not
		///             fail. Generated locally by T-Servers and ignored in the event if the request fails:
		///             or matches the value sent in the corresponding request
		/// </summary>
		public override System.Int32 ReferenceID  
		{ 
			get 
			{
				// Not lazily decoded; when the key is absent, the Int32 null default is returned.
				if( properties.Contains("ReferenceID") ) 
				{
					return (System.Int32)(properties["ReferenceID"]);
				} 
				else 
				{
					return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
				}
			} 
			set 
			{
				properties["ReferenceID"] = value;
			}
		}


		

		/// <summary>
		/// Identifies the terminating DN, i.e., the DN used to establish a call. In the
		///             current environment, this is the ThisDN in which a call is:
		///             or an empty string () if the operation fails
		/// </summary>
		public override System.String ThisDN  
		{ 
			get 
			{
				if( properties.Contains("ThisDN") ) 
				{
					return (System.String)(properties["ThisDN"]);
				} 
				else 
				{
					return (System.String)NullValues.GetDefault(typeof (System.String));
				}
			} 
			set 
			{
				properties["ThisDN"] = value;
			}
		}


		

		/// <summary>
		/// It identifies the established call on the link between the customer and a
		///             T-Server. NOTE: Although the value of this attribute is unique for a specific call at any
		///             specific moment in time, it may re-occur with time. Since this attribute is the only
		///             way of distinguishing between the calls handled by a switch, you should take care
		///             that at any specific point of time the calls being processed by a switch are distinctly
		///             identified by the the value of this attribute. Very long uptimes of a specific T-Server
		///             will eventually exhaust the range of possible IDNs and result in re-occurrence of such
		///             values which represent different calls done by different transactions.
		/// </summary>
		public override ConnectionId ConnID  
		{ 
			get 
			{
				// Parses only while the key is absent, so a value the caller has set is never
				// replaced by decoded data.
				if( lazyParser != null && lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) 
				{
					lazyParser.Parse("ConnID");
				}
				// Parse may add nothing, so presence is rechecked before casting.
				if( properties.Contains("ConnID") ) 
				{
					return (ConnectionId)(properties["ConnID"]);
				} 
				else 
				{
					return (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
				}
			} 
			set 
			{
				properties["ConnID"] = value;
			}
		}


		

		/// <summary>
		/// It identifies the node that was home parent before network reconnection of
		///             the call. Empty if the host parent is a peer T-Server, or if the call is a local consultation:
		///             An object of type after a successful network reconnection.
		/// </summary>
		public override System.String HomeLocation  
		{ 
			get 
			{
				if( properties.Contains("HomeLocation") ) 
				{
					return (System.String)(properties["HomeLocation"]);
				} 
				else 
				{
					return (System.String)NullValues.GetDefault(typeof (System.String));
				}
			} 
			set 
			{
				properties["HomeLocation"] = value;
			}
		}


		

		/// <summary>
		/// This attribute, if present and not empty, identifies the cause of a particular
		///             event or request. Note that, if the value of this attribute is empty, then the attribute
		///             does not appear in a message. This attribute will be considered a key-value
		///             collection in the (as opposed to its current status in this:
		///             release) release.
		/// </summary>
		public override KeyValueCollection Reasons  
		{ 
			get 
			{
				// Decode-once guard, as for ConnID.
				if( lazyParser != null && lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) 
				{
					lazyParser.Parse("Reasons");
				}
				if( properties.Contains("Reasons") ) 
				{
					return (KeyValueCollection)(properties["Reasons"]);
				} 
				else 
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
				}
			} 
			set 
			{
				properties["Reasons"] = value;
			}
		}


		

		/// <summary>
		/// This attribute, if present and not empty, identifies extended attributes.
		///             Extended attributes are not standard for a particular event or request,
		///             and are present only in environments that feature additional switch-specific
		///             services not represented by the T-Library. Note that if value of this attribute is
		///             empty, then the attribute does not appear in a message.
		/// </summary>
		public override KeyValueCollection Extensions  
		{ 
			get 
			{
				// Decode-once guard, as for ConnID.
				if( lazyParser != null && lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) 
				{
					lazyParser.Parse("Extensions");
				}
				if( properties.Contains("Extensions") ) 
				{
					return (KeyValueCollection)(properties["Extensions"]);
				} 
				else 
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
				}
			} 
			set 
			{
				properties["Extensions"] = value;
			}
		}


		
        
        /// <summary>
        /// Returns the live dictionary that the codec and lazy parser share with the typed
        /// accessors.
        /// </summary>
        public IDictionary Properties
        {
       		get { return properties; }
  		}

        public IDictionary AttrsInfo
        {
        	get { return attrsInfo; }
        }

		#region IEndpointSupport Members
		/// <summary>
		/// Reads come from the base class; writes set the inherited field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}
		#endregion IEndpointSupport Members

        #region IProtocolDescriptionSupport Members
        public void SetProtocolDescription(ProtocolDescription pd){
			protocolDescr = pd;
        }
        #endregion IProtocolDescriptionSupport Members
        
        #region IUpdatableProtocolId Members
        public void SetProtocolId(Int32 prot_id){
			protId = prot_id;
		}
        #endregion IUpdatableProtocolId Members

		#region message internal custom implementation
		public System.Collections.IList CustomPackagers
		{
			get { return packagers; }
		}

		private System.Collections.ArrayList packagers;
		#endregion message internal custom implementation
		
		#endregion IMessageData Members
        
        #region IReferenceable implementation

        /// <summary>
        /// Returns null when unset, which keeps "no reference" distinct from the value 0.
        /// </summary>
        public object RetrieveReference()
        {
            return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
        }

        public void UpdateReference(object reference)
        {
            // A null argument is ignored, so it never clears a ReferenceID that is already stored.
            if (reference == null)
                return;
            ReferenceID = (int)reference;
        }
        #endregion
        
        #region Indexer

		public override object this[string name]
		{
			get
			{
				// Values already stored, including null, take precedence over lazy decoding.
				if (properties.Contains(name))
				{
					return properties[name];
				}

				if ((lazyParser != null) && lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Yields null for unknown names or undecodable attributes instead of throwing.
				return properties[name];
			}
			set
			{
			
		 		// The name match is ordinal and case-sensitive; each cast rejects a mistyped value
		 		// before it is stored.
		 		if (string.Compare(name, "ReferenceID") == 0)
		 		{
		 			this.properties[name] = (System.Int32)value;
					return;
		 		}
			
		 		if (string.Compare(name, "ThisDN") == 0)
		 		{
		 			this.properties[name] = (System.String)value;
					return;
		 		}
			
		 		if (string.Compare(name, "ConnID") == 0)
		 		{
		 			this.properties[name] = (ConnectionId)value;
					return;
		 		}
			
		 		if (string.Compare(name, "HomeLocation") == 0)
		 		{
		 			this.properties[name] = (System.String)value;
					return;
		 		}
			
		 		if (string.Compare(name, "Reasons") == 0)
		 		{
		 			this.properties[name] = (KeyValueCollection)value;
					return;
		 		}
			
		 		if (string.Compare(name, "Extensions") == 0)
		 		{
		 			this.properties[name] = (KeyValueCollection)value;
					return;
		 		}
			}
		}

		/// <summary>
		/// Reports attributes that are stored or still pending in the undecoded data, without
		/// decoding them.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}
		#endregion

		#region ToString()
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

	}


}
