/*
 * Holds the data of a party-removed interaction event as named values in one shared properties
 * dictionary, and each typed property reads and writes one key of it. The static attrsInfo table
 * gives each key its type and attribute description, and lazyParser lets encoded attributes wait
 * until a value is asked for. Reads check properties first; only Extension and the string indexer
 * fall back to lazyParser when a key is absent. RetrieveReference and UpdateReference work through
 * ReferenceId, so they see the same stored value.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	[Serializable]
	sealed class EventPartyRemovedData : EventPartyRemoved, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor, keyed by the same
		/// names that properties uses.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor, which both other constructors chain to, so it
		/// is set before any constructor body stores values.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Backing store for every property; a key that was never set is absent rather than null,
		/// which is how the getters tell unset apart from a stored value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public EventPartyRemovedData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Fills nine keys but leaves ReferenceId unset, so RetrieveReference returns null until
		/// UpdateReference or the ReferenceId setter stores one.
		/// </summary>
		public EventPartyRemovedData(int proxyClientId, InteractionOperation operation, DateTime eventTime, DateTime submittedToRouterAt, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Operation"] = operation;
			properties["EventTime"] = eventTime;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Party"] = party;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// The first six entries name an attr_ attribute plus a code string, and Extension alone is
		/// paired with KeyValueCodec through CodecAttributeInfo. The last four use the shorter
		/// constructor, with the property name itself as the attribute name.
		/// </summary>
		static EventPartyRemovedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Operation"] = new AttributeInfo(typeof (InteractionOperation), "attr_operation", "70", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof (DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof (DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof (InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof (ActorInfo), "Actor", "", false, true);
			attrsInfo["Party"] = new AttributeInfo(typeof (PartyInfo), "Party", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof (ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Sets only five keys, so ProxyClientId, Operation, SubmittedToRouterAt and Extension stay
		/// absent and their getters fall back to NullValues.GetDefault.
		/// </summary>
		public EventPartyRemovedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason) : this()
		{
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Party"] = party;
			properties["Reason"] = reason;
		}

		/// <summary>
		/// Like the typed getters below, returns the stored value when the key exists and otherwise
		/// the value NullValues.GetDefault gives for the type; the cast throws if a different type
		/// was stored under the key.
		/// </summary>
		public override int ReferenceId
		{
			get { return (properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["ReferenceId"] = value; }
		}

		public override int ProxyClientId
		{
			get { return (properties.Contains("ProxyClientId") ? (int)properties["ProxyClientId"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["ProxyClientId"] = value; }
		}

		public override InteractionOperation Operation
		{
			get { return (properties.Contains("Operation") ? (InteractionOperation)properties["Operation"] : (InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation))); }
			set { properties["Operation"] = value; }
		}

		public override DateTime EventTime
		{
			get { return (properties.Contains("EventTime") ? (DateTime)properties["EventTime"] : (DateTime)NullValues.GetDefault(typeof(DateTime))); }
			set { properties["EventTime"] = value; }
		}

		public override DateTime SubmittedToRouterAt
		{
			get { return (properties.Contains("SubmittedToRouterAt") ? (DateTime)properties["SubmittedToRouterAt"] : (DateTime)NullValues.GetDefault(typeof(DateTime))); }
			set { properties["SubmittedToRouterAt"] = value; }
		}

		public override InteractionProperties Interaction
		{
			get { return (properties.Contains("Interaction") ? (InteractionProperties)properties["Interaction"] : (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties))); }
			set { properties["Interaction"] = value; }
		}

		public override ActorInfo Actor
		{
			get { return (properties.Contains("Actor") ? (ActorInfo)properties["Actor"] : (ActorInfo)NullValues.GetDefault(typeof(ActorInfo))); }
			set { properties["Actor"] = value; }
		}

		public override PartyInfo Party
		{
			get { return (properties.Contains("Party") ? (PartyInfo)properties["Party"] : (PartyInfo)NullValues.GetDefault(typeof(PartyInfo))); }
			set { properties["Party"] = value; }
		}

		public override ReasonInfo Reason
		{
			get { return (properties.Contains("Reason") ? (ReasonInfo)properties["Reason"] : (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo))); }
			set { properties["Reason"] = value; }
		}

		public override KeyValueCollection Extension
		{
			get
			{
				// Parses only when the encoded attribute exists and nothing is stored yet, so a
				// value from a constructor or the setter wins over the encoded one. Extension is
				// the only typed property that consults lazyParser.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				return (properties.Contains("Extension") ? (KeyValueCollection)properties["Extension"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set { properties["Extension"] = value; }
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Reads through the inherited Endpoint property but writes the end_point field directly.
		/// </summary>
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
			get { return packagers; }
		}

		/// <summary>
		/// Returning null when nothing is stored lets callers tell an unset reference from a stored
		/// 0.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}

		/// <summary>
		/// A null reference is ignored and keeps any stored ReferenceId; a non-int value throws
		/// InvalidCastException at the cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			// A stored value comes first; otherwise, if lazyParser knows the name, Parse runs and
			// properties is read again, so the result depends on Parse storing the value there. A
			// name that is neither stored nor known yields null, since HybridDictionary returns
			// null for missing keys.
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// Only six names are accepted, each cast to its attribute type: a mismatched type
			// throws InvalidCastException, and null for an int, enum or DateTime name throws
			// NullReferenceException on unboxing. Interaction, Actor, Party, Reason and any other
			// name are dropped with no effect.
			set
			{
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Operation") == 0)
				{
					properties[name] = (InteractionOperation)value;
					return;
				}
				if (string.Compare(name, "EventTime") == 0)
				{
					properties[name] = (DateTime)value;
					return;
				}
				if (string.Compare(name, "SubmittedToRouterAt") == 0)
				{
					properties[name] = (DateTime)value;
					return;
				}
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		/// <summary>
		/// True for values already stored or still held by lazyParser; unlike the indexer, it never
		/// triggers parsing.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
