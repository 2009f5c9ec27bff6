using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using System.Collections.Specialized;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Message object for the rejected event. It has the same storage and lazy-parse scheme as the
    /// accepted event, plus the ticket, time and interaction-related attributes.
    /// </summary>
    [Serializable]
    internal sealed class EventRejectedData : EventRejected, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private static readonly Hashtable attrsInfo;

        private readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Provides access to the codec lazy parser for this protocol's messages.
        /// </summary>
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Retrieves a description string for the specified enumeration value.
        /// Returns a name of enumeration value if the description was not specified in metadata.
        /// </summary>
        /// <param name="enumType">Enumeration type</param>
        /// <param name="val">Enumeration value</param>
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Keys are present only after a set or a parse. The getters fall back to the registered
        /// type default when a key is absent.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRejectedData"/> class.
        /// </summary>
        public EventRejectedData()
        {
            // Both parameterised constructors chain here so that lazyParser is never null.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRejectedData"/> class.
        /// </summary>
        /// <param name="proxyClientId">Sets the initial value of the <see cref="ProxyClientId"/> attribute.</param>
        /// <param name="ticketId">Sets the initial value of the <see cref="TicketId"/> attribute.</param>
        /// <param name="eventTime">Sets the initial value of the <see cref="EventTime"/> attribute.</param>
        /// <param name="submittedToRouterAt">Sets the initial value of the <see cref="SubmittedToRouterAt"/> attribute.</param>
        /// <param name="interaction">Sets the initial value of the <see cref="Interaction"/> attribute.</param>
        /// <param name="actor">Sets the initial value of the <see cref="Actor"/> attribute.</param>
        /// <param name="reason">Sets the initial value of the <see cref="Reason"/> attribute.</param>
        /// <param name="party">Sets the initial value of the <see cref="Party"/> attribute.</param>
        /// <param name="extension">Sets the initial value of the <see cref="Extension"/> attribute.</param>
        public EventRejectedData(int proxyClientId, int ticketId, DateTime eventTime, DateTime submittedToRouterAt, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, PartyInfo party, KeyValueCollection extension)
            :this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["TicketId"] = ticketId;
            properties["EventTime"] = eventTime;
            properties["SubmittedToRouterAt"] = submittedToRouterAt;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Reason"] = reason;
            properties["Party"] = party;
            // Every argument adds its key, including nulls and the zero ProxyClientId and TicketId
            // values, so all nine attributes report as present.
            properties["Extension"] = extension;
        }

        static EventRejectedData()
        {
            attrsInfo = new Hashtable();
            // The first six entries carry a wire name and code. The last four use the same name
            // twice, an empty code and a shorter descriptor form, so they are described
            // differently from the coded attributes.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["TicketId"] = new AttributeInfo(typeof(int), "attr_ticket_id", "34", false, false, true, false);
            attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
            attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
            // Interaction, Actor, Reason and Party are registered by name only, with an empty code
            // string.
            attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
            attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
            attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo), "Party", "", false, true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRejectedData"/> class.
        /// </summary>
        /// <param name="ticketId">Sets the initial value of the <see cref="TicketId"/> attribute.</param>
        /// <param name="eventTime">Sets the initial value of the <see cref="EventTime"/> attribute.</param>
        /// <param name="interaction">Sets the initial value of the <see cref="Interaction"/> attribute.</param>
        /// <param name="actor">Sets the initial value of the <see cref="Actor"/> attribute.</param>
        /// <param name="reason">Sets the initial value of the <see cref="Reason"/> attribute.</param>
        /// <param name="party">Sets the initial value of the <see cref="Party"/> attribute.</param>
        public EventRejectedData(int ticketId, DateTime eventTime, InteractionProperties interaction, ActorInfo actor, ReasonInfo reason, PartyInfo party)
            :this()
        {
            // This overload leaves ProxyClientId, SubmittedToRouterAt and Extension absent, so
            // their getters return defaults and Contains is false for them until they are set or
            // parsed.
            properties["TicketId"] = ticketId;
            properties["EventTime"] = eventTime;
            properties["Interaction"] = interaction;
            properties["Actor"] = actor;
            properties["Reason"] = reason;
            properties["Party"] = party;
        }

        public override int ReferenceId
        {
            get
            {
                if(properties.Contains("ReferenceId")) 
                    return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }

        }


        /// <summary>
        /// Unique identification assigned by the proxy server.
        /// This value must be set in all requests and echoed in corresponding responses or
        /// events. This identification can be used by Contact Center applications to distinguish
        /// between responses received from the same session.
        /// </summary>
        public override int ProxyClientId
        {
            get
            {
                if(properties.Contains("ProxyClientId")) 
                    return (int)properties["ProxyClientId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ProxyClientId"] = value;
            }

        }


        public override int TicketId
        {
            get
            {
                if(properties.Contains("TicketId")) 
                    return (int)properties["TicketId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TicketId"] = value;
            }

        }


        /// <summary>
        /// Time stamp, in seconds.
        /// </summary>
        public override DateTime EventTime
        {
            get
            {
                if(properties.Contains("EventTime")) 
                    return (DateTime)properties["EventTime"];
                // An unset time reads as the registered DateTime default, not as an error.
                return (DateTime)NullValues.GetDefault(typeof(DateTime));
            }
            set
            {
                properties["EventTime"] = value;
            }

        }


        /// <summary>
        /// Time stamp when the ticket had been submitted to the Interaction Router
        /// </summary>
        public override DateTime SubmittedToRouterAt
        {
            get
            {
                if(properties.Contains("SubmittedToRouterAt")) 
                    return (DateTime)properties["SubmittedToRouterAt"];
                return (DateTime)NullValues.GetDefault(typeof(DateTime));
            }
            set
            {
                properties["SubmittedToRouterAt"] = value;
            }

        }


        public override InteractionProperties Interaction
        {
            get
            {
                if(properties.Contains("Interaction")) 
                    return (InteractionProperties)properties["Interaction"];
                return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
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
                if(properties.Contains("Actor")) 
                    return (ActorInfo)properties["Actor"];
                return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
            }
            set
            {
                properties["Actor"] = value;
            }

        }


        public override ReasonInfo Reason
        {
            get
            {
                if(properties.Contains("Reason")) 
                    return (ReasonInfo)properties["Reason"];
                return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
            }
            set
            {
                properties["Reason"] = value;
            }

        }


        /// <summary>
        /// Provides personal information about the party sending or receiving interaction.
        /// </summary>
        public override PartyInfo Party
        {
            get
            {
                if(properties.Contains("Party")) 
                    return (PartyInfo)properties["Party"];
                return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
            }
            set
            {
                properties["Party"] = value;
            }

        }


        /// <summary>
        /// Extension attributes, if any, for this request, specified as name-value pairs.
        /// </summary>
        public override KeyValueCollection Extension
        {
            get
            {
                // Parses only when raw Extension data exists and nothing was stored yet, so a
                // locally assigned value is kept.
                if(LazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    LazyParser.Parse("Extension");
                if(properties.Contains("Extension")) 
                    return (KeyValueCollection)properties["Extension"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extension"] = value;
            }

        }


        #region IDataSupport Members

        public IDictionary Properties { get { return properties; } }

        public IDictionary AttrsInfo { get { return attrsInfo; } }

        #endregion

        #region IEndpointSupport Members

        Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

        #endregion

        #region IProtocolDescriptionSupport Members

		/// <summary>
		/// Specifies the description of protocol to include with a newly created
		/// instance. Used internally.
		/// </summary>
		/// <param name="pd">The description of protocol. Used internally.</param>
        public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }

        #endregion

        #region IUpdatableProtocolId Members

        /// <summary>
        /// Used internally.
        /// </summary>
        /// <param name="prot_id"></param>
        public void SetProtocolId(Int32 prot_id) { protId = prot_id; }

        #endregion

        #region IUserPackagable Members
        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Used internally. The list of user-defined packagers (attributes marked with
        /// WrapperAttbibute)
        /// </summary>
        public System.Collections.IList CustomPackagers { get { return packagers; } }

        #endregion

        #region Reference to user's data
        /// <summary>
        /// Retrieves reference object. Normally this returns data object.
        /// </summary>
        public object RetrieveReference()
        {
            // Returns null rather than 0 when no reference was set, keeping "unset" distinct from
            // a real zero id.
            if(!properties.Contains("ReferenceId"))
                return null;
            return ReferenceId;
        }

        /// <summary>
        /// Updates reference object. Normally the object is data object.
        /// </summary>
        /// <param name="reference">New reference object.</param>
        public void UpdateReference(object reference)
        {
            // Null is ignored, and a non-int value throws at the cast.
            if (reference == null)
                return;

            ReferenceId = (Int32)reference;
        }
        #endregion

        #region Indexer
        /// <summary>
        /// Gets or sets the value of the specified attribute.
        /// </summary>
        public override object this[string name]
        {
            get 
            { 
                // A stored value is returned before any parse is attempted, so a local set
                // overrides the raw data.
                if(properties.Contains(name)) 
                    return properties[name];

                if(LazyParser.HasAttribute(name))
                    LazyParser.Parse(name);

                // Returns null for a name that is neither stored nor present in the raw data.
                return properties[name];
            }
            set 
            { 
                // Interaction, Actor, Reason and Party are not handled here, so setting them
                // through the indexer is silently ignored and they must be assigned through their
                // properties. A value of the wrong type throws at the cast for the listed names.
                if(String.Compare(name, "ReferenceId") == 0)
                    properties[name] = (System.Int32)value;
                else if(String.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (Int32)value;
                else if(String.Compare(name, "TicketId") == 0)
                    properties[name] = (Int32)value;
                else if(String.Compare(name, "EventTime") == 0)
                    properties[name] = (DateTime)value;
                else if(String.Compare(name, "SubmittedToRouterAt") == 0)
                    properties[name] = (DateTime)value;
                else if(String.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }

        /// <summary>
        /// Checks for presence of the specified attribute.
        /// </summary>
        /// <param name="name">Attribute to search for.</param>
        /// <returns><b>True</b> if the attribute is present, otherwise <b>false</b>.</returns>
        public override bool Contains(string name)
        {
            // Counts raw, not yet parsed attributes as present as well as stored ones.
            return properties.Contains(name) || LazyParser.HasAttribute(name);
        }
        #endregion

        #region ToString
		/// <summary>
		/// The string representation of the message.
		/// </summary>
        /// <param name="hide">When set to <b>true</b>, hides any sensitive attributes.</param>
		/// <param name="truncate">When set to <b>true</b>, enables truncating
		/// to the maximum length specified by the <see cref="Torravan.Platform.Commons.Logging.TSLibraryConstants.MaxLoggingOutputStringLength"/> constant.</param>
		/// <returns>The original string.</returns>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion
    }
}
