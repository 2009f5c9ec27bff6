/*
 * Holds the data of a notification-registered event in a per-instance dictionary keyed by property
 * name, alongside a static table that describes each attribute. The typed properties, the string
 * indexer and the reference methods all read and write that one dictionary. The indexer can have
 * the lazy parser fill a missing value on demand. The typed getters never consult the parser and
 * fall back to NullValues defaults instead.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable]
	internal sealed class EventNotificationRegisteredData : EventNotificationRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors
		public EventNotificationRegisteredData()
		{
			// Every other constructor chains here, so the parser bound to this instance exists
			// before any property value is stored.
			lazyParser = new CodecLazyParser(this);
		}
		public EventNotificationRegisteredData(int
		  objectType)
			: this()
		{
			properties["ObjectType"] = objectType;
		}
		static EventNotificationRegisteredData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
		}
		#endregion
		#region Properties
		public override int ReferenceId
		{
			get
			{
				// Reads only the local dictionary and never triggers lazy parsing, so a value not
				// yet parsed yields the NullValues default for int.
				if (properties.Contains("ReferenceId"))
				{
						return (int)properties["ReferenceId"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int ObjectType
		{
			get
			{
				if (properties.Contains("ObjectType"))
				{
						return (int)properties["ObjectType"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["ObjectType"] = value;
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
		#endregion
		#region IEndpointSupport
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set	{ end_point = value; }
		}
		#endregion
		#region IProtocolDescriptionSupport
		public void SetProtocolDescription(ProtocolDescription pd)	{ protocolDescr = pd; }
		public void SetProtocolId(int prot_id) { protId = prot_id; }
		#endregion
        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

		#region Packaging
		#	region CustomPackagers
		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}
		#	endregion
		#endregion
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}
		#region IReferenceable
		public object RetrieveReference()
		{
			// An unset reference comes back as null and a stored one as a boxed int, so callers
			// can tell "absent" from the getter's default value.
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		#endregion
		
		#region IDataSupport
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// When the key is missing, the parser gets a chance to fill it and the dictionary
				// is read again. HybridDictionary returns null for a key that is still absent.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only the two known names are stored, each unboxed to int, so a value of another
				// type throws. Any other name is silently ignored.
				if(string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "ObjectType") == 0)
				{
					properties[name] = (int)value;
					return;
				}
			}
		}
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion
		
		public override string ToString(bool hide, bool truncate){
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#region Private members
		private readonly IDictionary properties = new HybridDictionary();
        private readonly CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		#endregion
	}
}
