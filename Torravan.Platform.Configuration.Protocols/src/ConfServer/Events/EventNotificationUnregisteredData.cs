/*
 * Carries the data of a notification-unregistered event: ReferenceId and ObjectType stored by name
 * in a per-instance dictionary, described by a static attribute table. Typed accessors use
 * defaults for missing values, while the indexer and Contains also take in what the lazy parser
 * can supply. The endpoint, protocol description and protocol id are written straight into
 * inherited fields.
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
	internal sealed class EventNotificationUnregisteredData : EventNotificationUnregistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors
		public EventNotificationUnregisteredData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		public EventNotificationUnregisteredData(int
		  objectType)
			: this()
		{
			properties["ObjectType"] = objectType;
		}
		static EventNotificationUnregisteredData()
		{
			// Built once per type and shared by every instance. Its keys match the dictionary
			// keys, each paired with a type, an IATRCFG_ identifier and further descriptor
			// arguments.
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
			// Reads go through the base Endpoint property, but writes set the inherited end_point
			// field directly.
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
				// Created on first access; every later access returns the same list, so additions
				// persist on this instance.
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
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null argument leaves any existing ReferenceId unchanged. A non-null value that is
			// not a boxed int throws InvalidCastException when unboxed.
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
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// The string.Compare checks are ordinal-equivalent exact matches, so "referenceid"
				// in another case is ignored rather than stored.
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
			// True for a value already stored or one the parser can still supply, matching what
			// the indexer getter can return.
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
