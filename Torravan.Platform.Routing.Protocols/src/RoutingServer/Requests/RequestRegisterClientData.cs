/*
 * Holds the ClientName and ClientType of a request in a name-keyed dictionary shared by the typed
 * properties and the indexer; absent fields read as NullValues defaults. The endpoint, protocol
 * description and protocol id arrive through the interface setters and land on inherited fields.
 * Attributes still pending in the lazy parser are parsed only when read through the indexer.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	[Serializable]
	internal sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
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
	
		public RequestRegisterClientData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
	
		/// <summary>
		/// Stores both arguments as given, so a null clientName counts as set and reads back as
		/// null.
		/// </summary>
		public RequestRegisterClientData(string clientName, ClientType clientType)
			: this()
		{
			properties["ClientName"] = clientName;
			properties["ClientType"] = clientType;
		}
		
		static RequestRegisterClientData()
		{
			attrsInfo = new Hashtable();
			// Two entries, each with a second name and a numeric-string key that differ from the
			// property name.
			attrsInfo["ClientName"] = new AttributeInfo(typeof(string), "R_userID", "2", false, false, true, false);
			attrsInfo["ClientType"] = new AttributeInfo(typeof(ClientType), "R_client_type", "13", false, false, true, false);
		}
	
	
		public override string ClientName
		{
			get
			{
				if (properties.Contains("ClientName")) 
				{
					return (string) properties["ClientName"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ClientName"] = value;
			}
		}
	
		/// <summary>
		/// ClientType is an enum, so an absent value reads as the NullValues default for it, and
		/// the indexer setter throws when given null for it.
		/// </summary>
		public override ClientType ClientType
		{
			get
			{
				if (properties.Contains("ClientType")) 
				{
					return (ClientType) properties["ClientType"];
				}
				return (ClientType) NullValues.GetDefault(typeof(ClientType));
			}
			set
			{
				properties["ClientType"] = value;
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
			    // Names other than the two known ones, including case variants such as
			    // "clientName", are ignored.
			    if(0 == String.Compare(name,"ClientName"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"ClientType"))
			        properties[name] = (ClientType)value;
			}
		}


		/// <summary>
		/// True for a pending attribute before it has been parsed.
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
