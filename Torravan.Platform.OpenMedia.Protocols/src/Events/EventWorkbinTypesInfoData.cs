/*
 * Holds an event that reports the workbin types configured in Interaction Server. Its fields live
 * in a per-instance HybridDictionary keyed by property name. WorkbinTypes and Extension are
 * key-value lists that a CodecLazyParser produces on first read when they are not already stored.
 * Typed getters, the string indexer and Contains all work on the same dictionary and return
 * NullValues defaults for absent keys. ReferenceId is also exposed as a nullable object through
 * RetrieveReference and UpdateReference.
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
	///Class contains Event workbin types info data.
	///
	///This event contains the information about the types of workbins configured in Interaction Server.
	/// </summary>
	[Serializable]
	sealed class EventWorkbinTypesInfoData : EventWorkbinTypesInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{

#region IToString implementation

        /// <summary>
        ///Returns the description of an enum value.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
#endregion

#region Public properties


		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return (int)properties[ "ReferenceId" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ReferenceId" ] = (int)value;
			}
		}
		public override int ProxyClientId
		{
			get
			{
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
		/// <summary>
		/// WorkbinTypes is parsed only on the first read that finds the parser holding it and no
		/// entry stored. After that, or once a value is set, the stored entry is returned
		/// unchanged.
		/// </summary>
		public override KVList WorkbinTypes
		{
			get
			{
				if(lazyParser.HasAttribute("WorkbinTypes") && !properties.Contains("WorkbinTypes"))
				{
					lazyParser.Parse("WorkbinTypes");
				}
				if(properties.Contains("WorkbinTypes"))
				{
					return (KVList)properties[ "WorkbinTypes" ];
				}
				else
				{
					return (KVList)NullValues.GetDefault(typeof(KVList));
				}
			}
			set
			{
				properties[ "WorkbinTypes" ] = (KVList)value;
			}
		}
		public override KVList Extension
		{
			get
			{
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
		public EventWorkbinTypesInfoData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Sets every field except ReferenceId. A null list is stored as a present entry, so its
		/// getter returns null without parsing.
		/// </summary>
		public EventWorkbinTypesInfoData(int proxyClientId,KVList workbinTypes,KVList extension) : this()
		{
			properties[ "ProxyClientId" ] = proxyClientId;
			properties[ "WorkbinTypes" ] = workbinTypes;
			properties[ "Extension" ] = extension;
		}

		public IDictionary Properties { get{ return properties; } }

		public IDictionary AttrsInfo { get{ return attrsInfo; } }
		/// <summary>
		/// Shared by all instances. Both key-value fields use KeyValueCodec entries, and the two
		/// ints use plain AttributeInfo entries.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		static EventWorkbinTypesInfoData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),"attr_ref_id","2",false,false,true,false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int),"attr_prxy_client_id","51",false,false,true,false);
			attrsInfo["WorkbinTypes"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KVList),"attr_workbin_types","98",false,false,true,false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KVList),"attr_extension","89",false,false,true,false);
		}
		/// <summary>
		/// Stores only WorkbinTypes, while ProxyClientId, ReferenceId and Extension stay absent.
		/// </summary>
		public EventWorkbinTypesInfoData(KVList workbinTypes) : this()
		{
			properties[ "WorkbinTypes" ] = workbinTypes;
		}


#endregion


#region Private methods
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
        /// <summary>
        /// Returns null rather than the int default when ReferenceId was never stored, so callers
        /// can tell an unset reference from a real one.
        /// </summary>
        public object RetrieveReference()
        {
            if(!properties.Contains("ReferenceId"))
            {
                return null;
            }
	        return ReferenceId;
        }
        
        /// <summary>
        /// Null is ignored and leaves the current value in place. A non-int value throws when
        /// unboxed.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if(reference == null)
            {
                return;
            }
            ReferenceId = (int) reference;
        }
#endregion

#region ToString implementation
		/// <summary>
		/// Falls back to on-demand parsing for names not yet stored, and returns null when the name
		/// is still absent afterwards.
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
			// Accepts only the four known names, each cast to its declared type, and ignores any
			// other name without error.
			set
			{
				if(string.Compare(name, "ReferenceId")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "ProxyClientId")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "WorkbinTypes")==0)
				{
					properties[name] = (KVList)value;
				}
				else if(string.Compare(name, "Extension")==0)
				{
					properties[name] = (KVList)value;
				}
			}
		}
		/// <summary>
		/// True for stored entries and for attributes the parser holds but has not yet parsed.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) ||  lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage) this, hide, truncate);
		}
#endregion

}
}
