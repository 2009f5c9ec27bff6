/*
 * Represents a request to place an interaction in a queue, keeping every field in one
 * HybridDictionary keyed by attribute name. Typed properties, the string indexer and the
 * Properties view all read and write that same dictionary. A static AttributeInfo table covers ten
 * attributes. Extension and the added, changed and deleted property sets are parsed on demand by a
 * CodecLazyParser the first time they are read. The remaining fields, including Hold and Reason,
 * come straight from the dictionary or from NullValues defaults. Four constructor overloads set
 * different subsets of keys, and which keys exist decides whether a getter returns a stored value,
 * parses or falls back to a default.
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
	internal sealed class RequestPlaceInQueueData : RequestPlaceInQueue, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once per type by the static constructor and returned by AttrsInfo; every instance
		/// shares it.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		/// <summary>
		/// Always created through the parameterless constructor, which every other constructor
		/// chains to with this().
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
		/// Presence of a key, not a non-null value, marks a field as set; stored nulls are returned
		/// as null rather than replaced by defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		
		
		public RequestPlaceInQueueData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		static RequestPlaceInQueueData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property name with its type, an attr_ name and a numeric string;
			// KeyValueCollection fields use CodecAttributeInfo with KeyValueCodec.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true);
			attrsInfo["Queue"] = new AttributeInfo(typeof(string), "attr_queue", "8", false, false, true);
			attrsInfo["AddedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_added_prop", "22", false, false, true);
			attrsInfo["ChangedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_changed_prop", "23", false, false, true);
			attrsInfo["DeletedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_deleted_prop", "24", false, false, true);
			attrsInfo["Hold"] = new AttributeInfo(typeof(bool), "attr_hold", "147", false, false, true);
			// Reason is built with the five-argument AttributeInfo and an empty code string,
			// unlike the six-argument form used for every other entry.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Sets eight keys but not Hold, so Hold later reads the NullValues default for bool unless
		/// it is assigned.
		/// </summary>
		public RequestPlaceInQueueData(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, ReasonInfo reason):this()
		{
			properties["ProxyClientId"]  = proxyClientId;
			properties["Extension"]  = extension;
			properties["InteractionId"]  = interactionId;
			properties["Queue"]  = queue;
			properties["AddedProperties"]  = addedProperties;
			properties["ChangedProperties"]  = changedProperties;
			properties["DeletedProperties"]  = deletedProperties;
			properties["Reason"]  = reason;
		}
		/// <summary>
		/// Leaves the added, changed and deleted sets unstored, so their getters may still parse
		/// them lazily or fall back to defaults.
		/// </summary>
		public RequestPlaceInQueueData(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, ReasonInfo reason):this()
		{
			properties["ProxyClientId"]  = proxyClientId;
			properties["Extension"]  = extension;
			properties["InteractionId"]  = interactionId;
			properties["Queue"]  = queue;
			properties["Reason"]  = reason;
		}

		/// <summary>
		/// The only overload that stores Hold; it sets no property-set keys.
		/// </summary>
		public RequestPlaceInQueueData(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, bool hold, ReasonInfo reason):this()
		{
			properties["ProxyClientId"]  = proxyClientId;
			properties["Extension"]  = extension;
			properties["InteractionId"]  = interactionId;
			properties["Queue"]  = queue;
			properties["Hold"]  = hold;
			properties["Reason"]  = reason;
		}
	
		/// <summary>
		/// Sets just three keys; for example, ProxyClientId then has no key and its getter returns
		/// the NullValues default for int.
		/// </summary>
		public RequestPlaceInQueueData(string interactionId, string queue, ReasonInfo reason)
			: this()
		{
			properties["InteractionId"]  = interactionId;
			properties["Queue"]  = queue;
			properties["Reason"]  = reason;
		}
		
		public override int ReferenceId
		{
			get
			{
				
				if(properties.Contains("ReferenceId"))
				{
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
				
				// The parser is consulted only when it still holds the attribute and no value is
				// stored. After Parse, the dictionary is checked again, so the value is returned
				// only if Parse stored it, and later reads skip the parser entirely.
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
		
		public override KeyValueCollection AddedProperties
		{
			get
			{
				
				if(lazyParser.HasAttribute("AddedProperties") && !properties.Contains("AddedProperties"))
				{
					// Same parse-on-first-read pattern as Extension.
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
		
		public override bool Hold
		{
			get
			{
				
				// A missing key yields the bool default from NullValues.
				if(properties.Contains("Hold"))
				{
					return (bool)properties["Hold"];
				}
				return (bool)NullValues.GetDefault(typeof(bool));
			}
			set
			{
			
				properties["Hold"] = value;
			}
		}
		
		public override ReasonInfo Reason
		{
			get
			{
				
				// This getter never calls the parser, so a value appears here only if a
				// constructor, the setter, Properties or an indexer read has stored it.
				if(properties.Contains("Reason"))
				{
					return (ReasonInfo)properties["Reason"];
				}
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set
			{
			
				properties["Reason"] = value;
			}
		}
		
		public IDictionary Properties
		{
			// Returns the live dictionary rather than a copy; changes made through it are seen by
			// every getter, Contains and RetrieveReference.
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
		/// The getter reads the inherited Endpoint property, while the setter writes the inherited
		/// end_point field directly.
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
			// Null signals that no ReferenceId has been stored, so an id of 0 still counts as a
			// reference.
			if(!properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored; a non-int reference throws when unboxed.
			if(reference == null)
				return;

			ReferenceId = (int)reference;
		}

		#endregion
		
		#region Indexer 

		public override object this[string name]
		{
			// A stored value is returned at once; otherwise a pending lazy attribute is parsed and
			// then looked up. Unknown names come back null from HybridDictionary.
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
			// Nine names are accepted, each cast to its declared type. Reason is not among them,
			// so assigning Reason by name stores nothing, and any other unlisted name is also
			// dropped silently. A null value for ReferenceId, ProxyClientId or Hold throws when
			// unboxed.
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
				if(string.Compare(name, "Queue") == 0 ) 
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
				if(string.Compare(name, "Hold") == 0 ) 
				{					
					properties[name] = (bool) value;
					return;
				}				
		     	
			}
		}		

		public override bool Contains(string name)
		{
			// Also true for attributes the parser holds but has not yet parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		#region ToString
		
		public override string ToString(bool hide, bool truncate)
		{
			// ToStringHelper produces the text, honouring the hide and truncate flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}

}
