/*
 * Holds the attributes of one lock event as a name-keyed dictionary of values, with typed
 * overrides of the EventLocked properties that read and write that dictionary. A static table,
 * built once for the type, tells whoever consumes IDataSupport each key's type, wire name and
 * code. The Extension value can stay encoded until it is first read: the lazy parser, bound to
 * this instance in the constructor, decodes it only when it is asked for and not yet stored. The
 * indexer and Contains consult both the dictionary and the parser, and the IReferenceable methods
 * expose ReferenceId as a boxed value or null.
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
	internal sealed class EventLockedData : EventLocked, IDataSupport, IEndpointSupport,
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region | PROTOCOL CONTENT & PROPERTIES |

		/// <summary>
		/// Shared by every instance and filled only in the static constructor; its keys are the
		/// same strings used as keys in the properties dictionary.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private ArrayList packagers;

		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// is never null once construction has finished.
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
		/// One entry per attribute that has been set or decoded; a key that is missing here means
		/// the attribute is absent, which is not the same as a key present with a null value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the <see cref="EventLockedData"/> class.
		/// Default constructor
		/// </summary>
		public EventLockedData()
		{
			// Passing this lets the parser find the instance it decodes attributes for.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Every argument is stored, nulls included, so Contains reports the reference-typed
		/// attributes as present even when they were given as null.
		/// </summary>
		public EventLockedData(int proxyClientId, DateTime eventTime, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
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
		/// Runs once before the type is first used, so AttrsInfo is complete for every instance.
		/// </summary>
		static EventLockedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof (DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// These three entries differ from the ones above: an empty third argument and a
			// shorter list of flags, while the others each carry a code and four flags.
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionServer.InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(InteractionServer.ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(InteractionServer.ReasonInfo), "Reason", "", false, true);

		}

		/// <summary>
		/// Only three keys are written here, so ReferenceId, ProxyClientId, Reason and Extension
		/// stay absent and their getters fall back to NullValues.
		/// </summary>
		public EventLockedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor)
			: this()
		{
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}
		#endregion

		#region IEventLocked Attributes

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
				// Reached only when the key has never been set, so an unset ReferenceId reads the
				// same as one set to this default value.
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
				// Parses only when the encoded data holds Extension and no decoded value is stored
				// yet, so repeated reads decode it at most once and a value assigned through the
				// setter is never overwritten.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

				// Checked again after parsing because the parse may not have stored anything, in
				// which case the NullValues default is returned.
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
			// Hands out the live dictionary, not a copy, so changes made by callers show up in
			// every getter.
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
			// Writes the inherited end_point field, while the getter reads through base.Endpoint.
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
			// Returns null instead of the default integer, so callers can tell an unset reference
			// apart from one set to the default.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored ReferenceId unchanged.
			if (reference == null)
			{
				return;
			}

			// Unboxing needs an exact int: a boxed long, for example, throws InvalidCastException.
			ReferenceId = (int) reference;
		}

		#endregion

		#region Other

		public override object this[string name]
		{
			get
			{
				// A stored key is returned at once, even if its value is null, without asking the
				// parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// Decoding may add the key to the dictionary, so the next line reads it again.
					lazyParser.Parse(name);
				}
				// If the key is neither stored nor parsed, the HybridDictionary indexer returns
				// null and throws no exception.
				return properties[name];
			}
			set
			{
				// Each recognised name is cast to its attribute type, so a value of the wrong type
				// throws InvalidCastException; a name that none of these branches matches leaves
				// the dictionary as it was.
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
			// True as soon as the parser reports the attribute, before it has been decoded, so
			// Contains can be true while Properties still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// The hide and truncate flags go unchanged to the shared helper, which reads this
			// instance.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
