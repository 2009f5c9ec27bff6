/*
 * Keeps an event's attributes in a per-instance HybridDictionary keyed by attribute name, and
 * overrides the base event's typed properties to read and write that dictionary. A static table
 * gives one AttributeInfo descriptor per attribute name. A CodecLazyParser is created in every
 * constructor, so Extension and the name indexer can decode a value on first read instead of up
 * front. A key that is absent falls back to the NullValues default for its type, so an unset
 * scalar can only be told apart through Contains or RetrieveReference. The other members let
 * outside code set the endpoint, protocol description and protocol id, and read or update
 * ReferenceId as an untyped object.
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
    /// Concrete sealed form of EventPlacedInQueue; it meets the support interfaces by exposing its
    /// dictionary, its attribute table and the base-class fields.
    /// </summary>
    [Serializable]
    sealed class EventPlacedInQueueData : EventPlacedInQueue, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors
		
		/// <summary>
		/// Every other constructor chains here, so the lazy parser is bound to this instance before
		/// any property is stored.
		/// </summary>
		public EventPlacedInQueueData() {
            lazyParser = new CodecLazyParser(this);
        }

		/// <summary>
		/// Stores every argument, nulls included, so Contains is true for all nine keys afterwards;
		/// a null extension, for example, is stored as a null entry, and the Extension getter then
		/// returns null without consulting the parser instead of returning the NullValues default.
		/// </summary>
		public EventPlacedInQueueData(
			int proxyClientId, 
			string oldQueue, 
			DateTime eventTime, 
			DateTime submittedToRouterAt, 
			InteractionProperties interaction, 
			ActorInfo actor, 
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
            properties["Reason"] = reason;
            properties["OldWorkbin"] = oldWorkbin;
            properties["Extension"] = extension;
		}

		/// <summary>
		/// Sets only four keys, so ProxyClientId, SubmittedToRouterAt, Reason, OldWorkbin and
		/// Extension stay absent and their getters give NullValues defaults; ReferenceId is also
		/// unset, so RetrieveReference returns null.
		/// </summary>
		public EventPlacedInQueueData(
			string oldQueue, 
			DateTime eventTime, 
			InteractionProperties interaction, 
			ActorInfo actor
			) : this()
		{
            properties["OldQueue"] = oldQueue;
            properties["EventTime"] = eventTime;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
		}
		
		#endregion

		#region Attrs

        /// <summary>
        /// Shared by all instances and filled once by the static constructor; AttrsInfo hands out
        /// this same table, not a copy.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        static EventPlacedInQueueData()
        {
		    // The six scalar attributes use the seven-argument form with a name and a numeric
		    // string, with Extension getting a KeyValueCodec-specific descriptor; the four
		    // structured attributes below use the five-argument form with an empty string.
		    attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
		    attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
		    attrsInfo["OldQueue"] = new AttributeInfo(typeof(System.String), "attr_old_queue", "90", false, false, true, false);
		    attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
		    attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(System.DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
		    attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
            attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
            attrsInfo["OldWorkbin"] = new AttributeInfo(typeof(OldWorkbinInfo), "OldWorkbin", "", false, true);
        }

        /// <summary>
        /// Enum text comes from InteractionServerEnumDescription; nothing is cached here.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val) {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Made once per instance from this object; Extension, the indexer and Contains consult it
        /// for attributes that are not yet in the dictionary.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        #endregion

		#region Properties

        /// <summary>
        /// The single store for all attribute values; HybridDictionary returns null for a missing
        /// key, which is what the indexer getter hands back for names that stay absent.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        private ArrayList packagers;

        /// <summary>
        /// An absent key yields the NullValues default for int, so this getter cannot tell an unset
        /// id from a default one; RetrieveReference can.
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
                // The lazy parser decodes Extension only when it holds the attribute and nothing
                // is stored yet; once a value is stored, later reads skip the parser.
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    lazyParser.Parse("Extension");
                // Reads the dictionary again after the parse, so a parse that stored nothing falls
                // through to the default.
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
        /// Explicit implementation that reads through the base Endpoint property but writes the
        /// base end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Writes the base-class field protocolDescr with no checks.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd; 
        }

        /// <summary>
        /// Writes the base-class field protId with no checks.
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
        /// Returns null when ReferenceId was never stored and the boxed int otherwise, so a stored
        /// 0 and an unset id differ here.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;
            else
                return ReferenceId; 
        }

		/// <summary>
		/// A null reference is ignored and leaves any stored id alone; anything that is not a boxed
		/// int throws InvalidCastException at the unbox.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

        public override object this[string name] {
            get {
                // A stored value wins; otherwise the lazy parser may decode the name, and the
                // final read returns null for any name still absent.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
                return properties[name];
            }
            set {
                // Only these six names are written, each cast to its expected type; a mismatched
                // type throws InvalidCastException, and null for an int or DateTime name throws
                // NullReferenceException; any other name, including Interaction, Actor, Reason and
                // OldWorkbin, is ignored without error.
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
        /// True both for stored values and for attributes the lazy parser still holds, so it can be
        /// true before anything has been parsed.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
		#endregion
		#region ToString
		/// <summary>
		/// ToStringHelper does the formatting, with both flags passed through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion


	}
}
