/*
 * Stores the fields of a custom-message event in a per-instance HybridDictionary keyed by property
 * name, with a CodecLazyParser that can produce the Extension list on demand. The typed properties
 * and the string indexer all read and write that one dictionary, and return the NullValues default
 * for the type when a key is absent. A static table maps each property name to its type, an
 * attribute name and an identifier string. The remaining members let protocol code attach an
 * endpoint, a protocol description and a protocol id to the event.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using KVList=Torravan.Platform.Commons.Collections.KeyValueCollection;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	///Class contains Event custom data.
	///
	///This event contains a custom message data.
	/// </summary>
	[Serializable]
	sealed class EventCustomData : EventCustom, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
	{

#region IToString implementation

        /// <summary>
        ///Returns the description of an enum value.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val)
        {
            // Delegates to the shared Interaction Server table, so enum values in this event are
            // described the same way as in the sibling event classes.
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
#endregion

#region Public properties


		public override int ProxyClientId
		{
			get
			{
				// Only a missing key falls back to NullValues; an entry placed directly in
				// Properties that is not a boxed int makes this cast throw.
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties[ "ProxyClientId" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ProxyClientId" ] = (int)value;
			}
		}
		public override int CustomMessageType
		{
			get
			{
				if(properties.Contains("CustomMessageType"))
				{
					return (int)properties[ "CustomMessageType" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "CustomMessageType" ] = (int)value;
			}
		}
		public override byte[] CustomMessageData
		{
			get
			{
				if(properties.Contains("CustomMessageData"))
				{
					return (byte[])properties[ "CustomMessageData" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "CustomMessageData" ] = (byte[])value;
			}
		}
		public override KVList Extension
		{
			get
			{
				// The parser is asked only when it knows the attribute and the dictionary has no
				// entry yet, so a value already set is never overwritten by parsing. A null passed
				// to the four-argument constructor is a stored entry too, so it blocks parsing and
				// this getter returns null.
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KVList)properties[ "Extension" ];
				}
				else
				{
					return (KVList)NullValues.GetDefault(typeof(KVList));
				}
			}
			set
			{
				properties[ "Extension" ] = (KVList)value;
			}
		}


#endregion

#region Private properties

		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Each other constructor chains here, so the lazy parser exists before any field is
		/// stored.
		/// </summary>
		public EventCustomData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores each argument as given, including null arrays or lists, and a stored null still
		/// counts as present for Contains and for the Extension getter.
		/// </summary>
		public EventCustomData(int proxyClientId,int customMessageType,byte[] customMessageData,KVList extension) : this()
		{
			properties[ "ProxyClientId" ] = proxyClientId;
			properties[ "CustomMessageType" ] = customMessageType;
			properties[ "CustomMessageData" ] = customMessageData;
			properties[ "Extension" ] = extension;
		}

		public IDictionary Properties { get{ return properties; } }

		public IDictionary AttrsInfo { get{ return attrsInfo; } }
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Extension gets a
		/// KeyValueCodec-based entry because it holds a key-value list rather than a scalar.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		static EventCustomData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int),"attr_prxy_client_id","51",false,false,true,false);
			attrsInfo["CustomMessageType"] = new AttributeInfo(typeof(int),"attr_custom_msg_type","91",false,false,true,false);
			attrsInfo["CustomMessageData"] = new AttributeInfo(typeof(byte[]),"attr_custom_msg_data","92",false,false,true,false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KVList),"attr_extension","89",false,false,true,false);
		}
		/// <summary>
		/// ProxyClientId and Extension stay absent here, so their getters return NullValues
		/// defaults until they are set or parsed.
		/// </summary>
		public EventCustomData(int customMessageType,byte[] customMessageData) : this()
		{
			properties[ "CustomMessageType" ] = customMessageType;
			properties[ "CustomMessageData" ] = customMessageData;
		}


#endregion


#region Private methods
		/// <summary>
		/// Reading goes through the base Endpoint property, while writing assigns the inherited
		/// end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
	 		get { return base.Endpoint;}
			set { end_point = value;}
		}
		public void SetProtocolDescription( ProtocolDescription pd )
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers { get{ return packagers; } }
#endregion

#region ToString implementation
		/// <summary>
		/// A name that is not stored is parsed on demand when the parser knows it. A name that is
		/// neither stored nor produced by parsing yields null, because HybridDictionary returns
		/// null for absent keys.
		/// </summary>
		public override object this[string name]
		{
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
			// Only the four known names are stored, each cast to its declared type. Any other name
			// is ignored without error, and a value of the wrong type throws on the cast,
			// including null for the two int fields.
			set
			{
				if(string.Compare(name, "ProxyClientId")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "CustomMessageType")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "CustomMessageData")==0)
				{
					properties[name] = (byte[])value;
				}
				else if(string.Compare(name, "Extension")==0)
				{
					properties[name] = (KVList)value;
				}
			}
		}
		/// <summary>
		/// Also true for attributes the parser still holds unparsed, so this can return true while
		/// Properties has no such key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) ||  lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Formatting is left entirely to ToStringHelper, which receives the hide and truncate
		/// flags unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage) this, hide, truncate);
		}
#endregion

}
}
