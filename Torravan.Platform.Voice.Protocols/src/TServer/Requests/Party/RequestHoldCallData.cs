/*
 * Keeps the attributes of a RequestHoldCall in a per-instance dictionary keyed by attribute name,
 * described by a static table of type, name string and optional codec per attribute. Values from
 * constructors, typed setters and the string indexer go straight into the dictionary. Reading
 * ConnID, Reasons or Extensions, or any name through the indexer, first lets the lazy parser
 * decode that attribute if it holds it and nothing is stored yet. Typed getters return
 * NullValues.GetDefault for an absent key. Other members expose the dictionary, table and parser
 * and forward endpoint, protocol and reference data to the base request.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	using System;
	using System.Collections;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Voice.Protocols.Internal;
	
	[Serializable]
	internal sealed class RequestHoldCallData : RequestHoldCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Static attributes section

		/// <summary>
		/// Static, so one attribute table filled by the static constructor serves every instance of
		/// this class.
		/// </summary>
		static readonly Hashtable attrsInfo;
		
		#endregion

		#region Construction
		/// <summary>
		/// The other constructors chain here through this(), so lazyParser is assigned before any
		/// property is touched.
		/// </summary>
		public RequestHoldCallData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// All four keys are stored even for null arguments; a null extensions then stops the
		/// Extensions getter from consulting the parser and it returns null.
		/// </summary>
		public RequestHoldCallData(
			string thisDN, 
			ConnectionId connID, 
			KeyValueCollection reasons, 
			KeyValueCollection extensions)
			: this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

        /// <summary>
        /// Only ConnID, Reasons and Extensions carry a codec type argument, matching the typed
        /// getters that call the lazy parser; ReferenceID and ThisDN use plain AttributeInfo.
        /// </summary>
        static RequestHoldCallData()
        {
            attrsInfo = new Hashtable();
  
                attrsInfo["ReferenceID"] = 
                    new AttributeInfo(
                        typeof(Int32),
                        "AttributeReferenceID",
                        "2", false, false, true, false);  
  
                attrsInfo["ThisDN"] = 
                    new AttributeInfo(
                        typeof(String),
                        "AttributeThisDN",
                        "20", false, false, true, false);  
  
                attrsInfo["ConnID"] = 
                    new CodecAttributeInfo<ConnectionIdCodec>(
                        typeof(ConnectionId),
                        "AttributeConnID",
                        "9", false, false, true, false);  
  
                attrsInfo["Reasons"] = 
                    new CodecAttributeInfo<KeyValueCodec>(
                        typeof(KeyValueCollection),
                        "AttributeReasons",
                        "17", false, false, true, false);  
  
                attrsInfo["Extensions"] = 
                    new CodecAttributeInfo<KeyValueCodec>(
                        typeof(KeyValueCollection),
                        "AttributeExtensions",
                        "53", false, false, true, false);  
        }

		/// <summary>
		/// Reasons and Extensions stay unset here, so later reads may fill them from the lazy
		/// parser or return the type default.
		/// </summary>
		public RequestHoldCallData(
			string thisDN, 
			ConnectionId connID)
			: this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Served from the dictionary only; when no ID was stored the result is
		/// NullValues.GetDefault for Int32.
		/// </summary>
		public override int ReferenceID 
		{
			get 
			{
				if (properties.Contains("ReferenceID"))
				{
					return (Int32)properties["ReferenceID"];
				}
				else
				{
					return (Int32)NullValues.GetDefault(typeof(Int32));
				}
			}
			set 
			{
				properties["ReferenceID"] = value;
			}
		}
		

		/// <summary>
		/// No lazy parsing for ThisDN; an absent key gives the String default.
		/// </summary>
		public override String ThisDN 
		{
			get 
			{
				if (properties.Contains("ThisDN"))
				{
					return (String)properties["ThisDN"];
				}
				else
				{
					return (String)NullValues.GetDefault(typeof(String));
				}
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
				// Parse runs only when the parser holds ConnID and the dictionary does not, so a
				// stored value always wins over a parsed one.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				
				// Re-checked after Parse since the parse may not add the key, leaving the default
				// as the result.
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set 
			{
				properties["ConnID"] = value;
			}
		}
		

		public override KeyValueCollection Reasons 
		{
			get 
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set 
			{
				properties["Reasons"] = value;
			}
		}
		

		public override KeyValueCollection Extensions 
		{
			get 
			{
				// Extensions follows the same parse-then-read order as ConnID and Reasons.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set 
			{
				properties["Extensions"] = value;
			}
		}
		

		#endregion

		#region Internal properties

		/// <summary>
		/// Hands out the live dictionary, not a copy, so changes through it are seen by every
		/// getter.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// The returned table is the static one shared by all instances, so edits through it reach
		/// every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		#endregion
		
		/// <summary>
		/// A missing key reads as null from HybridDictionary, which the indexer getter returns as
		/// is.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();	
		private readonly CodecLazyParser lazyParser;
		
		#region IEndpointSupport Members

		/// <summary>
		/// Get goes through the inherited Endpoint property while set assigns the inherited
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{ 
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		#endregion

		#region IProtocolDescriptionSupport implementation

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}
	    #endregion

		#region IUpdatableProtocolId
	
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}
		
		#endregion

		#region Packagers support

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#endregion
	
		private ArrayList packagers;


		#region IReferenceable Members

		/// <summary>
		/// Null means no ReferenceID was ever stored, which differs from the default value the
		/// ReferenceID getter would return.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			
			return this.ReferenceID;
		}

		/// <summary>
		/// Null is skipped; a non-null reference must unbox to Int32 or the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
						
			this.ReferenceID = (Int32) reference;
		}
		#endregion

		/// <summary>
		/// Reads any name, parsing it first if the parser holds it and the dictionary does not, so
		/// even ReferenceID and ThisDN can come from the parser here.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}

					// Gives null when the name is neither stored nor produced by the parse, unlike
					// the typed getters' NullValues defaults.
					return properties[name];
				}	
				
			}
			set
			{
				// Case-sensitive string.Compare picks the cast; names outside these five, or in
				// other casing, are silently ignored, a mistyped value throws on the cast, and
				// null for ReferenceID throws on unboxing.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (String)value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// Counts a name the parser holds as present even before it has been parsed into the
		/// dictionary.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			// Enum names come from TServerEnumDescription for the given type and integer value.
			return TServerEnumDescription.GetDescription(enumType, val);
		}
	}
}
