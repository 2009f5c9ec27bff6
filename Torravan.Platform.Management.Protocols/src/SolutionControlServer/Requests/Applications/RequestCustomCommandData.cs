/*
 * Holds a custom command request aimed at a control object, carrying a control object id, an
 * opaque byte array and a reference id. The default constructor fixes the control object type to
 * Application, and the two-argument constructor chains to it, so every instance built in code
 * starts with that type. All values live in the `properties` dictionary. An absent key reads back
 * as the NullValues default for its type. The static attrsInfo table maps both numeric keys and
 * names to attribute descriptions. A lazily created CodecLazyParser parses names on demand for the
 * indexer and Contains, and is drained before serialization.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications
{
	[Serializable]
	internal sealed class RequestCustomCommandData : RequestCustomCommand, IDataSupport, ILazyParsingActionAvailabilitySupport,
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
		Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription,
		Torravan.Platform.Commons.Protocols.IReferenceable
	{
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		private readonly IDictionary properties = new OrderedHashtable(7);

		protected RequestCustomCommandData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Double-checked creation, so concurrent first callers all receive one shared parser.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this)
				{
					if (lazyParser != null)
						return lazyParser;
					
					lazyParser = new CodecLazyParser(this);
				}

				return lazyParser;
			}
		}
		/// <summary>
		/// The parser is not serialized, so pending values are parsed into properties before
		/// writing.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			var lp = lazyParser;
			if (lp != null)
				lp.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Because the indexer setter has no branch for ControlObjectType, this constructor and the
		/// protected property are the only places in this class that set it.
		/// </summary>
		public RequestCustomCommandData()
		{
			properties["ControlObjectType"] = ControlObjectType.Application;
		}
		/// <summary>
		/// Chains to the default constructor first, so the result holds three entries:
		/// ControlObjectType Application, ControlObjectId and CustomData. ReferenceId stays absent.
		/// </summary>
		public RequestCustomCommandData(int controlObjectId, byte[] customData)
			: this()
		{
			properties["ControlObjectId"] = controlObjectId;
			properties["CustomData"] = customData;
		}

		static RequestCustomCommandData()
		{
			attrsInfo = new Hashtable();
			AttributeInfo attrInfo = null;
			// Each attribute appears under its numeric key ("0", "1", "2", "17") and again under
			// its name. The two entries differ only in the ninth argument.
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = attrInfo;
			// The ControlObjectType entries differ from the others: the sixth argument is false
			// and the tenth is true.
			attrInfo = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", true, true, false);
			attrsInfo["1"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", false, true, false);
			attrsInfo["ControlObjectType"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["2"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "attr_custom_data", "17", false, false, true, false, "CustomData", true, false, false);
			attrsInfo["17"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "attr_custom_data", "17", false, false, true, false, "CustomData", false, false, false);
			attrsInfo["CustomData"] = attrInfo;
		}

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		/// <summary>
		/// Protected, so callers outside the class hierarchy cannot change the type that the
		/// constructors set.
		/// </summary>
		protected override ControlObjectType ControlObjectType
		{
			get
			{
				if (properties.Contains("ControlObjectType"))
					return (ControlObjectType)properties["ControlObjectType"];
				return (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType));
			}
			set
			{
				properties["ControlObjectType"] = value;
			}
		}
		public override int ControlObjectId
		{
			get
			{
				if (properties.Contains("ControlObjectId"))
					return (int)properties["ControlObjectId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ControlObjectId"] = value;
			}
		}
		/// <summary>
		/// With no stored entry, the getter returns the NullValues default for byte[].
		/// </summary>
		public override byte[] CustomData
		{
			get
			{
				if (properties.Contains("CustomData"))
					return (byte[])properties["CustomData"];
				return (byte[])NullValues.GetDefault(typeof(byte[]));
			}
			set
			{
				properties["CustomData"] = value;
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
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Null means no reference id has been stored yet. Otherwise the stored int is returned
		/// boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return ReferenceId;
		}
		/// <summary>
		/// Null leaves the current id unchanged. A boxed non-int throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// Copies the volatile field once so the check and the Parse call see the same
				// parser.
				var lp = lazyParser;
				if (lp != null)
					lp.Parse(name);
				return properties[name];
			}
			set
			{
				// Only ReferenceId, ControlObjectId and CustomData are stored; other names,
				// ControlObjectType included, are silently ignored. Assigning null to an int name
				// throws when unboxing, while the byte[] cast lets null through.
				if (string.Compare(name, "ReferenceId") == 0)
				{ 
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ControlObjectId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CustomData") == 0)
				{
					properties[name] = (byte[])value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Counts an attribute the parser reports even before it has been parsed into the
			// dictionary.
			return properties.Contains(name) ||
				lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
