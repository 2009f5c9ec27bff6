/*
 * Holds the fields of a location query request, a location string, a LocationInfoType value and an
 * Extensions collection, in a per-instance dictionary keyed by attribute name, described by a
 * static table of attribute metadata. Typed getters return the stored value or
 * NullValues.GetDefault for the type. Extensions, and any attribute read through the indexer, are
 * decoded on demand by CodecLazyParser when still encoded. Reference tracking uses ReferenceID
 * through RetrieveReference and UpdateReference.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Queries
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class RequestQueryLocationData : RequestQueryLocation, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// One table for all instances, filled by the static constructor before any instance is
		/// created.
		/// </summary>
		private static readonly Hashtable attrsInfo;
	
		/// <summary>
		/// Bound to this instance; constructors with arguments reach it through the chained this()
		/// call.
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
	
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	
		private System.Collections.ArrayList packagers;
	
		public RequestQueryLocationData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores the location, its info type and extensions even when null, so all three keys are
		/// present afterwards.
		/// </summary>
		public RequestQueryLocationData(string location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, KeyValueCollection extensions) : this()
		{
			
			properties["Location"] = location;
			properties["LocationInfoType"] = locationInfoType;
			properties["Extensions"] = extensions;
		}
	
		//constructor
		static RequestQueryLocationData()
		{
			attrsInfo = new Hashtable();
			
				attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			
				// The dictionary key "Location" here must match the string used by the Location
				// property and the indexer setter, or lookups miss.
				attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
			
				attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			
				attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			}
		
		/// <summary>
		/// Leaves Extensions absent, so its getter can still pick it up from encoded data through
		/// the lazy parser.
		/// </summary>
		public RequestQueryLocationData(string location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType) : this()
		{
			
			properties["Location"] = location;
			properties["LocationInfoType"] = locationInfoType;
		}
		
		
		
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
		
		
		/// <summary>
		/// A missing key falls back to NullValues for String rather than throwing.
		/// </summary>
		public override string Location
		{
			get 
			{
				if(properties.Contains("Location"))
				{
				     return (String)properties["Location"];
				}
				else 
				{
					return (String) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["Location"] = value;
			}
		}
		
		
		/// <summary>
		/// Read only from the dictionary; the lazy parser is not consulted for this enum attribute
		/// by its getter, only by the indexer.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
		{
			get 
			{
				if(properties.Contains("LocationInfoType"))
				{
				     return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)properties["LocationInfoType"];
				}
				else 
				{
					return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));
				}
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}
		
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get 
			{
				// Only this getter parses lazily among the typed properties, because it is the
				// only codec-backed attribute in this class.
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
		/// The get and set paths differ: reads go through base.Endpoint, writes go to the end_point
		/// field.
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
		/// Null when ReferenceID was never stored, the boxed id otherwise.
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
		/// A null reference is skipped, keeping any id already set.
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
				// For a name that is neither stored nor encoded, the final branch yields null from
				// HybridDictionary.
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
				// Only the four known names are stored; any other name returns without effect, and
				// a wrongly typed value throws on its cast.
				if(string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (Int32) value;
					return;
				}
				else if(string.Compare(name, "Location") == 0)
				{
					this.properties[name] = (String) value;
					return;
				}
				else if(string.Compare(name, "LocationInfoType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) value;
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
		/// Reports encoded attributes as present without decoding them.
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
