/*
 * Holds the TServer, RoutingPoint and ReferenceId of a request in a per-instance dictionary read
 * by the typed getters and the indexer, with NullValues defaults for absent keys. The interface
 * setters put the endpoint, protocol description and protocol id on inherited fields.
 * IReferenceable exposes ReferenceId so it can be assigned after construction and read back as
 * null while unset.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	[Serializable]
	internal sealed class RequestReleaseStrategyData : RequestReleaseStrategy, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
	
		public RequestReleaseStrategyData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
	
		/// <summary>
		/// ReferenceId is left unset: RetrieveReference returns null and ReferenceId reads as the
		/// int default until UpdateReference or the setter stores one.
		/// </summary>
		public RequestReleaseStrategyData(string tServer, string routingPoint)
			: this()
		{
			properties["TServer"] = tServer;
			properties["RoutingPoint"] = routingPoint;
		}
		
		static RequestReleaseStrategyData()
		{
			attrsInfo = new Hashtable();
			// The same three entries, names and keys as in the load-strategy table, without Path
			// and Strategy.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
			attrsInfo["TServer"] = new AttributeInfo(typeof(string), "R_tserver", "3", false, false, true, false);
			attrsInfo["RoutingPoint"] = new AttributeInfo(typeof(string), "R_cdn", "4", false, false, true, false);
		}
	
	
		/// <summary>
		/// Reads only the dictionary; an absent value gives the NullValues default for int.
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
		/// The setter writes the inherited end_point field, and the getter returns the base class's
		/// Endpoint property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			set { end_point= value; }
			get { return Endpoint; }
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
		/// Returns null rather than 0 when no reference is stored, so callers can tell "unset" from
		/// a stored zero.
		/// </summary>
		public object RetrieveReference()
		{
			return properties.Contains("ReferenceId") ? (object) ReferenceId : null;
		}

		/// <summary>
		/// A null reference is a no-op, and any other value must be a boxed int. For example,
		/// UpdateReference(12) stores 12, and a following UpdateReference(null) keeps 12.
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
			    // A stored value is returned first; otherwise a pending attribute is parsed, and
			    // an unknown name gives null.
			    if(properties.Contains(name))
			        return properties[name];
			    if (lazyParser.HasAttribute(name))
			        lazyParser.Parse(name);
				return properties[name];
			}
			set 
			{
			    // Only the three known names are stored, and a null for ReferenceId throws on
			    // unboxing.
			    if(0 == String.Compare(name,"ReferenceId"))
			        properties[name] = (int)value;
			    else if(0 == String.Compare(name,"TServer"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"RoutingPoint"))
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
