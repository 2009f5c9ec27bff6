/*
 * Holds the request that carries a custom message text, together with a reference id, in a
 * per-instance HybridDictionary keyed by property name. The typed properties and the string
 * indexer share that dictionary. For a name not yet stored, the indexer asks the lazy parser to
 * Parse it before reading again. A static table describes the two fields to the codec, and
 * interface members let the protocol layer set the endpoint, protocol description, protocol id and
 * reference id.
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
	internal sealed class RequestExecuteProcedureData : 
			RequestExecuteProcedure,
			IDataSupport, 
			IEndpointSupport, 
			IProtocolDescriptionSupport,
			IUpdatableProtocolId,
			IReferenceable
	{

		/// <summary>
		/// Static and shared, with two entries: the reference id and the message text.
		/// </summary>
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

		public RequestExecuteProcedureData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chaining to this() creates the lazy parser first. A null message is stored as a null
		/// entry, so Contains("Message") is still true.
		/// </summary>
		public RequestExecuteProcedureData(string message)
			: this()
		{
			properties["Message"] = message;
		}

		static RequestExecuteProcedureData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
			attrsInfo["Message"] = new AttributeInfo(typeof(string), "C_Message", "5", false, false, true, false);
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

		public override string Message
		{
			get
			{
				// When no Message is stored, the getter falls back to the NullValues default for
				// string.
				if(properties.Contains("Message")) 
					return (string)properties["Message"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Message"] = value; }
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

		/// <summary>
		/// Overrides the description the base class took from CustomServerProtocolFactory; the
		/// ProtocolDescription property returns whichever was set last.
		/// </summary>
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
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(Object reference)
		{
			// A null reference is ignored; any non-int boxed value throws when unboxed.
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
				
				// The parser is consulted only on a miss, so a value already stored is never
				// parsed again.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
			
				return properties[name];
			}
			set
			{
				if(String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return ;
				}
				// A case-sensitive exact match. Any other name, including an unknown one, is
				// dropped without error.
				if(String.Compare(name, "Message") == 0)
				{
					properties[name] = (string)value;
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
