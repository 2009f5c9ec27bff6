using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventInteractionSubmited : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventInteractionSubmited";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 160;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventInteractionSubmited.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventInteractionSubmited ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventInteractionSubmited.</return>
		public static EventInteractionSubmited Create()
		{
			// Returns the concrete EventInteractionSubmitedData subtype. The constructor is
			// internal, so callers outside this assembly can only get an instance through Create.
			return new EventInteractionSubmitedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventInteractionSubmited.</return>
		public static EventInteractionSubmited Create(System.Int32 proxyClientId,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// The arguments go to the data constructor in the same order as declared here.
			// Reordering either list silently swaps same-typed values such as eventTime and
			// submittedToRouterAt, since both are DateTime.
			return new EventInteractionSubmitedData(proxyClientId,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							reason,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventInteractionSubmited.</return>
		public static EventInteractionSubmited Create(System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// The minimal overload sets only eventTime, interaction and actor. Every other
			// attribute is left as the data constructor sets it.
			return new EventInteractionSubmitedData(eventTime,
							interaction,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type-level constant, never per-instance state, so
								// every EventInteractionSubmited reports the same name regardless
								// of content.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 160. Receivers match on this id, so it must
								// stay unique among the message types of this protocol.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Defaults to hide = true and truncate = true, so plain ToString output, such as
			// logging, masks non-printable values and shortens long attributes. Call
			// ToString(false, false) for the full text.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// This class never assigns end_point. It stays null unless a subclass or the
				// receiving code sets it, so a locally created message reports no endpoint.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Every instance holds the same
				// InteractionServerProtocolFactory.protocolDescription reference, captured when
				// the instance is constructed.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// This class never assigns protId, so it reads 0 unless a subclass or the
				// receiving code sets it.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventProcessingStopped : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventProcessingStopped";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 161;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventProcessingStopped.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventProcessingStopped ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventProcessingStopped.</return>
		public static EventProcessingStopped Create()
		{
			// Returns the concrete EventProcessingStoppedData subtype. Because the constructor is
			// internal, Create is the only public way to get an instance.
			return new EventProcessingStoppedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventProcessingStopped.</return>
		public static EventProcessingStopped Create(System.Int32 proxyClientId,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// Argument order must match the data constructor. eventTime and submittedToRouterAt
			// are both DateTime, so swapping them would compile without error.
			return new EventProcessingStoppedData(proxyClientId,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							reason,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventProcessingStopped.</return>
		public static EventProcessingStopped Create(System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// Sets only eventTime, interaction and actor. The remaining attributes are left as the
			// data constructor sets them.
			return new EventProcessingStoppedData(eventTime,
							interaction,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant, so the name is the same for every
								// instance.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 161, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Hides non-printable values and truncates, matching the other message types.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description captured at construction.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventPlacedInQueue : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventPlacedInQueue";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 162;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'OldQueue' attribute.
		/// </summary>
		public abstract string
		OldQueue { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'OldWorkbin' attribute.
		/// </summary>
		public abstract OldWorkbinInfo
		OldWorkbin { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventPlacedInQueue.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventPlacedInQueue ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventPlacedInQueue.</return>
		public static EventPlacedInQueue Create()
		{
			// Returns the concrete EventPlacedInQueueData subtype.
			return new EventPlacedInQueueData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="oldQueue">
		///  Queue in which the previous interaction was placed.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="oldWorkbin">
		///  Information about the Workbin in which the previous interaction was placed.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventPlacedInQueue.</return>
		public static EventPlacedInQueue Create(System.Int32 proxyClientId,
							System.String oldQueue,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.OldWorkbinInfo oldWorkbin,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// The order adds oldQueue after proxyClientId and oldWorkbin before extension. It must
			// match the data constructor's parameter order.
			return new EventPlacedInQueueData(proxyClientId,
							oldQueue,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							reason,
							oldWorkbin,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventPlacedInQueue.</return>
		public static EventPlacedInQueue Create(System.String oldQueue,
							System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// The minimal set for this type includes oldQueue, unlike the submitted and stopped
			// events. Other attributes keep the data constructor's values.
			return new EventPlacedInQueueData(oldQueue,
							eventTime,
							interaction,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 162, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventPlacedInWorkbin : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventPlacedInWorkbin";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 163;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'OldQueue' attribute.
		/// </summary>
		public abstract string
		OldQueue { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Workbin' attribute.
		/// </summary>
		public abstract WorkbinInfo
		Workbin { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'OldWorkbin' attribute.
		/// </summary>
		public abstract OldWorkbinInfo
		OldWorkbin { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventPlacedInWorkbin.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventPlacedInWorkbin ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventPlacedInWorkbin.</return>
		public static EventPlacedInWorkbin Create()
		{
			// Returns the concrete EventPlacedInWorkbinData subtype.
			return new EventPlacedInWorkbinData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="oldQueue">
		///  Queue in which the previous interaction was placed.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="workbin">
		///  Information about the Workbin in which an interaction is placed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="oldWorkbin">
		///  Information about the Workbin in which the previous interaction was placed.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventPlacedInWorkbin.</return>
		public static EventPlacedInWorkbin Create(System.Int32 proxyClientId,
							System.String oldQueue,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.WorkbinInfo workbin,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.OldWorkbinInfo oldWorkbin,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// workbin comes between actor and reason here. Keep this order in step with the data
			// constructor.
			return new EventPlacedInWorkbinData(proxyClientId,
							oldQueue,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							workbin,
							reason,
							oldWorkbin,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventPlacedInWorkbin.</return>
		public static EventPlacedInWorkbin Create(System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.WorkbinInfo workbin)
		{
			// The minimal set requires workbin but not oldQueue, which differs from
			// EventPlacedInQueue.
			return new EventPlacedInWorkbinData(eventTime,
							interaction,
							actor,
							workbin);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 163, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventLocked : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventLocked";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 164;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventLocked.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventLocked ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventLocked.</return>
		public static EventLocked Create()
		{
			// Returns the concrete EventLockedData subtype.
			return new EventLockedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventLocked.</return>
		public static EventLocked Create(System.Int32 proxyClientId,
							System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// This type has no submittedToRouterAt, so the full overload takes six arguments.
			return new EventLockedData(proxyClientId,
							eventTime,
							interaction,
							actor,
							reason,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventLocked.</return>
		public static EventLocked Create(System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// Sets only eventTime, interaction and actor.
			return new EventLockedData(eventTime,
							interaction,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 164, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventUnlocked : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventUnlocked";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 165;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventUnlocked.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventUnlocked ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventUnlocked.</return>
		public static EventUnlocked Create()
		{
			// Returns the concrete EventUnlockedData subtype.
			return new EventUnlockedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventUnlocked.</return>
		public static EventUnlocked Create(System.Int32 proxyClientId,
							System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// The parameter list matches EventLocked. Keep the order in step with the data
			// constructor.
			return new EventUnlockedData(proxyClientId,
							eventTime,
							interaction,
							actor,
							reason,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventUnlocked.</return>
		public static EventUnlocked Create(System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// Sets only eventTime, interaction and actor.
			return new EventUnlockedData(eventTime,
							interaction,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 165, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventAgentInvited : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventAgentInvited";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 166;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'TicketId' attribute.
		/// </summary>
		public abstract int
		TicketId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Operation' attribute.
		/// </summary>
		public abstract InteractionOperation
		Operation { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Party' attribute.
		/// </summary>
		public abstract PartyInfo
		Party { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventAgentInvited.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventAgentInvited ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventAgentInvited.</return>
		public static EventAgentInvited Create()
		{
			// Returns the concrete EventAgentInvitedData subtype.
			return new EventAgentInvitedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="ticketId">
		///  Ticket identifier generated by proxy client.
		/// </param>
		/// <param name="operation">
		///  Type of operation on interaction.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="party">
		///  Information about the Party for which an event is distributed.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventAgentInvited.</return>
		public static EventAgentInvited Create(System.Int32 proxyClientId,
							System.Int32 ticketId,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.InteractionOperation operation,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.PartyInfo party,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// proxyClientId and ticketId are both Int32 and sit next to each other, so swapping
			// them compiles silently. Keep the order exact.
			return new EventAgentInvitedData(proxyClientId,
							ticketId,
							operation,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							reason,
							party,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventAgentInvited.</return>
		public static EventAgentInvited Create(System.Int32 ticketId,
							System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.PartyInfo party)
		{
			// The minimal set here also requires ticketId, reason and party. proxyClientId,
			// operation and submittedToRouterAt are left as the data constructor sets them.
			return new EventAgentInvitedData(ticketId,
							eventTime,
							interaction,
							actor,
							reason,
							party);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 166, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventAccepted : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventAccepted";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 167;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventAccepted.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventAccepted ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventAccepted.</return>
		public static EventAccepted Create()
		{
			// Returns the concrete EventAcceptedData subtype.
			return new EventAcceptedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventAccepted.</return>
		public static EventAccepted Create(System.Int32 proxyClientId,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// This type carries only proxyClientId and extension, so there is no separate minimal
			// overload.
			return new EventAcceptedData(proxyClientId,
							extension);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 167, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventRejected : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventRejected";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 168;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'TicketId' attribute.
		/// </summary>
		public abstract int
		TicketId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'SubmittedToRouterAt' attribute.
		/// </summary>
		public abstract System.DateTime
		SubmittedToRouterAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interaction' attribute.
		/// </summary>
		public abstract InteractionProperties
		Interaction { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Reason' attribute.
		/// </summary>
		public abstract ReasonInfo
		Reason { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Party' attribute.
		/// </summary>
		public abstract PartyInfo
		Party { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventRejected.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventRejected ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventRejected.</return>
		public static EventRejected Create()
		{
			// Returns the concrete EventRejectedData subtype.
			return new EventRejectedData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="ticketId">
		///  Ticket identifier generated by proxy client.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="submittedToRouterAt">
		///  Time when an event is sent from the media-specific VP/Lib to the IS, in seconds.
		/// </param>
		/// <param name="interaction">
		///  Information about the Interaction being processed.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="reason">
		///  Information about the causes of media change agent state.
		/// </param>
		/// <param name="party">
		///  Information about the Party for which an event is distributed.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventRejected.</return>
		public static EventRejected Create(System.Int32 proxyClientId,
							System.Int32 ticketId,
							System.DateTime eventTime,
							System.DateTime submittedToRouterAt,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.PartyInfo party,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// This overload matches EventAgentInvited without operation. proxyClientId and
			// ticketId are both Int32, so the order matters.
			return new EventRejectedData(proxyClientId,
							ticketId,
							eventTime,
							submittedToRouterAt,
							interaction,
							actor,
							reason,
							party,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventRejected.</return>
		public static EventRejected Create(System.Int32 ticketId,
							System.DateTime eventTime,
							InteractionProperties interaction,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo reason,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.PartyInfo party)
		{
			// Requires ticketId, reason and party in addition to eventTime, interaction and actor.
			return new EventRejectedData(ticketId,
							eventTime,
							interaction,
							actor,
							reason,
							party);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 168, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventPlaceAgentState : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventPlaceAgentState";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 173;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'DoNotDisturb' attribute.
		/// </summary>
		public abstract int
		DoNotDisturb { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Monitored' attribute.
		/// </summary>
		public abstract int
		Monitored { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'MediaList' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		MediaList { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Interactions' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Interactions { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'AgentLoginSessionId' attribute.
		/// </summary>
		public abstract string
		AgentLoginSessionId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'LoggedInAt' attribute.
		/// </summary>
		public abstract System.DateTime
		LoggedInAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'DndChangedAt' attribute.
		/// </summary>
		public abstract System.DateTime
		DndChangedAt { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'MediaListEx' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		MediaListEx { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Actor' attribute.
		/// </summary>
		public abstract ActorInfo
		Actor { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventPlaceAgentState.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventPlaceAgentState ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventPlaceAgentState.</return>
		public static EventPlaceAgentState Create()
		{
			// Returns the concrete EventPlaceAgentStateData subtype.
			return new EventPlaceAgentStateData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="doNotDisturb">
		///  Information about the Agent do not disturb mode. 0- agent is available. 1 - agent is in the Do Not Disturb mode. -1 - information is not reported. The default value is -1.
		/// </param>
		/// <param name="monitored">
		///  Information about the Agent monitoring mode. 0 - agent is not monitored. 1- agent is monitored. -1 - information is not reported. The default value is -1.
		/// </param>
		/// <param name="mediaList">
		///  Information about the available media channels.
		/// </param>
		/// <param name="interactions">
		///  Information about the interaction that the Agent is unable to handle because of contradicting interactions due to rules for each channel or because the Agent has reached the Handled Interaction Limit for the channel media type.
		/// </param>
		/// <param name="agentLoginSessionId">
		///  Information about the agent login session.
		/// </param>
		/// <param name="loggedInAt">
		///  Information about the date and time when the login session was created.
		/// </param>
		/// <param name="dndChangedAt">
		///  Information about the date and time when the do not disturb state of the agent was changed for the last time.
		/// </param>
		/// <param name="mediaListEx">
		///  Extended information about the available media channels.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="actor">
		///  Information about the Agent for which an event is distributed.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventPlaceAgentState.</return>
		public static EventPlaceAgentState Create(System.Int32 proxyClientId,
							System.Int32 doNotDisturb,
							System.Int32 monitored,
							Torravan.Platform.Commons.Collections.KeyValueCollection mediaList,
							Torravan.Platform.Commons.Collections.KeyValueCollection interactions,
							System.String agentLoginSessionId,
							System.DateTime loggedInAt,
							System.DateTime dndChangedAt,
							Torravan.Platform.Commons.Collections.KeyValueCollection mediaListEx,
							System.DateTime eventTime,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// Twelve arguments, including three DateTime values (loggedInAt, dndChangedAt,
			// eventTime) and several KeyValueCollections of the same type. A misordered argument
			// compiles unnoticed, so keep this order in step with the data constructor.
			return new EventPlaceAgentStateData(proxyClientId,
							doNotDisturb,
							monitored,
							mediaList,
							interactions,
							agentLoginSessionId,
							loggedInAt,
							dndChangedAt,
							mediaListEx,
							eventTime,
							actor,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventPlaceAgentState.</return>
		public static EventPlaceAgentState Create(System.Int32 doNotDisturb,
							System.Int32 monitored,
							Torravan.Platform.Commons.Collections.KeyValueCollection mediaList,
							Torravan.Platform.Commons.Collections.KeyValueCollection interactions,
							Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorInfo actor)
		{
			// The minimal overload sets no eventTime. doNotDisturb and monitored use the
			// documented -1, 0 and 1 encoding, with -1 meaning not reported.
			return new EventPlaceAgentStateData(doNotDisturb,
							monitored,
							mediaList,
							interactions,
							actor);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 173, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventMessagePing : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventMessagePing";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 175;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ReferenceId' attribute.
		/// </summary>
		public abstract int
		ReferenceId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'EventTime' attribute.
		/// </summary>
		public abstract System.DateTime
		EventTime { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'UserData' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		UserData { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'PingInfo' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		PingInfo { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventMessagePing.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventMessagePing ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventMessagePing.</return>
		public static EventMessagePing Create()
		{
			// Returns the concrete EventMessagePingData subtype.
			return new EventMessagePingData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="eventTime">
		///  Time when an event is received from the media-specific VP/Lib, in seconds.
		/// </param>
		/// <param name="userData">
		///  Application context block.
		/// </param>
		/// <param name="pingInfo">
		///  Ping information.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventMessagePing.</return>
		public static EventMessagePing Create(System.Int32 proxyClientId,
							System.DateTime eventTime,
							Torravan.Platform.Commons.Collections.KeyValueCollection userData,
							Torravan.Platform.Commons.Collections.KeyValueCollection pingInfo,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// userData, pingInfo and extension are all KeyValueCollection, so swapping them
			// compiles. Keep the order exact.
			return new EventMessagePingData(proxyClientId,
							eventTime,
							userData,
							pingInfo,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventMessagePing.</return>
		public static EventMessagePing Create(System.DateTime eventTime)
		{
			// Only eventTime is required. The collections are left as the data constructor sets
			// them.
			return new EventMessagePingData(eventTime);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 175, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
	/// <summary>
	/// Common part for all MessageEvent messages
	/// Root class all Message classes.
	/// </summary>
	[System.Serializable()]
	public abstract class EventCustom : Commons.Protocols.Internal.Custom.AbstractMessageBase,
					IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The constant MessageName.
		/// </summary>
		public const string
						MessageName = "EventCustom";
		/// <summary>
		/// The constant MessageId.
		/// </summary>
		public const int
						MessageId = 176;

		/// <summary>
		/// The EndPoint
		/// </summary>
		protected Commons.Protocols.Endpoint
						end_point;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int
						protId;

		//TMessage methods
		/// <summary>
		/// Gets or sets the value of the 'ProxyClientId' attribute.
		/// </summary>
		public abstract int
		ProxyClientId { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'CustomMessageType' attribute.
		/// </summary>
		public abstract int
		CustomMessageType { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'CustomMessageData' attribute.
		/// </summary>
		public abstract byte []
		CustomMessageData { get; set; }

		/// <summary>
		/// Gets or sets the value of the 'Extension' attribute.
		/// </summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection
		Extension { get; set; }

        /// <summary>
        /// Gets or sets the value for the given key.
        /// </summary>
        /// <param name="name">Name of the attribute to get</param>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Returns if the given key exists in the message
        /// </summary>
        /// <param name="name">Name of the attribute to find</param>
        public abstract bool Contains(string name);

		/// <summary>
		/// Returns the string representation of the message.
		/// </summary>
		/// <param name="hide">if true, hide non-printable values (passwords)</param>
		/// <param name="truncate">if true, and message is too long, truncate it</param>
		public abstract string ToString(bool hide, bool truncate);//MessageDescriptionSupport abstract
		//MessageDescriptionSupport abstract
		protected ProtocolDescription
						               protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		//TMessage constructor
		/// <summary>
		/// This is an abstract class for message EventCustom.
		/// </summary>
		/// Do not instaniate directly, use Create() to create new instance.
		internal EventCustom ()
		{
		}
		/// <summary>
		/// This is a static constructor to create a new message.
		/// </summary>
		/// <return>A new instance of EventCustom.</return>
		public static EventCustom Create()
		{
			// Returns the concrete EventCustomData subtype. Unlike the other events, this type has
			// no ReferenceId attribute.
			return new EventCustomData();
		}

		/// <summary>
		/// This is a static constructor for create new message instance and initializing its all non-optional properties.
		/// </summary>
		/// <param name="proxyClientId">
		/// Proxy client ID that can be used to send a command linked to a particular event.
		/// </param>
		/// <param name="customMessageType">
		///  Any positive integer server value that defines a message content type.
		/// </param>
		/// <param name="customMessageData">
		///  Field contains the message data.
		/// </param>
		/// <param name="extension">
		///  Extended attributes, if any, as TKeyValueCollection.
		/// </param>
		/// <return>A new instance of EventCustom.</return>
		public static EventCustom Create(System.Int32 proxyClientId,
							System.Int32 customMessageType,
							System.Byte [] customMessageData,
							Torravan.Platform.Commons.Collections.KeyValueCollection extension)
		{
			// The customMessageData array reference is passed to the data constructor as given.
			return new EventCustomData(proxyClientId,
							customMessageType,
							customMessageData,
							extension);
		}

		/// <summary>
		/// This is a static constructor for creating new message instance and initializing a minimal set of non-optional parameters, if any.
		/// </summary>
		/// <return>A new instance of EventCustom.</return>
		public static EventCustom Create(System.Int32 customMessageType,
							System.Byte [] customMessageData)
		{
			// Requires customMessageType and customMessageData, the attributes that define the
			// custom payload.
			return new EventCustomData(customMessageType,
							customMessageData);
		}

		/// <summary>
		/// The Message name (read-only).
		/// </summary>
		public string Name
		{
			get {
								// Returns the type constant.
								return MessageName;
			}
		}

		/// <summary>
		/// The Message Id (read-only).
		/// </summary>
		public int Id
		{
			get {
								// Returns the constant 176, which identifies this message type on
								// receipt.
								return MessageId;
			}
		}

		/// <summary>
		/// Returns the string representation of the message.
		/// It hides non-printable values and tries to truncate huge attributes.
		/// </summary>
		public override string ToString ()
		{
			// Masks non-printable values and truncates by default, which also keeps large byte
			// payloads short.
			return ToString(true, true);
		}

		/// <summary>
		/// End point that has received this message.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get {
				// Stays null unless a subclass or the receiving code sets end_point.
				return end_point;
			}
		}

		//MessageProtocolDescription
		/// <summary>
		/// Returns the description of the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get {
				// Returns the shared protocol description.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Protocol Id.
		/// Returns Torravan.Platform.OpenMedia.Protocols.InteractionServer Id.
		/// </summary>
		public int ProtocolId
		{
			get {
				// Reads 0 unless a subclass or the receiving code sets protId.
				return protId;
			}
		}


	}
}
