/*
 * Holds the request to unregister a client, whose only field is a reference id, in a per-instance
 * HybridDictionary. The typed ReferenceId property and the string indexer share that dictionary.
 * The indexer getter calls the lazy parser for names that are not stored yet. RetrieveReference
 * and UpdateReference let the protocol layer read and set the id, returning null and ignoring null
 * respectively when none is present.
 */
namespace Torravan.Platform.Routing.Protocols.CustomServer.Requests
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	[System.Serializable]
	internal sealed class RequestUnregisterClientData : 
			RequestUnregisterClient,
			IDataSupport, 
			IEndpointSupport, 
			IProtocolDescriptionSupport,
			IUpdatableProtocolId,
			IReferenceable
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

		public RequestUnregisterClientData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		static RequestUnregisterClientData()
		{
			attrsInfo = new Hashtable();
			// The single entry matches the one field this request carries.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId")) 
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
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

		public Object RetrieveReference()
		{
			// Null signals that no id was stored; the ReferenceId getter would instead return the
			// int default.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(Object reference)
		{
			// A null reference leaves the id unset. Otherwise the value must be a boxed int, or
			// unboxing throws.
			if(reference == null)
				return;
			ReferenceId = (int) reference;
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
				
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
			
				return properties[name];
			}
			set
			{
				// Only "ReferenceId", matched case-sensitively, is stored. Every other name is
				// ignored, and a null or non-int value throws when unboxed.
				if(String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

		///<summary>
		///Function Contains.
		///</summary>
		public override bool Contains(string name)
		{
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
