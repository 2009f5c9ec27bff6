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

	/// <summary>
	/// Message data for the agent-invited event. It adds TicketId, Operation, SubmittedToRouterAt
	/// and Party to the fields of the locked event, all kept by attribute name in the properties
	/// dictionary.
	/// </summary>
	[Serializable]
	internal sealed class EventAgentInvitedData : EventAgentInvited, IDataSupport, IEndpointSupport,
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region | PROTOCOL CONTENT & PROPERTIES |

		/// <summary>
		/// Shared per type. It maps names to wire names and tags, for example TicketId to
		/// attr_ticket_id with tag 34, and SubmittedToRouterAt to tag 109.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private ArrayList packagers;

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
		/// An absent key means unset, which is distinct from a key holding a default value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the <see cref="EventAgentInvitedData"/> class.
		/// Default constructor
		/// </summary>
		public EventAgentInvitedData()
		{
			// The lazy parser writes decoded values back into this instance.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Every attribute except ReferenceId is stored, including null objects, so each key is
		/// present afterwards.
		/// </summary>
		public EventAgentInvitedData(int proxyClientId, int ticketId, InteractionOperation operation, DateTime eventTime, DateTime submittedToRouterAt, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, PartyInfo party, KeyValueCollection extension)
			: this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["TicketId"] = ticketId;
			properties["Operation"] = operation;
			properties["EventTime"] = eventTime;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Party"] = party;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// The keys must equal the strings used in the accessors and the indexer setter. Any
		/// mismatch leaves a field unmapped.
		/// </summary>
		static EventAgentInvitedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["TicketId"] = new AttributeInfo(typeof (int), "attr_ticket_id", "34", false, false, true, false);
			// Operation is an enum, and GetEnumDescription supplies its display text.
			attrsInfo["Operation"] = new AttributeInfo(typeof (InteractionOperation), "attr_operation", "70", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof (DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof (DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
			// Extension is the only codec-backed attribute, so it is the only one decoded on
			// demand.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionServer.InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(InteractionServer.ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(InteractionServer.ReasonInfo), "Reason", "", false, true);
			// Party is grouped with Interaction, Actor and Reason as an untagged entry.
			attrsInfo["Party"] = new AttributeInfo(typeof(InteractionServer.PartyInfo), "Party", "", false, true);

		}

		/// <summary>
		/// ProxyClientId, Operation, SubmittedToRouterAt and Extension are left absent and read
		/// back as defaults.
		/// </summary>
		public EventAgentInvitedData(int ticketId, DateTime eventTime, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, PartyInfo party)
			: this()
		{
			properties["TicketId"] = ticketId;
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Party"] = party;
		}
		#endregion

		#region IEventAgentInvited Attributes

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

		#region Attribute TicketId

		/// <summary>
		/// Gets or sets the value of attribute TicketId.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override int TicketId
		{
			get
			{
				if (properties.Contains("TicketId"))
				{
					return (int) properties["TicketId"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["TicketId"] = value; }
		}

		#endregion

		#region Attribute Operation

		/// <summary>
		/// Gets or sets the value of attribute Operation.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override InteractionOperation Operation
		{
			get
			{
				if (properties.Contains("Operation"))
				{
					return (InteractionOperation) properties["Operation"];
				}
                // An absent key returns the NullValues default for the enum rather than throwing.
                return (InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation));
			}
			set { properties["Operation"] = value; }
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

		#region Attribute SubmittedToRouterAt

		/// <summary>
		/// Gets or sets the value of attribute SubmittedToRouterAt.
		/// </summary>
		/// <remarks>
		///  could be default, mandatory, null or conditional depending on whether 
		///  <see cref="IMessage.HasAttribute(int)"/> and <see cref="IMessage.GetAttribute(int)"/>
		///  return true or false.
		/// </remarks>
		public override DateTime SubmittedToRouterAt
		{
			get
			{
				if (properties.Contains("SubmittedToRouterAt"))
				{
					return (DateTime) properties["SubmittedToRouterAt"];
				}
                // Both time attributes fall back to the same DateTime default when absent.
                return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set { properties["SubmittedToRouterAt"] = value; }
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

		/// <summary>
		/// Contains additional information about the reason for the event
		/// </summary>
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

		#region Attribute Party

		/// <summary>
		/// Contains information about target agent
		/// </summary>
		public override PartyInfo Party
		{
			get
			{
				if (properties.Contains("Party"))
				{
					return (PartyInfo)properties["Party"];
				}
                return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
			}
			set { properties["Party"] = value; }
		}

		#endregion

		#region Attribute Extension

		public override KeyValueCollection Extension
		{
			get
			{
				// Parsing runs only when raw data is pending and no value is stored. An assigned
				// value always overrides the wire data.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

				// This is checked again because Parse may leave the key unset.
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
			// This writes the base field directly, while the getter reads the base property.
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
			// This returns null, not 0, when the reference is unset.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null input keeps the existing ReferenceId.
			if (reference == null)
			{
				return;
			}

			// A value that is not a boxed int throws InvalidCastException.
			ReferenceId = (int) reference;
		}

		#endregion

		#region Other

		/// <summary>
		/// Unknown names return null, because IDictionary indexing yields null for a missing key.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only the seven tagged attributes can be set by name, each with a type-checking
				// cast. Interaction, Actor, Reason, Party and unknown names are ignored silently.
				if (string.Compare(name, "ReferenceId") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "ProxyClientId") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "TicketId") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "Operation") == 0)
					properties[name] = (InteractionOperation)value;
				else if (string.Compare(name, "EventTime") == 0)
					properties[name] = (DateTime)value;
				else if (string.Compare(name, "SubmittedToRouterAt") == 0)
					properties[name] = (DateTime)value;
				else if (string.Compare(name, "Extension") == 0)
					properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// This counts pending lazy data as present before it is parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}

}
