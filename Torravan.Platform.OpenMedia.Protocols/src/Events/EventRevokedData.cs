/*
 * Holds the data of a revoked interaction event in a properties dictionary keyed by attribute
 * name, and each typed property maps onto one key. The static attrsInfo table describes every
 * key's type and attribute, while lazyParser holds encoded attributes until they are requested.
 * Typed getters read only properties, except Extension, which, like the string indexer, asks
 * lazyParser to parse an absent key first. ReferenceId doubles as the value exchanged through
 * RetrieveReference and UpdateReference.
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
	sealed class EventRevokedData : EventRevoked, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance; its keys match the
		/// property names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Assigned in the parameterless constructor that the other constructors chain to, so it
		/// exists before they store any value.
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
		/// Every property lives here; an absent key means never set, which is distinct from a key
		/// holding a default value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public EventRevokedData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores nine keys; ReferenceId stays absent until set, so RetrieveReference returns null
		/// for a freshly built instance.
		/// </summary>
		public EventRevokedData(int proxyClientId, InteractionOperation operation, DateTime eventTime, DateTime submittedToRouterAt, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason, KeyValueCollection extension) : this()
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
		/// Ten entries: six describe attr_ attributes with code strings, of which Extension is the
		/// only one bound to KeyValueCodec via CodecAttributeInfo. Interaction, Actor, Party and
		/// Reason use the shorter constructor form with their own names.
		/// </summary>
		static EventRevokedData()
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
		/// Stores four keys only, with no Party argument; Party, ProxyClientId, Operation,
		/// SubmittedToRouterAt and Extension read as NullValues.GetDefault results until set.
		/// </summary>
		public EventRevokedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason) : this()
		{
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
		}

		/// <summary>
		/// As in all typed getters here, a present key returns its value cast to the property type,
		/// and an absent one returns NullValues.GetDefault for that type.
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
				// The check keeps a constructor- or setter-supplied Extension from being
				// overwritten by parsing and skips parsing once a value is stored.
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
		/// The getter goes through the inherited Endpoint property, while the setter assigns the
		/// end_point field.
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
		/// Null signals that no reference was ever stored; otherwise the boxed ReferenceId, which
		/// may legitimately be 0.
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
		/// Null leaves the current ReferenceId unchanged; a value that is not a boxed int throws
		/// InvalidCastException.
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
			// Returns a stored value directly; for an absent name known to lazyParser, Parse runs
			// and properties is read again, relying on Parse to fill it. An unknown, unstored name
			// returns null from HybridDictionary.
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
			// Handles six names, casting each value to the attribute's type; a wrong type throws
			// InvalidCastException, and null for an int, enum or DateTime name throws
			// NullReferenceException. Interaction, Actor, Party, Reason and unknown names are
			// silently ignored, so those must be set through their typed properties.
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
		/// Counts a name as present whether it is stored or only encoded in lazyParser, without
		/// parsing it.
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
