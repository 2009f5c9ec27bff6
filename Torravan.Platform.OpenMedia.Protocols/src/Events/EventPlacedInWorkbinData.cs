/*
 * Keeps a placed-in-workbin event's attributes in a per-instance HybridDictionary keyed by name,
 * and overrides the base event's typed properties to read and write that dictionary. The static
 * descriptor table has one entry per attribute, including Workbin. A CodecLazyParser bound to the
 * instance lets Extension and the name indexer decode on first read, and Contains counts
 * attributes the parser still holds. Absent keys return NullValues defaults. The interface members
 * expose the dictionary, the table, the endpoint, the protocol fields and ReferenceId as an
 * untyped reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Concrete sealed form of EventPlacedInWorkbin, with the same support interfaces as the other
    /// event data classes.
    /// </summary>
    [Serializable]
    sealed class EventPlacedInWorkbinData : EventPlacedInWorkbin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors
		
		/// <summary>
		/// The other constructors chain here, so the lazy parser exists before any value is stored.
		/// </summary>
		public EventPlacedInWorkbinData() {
            lazyParser = new CodecLazyParser(this);
        }

		/// <summary>
		/// Stores all ten arguments even when null, so Contains is true for each key; a null
		/// workbin, for example, makes Workbin return null rather than the NullValues default.
		/// </summary>
		public EventPlacedInWorkbinData(
			int proxyClientId, 
			string oldQueue, 
			DateTime eventTime, 
			DateTime submittedToRouterAt, 
			InteractionProperties interaction, 
			ActorInfo actor, 
			WorkbinInfo workbin, 
			ReasonInfo reason, 
			OldWorkbinInfo oldWorkbin, 
			KeyValueCollection extension
			) : this()
		{
            properties["ProxyClientId"] = proxyClientId;
            properties["OldQueue"] = oldQueue;
            properties["EventTime"] = eventTime;
            properties["SubmittedToRouterAt"] = submittedToRouterAt;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Workbin"] = workbin;
            properties["Reason"] = reason;
            properties["OldWorkbin"] = oldWorkbin;
            properties["Extension"] = extension;
		}

		/// <summary>
		/// Stores only EventTime, Interaction, Actor and Workbin; OldQueue, ProxyClientId,
		/// SubmittedToRouterAt, Reason, OldWorkbin, Extension and ReferenceId stay absent and read
		/// as defaults.
		/// </summary>
		public EventPlacedInWorkbinData(
			DateTime eventTime, 
			InteractionProperties interaction, 
			ActorInfo actor, 
			WorkbinInfo workbin
			) : this()
		{
            properties["EventTime"] = eventTime;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Workbin"] = workbin;
		}
		
		#endregion

		#region Attrs

        /// <summary>
        /// One table for the whole type, built once in the static constructor and returned as-is by
        /// AttrsInfo, so a change to it affects every instance.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        static EventPlacedInWorkbinData()
        {
		    // Scalar attributes get the seven-argument descriptor with a name and a numeric
		    // string; Extension uses the KeyValueCodec form, and the five structured ones below,
		    // Workbin among them, use the shorter form with an empty string.
		    attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
		    attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
		    attrsInfo["OldQueue"] = new AttributeInfo(typeof(System.String), "attr_old_queue", "90", false, false, true, false);
		    attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
		    attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(System.DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
		    attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
            attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
            attrsInfo["Workbin"] = new AttributeInfo(typeof(WorkbinInfo), "Workbin", "", false, true);
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
            attrsInfo["OldWorkbin"] = new AttributeInfo(typeof(OldWorkbinInfo), "OldWorkbin", "", false, true);
        }

        /// <summary>
        /// Enum text is looked up through InteractionServerEnumDescription.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val) {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Bound to this instance at construction and consulted only for names not yet in the
        /// dictionary.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        #endregion

		#region Properties

        /// <summary>
        /// Holds every attribute value; a missing key reads as null, which the indexer getter can
        /// return.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        private ArrayList packagers;

        /// <summary>
        /// Falls back to the NullValues int default when absent, so an unset id reads like a
        /// default one; RetrieveReference returns null instead.
        /// </summary>
        public override int ReferenceId
        {
            get { 
                if (properties.Contains("ReferenceId")) 
                    return (int)properties["ReferenceId"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["ReferenceId"] = value; }
        }
        public override int ProxyClientId
        {
            get { 
                if (properties.Contains("ProxyClientId")) 
                    return (int)properties["ProxyClientId"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["ProxyClientId"] = value; }
        }
        public override string OldQueue
        {
            get { 
                if (properties.Contains("OldQueue")) 
                    return (string)properties["OldQueue"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["OldQueue"] = value; }
        }
        public override DateTime EventTime
        {
            get { 
                if (properties.Contains("EventTime")) 
                    return (DateTime)properties["EventTime"];
                else
                    return (DateTime)NullValues.GetDefault(typeof(DateTime));
            }
            set { properties["EventTime"] = value; }
        }
        public override DateTime SubmittedToRouterAt
        {
            get { 
                if (properties.Contains("SubmittedToRouterAt")) 
                    return (DateTime)properties["SubmittedToRouterAt"];
                else
                    return (DateTime)NullValues.GetDefault(typeof(DateTime));
            }
            set { properties["SubmittedToRouterAt"] = value; }
        }
        public override InteractionProperties Interaction
        {
            get { 
                if (properties.Contains("Interaction")) 
                    return (InteractionProperties)properties["Interaction"];
                else
                    return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
            }
            set { properties["Interaction"] = value; }
        }
        public override ActorInfo Actor
        {
            get { 
                if (properties.Contains("Actor")) 
                    return (ActorInfo)properties["Actor"];
                else
                    return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
            }
            set { properties["Actor"] = value; }
        }
        /// <summary>
        /// Plain dictionary read; the lazy parser is not consulted for Workbin here, so only a
        /// stored value is returned and otherwise the default.
        /// </summary>
        public override WorkbinInfo Workbin
        {
            get { 
                if (properties.Contains("Workbin")) 
                    return (WorkbinInfo)properties["Workbin"];
                else
                    return (WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo));
            }
            set { properties["Workbin"] = value; }
        }
        public override ReasonInfo Reason
        {
            get { 
                if (properties.Contains("Reason")) 
                    return (ReasonInfo)properties["Reason"];
                else
                    return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
            }
            set { properties["Reason"] = value; }
        }
        public override OldWorkbinInfo OldWorkbin
        {
            get { 
                if (properties.Contains("OldWorkbin")) 
                    return (OldWorkbinInfo)properties["OldWorkbin"];
                else
                    return (OldWorkbinInfo)NullValues.GetDefault(typeof(OldWorkbinInfo));
            }
            set { properties["OldWorkbin"] = value; }
        }
        public override KeyValueCollection Extension
        {
            get { 
                // Parses Extension at most while it is still missing from the dictionary; after a
                // stored value exists, the parser is bypassed.
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    lazyParser.Parse("Extension");
                // A parse that stores nothing leaves the key absent, so the getter returns the
                // NullValues default.
                if (properties.Contains("Extension")) 
                    return (KeyValueCollection)properties["Extension"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
        /// Reads come from the base Endpoint property, while writes go straight to the base
        /// end_point field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Assigns the base-class field protocolDescr directly.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd; 
        }

        /// <summary>
        /// Assigns the base-class field protId directly.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id; 
        }
        
        public IList CustomPackagers
        {
            get { return packagers; }
        }

        /// <summary>
        /// Gives null for a never-set ReferenceId, so a caller can tell it apart from an id stored
        /// as 0.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;
            else
                return ReferenceId; 
        }

		/// <summary>
		/// Null leaves the current id unchanged; a value that is not a boxed int throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

        public override object this[string name] {
            get {
                // Stored values are returned first; otherwise the lazy parser may decode the name,
                // and the reread yields null for names that are still missing.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
                return properties[name];
            }
            set {
                // Writes only these six names with a cast to each expected type; a wrong type
                // throws InvalidCastException, null for the int or DateTime names throws
                // NullReferenceException, and Workbin, Interaction, Actor, Reason, OldWorkbin or
                // any unknown name is ignored.
                if (String.Compare(name, "ReferenceId") == 0)
                    properties[name] = (int)value;
                else if (String.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (int)value;
                else if (String.Compare(name, "OldQueue") == 0)
                    properties[name] = (string)value;
                else if (String.Compare(name, "EventTime") == 0)
                    properties[name] = (DateTime)value;
                else if (String.Compare(name, "SubmittedToRouterAt") == 0)
                    properties[name] = (DateTime)value;
                else if (String.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }

        /// <summary>
        /// Counts attributes the lazy parser has not decoded yet as present, alongside stored ones.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
		#endregion
		#region ToString
		/// <summary>
		/// ToStringHelper formats the object, with the hide and truncate flags passed through.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion


	}
}
