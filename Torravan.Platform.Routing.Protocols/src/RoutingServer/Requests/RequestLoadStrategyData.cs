/*
 * Carries the TServer, RoutingPoint, Path, Strategy and ReferenceId fields of a request in a
 * per-instance dictionary. Typed getters return NullValues defaults for absent keys, and the
 * indexer lets the CodecLazyParser parse a pending attribute before reading. The interface members
 * store the endpoint, protocol description and protocol id on inherited fields. IReferenceable
 * lets ReferenceId be read back, or assigned after construction, with an unset reference kept
 * distinct from zero.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	[Serializable]
	internal sealed class RequestLoadStrategyData : RequestLoadStrategy, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		public CodecLazyParser LazyParser
		{
			get 
			{
				return lazyParser;
			}
		}
	
	
		private readonly CodecLazyParser lazyParser;
	
		public string GetEnumDescription(Type enumType, int val)
		{
			return RoutingServerEnumDescription.GetDescription(enumType, val);
		}

		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private ArrayList packagers;
		
	
		private static readonly Hashtable attrsInfo;
	
		public RequestLoadStrategyData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
	
		/// <summary>
		/// Sets the four string fields but not ReferenceId, so RetrieveReference returns null until
		/// a reference is assigned.
		/// </summary>
		public RequestLoadStrategyData(string tServer, string routingPoint, string path, string strategy)
			: this()
		{
			properties["TServer"] = tServer;
			properties["RoutingPoint"] = routingPoint;
			properties["Path"] = path;
			properties["Strategy"] = strategy;
		}
		
		static RequestLoadStrategyData()
		{
			attrsInfo = new Hashtable();
			// Unlike the operation-context table, each entry pairs the property name with a
			// different second name and a numeric-string key. This class only exposes the table
			// through AttrsInfo.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
			attrsInfo["TServer"] = new AttributeInfo(typeof(string), "R_tserver", "3", false, false, true, false);
			attrsInfo["RoutingPoint"] = new AttributeInfo(typeof(string), "R_cdn", "4", false, false, true, false);
			attrsInfo["Path"] = new AttributeInfo(typeof(string), "R_path", "5", false, false, true, false);
			attrsInfo["Strategy"] = new AttributeInfo(typeof(string), "R_strategy", "7", false, false, true, false);
		}
	
	
		/// <summary>
		/// When absent, this reads as the int default from NullValues, while RetrieveReference
		/// reports the same state as null.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId")) 
				{
					return (int) properties["ReferenceId"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
	
		public override string TServer
		{
			get
			{
				if (properties.Contains("TServer")) 
				{
					return (string) properties["TServer"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TServer"] = value;
			}
		}
	
		public override string RoutingPoint
		{
			get
			{
				if (properties.Contains("RoutingPoint")) 
				{
					return (string) properties["RoutingPoint"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RoutingPoint"] = value;
			}
		}
	
		public override string Path
		{
			get
			{
				if (properties.Contains("Path")) 
				{
					return (string) properties["Path"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Path"] = value;
			}
		}
	
		public override string Strategy
		{
			get
			{
				if (properties.Contains("Strategy")) 
				{
					return (string) properties["Strategy"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Strategy"] = value;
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
		/// Explicit implementation: the setter writes the inherited end_point field, and the getter
		/// returns the base class's Endpoint property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			set { end_point= value; }
			get { return Endpoint; }
		}

		/// <summary>
		/// Stores pd in the inherited protocolDescr field as given, without checks.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the inherited protId each time it is called.
		/// </summary>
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
		/// Boxes ReferenceId only when its key is stored, so an unset reference (null) can be told
		/// apart from a stored 0.
		/// </summary>
		public object RetrieveReference()
		{
			return properties.Contains("ReferenceId") ? (object) ReferenceId : null;
		}

		/// <summary>
		/// A null reference is ignored and leaves any earlier value in place. Any other value must
		/// be a boxed int or the cast throws InvalidCastException. For example, UpdateReference(7)
		/// followed by RetrieveReference() returns 7.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference  == null) return;
			ReferenceId= (int) reference;
		}

		public override object this[string name]
		{
			get 
			{
			    // Lookup order is the stored value, then a lazy parse of a pending attribute, then
			    // null for an unknown name.
			    if(properties.Contains(name))
			        return properties[name];
			    if (lazyParser.HasAttribute(name))
			        lazyParser.Parse(name);
				return properties[name];
			}
			set 
			{
			    // Accepts only the five known names and drops any other. A null for ReferenceId
			    // throws when unboxed to int.
			    if(0 == String.Compare(name,"ReferenceId"))
			        properties[name] = (int)value;
			    else if(0 == String.Compare(name,"TServer"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"RoutingPoint"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"Path"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"Strategy"))
			        properties[name] = (string)value;
			}
		}


		/// <summary>
		/// True for a pending attribute even before it is parsed.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
