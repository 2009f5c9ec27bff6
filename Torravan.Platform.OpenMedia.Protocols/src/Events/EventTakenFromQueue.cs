namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for an item taken from a queue; instances come only from the Create
	/// factories, which return an EventTakenFromQueueData, because the constructor is internal.
	/// </summary>
	[Serializable]
	public abstract class EventTakenFromQueue : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventTakenFromQueue";
		/// <summary>
		/// Wire identifier for this message; it must stay unique across the interaction server
		/// protocol, or a received message would be decoded as the wrong type.
		/// </summary>
		public const int MessageId = 0x00B1;

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Left unset here; the Endpoint and ProtocolId properties return whatever a subclass or
		/// the protocol layer stores, so both read as null and 0 until that happens.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		/// <summary>
		/// Gets/sets the Reference Id
		/// </summary>
		public abstract int ReferenceId { get; set; }
		/// <summary>
		/// Gets/sets the Proxy Client Id
		/// </summary>
		public abstract int ProxyClientId { get; set; }
		/// <summary>
		/// Gets/sets the Operation
		/// </summary>
		public abstract InteractionOperation Operation { get; set; }
		/// <summary>
		/// Gets/sets the Event Time
		/// </summary>
		public abstract DateTime EventTime { get; set; }
		/// <summary>
		/// Gets/sets the Submitted To Router At
		/// </summary>
		public abstract DateTime SubmittedToRouterAt { get; set; }
		/// <summary>
		/// Gets/sets the Interaction
		/// </summary>
		public abstract InteractionProperties Interaction { get; set; }
		/// <summary>
		/// Gets/sets the Actor
		/// </summary>
		public abstract ActorInfo Actor { get; set; }
		/// <summary>
		/// Gets/sets the Party
		/// </summary>
		public abstract PartyInfo Party { get; set; }
		/// <summary>
		/// Gets/sets the Reason
		/// </summary>
		public abstract ReasonInfo Reason { get; set; }
		/// <summary>
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }
		/// <summary>
		/// Gets/sets the Initial In Focus State
		/// </summary>
		public abstract bool InitialInFocusState { get; set; }

		/// <summary>
		/// Gets/sets the Field
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Reports whether the named field is present, so callers can tell an unset field apart
		/// from a default value such as 0 or false.
		/// </summary>
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
        //END OF GENERATED CODE

		internal EventTakenFromQueue() 
		{
		}

		#region Generic EventTakenFromQueue constructors

		/// <summary>
		/// Constructor for empty EventTakenFromQueue.
		/// </summary>
		public static EventTakenFromQueue Create()
		{
			// Returns a message with no fields set; the caller must fill in EventTime, the one
			// field the short factory treats as required.
			return new EventTakenFromQueueData();
		}

		/// <summary>
		/// Constructor for EventTakenFromQueue with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="operation"></param>
		/// <param name="eventTime"></param>
		/// <param name="submittedToRouterAt"></param>
		/// <param name="interaction"></param>
		/// <param name="actor"></param>
		/// <param name="party"></param>
		/// <param name="reason"></param>
		/// <param name="extension"></param>
		/// <param name="initialInFocusState"></param>
		public static EventTakenFromQueue Create(
 			int proxyClientId,
 			InteractionOperation operation,
 			DateTime eventTime,
 			DateTime submittedToRouterAt,
 			InteractionProperties interaction,
 			ActorInfo actor,
 			PartyInfo party,
 			ReasonInfo reason,
 			KeyValueCollection extension,
 			bool initialInFocusState)
		{
			// Arguments are passed in declaration order; InitialInFocusState comes after Extension
			// here, while EventTakenFromWorkbin takes them the other way round.
			return new EventTakenFromQueueData(proxyClientId, operation, eventTime, submittedToRouterAt, interaction, actor, party, reason, extension, initialInFocusState);
		}

		/// <summary>
		/// Constructor for EventTakenFromQueue with required fields only.
		/// </summary>
		/// <param name="eventTime"></param>
		public static EventTakenFromQueue Create(
 			DateTime eventTime)
		{
			return new EventTakenFromQueueData(eventTime);
		}

		#endregion

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		#region IMessage interface members

		public string Name
		{
			get { return MessageName; }
		}

		public int Id
		{ 
			get { return MessageId; }
		}

		public override string ToString()
		{
			// Default text form hides and truncates values, so logging a message gives the
			// shortened form unless ToString(false, false) is called.
			return ToString(true, true);
		}

		#endregion

		#region IProtocolDescriptionSupport interface members

		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}
		#endregion
		public int ProtocolId
		{
			get { return protId; }
		}
        //END OF GENERATED NOT TOUCH PART
	}
}
