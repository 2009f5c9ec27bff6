/*
 * Keeps the attributes of one unlock event in a per-instance dictionary keyed by attribute name,
 * and overrides the EventUnlocked properties so that each one reads or writes its key. The type's
 * own static table describes each attribute for IDataSupport consumers, and a lazy parser bound to
 * the instance decodes Extension only on first demand. Reads fall back to NullValues defaults when
 * a key is absent, while the indexer and Contains also ask the parser about attributes not yet
 * decoded. ReferenceId is exposed through IReferenceable as a boxed int, or as null when unset.
 */
#pragma warning disable 1591

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;

	[Serializable]
	internal sealed class EventUnlockedData : EventUnlocked, IDataSupport, IEndpointSupport,
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region | PROTOCOL CONTENT & PROPERTIES |

		/// <summary>
		/// Built once in the static constructor and returned unchanged by AttrsInfo; every instance
		/// shares the same table.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private ArrayList packagers;

		/// <summary>
		/// Readonly and set in the parameterless constructor, which the other constructors call
		/// through this(), so it is assigned before any property is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Gets the a lazy parser.
		/// </summary>
		/// <value>The a lazy parser.</value>
		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Gets the description for the enum.
		/// </summary>
		/// <param name="enumType">The type of the enum.</param>
		/// <param name="val">The enum value.</param>
		/// <returns></returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// An absent key means the attribute is not set; the getters test for the key, not for a
		/// null value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the <see cref="EventUnlockedData"/> class.
		/// Default constructor
		/// </summary>
		public EventUnlockedData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Null arguments are still stored as entries, so Contains is true for them and the getters
		/// return null rather than the NullValues default.
		/// </summary>
		public EventUnlockedData(int proxyClientId, DateTime eventTime, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
			: this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// Type-level initialisation, run once before the first use, that fills the attribute table
		/// shared by every instance.
		/// </summary>
		static EventUnlockedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof (DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Interaction, Actor and Reason are described with an empty third argument and two
			// flags, unlike the scalar and Extension entries above.
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionServer.InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(InteractionServer.ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(InteractionServer.ReasonInfo), "Reason", "", false, true);

		}

		/// <summary>
		/// Leaves ProxyClientId, Reason, Extension and ReferenceId without keys, so reading them
		/// yields NullValues defaults.
		/// </summary>
		public EventUnlockedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor)
			: this()
		{
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}
		#endregion

		#region IEventUnlocked Attributes

		#region Attribute ReferenceId

		/// <summary>
		/// Gets or sets the value of attribute ReferenceId.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int) properties["ReferenceId"];
				}
				// Used only when no ReferenceId key exists; RetrieveReference depends on that key
				// test to return null instead.
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ReferenceId"] = value; }
		}

		#endregion

		#region Attribute ProxyClientId

		/// <summary>
		/// Gets or sets the value of attribute ProxyClientId.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (int) properties["ProxyClientId"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ProxyClientId"] = value; }
		}

		#endregion

		#region Attribute EventTime

		/// <summary>
		/// Gets or sets the value of attribute EventTime.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override DateTime EventTime
		{
			get
			{
				if (properties.Contains("EventTime"))
				{
					return (DateTime) properties["EventTime"];
				}
                return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set { properties["EventTime"] = value; }
		}

		#endregion

		#region Attribute Interaction

		public override InteractionProperties Interaction
		{
			get
			{
				if (properties.Contains("Interaction"))
				{
					return (InteractionProperties) properties["Interaction"];
				}
                return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));                
			}
			set { properties["Interaction"] = value; }
		}

		#endregion

		#region Attribute Actor

		public override ActorInfo Actor
		{
			get
			{
				if (properties.Contains("Actor"))
				{
					return (ActorInfo)properties["Actor"];
				}
                return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			set { properties["Actor"] = value; }
		}

		#endregion

		#region Attribute Reason

		public override ReasonInfo Reason
		{
			get
			{
				if (properties.Contains("Reason"))
				{
					return (ReasonInfo)properties["Reason"];
				}
                return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set { properties["Reason"] = value; }
		}

		#endregion


		#region Attribute Extension

		public override KeyValueCollection Extension
		{
			get
			{
				// Both conditions are needed: without the parser check there is nothing to decode,
				// and without the dictionary check a decoded or assigned value would be parsed
				// again and replaced.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

				// The parse may store nothing, so the key is tested again before the cast.
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection) properties["Extension"];
				}
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extension"] = value; }
		}

		#endregion

		#endregion

		#region IDataSupport

		public IDictionary Properties
		{
			// Returns the instance's own dictionary, so any entry a caller adds or removes changes
			// what the typed properties return.
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			// The setter assigns the inherited end_point field directly, while reads go through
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

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		#region IReferenceable 

		public object RetrieveReference()
		{
			// A missing key yields null, while a stored key yields the boxed int even when its
			// value is the default.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored, so an existing ReferenceId survives an update with no reference.
			if (reference == null)
			{
				return;
			}

			// Only a boxed int unboxes here; any other boxed type throws InvalidCastException.
			ReferenceId = (int) reference;
		}

		#endregion

		#region Other

		public override object this[string name]
		{
			get
			{
				// A stored value is returned without touching the parser, even when that value is
				// null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// The parse may put the key into the dictionary, which the following read
					// picks up.
					lazyParser.Parse(name);
				}
				// When neither the dictionary nor the parser has the name, the HybridDictionary
				// indexer returns null.
				return properties[name];
			}
			set
			{
				// Names are matched with an ordinal-sensitive comparison against the recognised
				// names, and each value is cast to that attribute's type, so a mismatched value
				// throws InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "ProxyClientId") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "EventTime") == 0)
					properties[name] = (DateTime)value;
				else if (string.Compare(name, "Extension") == 0)
					properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// Counts an attribute the parser still holds in encoded form, so this can be true
			// before Properties has the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is left to the shared helper, which receives this instance together with
			// both flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}

}
