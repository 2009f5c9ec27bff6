/*
 * Holds the data of an event about an interaction taken from a queue. Each field is kept in a
 * per-instance HybridDictionary keyed by property name, and a CodecLazyParser fills in the
 * Extension list only when it is first read. The typed properties, the string indexer and Contains
 * all consult that dictionary, and absent keys fall back to NullValues defaults. A static table
 * describes each field. Most fields carry an attribute name and identifier string, but
 * Interaction, Actor, Party and Reason use a shorter entry with an empty identifier.
 * RetrieveReference and UpdateReference expose ReferenceId as a nullable object so that request
 * and event can be matched.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using KVList=Torravan.Platform.Commons.Collections.KeyValueCollection;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	///Class contains Event taken from queue data.
	///
	///This event contains information about the interaction that Interaction Server took from a queue.
	/// </summary>
	[Serializable]
	sealed class EventTakenFromQueueData : EventTakenFromQueue, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{

#region IToString implementation

        /// <summary>
        ///Returns the description of an enum value.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val)
        {
            // Uses the Interaction Server enum table, so InteractionOperation values are described
            // with the same text as elsewhere in this protocol.
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
#endregion

#region Public properties


		/// <summary>
		/// A missing ReferenceId reads as the NullValues default for int, so this getter cannot
		/// tell "unset" from that value. Use RetrieveReference when the difference matters.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return (int)properties[ "ReferenceId" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ReferenceId" ] = (int)value;
			}
		}
		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties[ "ProxyClientId" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ProxyClientId" ] = (int)value;
			}
		}
		/// <summary>
		/// An absent Operation yields whatever enum value NullValues supplies for
		/// InteractionOperation, not necessarily a named member.
		/// </summary>
		public override InteractionOperation Operation
		{
			get
			{
				if(properties.Contains("Operation"))
				{
					return (InteractionOperation)properties[ "Operation" ];
				}
				else
				{
					return (InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation));
				}
			}
			set
			{
				properties[ "Operation" ] = (InteractionOperation)value;
			}
		}
		/// <summary>
		/// EventTime and SubmittedToRouterAt are boxed DateTime entries, and both fall back to the
		/// NullValues DateTime default when absent.
		/// </summary>
		public override DateTime EventTime
		{
			get
			{
				if(properties.Contains("EventTime"))
				{
					return (DateTime)properties[ "EventTime" ];
				}
				else
				{
					return (DateTime)NullValues.GetDefault(typeof(DateTime));
				}
			}
			set
			{
				properties[ "EventTime" ] = (DateTime)value;
			}
		}
		public override DateTime SubmittedToRouterAt
		{
			get
			{
				if(properties.Contains("SubmittedToRouterAt"))
				{
					return (DateTime)properties[ "SubmittedToRouterAt" ];
				}
				else
				{
					return (DateTime)NullValues.GetDefault(typeof(DateTime));
				}
			}
			set
			{
				properties[ "SubmittedToRouterAt" ] = (DateTime)value;
			}
		}
		/// <summary>
		/// Interaction, Actor, Party and Reason are only ever stored by their setters or the full
		/// constructor. They are never parsed lazily here, so an absent entry returns the
		/// NullValues default straight away.
		/// </summary>
		public override InteractionProperties Interaction
		{
			get
			{
				if(properties.Contains("Interaction"))
				{
					return (InteractionProperties)properties[ "Interaction" ];
				}
				else
				{
					return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
				}
			}
			set
			{
				properties[ "Interaction" ] = (InteractionProperties)value;
			}
		}
		public override ActorInfo Actor
		{
			get
			{
				if(properties.Contains("Actor"))
				{
					return (ActorInfo)properties[ "Actor" ];
				}
				else
				{
					return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
				}
			}
			set
			{
				properties[ "Actor" ] = (ActorInfo)value;
			}
		}
		public override PartyInfo Party
		{
			get
			{
				if(properties.Contains("Party"))
				{
					return (PartyInfo)properties[ "Party" ];
				}
				else
				{
					return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
				}
			}
			set
			{
				properties[ "Party" ] = (PartyInfo)value;
			}
		}
		public override ReasonInfo Reason
		{
			get
			{
				if(properties.Contains("Reason"))
				{
					return (ReasonInfo)properties[ "Reason" ];
				}
				else
				{
					return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
				}
			}
			set
			{
				properties[ "Reason" ] = (ReasonInfo)value;
			}
		}
		/// <summary>
		/// Parsing is triggered only when the parser holds Extension and no entry exists yet. A
		/// value set here or by a constructor, even null, suppresses parsing.
		/// </summary>
		public override KVList Extension
		{
			get
			{
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KVList)properties[ "Extension" ];
				}
				else
				{
					return (KVList)NullValues.GetDefault(typeof(KVList));
				}
			}
			set
			{
				properties[ "Extension" ] = (KVList)value;
			}
		}
		/// <summary>
		/// An absent flag reads as the NullValues default for bool rather than throwing.
		/// </summary>
		public override bool InitialInFocusState
		{
			get
			{
				if(properties.Contains("InitialInFocusState"))
				{
					return (bool)properties[ "InitialInFocusState" ];
				}
				else
				{
					return (bool)NullValues.GetDefault(typeof(bool));
				}
			}
			set
			{
				properties[ "InitialInFocusState" ] = (bool)value;
			}
		}


#endregion

#region Private properties

		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// The parser is given this instance before any field is stored, which is why every other
		/// constructor chains here.
		/// </summary>
		public EventTakenFromQueueData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Sets every field except ReferenceId, which stays absent until UpdateReference or the
		/// ReferenceId setter assigns it. Null reference-type arguments are stored as present
		/// entries.
		/// </summary>
		public EventTakenFromQueueData(int proxyClientId,InteractionOperation operation,DateTime eventTime,DateTime submittedToRouterAt,InteractionProperties interaction,ActorInfo actor,PartyInfo party,ReasonInfo reason,KVList extension,bool initialInFocusState) : this()
		{
			properties[ "ProxyClientId" ] = proxyClientId;
			properties[ "Operation" ] = operation;
			properties[ "EventTime" ] = eventTime;
			properties[ "SubmittedToRouterAt" ] = submittedToRouterAt;
			properties[ "Interaction" ] = interaction;
			properties[ "Actor" ] = actor;
			properties[ "Party" ] = party;
			properties[ "Reason" ] = reason;
			properties[ "Extension" ] = extension;
			properties[ "InitialInFocusState" ] = initialInFocusState;
		}

		public IDictionary Properties { get{ return properties; } }

		public IDictionary AttrsInfo { get{ return attrsInfo; } }
		/// <summary>
		/// Static and shared by every instance. The last four entries use the two-flag
		/// AttributeInfo constructor with the property name itself as attribute name and an empty
		/// identifier, unlike the scalar and KeyValueCodec entries above them.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		static EventTakenFromQueueData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),"attr_ref_id","2",false,false,true,false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int),"attr_prxy_client_id","51",false,false,true,false);
			attrsInfo["Operation"] = new AttributeInfo(typeof(InteractionOperation),"attr_operation","70",false,false,true,false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime),"attr_event_time","9",false,false,true,false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime),"attr_itx_submitted_to_router_at","109",false,false,true,false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KVList),"attr_extension","89",false,false,true,false);
			attrsInfo["InitialInFocusState"] = new AttributeInfo(typeof(bool),"attr_initial_in_focus_state","132",false,false,true,false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties),"Interaction","",false,true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo),"Actor","",false,true);
			attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo),"Party","",false,true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo),"Reason","",false,true);
		}
		/// <summary>
		/// Only EventTime is stored, and all other fields read as NullValues defaults until set.
		/// </summary>
		public EventTakenFromQueueData(DateTime eventTime) : this()
		{
			properties[ "EventTime" ] = eventTime;
		}


#endregion


#region Private methods
		/// <summary>
		/// The getter reads the base Endpoint property, while the setter writes the inherited
		/// end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
	 		get { return base.Endpoint;}
			set { end_point = value;}
		}
		public void SetProtocolDescription( ProtocolDescription pd )
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers { get{ return packagers; } }
        /// <summary>
        /// Returns null when no ReferenceId entry exists, and otherwise the boxed int. For example,
        /// after UpdateReference(7) this returns 7, whereas a fresh instance returns null rather
        /// than the NullValues default.
        /// </summary>
        public object RetrieveReference()
        {
            if(!properties.Contains("ReferenceId"))
            {
                return null;
            }
	        return ReferenceId;
        }
        
        /// <summary>
        /// A null reference leaves any current ReferenceId unchanged. Anything other than a boxed
        /// int, such as a boxed long, throws on the unboxing cast.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if(reference == null)
            {
                return;
            }
            ReferenceId = (int) reference;
        }
#endregion

#region ToString implementation
		/// <summary>
		/// Stored names are returned directly. Otherwise the parser is asked for the name, and the
		/// final lookup yields null if it is still absent.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// Only seven names are accepted, each cast to its declared type. Interaction, Actor,
			// Party, Reason and any unknown name are ignored without error, so those four must be
			// set through their properties or the constructor.
			set
			{
				if(string.Compare(name, "ReferenceId")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "ProxyClientId")==0)
				{
					properties[name] = (int)value;
				}
				else if(string.Compare(name, "Operation")==0)
				{
					properties[name] = (InteractionOperation)value;
				}
				else if(string.Compare(name, "EventTime")==0)
				{
					properties[name] = (DateTime)value;
				}
				else if(string.Compare(name, "SubmittedToRouterAt")==0)
				{
					properties[name] = (DateTime)value;
				}
				else if(string.Compare(name, "Extension")==0)
				{
					properties[name] = (KVList)value;
				}
				else if(string.Compare(name, "InitialInFocusState")==0)
				{
					properties[name] = (bool)value;
				}
			}
		}
		/// <summary>
		/// Counts attributes the parser could still supply, so it may be true for a name that
		/// Properties does not yet contain.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) ||  lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// ToStringHelper receives this event as an IMessage together with the hide and truncate
		/// flags, and does all of the formatting.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage) this, hide, truncate);
		}
#endregion

}
}
