/*
 * Keeps the fields of a connect request in an ordered dictionary keyed by property name, and
 * exposes them through typed properties, a string indexer and a static table of attribute
 * descriptions. The static table maps both wire codes and property names to AttributeInfo entries,
 * so a lookup through AttrsInfo works with either form. Once LazyParser has been requested, the
 * indexer and Contains consult the parser before or alongside the dictionary. Serialization runs
 * the parser to completion first. The public constructors seed MessageType, then optionally
 * Priority and MessageKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Events;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests
{
	/// <summary>
	/// Every typed property reads and writes the shared properties dictionary under its own name,
	/// so a Priority set through the property and one set through the indexer land in the same
	/// entry.
	/// </summary>
	[Serializable()]
	internal sealed class RequestConnectData : RequestConnect, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Shared by all instances and filled once in the static constructor; its keys are both
		/// wire codes such as "4" and property names such as "Priority".
		/// </summary>
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private ArrayList packagers;
		/// <summary>
		/// Holds the actual attribute values, keyed by property name, with an initial capacity of
		/// 7.
		/// </summary>
		private readonly IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		protected RequestConnectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
		{
		}
		/// <summary>
		/// Volatile so the unlocked null check in LazyParser sees a parser published by another
		/// thread; NonSerialized, so it is null again after deserialization.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		/// <summary>
		/// Double-checked creation: the fast path returns an existing parser without locking, and
		/// the second check under lock(this) makes concurrent first callers share one instance.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
				{
					return lazyParser;
				}
				lock (this)
				{
					return lazyParser == null ? lazyParser = new CodecLazyParser(this) : lazyParser;
				}
			}
		}
		/// <summary>
		/// The parser itself is not serialized, so ParseAll is run first to decode whatever it
		/// still holds before the object is written out.
		/// </summary>
		[OnSerializing()]
		private void OnSerializing(StreamingContext context)
		{
			var lp = lazyParser;
			if (lp != null) lp.ParseAll();
		}
		/// <summary>
		/// Reports false, without creating a parser, when none has been requested yet.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Builds an instance with default values.
		/// </summary>
		public RequestConnectData() {
			// Both public overloads chain here, so MessageType is stored before Priority or
			// MessageKey.
			properties["MessageType"] = MessageTypes.RequestConnect;
		}

		/// <summary>
		/// Builds an instance setting all the necessary parameters.
		/// </summary>
		public RequestConnectData(MessagePriority priority, MessageKey messageKey)
			: this()
		{
			properties["Priority"] = priority;
			properties["MessageKey"] = messageKey;
		}

		/// <summary>
		/// Each attribute is registered twice with the same type, name and code: once under its
		/// wire code and once under its property name. The two entries differ only in the ninth
		/// argument, which is true for the code key.
		/// </summary>
		static RequestConnectData()
		{
			attrsInfo = new Hashtable();

            AttributeInfo attr;
            attr = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
            attrsInfo["4"] = attr;
            attr = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
            attrsInfo["MessageType"] = attr;
            attr = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, false, false);
            attrsInfo["5"] = attr;
            attr = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, false, false);
            attrsInfo["Priority"] = attr;
			// Keys "7" through "11" are added only when absent. None is registered above, so all
			// five are added, and they point at the single MessageKey entry created on the first
			// loop pass.
			List<string> aliases = new List<string>();
            if (!attrsInfo.Contains("7")) aliases.Add("7");
			if (!attrsInfo.Contains("8")) aliases.Add("8");
			if (!attrsInfo.Contains("9")) aliases.Add("9");
			if (!attrsInfo.Contains("10")) aliases.Add("10");
			if (!attrsInfo.Contains("11")) aliases.Add("11");
			if (aliases.Count > 0)
			{
				AttributeInfo attrN = null;
				foreach (string s in aliases)
				{
					if (attrN == null)
					{
						attrN = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, true, false, "MessageKey", true, false, true);
					}

					attrsInfo[s] = attrN;
				}
			}
			{
				// The property-name entry for MessageKey is a separate instance whose ninth
				// argument is false, following the same pairing as the other attributes.
				AttributeInfo attrN = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, true, false, "MessageKey", false, false, true);
				attrsInfo["MessageKey"] = attrN;
			}
		}

		/// <summary>
		/// Builds an instance setting all the necessary parameters except the priority.
		/// </summary>
		public RequestConnectData(MessageKey messageKey)
			: this()
		{
			properties["MessageKey"] = messageKey;
		}

		#region Properties

		protected override Torravan.Platform.Management.Protocols.MessageServer.MessageTypes MessageType
		{
			get
			{
				// An absent key yields NullValues.GetDefault for the enum type instead of
				// throwing.
				return properties.Contains("MessageType") ? (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)properties["MessageType"] : (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes));
			}
			set { properties["MessageType"] = value; }
		}

		public override MessagePriority Priority
		{
			get
			{
				return properties.Contains("Priority") ? (MessagePriority)properties["Priority"] : (MessagePriority)NullValues.GetDefault(typeof(MessagePriority));
			}
			set { properties["Priority"] = value; }
		}

		public override Torravan.Platform.Management.Protocols.MessageServer.MessageKey MessageKey
		{
			get
			{
				return properties.Contains("MessageKey") ? (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)properties["MessageKey"] : (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageKey));
			}
			set { properties["MessageKey"] = value; }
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
			get { return base.Endpoint; }
			// Writes the inherited end_point field directly, while the getter reads through
			// base.Endpoint.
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

		/// <summary>
		/// Gets a list of customly packaged attributes.
		/// </summary>
		public IList CustomPackagers
		{
			// Created on first access and left empty for this message; being NonSerialized, it is
			// rebuilt after deserialization.
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		#endregion

		/// <summary>
		/// An overloaded Item property.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// When a parser exists, the requested name is parsed on demand before the
				// dictionary lookup.
				if (lazyParser != null) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// Only "Priority" is writable through the indexer, and the name match is
				// case-sensitive. Any other name is silently ignored, and a value that cannot be
				// cast to MessagePriority throws InvalidCastException before anything is stored.
				if (string.Compare(name, "Priority") == 0)
				{
					properties[name] = (MessagePriority)value;
				}
			}
		}

		/// <summary>
		/// Determines if attribute with given name is present in current instance of RequestConnectData.
		/// </summary>
		public override bool Contains(string name)
		{
			// A name counts as present if it is already stored or the parser can still supply it;
			// no parser is created here.
			return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Gets a string representation of the message.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
