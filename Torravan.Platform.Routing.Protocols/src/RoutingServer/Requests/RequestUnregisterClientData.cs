/*
 * Declares no data fields: attrsInfo stays empty and the indexer setter discards every write. No
 * member of this class writes the dictionary, so any value it holds came in through the live
 * Properties reference. The interface setters record the endpoint, protocol description and
 * protocol id on inherited fields.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	[Serializable]
	internal sealed class RequestUnregisterClientData : RequestUnregisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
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
	
		public RequestUnregisterClientData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Empty table, so no named attributes are declared for this type.
		/// </summary>
		static RequestUnregisterClientData()
		{
			attrsInfo = new Hashtable();
		}
	
	
		/// <summary>
		/// Returns the live dictionary, which is the only way values can reach properties here.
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
			    // With nothing stored, any name yields null unless the parser has it pending.
			    if(properties.Contains(name))
			        return properties[name];
			    if (lazyParser.HasAttribute(name))
			        lazyParser.Parse(name);
				return properties[name];
			}
			// Every assignment is discarded, whatever the name or value.
			set 
			{
			}
		}


		/// <summary>
		/// True only for a key put into Properties or an attribute pending in the parser.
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
