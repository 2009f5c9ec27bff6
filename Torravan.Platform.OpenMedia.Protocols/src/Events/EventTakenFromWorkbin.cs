namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for an item taken from a workbin; it carries the same fields as
	/// EventTakenFromQueue, and build it through the Create factories.
	/// </summary>
	[Serializable]
	public abstract class EventTakenFromWorkbin : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventTakenFromWorkbin";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00B6;

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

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
		/// Gets/sets the Initial In Focus State
		/// </summary>
		public abstract bool InitialInFocusState { get; set; }
		/// <summary>
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }

		/// <summary>
		/// Gets/sets the Field
		/// </summary>
		public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);
		/// <summary>
		/// The hide and truncate flags decide how field values are shown; the parameterless
		/// ToString passes true for both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
        //END OF GENERATED CODE

		internal EventTakenFromWorkbin() 
		{
		}

		#region Generic EventTakenFromWorkbin constructors

		/// <summary>
		/// Constructor for empty EventTakenFromWorkbin.
		/// </summary>
		public static EventTakenFromWorkbin Create()
		{
			// Returns a message with no fields set; the six fields the short factory requires must
			// be set by the caller.
			return new EventTakenFromWorkbinData();
		}

		/// <summary>
		/// Constructor for EventTakenFromWorkbin with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="operation"></param>
		/// <param name="eventTime"></param>
		/// <param name="submittedToRouterAt"></param>
		/// <param name="interaction"></param>
		/// <param name="actor"></param>
		/// <param name="party"></param>
		/// <param name="reason"></param>
		/// <param name="initialInFocusState"></param>
		/// <param name="extension"></param>
        public static EventTakenFromWorkbin Create(
 			int proxyClientId,
 			InteractionOperation operation,
 			DateTime eventTime,
 			DateTime submittedToRouterAt,
 			InteractionProperties interaction,
 			ActorInfo actor,
 			PartyInfo party,
 			ReasonInfo reason,
 			bool initialInFocusState,
 			KeyValueCollection extension)
		{
			// InitialInFocusState comes before Extension here, the reverse of EventTakenFromQueue,
			// so check the argument order when copying calls between the two.
			return new EventTakenFromWorkbinData(proxyClientId, operation, eventTime, submittedToRouterAt, interaction, actor, party, reason, initialInFocusState, extension);
		}

		/// <summary>
		/// Constructor for EventTakenFromWorkbin with required fields only.
		/// </summary>
		/// <param name="operation"></param>
		/// <param name="eventTime"></param>
		/// <param name="interaction"></param>
		/// <param name="actor"></param>
		/// <param name="party"></param>
		/// <param name="reason"></param>
		public static EventTakenFromWorkbin Create(
 			InteractionOperation operation,
 			DateTime eventTime,
 			InteractionProperties interaction,
 			ActorInfo actor,
 			PartyInfo party,
 			ReasonInfo reason)
		{
			// SubmittedToRouterAt, ProxyClientId, InitialInFocusState and Extension are left unset
			// by this factory.
			return new EventTakenFromWorkbinData(operation, eventTime, interaction, actor, party, reason);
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
			// Always shows the hidden, truncated form of the fields.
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
