/*
 * Two near-identical request classes keep their field values in a per-instance dictionary keyed by
 * attribute name. They describe each name in a static attrsInfo table shared by all instances of
 * the class. The constructor binds a CodecLazyParser to the instance. ConnID, Reasons and
 * Extensions are decoded through that parser the first time they are read while still absent.
 * ReferenceID and ThisDN come from the dictionary alone. The typed properties, the string indexer,
 * Contains and the constructors all use the same dictionary, so a stored value always takes
 * precedence over the parser.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net.Sockets;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;





namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	/// <summary>
	/// Sealed payload class. The overridden properties, and the end_point, protocolDescr and protId
	/// fields written below, come from the base class RequestSetMuteOn.
	/// </summary>
	[Serializable] 
	sealed class RequestSetMuteOnData : RequestSetMuteOn, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
        /// <summary>
        /// Built once by the static constructor and shared by every instance. Its keys are the same
        /// strings used as keys in properties, so a name can be looked up in both.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Bound to this instance at construction and used to decode a single attribute by name on
        /// demand.
        /// </summary>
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
        /// Holds every value that has been set or decoded. A key present with a null value counts
        /// as present, so getters return that null instead of the NullValues default.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestSetMuteOnData()
		{
			// Every other constructor chains here, so the parser exists before any property can be
			// read.
			lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// All four keys are stored even when an argument is null. For example, passing null
        /// reasons makes Contains("Reasons") true and Reasons return null without consulting the
        /// parser.
        /// </summary>
        public RequestSetMuteOnData(string thisDN, ConnectionId connID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions)
     			:
				this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        static RequestSetMuteOnData()
        {
            // Each entry pairs a property name with its CLR type, an attribute name and a number
            // string. ConnID, Reasons and Extensions use CodecAttributeInfo with the codec for
            // their type; the int and string entries use plain AttributeInfo. ReferenceID has an
            // entry although no constructor sets it.
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
		/// <summary>
		/// Leaves Reasons and Extensions unset, so their getters may still decode them or fall back
		/// to defaults.
		/// </summary>
		public RequestSetMuteOnData(string thisDN, ConnectionId connID)
     			:
				this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}

        public override int ReferenceID
		{
			get
			{
                // Only the dictionary is read here; an absent ReferenceID yields the NullValues
                // default for int rather than a decoded value.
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
			    // Decodes at most once: once a value is stored, whether by Parse or by the setter,
			    // this branch is skipped, so an explicitly set value takes precedence over the
			    // encoded one.
			    if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
    			{
    			    lazyParser.Parse("ConnID");
    			}		
				
                // Checked again after Parse; if parsing stored nothing under this key, the
                // NullValues default is returned instead.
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
		
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
			    // Same decode-once pattern as ConnID, keyed on "Reasons".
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
			    // Same decode-once pattern, keyed on "Extensions".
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
		/// Exposes the live dictionary rather than a copy, so callers writing through it bypass the
		/// indexer's type casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// Returns the shared static table, so changes made through it affect every instance of
		/// this class.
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
		/// Explicit implementation, reachable only through IEndpointSupport. Reading goes through
		/// the base Endpoint property, while writing sets the inherited end_point field directly.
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

		public object RetrieveReference()
		{
			// Returns null rather than the int default when no ReferenceID was ever stored, so
			// callers can tell an unset reference from a stored one.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves any existing ReferenceID untouched; a non-int object makes
			// the cast throw InvalidCastException.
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
				// A stored value wins. Otherwise the parser is tried, and a name it does not know
				// returns null because HybridDictionary yields null for a missing key.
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
				// Each known name is cast to its declared type before storing, so a wrong type
				// throws InvalidCastException and a null ReferenceID throws on unboxing. Any other
				// name is silently ignored.
				if(string.Compare(name, "ReferenceID") == 0) {
					properties[name] = (int)value; return;
				}

				if(string.Compare(name, "ThisDN") == 0) {
					properties[name] = (string)value; return;
				}

				if(string.Compare(name, "ConnID") == 0) {
					properties[name] = (ConnectionId)value; return;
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
			// True when the value is stored or the parser reports the attribute, so it can be true
			// before the value has been decoded.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting, including what hide and truncate do, is left to ToStringHelper.
            return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion

    }
	/// <summary>
	/// Same layout and behaviour as the class above, with its own static attrsInfo table and its
	/// own instance dictionary.
	/// </summary>
	[Serializable] 
	sealed class RequestSetMuteOffData : RequestSetMuteOff, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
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

        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestSetMuteOffData()
		{
			lazyParser = new CodecLazyParser(this);
		}

        public RequestSetMuteOffData(string thisDN, ConnectionId connID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions)
     			:
				this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        /// <summary>
        /// Builds the same five entries as the table above; the two tables are separate objects, so
        /// changing one does not reach the other.
        /// </summary>
        static RequestSetMuteOffData()
        {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
		/// <summary>
		/// Leaves Reasons and Extensions unset, so their getters may still decode them or fall back
		/// to defaults.
		/// </summary>
		public RequestSetMuteOffData(string thisDN, ConnectionId connID)
     			:
				this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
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
			    // Parse runs only while the key is absent, so repeated reads decode once and a set
			    // value is never overwritten.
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

		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		public System.Collections.IDictionary AttrsInfo	
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region IEndpointSupport implementation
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

		public object RetrieveReference()
		{
			// Null when unset, otherwise the ReferenceID as a boxed int.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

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
				// Names are matched one by one; a name matching none of the five falls through
				// every test and is dropped without error.
				if(string.Compare(name, "ReferenceID") == 0) {
					properties[name] = (int)value; return;
				}

				if(string.Compare(name, "ThisDN") == 0) {
					properties[name] = (string)value; return;
				}

				if(string.Compare(name, "ConnID") == 0) {
					properties[name] = (ConnectionId)value; return;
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
			// Either source is enough, so the value may still be undecoded when this returns true.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion

    }
}
