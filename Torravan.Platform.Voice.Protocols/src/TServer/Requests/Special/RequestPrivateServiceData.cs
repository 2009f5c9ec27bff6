/*
 * A request data object stores seven named values in a per-instance dictionary and describes each
 * one in a static attrsInfo table shared by all instances. ReferenceID, PrivateMsgID and ThisDN
 * are read from the dictionary alone. ConnID, UserData, Reasons and Extensions are decoded through
 * a CodecLazyParser, created in the constructor, the first time they are read while absent. The
 * setters, the string indexer and the constructors all write the same dictionary, so an explicit
 * value always takes precedence over a decoded one. Contains answers true for both stored and
 * decodable names.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net.Sockets;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;





namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
	/// <summary>
	/// Sealed. The overridden properties, and the end_point, protocolDescr and protId fields
	/// written below, come from the base class RequestPrivateService.
	/// </summary>
	[Serializable] 
	sealed class RequestPrivateServiceData : RequestPrivateService, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private System.Collections.ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

        public string GetEnumDescription(System.Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, (int) val);
        }

        /// <summary>
        /// Shared by the typed properties, the indexer and Properties. A stored null counts as
        /// present, so getters return it rather than a default.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestPrivateServiceData()
		{
			lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// Stores all six keys, nulls included. For example, userData = null makes UserData return
        /// null and skips decoding.
        /// </summary>
        public RequestPrivateServiceData(int privateMsgID, string thisDN, ConnectionId connID, Torravan.Platform.Commons.Collections.KeyValueCollection userData, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions)
     			:
				this()
		{
			properties["PrivateMsgID"] = privateMsgID;
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["UserData"] = userData;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        static RequestPrivateServiceData()
        {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // PrivateMsgID is an int described with plain AttributeInfo, like ReferenceID. ConnID
            // uses ConnectionIdCodec, and the three KeyValueCollection entries use KeyValueCodec.
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
        /// <summary>
        /// Sets only PrivateMsgID and ThisDN. ConnID, UserData, Reasons and Extensions stay unset,
        /// so each is decoded or defaulted on first read.
        /// </summary>
        public RequestPrivateServiceData(int privateMsgID, string thisDN)
     			:
				this()
		{
			properties["PrivateMsgID"] = privateMsgID;
			properties["ThisDN"] = thisDN;
		}

        public override int ReferenceID
		{
			get
			{
                if(properties.Contains("ReferenceID"))
                {
                    return (int) properties["ReferenceID"];
                }

                return (int) NullValues.GetDefault(typeof(int));
            }
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		
        public override int PrivateMsgID
		{
			get
			{
                // Dictionary only: an absent PrivateMsgID gives the NullValues default for int,
                // never a decoded value.
                if(properties.Contains("PrivateMsgID"))
                {
                    return (int) properties["PrivateMsgID"];
                }

                return (int) NullValues.GetDefault(typeof(int));
            }
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}
		
        public override string ThisDN
		{
			get
			{
                if(properties.Contains("ThisDN"))
                {
                    return (string) properties["ThisDN"];
                }

                return (string) NullValues.GetDefault(typeof(string));
            }
			set
			{
				properties["ThisDN"] = value;
			}
		}
		
        public override ConnectionId ConnID
		{
			get
			{
			    if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
    			{
    			    lazyParser.Parse("ConnID");
    			}		
				
                if(properties.Contains("ConnID"))
                {
                    return (ConnectionId) properties["ConnID"];
                }

                return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
            }
			set
			{
				properties["ConnID"] = value;
			}
		}
		
        public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
			    // Parse runs only when the parser knows UserData and nothing is stored yet.
			    // Afterwards the dictionary is checked again, and the default is used if Parse
			    // stored nothing.
			    if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
    			{
    			    lazyParser.Parse("UserData");
    			}		
				
                if(properties.Contains("UserData"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["UserData"];
                }

                return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
			set
			{
				properties["UserData"] = value;
			}
		}
		
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
			    if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
    			{
    			    lazyParser.Parse("Reasons");
    			}		
				
                if(properties.Contains("Reasons"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Reasons"];
                }

                return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
			set
			{
				properties["Reasons"] = value;
			}
		}
		
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
			    if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
    			{
    			    lazyParser.Parse("Extensions");
    			}		
				
                if(properties.Contains("Extensions"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extensions"];
                }

                return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
			set
			{
				properties["Extensions"] = value;
			}
		}
		#region IDataSupport implementation

		/// <summary>
		/// Returns the live dictionary, so writes through it skip the indexer's casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// The static table is shared, so any change through this property reaches every instance.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo	
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region IEndpointSupport implementation
		/// <summary>
		/// The getter reads the base Endpoint property; the setter assigns the inherited end_point
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion

		#region IProtocolDescriptionSupport implementation

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId implementation

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region IPackageCustomizer implementation


		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#endregion

		#region IReferenceable implementation

		/// <summary>
		/// Distinguishes no reference (null) from a stored int, which comes back boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// Null is ignored, so an existing ReferenceID survives; any non-int value throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}

		#endregion

		#region IMessage Members

		public override object this[string name]
		{
			get
			{
				// Returns a stored entry first. Otherwise it tries the parser, and a name held by
				// neither returns null.
				if(properties.Contains(name))
				{
					return properties[name];
				}

				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				
				return properties[name];
			}
			set
			{
				// Names are matched with culture-sensitive string.Compare. Each match casts to the
				// declared type, so a wrong type throws, and null for either int key throws on
				// unboxing. Unmatched names are ignored.
				if(string.Compare(name, "ReferenceID") == 0) {
					properties[name] = (int)value; return;
				}

				if(string.Compare(name, "PrivateMsgID") == 0) {
					properties[name] = (int)value; return;
				}

				if(string.Compare(name, "ThisDN") == 0) {
					properties[name] = (string)value; return;
				}

				if(string.Compare(name, "ConnID") == 0) {
					properties[name] = (ConnectionId)value; return;
				}

				if(string.Compare(name, "UserData") == 0) {
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}

				if(string.Compare(name, "Reasons") == 0) {
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}

				if(string.Compare(name, "Extensions") == 0) {
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}

			}
		}

        public override bool Contains(string name)
		{
			// Can be true for a value not yet decoded; reading it through the indexer or its
			// property triggers the decode.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            // Formats this message through ToStringHelper, passing on the hide and truncate flags.
            return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion

    }
}
