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
	/// The RequestNetworkMerge request, sent by either the new or the old
    ///	parent to a network T-Server, requests that the T-Server merge the calls
    ///	represented by the current and the other party into a conference call.
    ///	The T-Server must monitor the resulting conference (local or network)
    ///	and generate the EventEstablished() event and send it back to the client
    ///	if and only if the conference has been successfully established in the
    ///	network; otherwise, the T-Server must generate an EventError event and
    ///	send it back to the client in the same way. In contrast to the underlying
    ///	voice protocol, the client's requests are executed in both consultation
    ///	and non-consultation conditions in a consistent way.
    ///	<br />
    ///	Both the new and the old parent can send this request, but a request
    ///	sent by the old parent is ignored if the new parent has already sent
    ///	its request.
    ///	

	/// </summary>
	[Serializable]
	#region message internal custom implementation
	internal sealed class RequestNetworkMergeData : RequestNetworkMerge, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	#endregion message internal custom implementation
	{
        #region Properties
        /// <summary>
        /// Static per-type table of attribute descriptors keyed by property name; every instance
        /// shares it and the codec uses it to map names to wire attributes and their types.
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
        /// Delegates to the T-Server enum description table, so descriptions stay consistent across
        /// all messages of this protocol.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
        	return TServerEnumDescription.GetDescription(enumType, val);
		}
        #endregion

        #region IMessageData Members
		/// <summary>
		/// Holds only attributes that have been set or already decoded; a key that is absent means
		/// "not present yet", which the getters and Contains rely on.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		#region Constructors
		public RequestNetworkMergeData()
		{
			// The lazy parser is created with this instance so that decoding writes directly into
			// this object's property dictionary.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Every key is stored even when its argument is null, so Properties.Contains returns true
		/// for all five names afterwards and the lazy parser is never consulted for them.
		/// </summary>
		public RequestNetworkMergeData(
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
        /// Each entry pairs a CLR type with a protocol attribute name and numeric attribute id;
        /// ConnID, Reasons and Extensions carry a codec type because they are not plain scalars.
        /// </summary>
        static RequestNetworkMergeData()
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
		/// Minimal form: only ThisDN and ConnID are stored, and the other attributes stay absent
		/// until set or decoded.
		/// </summary>
		public RequestNetworkMergeData(string thisDN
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
				// ReferenceID is never lazily decoded here; it is read only from the dictionary,
				// with the type's null default when absent.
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
				// Decode on first read only: the dictionary check stops a second parse from
				// overwriting a value that was already decoded or set by the caller.
				if( lazyParser != null && lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) 
				{
					lazyParser.Parse("ConnID");
				}
				// Parse may still leave the key absent, so presence is checked again before the
				// cast.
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
				// Same decode-once pattern as ConnID, so a collection the caller has replaced is
				// not overwritten by the raw data.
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
				// Same decode-once pattern as Reasons.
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
        /// Exposes the live dictionary rather than a copy, so the codec and the lazy parser both
        /// read and write the same storage as the typed properties.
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
		/// Explicit implementation: reads go through the base class, writes assign the inherited
		/// field directly.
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

        public object RetrieveReference()
        {
            // Null rather than 0 when unset, so callers can tell a missing reference from a
            // reference of zero.
            return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID untouched instead of clearing it.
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
				// A value already in the dictionary wins over the raw data, even when that value
				// is null.
				if (properties.Contains(name))
				{
					return properties[name];
				}

				if ((lazyParser != null) && lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// For an unknown name, or when decoding yields nothing, this returns null from the
				// dictionary rather than throwing.
				return properties[name];
			}
			set
			{
			
		 		// Each known name is cast to its declared type, so a value of the wrong type fails
		 		// with InvalidCastException before it is stored. The comparison is ordinal and
		 		// case-sensitive.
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
		/// True if the attribute is already stored or still available in the undecoded data;
		/// checking does not trigger decoding.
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
