/*
 * Holds the single InputMask attribute, plus the optional ReferenceID, of a request that sets an
 * input mask, stored in a name-keyed dictionary. InputMask is described in the static table with
 * an EventMask codec and is decoded on demand by a lazy parser tied to this object. Its getter,
 * the string indexer and Contains consult that parser, while ReferenceID is read only from the
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
	[Serializable]
	internal sealed class RequestSetInputMaskData : RequestSetInputMask,
		IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		
		public string GetEnumDescription(Type enumType, Int32 val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Created in the default constructor, which the InputMask constructor chains to, so it is
		/// set before any value is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Default constructor
		/// </summary>
		public RequestSetInputMaskData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Constructor with all mandatory attributes specified
		/// </summary>
		public RequestSetInputMaskData(EventMask @inputMask):this()
		{
			// The mask is stored even if it is a default value, so the key counts as present
			// afterwards.
			properties["InputMask"] = @inputMask;
		}

		/// <summary>
		/// Static constructor with all attributes specified
		/// </summary>
		static RequestSetInputMaskData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			// The only codec-backed entry here, and the only attribute whose getter parses lazily.
			attrsInfo["InputMask"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeInputMask", "45", false, false, true, false);
		}
		
		public override System.Int32 ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (System.Int32)properties["ReferenceID"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		
		public override EventMask InputMask
		{
			get
			{
				// Decodes InputMask once, on the first read, when the parser has it and no value
				// was assigned; an assigned value is returned without parsing.
				if ( LazyParser.HasAttribute("InputMask") && !properties.Contains("InputMask") )
					LazyParser.Parse("InputMask");
				
				if (properties.Contains("InputMask"))
				{
					return (EventMask)properties["InputMask"];
				}
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set
			{
				properties["InputMask"] = value;
			}
		}

		#region IMessage Members
		
		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}
		
		public System.Collections.IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion

		#region IProtocolDescriptionSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		
		#region IUpdatableProtocolId Members
		public void SetProtocolId( System.Int32 prot_id )
		{
			protId = prot_id;
		}
		#endregion
		
		#region IReferenceable Members
		
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		
		public object RetrieveReference() 
		{
			// Returns null when ReferenceID was never stored, unlike the getter, which returns the
			// NullValues default.
			if ( !properties.Contains("ReferenceID") )
				return null;
			return ReferenceID;
		}
		
		public void UpdateReference(object reference) 	
		{
			if ( reference == null ) return;
			ReferenceID = (Int32) reference;
		}
		#endregion

		public override object this[string name]
		{
			get
			{
				if ( properties.Contains(name) )
					return properties[name];
				
				if ( LazyParser.HasAttribute(name) )
					LazyParser.Parse(name);
				
				return properties[name];
			}
			set
			{
				// Only ReferenceID and InputMask are accepted, matched case-sensitively; any other
				// name is ignored, and a value of the wrong type throws at its cast.
				if ( string.Compare(name, "ReferenceID") == 0 )
				{
					properties[name] = (Int32) value;
				}
				else if ( string.Compare(name, "InputMask") == 0 )
				{
					properties[name] = (EventMask) value;
				}
			}
		}
		
		public override bool Contains(string name)
		{
			// True also while InputMask is still held only by the parser and not yet in
			// Properties.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
