/*
 * Holds the fields of a cancel-monitoring request in a per-instance dictionary keyed by attribute
 * name, alongside a static table that gives each name its type, wire attribute name, a quoted
 * number and four flags. The typed properties and the string indexer all read and write that one
 * dictionary, and an absent key falls back to NullValues.GetDefault for the property's type.
 * Before reading Reasons, Extensions or any name through the indexer, the code asks the
 * CodecLazyParser whether that attribute is still encoded and calls Parse for it, so key-value
 * collections are decoded on first access. Contains counts attributes that are stored and
 * attributes that are not yet parsed.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class RequestCancelMonitoringData : RequestCancelMonitoring, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance; AttrsInfo hands out
		/// this same table, so its keys must match the dictionary keys used by the properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
	
		/// <summary>
		/// Bound to this instance in the parameterless constructor; the other constructors chain to
		/// this(), so the parser exists before any property is read.
		/// </summary>
		private readonly CodecLazyParser lazyParser;		
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}		
	
		/// <summary>
		/// A key stored with a null value still counts as present, so Contains and
		/// RetrieveReference treat it as set.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	
		private System.Collections.ArrayList packagers;
	
		public RequestCancelMonitoringData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// All four arguments are stored even when null, so their keys exist afterwards;
		/// ReferenceID is left unset.
		/// </summary>
		public RequestCancelMonitoringData(string thisDN, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions) : this()
		{
			
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
	
		//constructor
		static RequestCancelMonitoringData()
		{
			attrsInfo = new Hashtable();
			
				attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			
				attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			
				attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
			
				// Only the two KeyValueCollection attributes use a codec-typed entry, and only
				// their getters consult the lazy parser.
				attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			
				attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			}
		
		/// <summary>
		/// Reasons and Extensions stay absent here, so their getters either parse them from encoded
		/// data or return the type's default.
		/// </summary>
		public RequestCancelMonitoringData(string thisDN, string otherDN) : this()
		{
			
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
		}
		
		
		
		/// <summary>
		/// An unset id yields the Int32 default from NullValues instead of throwing on the missing
		/// key.
		/// </summary>
		public override int ReferenceID
		{
			get 
			{
				if(properties.Contains("ReferenceID"))
				{
				     return (Int32)properties["ReferenceID"];
				}
				else 
				{
					return (Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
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
				     return (String)properties["ThisDN"];
				}
				else 
				{
					return (String) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		
		
		public override string OtherDN
		{
			get 
			{
				if(properties.Contains("OtherDN"))
				{
				     return (String)properties["OtherDN"];
				}
				else 
				{
					return (String) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
		
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get 
			{
				// Parsing runs only when encoded data exists and nothing is stored yet, so a value
				// from a setter or constructor wins over the encoded one.
				if((lazyParser.HasAttribute("Reasons")) && (!properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				
				if(properties.Contains("Reasons"))
				{
				     return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				}
				else 
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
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
				if((lazyParser.HasAttribute("Extensions")) && (!properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				
				if(properties.Contains("Extensions"))
				{
				     return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
				}
				else 
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		
		
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
	
		
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		
		/// <summary>
		/// Implemented explicitly: the getter goes through base.Endpoint while the setter writes
		/// the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
	
		
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
	
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
	
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		
		/// <summary>
		/// Returns null rather than the default when the id was never stored, so callers can tell
		/// "unset" from a real value.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceID")) 
			{
				return null;
			}
			
			return this.ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the current id unchanged; a boxed value that is not an Int32
		/// throws on the unboxing cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			
			this.ReferenceID = (Int32) reference;
		}
		
		public override object this[string name]
		{
			get
			{				
				// Lookup order is stored value, then lazy parse, then the dictionary again; for a
				// name neither stored nor encoded, HybridDictionary returns null.
				if(properties.Contains(name))
				{
				    return this.properties[name];
				}
				else if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
					return this.properties[name];
				}
				else
				{
					return this.properties[name];
				}
			}
			set
			{
				// Names are compared case-sensitively; a value of the wrong type throws on the
				// cast, null for ReferenceID throws when unboxed, and an unknown name is silently
				// ignored.
				if(string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (Int32) value;
					return;
				}
				else if(string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (String) value;
					return;
				}
				else if(string.Compare(name, "OtherDN") == 0)
				{
					this.properties[name] = (String) value;
					return;
				}
				else if(string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}
				else if(string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}
				else
				{
					return;
				}
			}
		}
		
		/// <summary>
		/// True for an attribute that is still only in the encoded data, even before any getter has
		/// parsed it.
		/// </summary>
		public override bool Contains(string name)
		{
			if(properties.Contains(name))
			{
				return true;
			}
			else if(lazyParser.HasAttribute(name))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}


#pragma warning restore 1591
