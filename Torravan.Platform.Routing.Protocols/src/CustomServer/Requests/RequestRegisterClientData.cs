/*
 * Data class for the client-registration request, with no typed fields of its own: its static
 * attribute table is empty and its indexer setter stores nothing. Values reach the dictionary only
 * through the Properties view or the lazy parser. The indexer getter reads them back, calling
 * Parse for a named attribute on its first access. No reference id handling is declared in this
 * class.
 */
namespace Torravan.Platform.Routing.Protocols.CustomServer.Requests
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Request for registering new server client
	/// </summary>
	[System.Serializable]
	internal sealed class RequestRegisterClientData : 
			RequestRegisterClient,
			IDataSupport, 
			IEndpointSupport, 
			IProtocolDescriptionSupport,
			IUpdatableProtocolId 
	{

		static readonly Hashtable attrsInfo;
		
		readonly CodecLazyParser lazyParser;

		private ArrayList packagers;
	
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return CustomServerEnumDescription.GetDescription(enumType, val);
		}
		
		readonly private IDictionary properties = new HybridDictionary();

		public RequestRegisterClientData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		static RequestRegisterClientData()
		{
			// Left empty, so no attribute metadata is described for this message.
			attrsInfo = new Hashtable();
		}

		public IDictionary Properties
		{
			get { return properties; }
		}
		
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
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
			get { return packagers;}
		}

		/// <summary>
		/// Indexer
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				
				// Any value this returns must come from the Properties view or from parsing,
				// because the setter below stores nothing.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
			
				return properties[name];
			}
			set
			{
				// do nothing, all attributes should be loaded from codecs
			}
		}

		///<summary>
		///Function Contains.
		///</summary>
		public override bool Contains(string name)
		{
			// True when the name is stored or when the parser reports it; no parsing happens here.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		///<summary>
		///For internal purpose.
		///</summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
