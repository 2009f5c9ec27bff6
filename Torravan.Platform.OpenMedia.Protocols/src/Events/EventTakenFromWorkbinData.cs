/*
 * Holds the fields of a taken-from-workbin event in a name-keyed dictionary and exposes them
 * through typed properties, a string indexer and the data-support interfaces a protocol codec
 * works with. Constructors write straight into that dictionary. A CodecLazyParser bound to the
 * instance supplies attributes that are not yet stored, and it is consulted by the Extension
 * getter, the indexer getter and Contains. The static attrsInfo table describes each attribute's
 * type and wire name, and typed getters return NullValues defaults for keys never stored.
 * ReferenceId is also exposed as an object that stays null while unset, through RetrieveReference
 * and UpdateReference.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events 
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    /// <summary>
    /// Sealed event type whose typed properties, indexer and Properties all read and write the same
    /// dictionary entries, so a write through one is visible through the others.
    /// </summary>
    [Serializable]
    internal sealed class EventTakenFromWorkbinData : EventTakenFromWorkbin, 
        IDataSupport,
        IEndpointSupport,
        IProtocolDescriptionSupport,
        IUpdatableProtocolId,
        IReferenceable
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; maps each property
        /// name to its type, wire attribute name and string key.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor with this instance; the other constructors
        /// chain to this() so the parser exists before any lazily parsed attribute is read.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Enum-to-text lookup is delegated to InteractionServerEnumDescription.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        /// <summary>
        /// Backing store for every attribute, keyed by property name; an absent key means never set
        /// or parsed, which getters treat differently from a stored null.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private ArrayList packagers;
        public EventTakenFromWorkbinData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all ten arguments, nulls included, so Contains reports each of them and getters
        /// return the stored value rather than a default; passing null for extension, for example,
        /// makes Extension return null without consulting the lazy parser.
        /// </summary>
        public EventTakenFromWorkbinData(int proxyClientId, InteractionOperation operation, DateTime eventTime, DateTime submittedToRouterAt, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason, bool initialInFocusState, KeyValueCollection extension) : this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["Operation"] = operation;
            properties["EventTime"] = eventTime;
            properties["SubmittedToRouterAt"] = submittedToRouterAt;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Party"] = party;
            properties["Reason"] = reason;
            properties["InitialInFocusState"] = initialInFocusState;
            properties["Extension"] = extension;
        }

        /// <summary>
        /// Scalar and key-value entries carry a type, a wire name and a numeric string key, and
        /// Extension uses CodecAttributeInfo with KeyValueCodec. The four structured entries
        /// (Interaction, Actor, Party, Reason) carry an empty key.
        /// </summary>
        static EventTakenFromWorkbinData()
        {
            attrsInfo = new Hashtable
			{
				{ "ReferenceId", new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false)},
				{ "ProxyClientId", new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false)},
				{ "Operation", new AttributeInfo(typeof(InteractionOperation), "attr_operation", "70", false, false, true, false)},
				{ "EventTime", new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false)},
				{ "SubmittedToRouterAt", new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false)},
				{ "InitialInFocusState", new AttributeInfo(typeof(bool), "attr_initial_in_focus_state", "132", false, false, true, false)},
				{ "Extension", new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false)}
				, { "Interaction", new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true)}
				, { "Actor", new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true)}
				, { "Party", new AttributeInfo(typeof(PartyInfo), "Party", "", false, true)}
				, { "Reason", new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true)}
            };
        }
        /// <summary>
        /// Sets only six keys; ProxyClientId, SubmittedToRouterAt, InitialInFocusState and
        /// ReferenceId stay absent and read back as NullValues defaults, while Extension may still
        /// come from the lazy parser.
        /// </summary>
        public EventTakenFromWorkbinData(InteractionOperation operation, DateTime eventTime, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason) : this()
        {
            properties["Operation"] = operation;
            properties["EventTime"] = eventTime;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Party"] = party;
            properties["Reason"] = reason;
        }

        
        /// <summary>
        /// Reads only the dictionary, so before a set this returns NullValues' Int32 default;
        /// RetrieveReference is the way to tell unset from a stored 0.
        /// </summary>
        public override int ReferenceId 
        {
            get
            {
                if (!properties.Contains("ReferenceId"))
                {
                    return (Int32)NullValues.GetDefault(typeof(Int32));
                }
                return (Int32)properties["ReferenceId"];
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        public override int ProxyClientId 
        {
            get
            {
                if (!properties.Contains("ProxyClientId"))
                {
                    return (Int32)NullValues.GetDefault(typeof(Int32));
                }
                return (Int32)properties["ProxyClientId"];
            }
            set
            {
                properties["ProxyClientId"] = value;
            }
        }
        public override InteractionOperation Operation 
        {
            get
            {
                if (!properties.Contains("Operation"))
                {
                    return (InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation));
                }
                return (InteractionOperation)properties["Operation"];
            }
            set
            {
                properties["Operation"] = value;
            }
        }
        public override DateTime EventTime 
        {
            get
            {
                if (!properties.Contains("EventTime"))
                {
                    return (DateTime)NullValues.GetDefault(typeof(DateTime));
                }
                return (DateTime)properties["EventTime"];
            }
            set
            {
                properties["EventTime"] = value;
            }
        }
        public override DateTime SubmittedToRouterAt 
        {
            get
            {
                if (!properties.Contains("SubmittedToRouterAt"))
                {
                    return (DateTime)NullValues.GetDefault(typeof(DateTime));
                }
                return (DateTime)properties["SubmittedToRouterAt"];
            }
            set
            {
                properties["SubmittedToRouterAt"] = value;
            }
        }
        /// <summary>
        /// Like the other non-key-value getters, this never asks the lazy parser; an attribute held
        /// only by the parser reads as the default unless it is already in properties.
        /// </summary>
        public override InteractionProperties Interaction 
        {
            get
            {
                if (!properties.Contains("Interaction"))
                {
                    return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
                }
                return (InteractionProperties)properties["Interaction"];
            }
            set
            {
                properties["Interaction"] = value;
            }
        }
        public override ActorInfo Actor 
        {
            get
            {
                if (!properties.Contains("Actor"))
                {
                    return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
                }
                return (ActorInfo)properties["Actor"];
            }
            set
            {
                properties["Actor"] = value;
            }
        }
        public override PartyInfo Party 
        {
            get
            {
                if (!properties.Contains("Party"))
                {
                    return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
                }
                return (PartyInfo)properties["Party"];
            }
            set
            {
                properties["Party"] = value;
            }
        }
        public override ReasonInfo Reason 
        {
            get
            {
                if (!properties.Contains("Reason"))
                {
                    return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
                }
                return (ReasonInfo)properties["Reason"];
            }
            set
            {
                properties["Reason"] = value;
            }
        }
        public override bool InitialInFocusState 
        {
            get
            {
                if (!properties.Contains("InitialInFocusState"))
                {
                    return (bool)NullValues.GetDefault(typeof(bool));
                }
                return (bool)properties["InitialInFocusState"];
            }
            set
            {
                properties["InitialInFocusState"] = value;
            }
        }
        /// <summary>
        /// Lazy attribute: the first read parses it when the parser holds it and no entry is
        /// stored, and a stored entry, even null, skips parsing.
        /// </summary>
        public override KeyValueCollection Extension 
        {
            get
            {
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }

                // Checked again after parsing, since the parser may leave the key absent; in that
                // case the key-value default is returned.
                if (!properties.Contains("Extension"))
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
                }
                return (KeyValueCollection)properties["Extension"];
            }
            set
            {
                properties["Extension"] = value;
            }
        }
        
        /// <summary>
        /// Live dictionary, not a copy; writes through it bypass the indexer's type casts.
        /// </summary>
        public IDictionary Properties { get { return properties; } }

        /// <summary>
        /// Returns the shared static table, so changes made through it affect every instance.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// The getter returns the inherited Endpoint property, while the setter writes the
        /// inherited end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Stores the description in the inherited protocolDescr field without checking it.
        /// </summary>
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
        /// Returns null while ReferenceId is unset and the boxed int otherwise; after
        /// UpdateReference(42), for example, this returns 42.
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
        /// A null reference is ignored, leaving any stored ReferenceId in place; a non-null value
        /// must be a boxed int, or the cast throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }

        /// <summary>
        /// Generic access by property name over the same dictionary the typed properties use.
        /// </summary>
        public override object this[string name]
        {
            get 
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }

                // Any name the parser holds is parsed on first indexed access, including
                // attributes whose typed getters never parse.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // HybridDictionary returns null for a missing key, so an unknown name yields null
                // instead of throwing.
                return properties[name];
            }
            // Each branch casts to the attribute's declared type before storing, so a wrong type
            // throws InvalidCastException and null throws NullReferenceException for the Int32,
            // DateTime, enum and bool branches. A name matching no branch is ignored without
            // error.
            set
            {
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "ProxyClientId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "Operation") == 0)
                {
                    properties[name] = (InteractionOperation) value;
                    return;
                }

                if (String.Compare(name, "EventTime") == 0)
                {
                    properties[name] = (System.DateTime) value;
                    return;
                }

                if (String.Compare(name, "SubmittedToRouterAt") == 0)
                {
                    properties[name] = (System.DateTime) value;
                    return;
                }

                if (String.Compare(name, "InitialInFocusState") == 0)
                {
                    properties[name] = (bool) value;
                    return;
                }

                if (String.Compare(name, "Extension") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                    return;
                }

			}
		}

        /// <summary>
        /// True when the attribute is stored or the lazy parser can still produce it, so true does
        /// not mean a value has been parsed yet.
        /// </summary>
        public override bool Contains(string name)
        {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Formatting, including what hide and truncate suppress, is left to ToStringHelper.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return (ToStringHelper.ToString(this, hide, truncate));
        }
        
    }
}
