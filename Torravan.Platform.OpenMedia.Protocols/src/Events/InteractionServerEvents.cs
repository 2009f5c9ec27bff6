/*
 * Declares three abstract server event messages (interaction properties, property changes and
 * pulled interactions) that share one shape: a constant name and id, abstract accessors
 * implemented by a matching Data class, and static Create factories that are the only way to get
 * an instance. Name and Id return the constants. The parameterless ToString forwards to the
 * two-flag overload with both flags true. ProtocolDescription returns what
 * InteractionServerProtocolFactory's static field held when the instance was constructed, while
 * Endpoint and ProtocolId only expose protected fields that the base itself never writes.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Server event carrying the properties of an interaction, typically the reply to
    /// RequestGetInteractionProperties, whose id is one lower.
    /// </summary>
    [Serializable]
    public abstract class EventInteractionProperties : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "EventInteractionProperties";
        /// <summary>
        /// C# constants are compiled into the assemblies that use them, so if this value changes,
        /// callers built elsewhere keep the old id until they are rebuilt.
        /// </summary>
        public const int MessageId = 189;

        #region Accessors
        /// <summary>
        /// No Create overload takes this value, so a caller that needs it must set it through the
        /// property after creation.
        /// </summary>
        public abstract int ReferenceId { get; set; }
        public abstract int ProxyClientId { get; set; }
        /// <summary>
        /// A DateTime value type, so if it is never set it reads as DateTime.MinValue, not null.
        /// </summary>
        public abstract DateTime SubmittedToRouterAt { get; set; }
        public abstract KeyValueCollection Extension { get; set; }
        public abstract InteractionProperties Interaction { get; set; }
        #endregion

        #region Users defined accessors
        /// <summary>
        /// Name-based access to the same data; the indexer and Contains get all their behaviour
        /// from the derived class.
        /// </summary>
        public abstract object this[string name] { get; set; }
        public abstract bool Contains(string name);
        #endregion

        /// <summary>
        /// Abstract, so the derived class decides what hide and truncate do; the parameterless
        /// ToString only fixes both to true.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        #region class members
        /// <summary>
        /// The base never writes end_point or protId; unless derived code assigns them, Endpoint
        /// reads null and ProtocolId reads 0.
        /// </summary>
        protected Endpoint end_point;
        protected int protId;
        #endregion

        /// <summary>
        /// Read once when each instance is constructed, so a later reassignment of the factory's
        /// static field does not reach instances that already exist.
        /// </summary>
        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

        /// <summary>
        /// Internal, so only this assembly can derive; outside callers get instances only through
        /// Create.
        /// </summary>
        internal EventInteractionProperties() { }

        /// <summary>
        /// Returns the Data subclass with every field at its defaults, typed as the abstract base.
        /// </summary>
        public static EventInteractionProperties Create()
        {
            return new EventInteractionPropertiesData();
        }

        /// <summary>
        /// This event has no shorter overload; an empty instance comes only from the parameterless
        /// Create.
        /// </summary>
        public static EventInteractionProperties Create(int proxyClientId, DateTime submittedToRouterAt, KeyValueCollection extension, InteractionProperties interaction)
        {
            // Arguments map onto the Data constructor in the same order, covering every accessor
            // except ReferenceId.
            return new EventInteractionPropertiesData(proxyClientId, submittedToRouterAt, extension, interaction);
        }

        #region IMessage implementation
        public string Name
        {
            get
            {
                // Returning the constant keeps the instance Name and the static MessageName
                // identical.
                return MessageName;
            }
        }
        public int Id
        {
            get
            {
                return MessageId;
            }
        }
        #endregion

        #region Generated Methods
        public override string ToString()
        {
            // Implicit string conversions, such as interpolation or Console.WriteLine(object), go
            // through this call and get the form with both flags set.
            return ToString(true, true);
        }
        #endregion

        #region Message creation
        /// <summary>
        /// Virtual, unlike the other two properties here, so a derived class can supply the
        /// endpoint another way; the base just returns end_point.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId {
            get {
                return protId;
            }
        }
        #endregion
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Reports added, changed and deleted properties of an interaction as three separate
    /// collections.
    /// </summary>
    [Serializable]
    public abstract class EventPropertiesChanged : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "EventPropertiesChanged";
        /// <summary>
        /// Kept unique among the event ids; clients match incoming events against it.
        /// </summary>
        public const int MessageId = 104;

        #region Accessors
        /// <summary>
        /// Set only through the property; none of the three Create overloads accepts it.
        /// </summary>
        public abstract int ReferenceId { get; set; }
        public abstract int ProxyClientId { get; set; }
        /// <summary>
        /// Added, changed and deleted are adjacent arguments of one type in the long Create, so
        /// passing them in the wrong order compiles and silently swaps the entries.
        /// </summary>
        public abstract KeyValueCollection AddedProperties { get; set; }
        public abstract KeyValueCollection ChangedProperties { get; set; }
        public abstract KeyValueCollection DeletedProperties { get; set; }
        /// <summary>
        /// Like SubmittedToRouterAt, a value type that defaults to DateTime.MinValue when unset.
        /// </summary>
        public abstract DateTime EventTime { get; set; }
        /// <summary>
        /// EventTime and SubmittedToRouterAt are adjacent DateTime arguments in the long Create, so
        /// swapping them is not caught by the compiler either.
        /// </summary>
        public abstract DateTime SubmittedToRouterAt { get; set; }
        public abstract KeyValueCollection Extension { get; set; }
        public abstract InteractionProperties Interaction { get; set; }
        public abstract ActorInfo Actor { get; set; }
        #endregion

        #region Users defined accessors
        public abstract object this[string name] { get; set; }
        public abstract bool Contains(string name);
        #endregion

        public abstract string ToString(bool hide, bool truncate);

        #region class members
        protected Endpoint end_point;
        protected int protId;
        #endregion

        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

        internal EventPropertiesChanged() { }

        public static EventPropertiesChanged Create()
        {
            return new EventPropertiesChangedData();
        }

        public static EventPropertiesChanged Create(int proxyClientId, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, DateTime eventTime, DateTime submittedToRouterAt, KeyValueCollection extension, InteractionProperties interaction, ActorInfo actor)
        {
            // Nine arguments are forwarded in declaration order; ReferenceId is the only accessor
            // they leave out.
            return new EventPropertiesChangedData(proxyClientId, addedProperties, changedProperties, deletedProperties, eventTime, submittedToRouterAt, extension, interaction, actor);
        }

        /// <summary>
        /// Short form with time, interaction and actor; the three property collections stay at the
        /// data class defaults.
        /// </summary>
        public static EventPropertiesChanged Create(DateTime eventTime, InteractionProperties interaction, ActorInfo actor)
        {
            return new EventPropertiesChangedData(eventTime, interaction, actor);
        }

        #region IMessage implementation
        public string Name
        {
            get
            {
                return MessageName;
            }
        }
        public int Id
        {
            get
            {
                // Comes from the constant, so changing MessageId also changes what every instance
                // reports.
                return MessageId;
            }
        }
        #endregion

        #region Generated Methods
        public override string ToString()
        {
            // Same forwarding as the other events: both flags true.
            return ToString(true, true);
        }
        #endregion

        #region Message creation
        /// <summary>
        /// Base value is the protected field; derived classes may override it.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId {
            get {
                return protId;
            }
        }
        #endregion
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Carries the interactions pulled by a request as a single key-value collection.
    /// </summary>
    [Serializable]
    public abstract class EventPulledInteractions : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "EventPulledInteractions";
        public const int MessageId = 109;

        #region Accessors
        /// <summary>
        /// Not set by either Create overload; assign it through the property if the event must
        /// carry one.
        /// </summary>
        public abstract int ReferenceId { get; set; }
        public abstract int ProxyClientId { get; set; }
        /// <summary>
        /// Extension and Interactions are both KeyValueCollection and sit next to each other in the
        /// long Create, so a swapped pair compiles without complaint.
        /// </summary>
        public abstract KeyValueCollection Extension { get; set; }
        /// <summary>
        /// One collection holds all pulled interactions; its key layout is defined by the server,
        /// not by this class.
        /// </summary>
        public abstract KeyValueCollection Interactions { get; set; }
        #endregion

        #region Users defined accessors
        public abstract object this[string name] { get; set; }
        public abstract bool Contains(string name);
        #endregion

        public abstract string ToString(bool hide, bool truncate);

        #region class members
        protected Endpoint end_point;
        protected int protId;
        #endregion

        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

        internal EventPulledInteractions() { }

        public static EventPulledInteractions Create()
        {
            // Every field is left at the Data class defaults.
            return new EventPulledInteractionsData();
        }

        public static EventPulledInteractions Create(int proxyClientId, KeyValueCollection extension, KeyValueCollection interactions)
        {
            // Forwards the three values in order; ReferenceId again stays at its default.
            return new EventPulledInteractionsData(proxyClientId, extension, interactions);
        }

        #region IMessage implementation
        public string Name
        {
            get
            {
                return MessageName;
            }
        }
        public int Id
        {
            get
            {
                return MessageId;
            }
        }
        #endregion

        #region Generated Methods
        public override string ToString()
        {
            // Both flags are fixed to true, matching the other two events in this file.
            return ToString(true, true);
        }
        #endregion

        #region Message creation
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId {
            get {
                // Returns protId as stored; nothing in this class ties it to ProtocolDescription.
                return protId;
            }
        }
        #endregion
    }
}
