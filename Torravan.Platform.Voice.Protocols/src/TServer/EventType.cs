/*
 * Gives one public name to each event id, taking the number from the MessageId constant that the
 * event class itself declares instead of repeating it. Each right-hand side is a compile-time
 * constant, so each field here is one too and can serve as a case label when messages are
 * dispatched by id. A change to an event's MessageId shows up here on the next build with no edit
 * to this class.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
	using Torravan.Platform.Voice.Protocols.TServer.Events;
	using Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring;

	/// <summary>
	/// Ids of the events, as the message factory switches on them: each is the MessageId that
	/// the event's own class declares.
	/// </summary>
	public static class EventType
	{
		/// <summary>
		/// As public const fields, these values are copied into every assembly compiled against
		/// them. After an event class changes its MessageId, callers in other assemblies keep the
		/// old number until they are rebuilt.
		/// </summary>
		public const int Error = EventError.MessageId;
		public const int Registered = EventRegistered.MessageId;
		public const int Unregistered = EventUnregistered.MessageId;
		public const int RegisteredAll = EventRegisteredAll.MessageId;
		public const int UnregisteredAll = EventUnregisteredAll.MessageId;
		public const int Queued = EventQueued.MessageId;
		public const int Diverted = EventDiverted.MessageId;
		public const int Abandoned = EventAbandoned.MessageId;
		/// <summary>
		/// Nothing here checks that ids differ. If two event classes declared the same MessageId,
		/// both fields would still compile, but a switch using both as cases would fail to build
		/// with a duplicate case label.
		/// </summary>
		public const int Ringing = EventRinging.MessageId;
		public const int Dialing = EventDialing.MessageId;
		public const int NetworkReached = EventNetworkReached.MessageId;
		public const int DestinationBusy = EventDestinationBusy.MessageId;
		public const int Established = EventEstablished.MessageId;
		public const int Released = EventReleased.MessageId;
		public const int Held = EventHeld.MessageId;
		public const int Retrieved = EventRetrieved.MessageId;
		public const int PartyChanged = EventPartyChanged.MessageId;
		public const int PartyAdded = EventPartyAdded.MessageId;
		public const int PartyDeleted = EventPartyDeleted.MessageId;
		public const int RouteRequest = EventRouteRequest.MessageId;
		public const int RouteUsed = EventRouteUsed.MessageId;
		public const int AgentLogin = EventAgentLogin.MessageId;
		public const int AgentLogout = EventAgentLogout.MessageId;
		public const int AgentReady = EventAgentReady.MessageId;
		public const int AgentNotReady = EventAgentNotReady.MessageId;
		public const int DNDOn = EventDNDOn.MessageId;
		public const int DNDOff = EventDNDOff.MessageId;
		public const int MailBoxLogin = EventMailBoxLogin.MessageId;
		public const int MailBoxLogout = EventMailBoxLogout.MessageId;
		public const int VoiceFileOpened = EventVoiceFileOpened.MessageId;
		public const int VoiceFileClosed = EventVoiceFileClosed.MessageId;
		public const int VoiceFileEndPlay = EventVoiceFileEndPlay.MessageId;
		public const int DigitsCollected = EventDigitsCollected.MessageId;
		public const int AttachedDataChanged = EventAttachedDataChanged.MessageId;
		public const int OffHook = EventOffHook.MessageId;
		public const int OnHook = EventOnHook.MessageId;
		public const int ForwardSet = EventForwardSet.MessageId;
		public const int ForwardCancel = EventForwardCancel.MessageId;
		public const int MessageWaitingOn = EventMessageWaitingOn.MessageId;
		public const int MessageWaitingOff = EventMessageWaitingOff.MessageId;
		public const int AddressInfo = EventAddressInfo.MessageId;
		public const int ServerInfo = EventServerInfo.MessageId;
		public const int LinkDisconnected = EventLinkDisconnected.MessageId;
		public const int LinkConnected = EventLinkConnected.MessageId;
		/// <summary>
		/// This UserEvent is an int id. It has no tie to the string key of the same name in
		/// Attributes; the two sit in different classes and do not clash.
		/// </summary>
		public const int UserEvent = EventUserEvent.MessageId;
		public const int DtmfSent = EventDtmfSent.MessageId;
		public const int RemoteConnectionSuccess = EventRemoteConnectionSuccess.MessageId;
		public const int RemoteConnectionFailed = EventRemoteConnectionFailed.MessageId;
		public const int ListenDisconnected = EventListenDisconnected.MessageId;
		public const int ListenReconnected = EventListenReconnected.MessageId;
		public const int PartyInfo = EventPartyInfo.MessageId;
		public const int CallInfoChanged = EventCallInfoChanged.MessageId;
		public const int TreatmentApplied = EventTreatmentApplied.MessageId;
		public const int TreatmentNotApplied = EventTreatmentNotApplied.MessageId;
		public const int TreatmentEnd = EventTreatmentEnd.MessageId;
		public const int HardwareError = EventHardwareError.MessageId;
		public const int TreatmentRequired = EventTreatmentRequired.MessageId;
		public const int SwitchInfo = EventSwitchInfo.MessageId;
		public const int AnswerAccessNumber = EventAnswerAccessNumber.MessageId;
		public const int ReqGetAccessNumberCanceled = EventReqGetAccessNumberCanceled.MessageId;
		public const int AgentReserved = EventAgentReserved.MessageId;
		public const int RestoreConnection = EventRestoreConnection.MessageId;
		public const int PrimaryChanged = EventPrimaryChanged.MessageId;
		public const int LocationInfo = EventLocationInfo.MessageId;
		/// <summary>
		/// Every entry takes the same form, so adding an event means declaring its MessageId
		/// constant in the event class and adding one line here. The order of the fields has no
		/// effect on their values.
		/// </summary>
		public const int ACK = EventACK.MessageId;
		public const int MonitoringNextCall = EventMonitoringNextCall.MessageId;
		public const int MonitoringCancelled = EventMonitoringCancelled.MessageId;
		public const int MuteOn = EventMuteOn.MessageId;
		public const int MuteOff = EventMuteOff.MessageId;
		public const int DNOutOfService = EventDNOutOfService.MessageId;
		public const int DNBackInService = EventDNBackInService.MessageId;
		public const int PrivateInfo = EventPrivateInfo.MessageId;
		public const int Bridged = EventBridged.MessageId;
		public const int QueueLogout = EventQueueLogout.MessageId;
		public const int NetworkCallStatus = EventNetworkCallStatus.MessageId;
		public const int NetworkPrivateInfo = EventNetworkPrivateInfo.MessageId;
		public const int TransactionStatus = EventTransactionStatus.MessageId;
		/// <summary>
		/// Each field is named by dropping the Event prefix from its class name, so CallCreated
		/// takes EventCallCreated.MessageId. Keeping this pattern lets a reader go straight from an
		/// id to the class that defines it.
		/// </summary>
		public const int CallCreated = EventCallCreated.MessageId;
		public const int CallDataChanged = EventCallDataChanged.MessageId;
		public const int CallDeleted = EventCallDeleted.MessageId;
		public const int CallPartyAdded = EventCallPartyAdded.MessageId;
		public const int CallPartyState = EventCallPartyState.MessageId;
		public const int CallPartyMoved = EventCallPartyMoved.MessageId;
		public const int CallPartyDeleted = EventCallPartyDeleted.MessageId;
		public const int ResourceInfo = EventResourceInfo.MessageId;
		/// <summary>
		/// Reserved_2 is handled like every other entry and takes EventReserved_2.MessageId. Its
		/// name is kept exactly as the class gives it.
		/// </summary>
		public const int Reserved_2 = EventReserved_2.MessageId;
	}
}
