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
	/// The RequestNetworkSingleStepTransfer request, sent by either the new being
    ///	added new parent to a network T-Server, requests that the T-Server initiate
    ///	a single-step transfer of an existing call represented by the this (or
    ///	original) party. The new being added parent - the transfer initiator that
    ///	has initiated a TRANSFER scenario by sending a request to the old (or
    ///	original) parent - must append the user data part both in this request
    ///	and in the preceding request sent to the original parent. In contrast
    ///	to the call scenario description in the underlying voice protocol, the
    ///	client's requests are executed in both consultation and non-consultation
    ///	conditions in a consistent way.
    ///	<br />
    ///	T-Server replies to the request by generating one of the following
    ///	events:
    ///	<ul>
    ///	<li>
    ///	EventRouteRequest() followed ultimately by either the
    ///	EventPartyChanged() provided that the transfer initiator is a
    ///	party to the call and the original party is released.
    ///	</li>
    ///	<li>
    ///	EventError() if request fails.
    ///	</li>
    ///	</ul>
    ///	All other parties to the call (including call party of unmonitored
    ///	types of devices) must be informed by EventPartyChanged() about
    ///	the call's final destination.
    ///	<br />
    ///	If the transfer initiator makes the transfer complete by going on
    ///	hook, then the transaction completes and the appropriate event(s)
    ///	are sent.
    ///	<br />
    ///	Only the new being added parent may send this request, but this
    ///	request is ignored should it arrive after the completion of the
    ///	scenario for network single-step transfer.
    ///	

	/// </summary>
	[Serializable]
	#region message internal custom implementation
	internal sealed class RequestNetworkSingleStepTransferData : RequestNetworkSingleStepTransfer, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	#endregion message internal custom implementation
	{
        #region Properties
        /// <summary>
        /// Shared descriptor table for this message type, covering eight attributes including
        /// OtherDN and Location.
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
		/// Only set or decoded attributes live here; key absence is the meaning of "not present"
		/// for every accessor.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		#region Constructors
		public RequestNetworkSingleStepTransferData()
		{
			// The parser writes decoded attributes back into this instance's dictionary.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// All seven keys are stored even when an argument is null, which marks them as present and
		/// bypasses lazy decoding for those names.
		/// </summary>
		public RequestNetworkSingleStepTransferData(
								string thisDN
								, ConnectionId connID
								, string otherDN
								, string homeLocation
								, string location
								, KeyValueCollection reasons
								, KeyValueCollection extensions) : this()
		{
        
		 	properties["ThisDN"] = thisDN;
			
		 	properties["ConnID"] = connID;
			
		 	properties["OtherDN"] = otherDN;
			
			properties["HomeLocation"] = homeLocation;
			
			properties["Location"] = location;
			
			properties["Reasons"] = reasons;
			
			properties["Extensions"] = extensions;
			
		}


        /// <summary>
        /// OtherDN and Location are plain string attributes; ConnID, Reasons and Extensions need
        /// codecs to decode their structured values.
        /// </summary>
        static RequestNetworkSingleStepTransferData()
        {
            attrsInfo = new Hashtable();

            attrsInfo["ReferenceID"] = new AttributeInfo(typeof (Int32), "AttributeReferenceID", "2", false, false, true, false);

            attrsInfo["ThisDN"] = new AttributeInfo(typeof (System.String), "AttributeThisDN", "20", false, false, true, false);

            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeConnID", "9", false, false, true, false);

            attrsInfo["OtherDN"] = new AttributeInfo(typeof (System.String), "AttributeOtherDN", "24", false, false, true, false);

            attrsInfo["HomeLocation"] = new AttributeInfo(typeof (System.String), "AttributeHomeLocation", "75", false, false, true, false);

            attrsInfo["Location"] = new AttributeInfo(typeof (System.String), "AttributeLocation", "69", false, false, true, false);

            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeReasons", "17", false, false, true, false);

            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }

		/// <summary>
		/// Stores ThisDN, ConnID and OtherDN; HomeLocation, Location, Reasons and Extensions stay
		/// absent until set or decoded.
		/// </summary>
		public RequestNetworkSingleStepTransferData(string thisDN
								, ConnectionId connID
								, string otherDN) : this()
		{
        
		 	properties["ThisDN"] = thisDN;
			
		 	properties["ConnID"] = connID;
			
		 	properties["OtherDN"] = otherDN;
			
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
				// ReferenceID comes only from the dictionary; when absent it falls back to the
				// Int32 null default.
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
				// Decodes only while absent, so a caller-assigned ConnID survives later reads.
				if( lazyParser != null && lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) 
				{
					lazyParser.Parse("ConnID");
				}
				// Rechecked because Parse may not add the key.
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
		/// Identifies the other busy (initial or held) party in a two-party conversation.
		///             or an empty string () if the operation fails
		/// </summary>
		public override System.String OtherDN  
		{ 
			get 
			{
				// OtherDN has no lazy-decode step; a message whose OtherDN was never stored
				// directly reads the string null default.
				if( properties.Contains("OtherDN") ) 
				{
					return (System.String)(properties["OtherDN"]);
				} 
				else 
				{
					return (System.String)NullValues.GetDefault(typeof (System.String));
				}
			} 
			set 
			{
				properties["OtherDN"] = value;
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
		/// Indicates the ID of the location of the participant (trunk or station).
		/// </summary>
		public override System.String Location  
		{ 
			get 
			{
				// Location, like the other string attributes here, is read from the dictionary
				// only.
				if( properties.Contains("Location") ) 
				{
					return (System.String)(properties["Location"]);
				} 
				else 
				{
					return (System.String)NullValues.GetDefault(typeof (System.String));
				}
			} 
			set 
			{
				properties["Location"] = value;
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
				// Decode-once guard keeps a replaced collection from being overwritten.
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
				// Decode-once guard, as for Reasons.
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
        /// The live dictionary is shared with the codec; changes made through it are visible to the
        /// typed properties.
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

        public object RetrieveReference()
        {
            // Null when unset, so a missing reference is distinct from a reference of 0.
            return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
        }

        public void UpdateReference(object reference)
        {
            // A null argument keeps the current ReferenceID rather than clearing it.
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
				// A stored value, even null, is returned without consulting the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}

				if ((lazyParser != null) && lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Null for names that are neither stored nor decodable.
				return properties[name];
			}
			set
			{
			
		 		// The match is ordinal and case-sensitive, with a type cast per attribute; a name
		 		// outside these eight is silently ignored and nothing is stored.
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
			
		 		if (string.Compare(name, "OtherDN") == 0)
		 		{
		 			this.properties[name] = (System.String)value;
					return;
		 		}
			
		 		if (string.Compare(name, "HomeLocation") == 0)
		 		{
		 			this.properties[name] = (System.String)value;
					return;
		 		}
			
		 		if (string.Compare(name, "Location") == 0)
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
		/// Counts attributes that are still undecoded as present, without parsing them.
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
