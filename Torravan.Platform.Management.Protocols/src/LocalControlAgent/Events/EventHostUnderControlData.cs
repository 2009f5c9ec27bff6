/*
 * Holds the values of a host-under-control event: two string attributes and one 64-bit attribute,
 * kept in a per-instance dictionary keyed by property name. The typed properties, the string
 * indexer and the three-argument constructor all write into that one dictionary, and a static
 * table describes each attribute for the codec. Values not yet decoded can sit in a lazily created
 * parser. The indexer and Contains consult that parser, and serialization makes it parse
 * everything first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	[Serializable]
	internal sealed class EventHostUnderControlData : EventHostUnderControl, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Each attribute is registered twice, once under its numeric key ("38", "39", "40") and
		/// once under its property name. The paired entries share the type, attr_ name and numeric
		/// key, and differ only in the tenth constructor argument, which is true for the
		/// numeric-key entry.
		/// </summary>
		private static readonly Hashtable attrsInfo =
			new Hashtable()
				{
					{
						"38",
						new AttributeInfo(
							typeof(System.String),
							"attr_scs_app_name",
							"38",
							false,
							false,
							true,
							false,
							"SCSApplicationName",
							true,
							false,
							false)
					},
					{
						"SCSApplicationName",
						new AttributeInfo(
							typeof(System.String),
							"attr_scs_app_name",
							"38",
							false,
							false,
							true,
							false,
							"SCSApplicationName",
							false,
							false,
							false)
					},
					{
						"39",
						new AttributeInfo(
							typeof(System.String),
							"attr_scs_host_name",
							"39",
							false,
							false,
							true,
							false,
							"SCSHostName",
							true,
							false,
							false)
					},
					{
						"SCSHostName",
						new AttributeInfo(
							typeof(System.String),
							"attr_scs_host_name",
							"39",
							false,
							false,
							true,
							false,
							"SCSHostName",
							false,
							false,
							false)
					},
					{
						"40",
						new AttributeInfo(
							typeof(System.Int64),
							"attr_scs_socket",
							"40",
							false,
							false,
							true,
							false,
							"SCSSocket",
							true,
							false,
							false)
					},
					{
						"SCSSocket",
						new AttributeInfo(
							typeof(System.Int64),
							"attr_scs_socket",
							"40",
							false,
							false,
							true,
							false,
							"SCSSocket",
							false,
							false,
							false)
					},
				};
		/// <summary>
		/// Attribute values keyed by property name, such as "SCSSocket"; the typed getters treat a
		/// missing key as unset and return a default.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		/// <summary>
		/// Volatile so that the unlocked first check in LazyParser sees a fully constructed parser;
		/// not serialized, which is why OnSerializing must flush it.
		/// </summary>
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private System.Collections.ArrayList packagers;

		protected EventHostUnderControlData(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				// The second check under the lock stops two threads that both saw null from each
				// building a parser, with one overwriting the other.
				lock (this) {
					if (lazyParser != null)
						return lazyParser;
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;
			}
		}

		/// <summary>
		/// The parser is not serialized, so any attribute it still holds unparsed would be missing
		/// from the serialized object; ParseAll moves such attributes into the dictionary first.
		/// The volatile field is read once into a local so the null check and the call use the same
		/// instance.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			var actions = lazyParser;
			if (actions != null)
				actions.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null && lazyParser.HasActions; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return Torravan.Platform.Management.Protocols.LocalControlAgent.LocalControlAgentEnumDescription.GetDescription(enumType, val);
		}

		public EventHostUnderControlData()
		{
		}

		public EventHostUnderControlData(System.String sCSApplicationName, System.String sCSHostName, System.Int64 sCSSocket)
			: this()
		{
			this.properties["SCSApplicationName"] = sCSApplicationName;
			this.properties["SCSHostName"] = sCSHostName;
			this.properties["SCSSocket"] = sCSSocket;
		}

		/// <summary>
		/// Reads only the dictionary and does not ask the lazy parser to parse first. An absent key
		/// yields the default that NullValues gives for string.
		/// </summary>
		public override System.String SCSApplicationName
		{
			get
			{
				if (properties.Contains("SCSApplicationName"))
					return (System.String)this.properties["SCSApplicationName"];
				return (System.String)NullValues.GetDefault(typeof (System.String));
			}
			set { this.properties["SCSApplicationName"] = value; }
		}

		public override System.String SCSHostName
		{
			get
			{
				if (properties.Contains("SCSHostName"))
					return (System.String)this.properties["SCSHostName"];
				return (System.String)NullValues.GetDefault(typeof (System.String));
			}
			set { this.properties["SCSHostName"] = value; }
		}

		public override System.Int64 SCSSocket
		{
			get
			{
				if (properties.Contains("SCSSocket"))
					return (System.Int64)this.properties["SCSSocket"];
				return (System.Int64)NullValues.GetDefault(typeof (System.Int64));
			}
			set { this.properties["SCSSocket"] = value; }
		}

		public IDictionary Properties
		{
			get { return this.properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// The getter reads the base class property, while the setter writes the inherited
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { this.end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		public System.Collections.IList CustomPackagers
		{
			get { return packagers; }
		}

		public override object this[string name]
		{
			get
			{
				// If a parser exists, the named attribute is parsed into the dictionary first, so
				// the read below sees the decoded value.
				if (lazyParser != null)
					lazyParser.Parse(name);
				return this.properties[name];
			}
			set
			{
				// Names match case-sensitively, and each value is cast to its attribute's type, so
				// a wrong type throws InvalidCastException. For example, this["SCSSocket"] = 5
				// fails because a boxed int cannot be unboxed as Int64, while 5L is stored. Any
				// other name is ignored.
				if (string.Compare(name, "SCSApplicationName", false) == 0)
				{
					this.properties[name] = (System.String)value;
				}
				else if (string.Compare(name, "SCSHostName", false) == 0)
				{
					this.properties[name] = (System.String)value;
				}
				else if (string.Compare(name, "SCSSocket", false) == 0)
				{
					this.properties[name] = (System.Int64)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True when the value is stored, or when the parser still reports it as an attribute;
			// with no parser, only the dictionary counts.
			return this.properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override System.String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
