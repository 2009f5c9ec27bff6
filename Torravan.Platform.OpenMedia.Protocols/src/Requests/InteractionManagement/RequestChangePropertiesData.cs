/*
 * Holds the fields of an interaction property-change request in one HybridDictionary keyed by
 * attribute name. Every typed property, the string indexer and the Properties view share that
 * dictionary. A static table describes each of the eight attributes and is exposed through
 * AttrsInfo. The four KeyValueCollection fields are parsed on first read through a
 * CodecLazyParser. The scalar fields are read straight from the dictionary, and NullValues
 * supplies a default when a key is absent. Reference, endpoint, protocol-description and
 * protocol-id hooks let outside code stamp values onto the request after it is built.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	[Serializable]
	internal sealed class RequestChangePropertiesData : RequestChangeProperties, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor, so editing an entry
		/// changes the metadata seen for all requests of this type through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		/// <summary>
		/// Built in the parameterless constructor with this object, and the other constructors
		/// chain to it, so no instance is left without a parser.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers;

		public CodecLazyParser LazyParser 
		{ 
			get { return lazyParser; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		
		#region Attributes

		
		/// <summary>
		/// A key that is present counts as set even when its value is null, and a set key bypasses
		/// both lazy parsing and the NullValues default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		
		
		public RequestChangePropertiesData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// All seven keys are written, including null arguments, so Contains is then true for each
		/// of them. For example, passing null as extension makes Extension return null without
		/// consulting the parser. ReferenceId is left unset.
		/// </summary>
		public RequestChangePropertiesData(int proxyClientId, KeyValueCollection extension, string interactionId, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, string queue):this()
		{
			properties["ProxyClientId"]  = proxyClientId;
			properties["Extension"]  = extension;
			properties["InteractionId"]  = interactionId;
			properties["AddedProperties"]  = addedProperties;
			properties["ChangedProperties"]  = changedProperties;
			properties["DeletedProperties"]  = deletedProperties;
			properties["Queue"]  = queue;
		}

		static RequestChangePropertiesData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property name with its type, an attr_ name and a numeric string;
			// the KeyValueCollection entries use CodecAttributeInfo with KeyValueCodec rather than
			// a plain AttributeInfo.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true);
			attrsInfo["AddedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_added_prop", "22", false, false, true);
			attrsInfo["ChangedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_changed_prop", "23", false, false, true);
			attrsInfo["DeletedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_deleted_prop", "24", false, false, true);
			attrsInfo["Queue"] = new AttributeInfo(typeof(string), "attr_queue", "8", false, false, true);
		}

	
		public RequestChangePropertiesData(string interactionId)
			: this()
		{
			properties["InteractionId"]  = interactionId;
		}
		
		public override int ReferenceId
		{
			get
			{
				
				if(properties.Contains("ReferenceId"))
				{
					// Only ints are written under this key by the setter and indexer; any other
					// object placed there through Properties makes this unboxing cast throw.
					return (int)properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
			
				properties["ReferenceId"] = value;
			}
		}
		
		public override int ProxyClientId
		{
			get
			{
				
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
			
				properties["ProxyClientId"] = value;
			}
		}
		
		public override KeyValueCollection Extension
		{
			get
			{
				
				// Parse is called only when the parser still reports the attribute and nothing is
				// stored yet. The dictionary is then checked again, so a value comes back only if
				// Parse put it there, and once stored, later reads skip the parser.
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
			
				properties["Extension"] = value;
			}
		}
		
		public override string InteractionId
		{
			get
			{
				
				if(properties.Contains("InteractionId"))
				{
					return (string)properties["InteractionId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
			
				properties["InteractionId"] = value;
			}
		}
		
		public override KeyValueCollection AddedProperties
		{
			get
			{
				
				// Same parse-on-first-read sequence as Extension.
				if(lazyParser.HasAttribute("AddedProperties") && !properties.Contains("AddedProperties"))
				{
					lazyParser.Parse("AddedProperties");
				}
				if(properties.Contains("AddedProperties"))
				{
					return (KeyValueCollection)properties["AddedProperties"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
			
				properties["AddedProperties"] = value;
			}
		}
		
		public override KeyValueCollection ChangedProperties
		{
			get
			{
				
				if(lazyParser.HasAttribute("ChangedProperties") && !properties.Contains("ChangedProperties"))
				{
					lazyParser.Parse("ChangedProperties");
				}
				if(properties.Contains("ChangedProperties"))
				{
					return (KeyValueCollection)properties["ChangedProperties"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
			
				properties["ChangedProperties"] = value;
			}
		}
		
		public override KeyValueCollection DeletedProperties
		{
			get
			{
				
				if(lazyParser.HasAttribute("DeletedProperties") && !properties.Contains("DeletedProperties"))
				{
					lazyParser.Parse("DeletedProperties");
				}
				if(properties.Contains("DeletedProperties"))
				{
					return (KeyValueCollection)properties["DeletedProperties"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
			
				properties["DeletedProperties"] = value;
			}
		}
		
		public override string Queue
		{
			get
			{
				
				if(properties.Contains("Queue"))
				{
					return (string)properties["Queue"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
			
				properties["Queue"] = value;
			}
		}
		
		/// <summary>
		/// Hands out the live dictionary rather than a copy, so callers that add or remove keys
		/// change what every getter and Contains report.
		/// </summary>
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
		/// Reads go through the inherited Endpoint property, while writes go straight to the
		/// inherited end_point field.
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

		public object RetrieveReference()
		{
			// Returns null until a ReferenceId key exists, which keeps a stored 0 distinct from an
			// unset id; otherwise it returns the id boxed as an object.
			if(!properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves the id unchanged; a non-int object throws on the unboxing
			// cast below.
			if(reference == null)
				return;

			ReferenceId = (int)reference;
		}

		#endregion
		
		#region Indexer 

		public override object this[string name]
		{
			// Stored values win. Otherwise a pending lazy attribute is parsed first. A name that
			// is neither stored nor known to the parser yields null, because HybridDictionary
			// returns null for a missing key.
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];

     		}
			// Only the eight names below are stored, each cast to its declared type. Any other
			// name is ignored without error, and a null value for ReferenceId or ProxyClientId
			// throws when unboxed.
			set 
			{
			
				if(string.Compare(name, "ReferenceId") == 0 ) 
				{					
					properties[name] = (int) value;
					return;
				}				
				if(string.Compare(name, "ProxyClientId") == 0 ) 
				{					
					properties[name] = (int) value;
					return;
				}				
				if(string.Compare(name, "Extension") == 0 ) 
				{					
					properties[name] = (KeyValueCollection) value;
					return;
				}				
				if(string.Compare(name, "InteractionId") == 0 ) 
				{					
					properties[name] = (string) value;
					return;
				}				
				if(string.Compare(name, "AddedProperties") == 0 ) 
				{					
					properties[name] = (KeyValueCollection) value;
					return;
				}				
				if(string.Compare(name, "ChangedProperties") == 0 ) 
				{					
					properties[name] = (KeyValueCollection) value;
					return;
				}				
				if(string.Compare(name, "DeletedProperties") == 0 ) 
				{					
					properties[name] = (KeyValueCollection) value;
					return;
				}				
				if(string.Compare(name, "Queue") == 0 ) 
				{					
					properties[name] = (string) value;
					return;
				}				
		     	
			}
		}		

		public override bool Contains(string name)
		{
			// True both for stored values and for attributes the parser still holds unparsed, so
			// it can be true before any getter has run.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		#region ToString
		
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper along with the hide and truncate flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}

}
