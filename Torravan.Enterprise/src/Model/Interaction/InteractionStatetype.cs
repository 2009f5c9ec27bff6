using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// Summarizes states defined for voice and e-mail interactions.
	/// </summary>
	/// <remarks>
	/// The states for voice and e-mail are, for the most part, the same. A phone can be abandoned just like an e-mail can be (but not directed
	/// to an Agent's desk).  However, there are some states that are obviously only valid for one media type. An example of this is
	/// Held, which only makes sense for voice (e-mails and IMs) cant be put on Hold.  (Although, a voice call delivered to a DN where no
	/// agents are logged in can be put in a speciale type of Hold: Wait-For-Ready or Park.) On the other hand, an e-mail can be delivered
	/// to an extension where an agent is logged in just like a voice call so the PresentedOut State is useful to both an e-mail and a voice call.
	/// </remarks>
	[DataContractAttribute(Namespace = "http://torravan.com/enterprise/xsd/2009/05", Name = "InteractionStateType")]
	public enum InteractionStateType
	{
		/// <summary>
		/// Presented in but agent says that it is not a new interaction.
		/// </summary>
		[EnumMember()]
		Unknown = 0,

		/// <summary>
		/// If the interaction is destined for an Agent, it is being presented to that Agent's Position or DN in new State.If not destined for an agent, the interaction has just been received for presentation to the external or routing entity.
		/// </summary>
		[EnumMember()]
		PresentedIn = 1,
		// The open-media name of the state an interaction server invite gives.
		Inviting = PresentedIn,
		// The voice name of the state EventRinging gives.
		Ringing = PresentedIn,
		// The open-media name of a presented (invited) interaction.
		Presented = PresentedIn,
		/// <summary>
		/// Presence indicator for outgoing calls (when call,in error progress, areld).
		/// </summary>
		[EnumMember()]
		PresentedOut = 2,
		// The voice name of the state EventDialing gives.
		Dialing = PresentedOut,

		/// <summary>
		/// The interaction is normally connected to both parties.
		/// </summary>
		[EnumMember()]
		Connected = 3,
		// The open-media name of the state an accepted invite gives.
		Accepted = Connected,
		// The names of the state EventEstablished gives.
		Established = Connected,
		Talking = Connected,
		// The inbound e-mail's name of the state an accepted invite gives (received by the agent: reply, forward, transfer).
		PendingReceive = Connected,
		/// <summary>
		/// The interaction connection to the caller has been placed on Hold, typically by the called person's Device.
		/// </summary>
		[EnumMember()]
		Held = 4,

		/// <summary>
		/// There is no Connection over which the Interaction could take place. The Client can Delete the SER because SER is not available on switch anymore. .
		/// </summary>
		[EnumMember()]
		Ended = 5,
		// The names of the state EventReleased (or an open-media stop) gives.
		Release = Ended,
		Disconnected = Ended,

		/// <summary>
		/// The Interaction has been dropped by the called person's Device while it is, in New State.The Interaction has been presented to the call control object but not yet answered.
		/// </summary>
		[EnumMember()]
		Dropped = 6,

		/// <summary>
		/// The Interaction is waiting in a queue for servicing (talking to a person.) in either a New or Connected State.
		/// </summary>
		[EnumMember()]
		Queued = 7,

		/// <summary>
		/// The Interaction was abandoned by caller while it was still in queue. In Switch based implementation, callers of this state are done and the SER can normally be deleted by the client.
		/// </summary>
		[EnumMember()]
		Abandonned = 8,

		/// <summary>
		/// The interaction has been transferred to another Desk, Device or Person via an "instantaneous" operation.
		/// </summary>
		[EnumMember()]
		Redirected = 9,

		/// <summary>
		/// The Interaction is already Held; when Held, it was In New state.
		/// </summary>
		[EnumMember()]
		HeldPresentedIn = 10,

		/// <summary>
		/// The Interaction is already Held; when Held, it was Presented Out (or ringing out).
		/// </summary>
		[EnumMember()]
		HeldPresentedOut = 11,

		/// <summary>
		/// The Interaction is just waiting to be Dialled, does not use call control resources.
		/// </summary>
		[EnumMember()]
		Preview = 12,
		// The name the voice toaster gives a preview interaction (its preview accept and decline).
		IsRinging = Preview,

		/// <summary>
		/// The Interaction could not be completed, because calling party is busy.
		/// </summary>
		[EnumMember()]
		Busy = 13,
		Active,
		Close,
		Completed,
		Created,
		Failure,
		OnHold,
		Remove,
		WaitingProcessing,
		Paused,
		InConversation,
		InCall,
		Alerting,
		Connecting,
		PartyDisconnected,
		Finished,
		Releasing,
		Voided,
		Outgoing,
		Waiting,
		Wrapup,
		Notify,
		TransferConnect,
		ConfConnect,
		Closed,
		Aborted,
		AgentReportStatisticsEvent,
		Answered,
		BeingRouted,
		Canceled,
		Cleared,
		CompletedOvertime,
		Completing,
		ConferencePending,
		Conferenced,
		Consulted,
		DestroyRequest,
		DialingHeld,
		Done,
		EstablishingOnHold,
		HeldActive,
		HeldAlerting,
		HeldDialing,
		HeldNew,
		HeldPresentedNew,
		HeldPresentedOld,
		HeldRinging,
		Idle,
		InitiatedConsult,
		Initiating,
		InitiatingOnHold,
		InitiatingUCS,
		InvalidDestination,
		InvalidNumber,
		Invited,
		Joins,
		Left,
		MessageArrived,
		Monitored,
		New,
		NoAnswer,
		None,
		NotReachable,
		NotReady,
		OfferedHeld,
		OfferedOutbound,
		OnHoldConnect,
		OnHoldRinging,
		Open,
		OtherHeld,
		OtherHeldPresented,
		Parked,
		PartyActive,
		PartyConferencing,
		PendingPlacement,
		Planned,
		Preempted,
		PreviewOutbound,
		Ready,
		Rejected,
		Replied,
		Reserved,
		Scheduled,
		Selected,
		StartingIVR,
		Stopped,
		Suspended,
		TransferingConferencing,
		HeldOffered,
		NotImportantTerminated,
		TimedOut,
		Revoked,
		Declined,
		ISTILlegal,
		ISTNever,
		Pending,
		ConnectedReserved,
		OfferingReserved,
		Inactive,
		Offered,
		Terminated
	}
}
