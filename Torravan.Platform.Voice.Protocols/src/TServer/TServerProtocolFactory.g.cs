using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.CallMonitoring;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dtmf;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using System;

namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Define message factory for protocol TServer, v. 7.6.000.00
	/// </summary>
	public class TServerProtocolFactory: IMessageFactory, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Represent description of the protocol TServer.
		/// </summary>
		internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Voice", "TServer");
		private object protocolData;


		/// <summary>
		/// Provides description of the protocol.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return TServerProtocolFactory.protocolDescription;
			}
		}

		/// <summary>
		/// Represent version of the protocol TServer.
		/// </summary>
		public string ProtocolVersion
		{
			get
			{
				return "7.6.000";
			}
		 }

		/// <summary>
		/// Can be used by different protocol extensions to provide common transient information.
		/// </summary>
		public object ProtocolData
		{
			get
			{
				return this.protocolData;
			}
			set 
			{
				this.protocolData = value;
			}
		}

		/// <summary>
		/// Create message with specified instance.
		/// </summary>
		protected virtual IMessage CreateRequest(int id)
		{
			switch( id )
			{
				case RequestType.QueryServer: return RequestQueryServer.Create();
				case RequestType.QueryAddress: return RequestQueryAddress.Create();
				case RequestType.RegisterAddress: return RequestRegisterAddress.Create();
				case RequestType.UnregisterAddress: return RequestUnregisterAddress.Create();
				case RequestType.SetInputMask: return RequestSetInputMask.Create();
				case RequestType.AgentLogin: return RequestAgentLogin.Create();
				case RequestType.AgentLogout: return RequestAgentLogout.Create();
				case RequestType.AgentReady: return RequestAgentReady.Create();
				case RequestType.AgentNotReady: return RequestAgentNotReady.Create();
				case RequestType.SetDNDOn: return RequestSetDNDOn.Create();
				case RequestType.SetDNDOff: return RequestSetDNDOff.Create();
				case RequestType.MakeCall: return RequestMakeCall.Create();
				case RequestType.MakePredictiveCall: return RequestMakePredictiveCall.Create();
				case RequestType.AnswerCall: return RequestAnswerCall.Create();
				case RequestType.ReleaseCall: return RequestReleaseCall.Create();
				case RequestType.HoldCall: return RequestHoldCall.Create();
				case RequestType.RetrieveCall: return RequestRetrieveCall.Create();
				case RequestType.InitiateConference: return RequestInitiateConference.Create();
				case RequestType.CompleteConference: return RequestCompleteConference.Create();
				case RequestType.DeleteFromConference: return RequestDeleteFromConference.Create();
				case RequestType.InitiateTransfer: return RequestInitiateTransfer.Create();
				case RequestType.MuteTransfer: return RequestMuteTransfer.Create();
				case RequestType.SingleStepTransfer: return RequestSingleStepTransfer.Create();
				case RequestType.CompleteTransfer: return RequestCompleteTransfer.Create();
				case RequestType.MergeCalls: return RequestMergeCalls.Create();
				case RequestType.AlternateCall: return RequestAlternateCall.Create();
				case RequestType.ReconnectCall: return RequestReconnectCall.Create();
				case RequestType.AttachUserData: return RequestAttachUserData.Create();
				case RequestType.UpdateUserData: return RequestUpdateUserData.Create();
				case RequestType.DeleteUserData: return RequestDeleteUserData.Create();
				case RequestType.DeletePair: return RequestDeletePair.Create();
				case RequestType.CallForwardSet: return RequestCallForwardSet.Create();
				case RequestType.CallForwardCancel: return RequestCallForwardCancel.Create();
				case RequestType.RouteCall: return RequestRouteCall.Create();
				case RequestType.GiveMusicTreatment: return RequestGiveMusicTreatment.Create();
				case RequestType.GiveSilenceTreatment: return RequestGiveSilenceTreatment.Create();
				case RequestType.GiveRingBackTreatment: return RequestGiveRingBackTreatment.Create();
				case RequestType.LoginMailBox: return RequestLoginMailBox.Create();
				case RequestType.LogoutMailBox: return RequestLogoutMailBox.Create();
				case RequestType.OpenVoiceFile: return RequestOpenVoiceFile.Create();
				case RequestType.CloseVoiceFile: return RequestCloseVoiceFile.Create();
				case RequestType.PlayVoiceFile: return RequestPlayVoiceFile.Create();
				case RequestType.CollectDigits: return RequestCollectDigits.Create();
				case RequestType.SetMessageWaitingOn: return RequestSetMessageWaitingOn.Create();
				case RequestType.SetMessageWaitingOff: return RequestSetMessageWaitingOff.Create();
				case RequestType.DistributeUserEvent: return RequestDistributeUserEvent.Create();
				case RequestType.SendEvent: return RequestSendEvent.Create();
				case RequestType.SendDtmf: return RequestSendDtmf.Create();
				case RequestType.RedirectCall: return RequestRedirectCall.Create();
				case RequestType.ListenDisconnect: return RequestListenDisconnect.Create();
				case RequestType.ListenReconnect: return RequestListenReconnect.Create();
				case RequestType.QueryCall: return RequestQueryCall.Create();
				case RequestType.ClearCall: return RequestClearCall.Create();
				case RequestType.SetCallInfo: return RequestSetCallInfo.Create();
				case RequestType.ApplyTreatment: return RequestApplyTreatment.Create();
				case RequestType.SingleStepConference: return RequestSingleStepConference.Create();
				case RequestType.QuerySwitch: return RequestQuerySwitch.Create();
				case RequestType.GetAccessNumber: return RequestGetAccessNumber.Create();
				case RequestType.CancelReqGetAccessNumber: return RequestCancelReqGetAccessNumber.Create();
				case RequestType.ReserveAgent: return RequestReserveAgent.Create();
				case RequestType.ReserveAgentAndGetAccessNumber: return RequestReserveAgentAndGetAccessNumber.Create();
				case RequestType.QueryLocation: return RequestQueryLocation.Create();
				case RequestType.MonitorNextCall: return RequestMonitorNextCall.Create();
				case RequestType.CancelMonitoring: return RequestCancelMonitoring.Create();
				case RequestType.SetMuteOn: return RequestSetMuteOn.Create();
				case RequestType.SetMuteOff: return RequestSetMuteOff.Create();
				case RequestType.PrivateService: return RequestPrivateService.Create();
				case RequestType.NetworkConsult: return RequestNetworkConsult.Create();
				case RequestType.NetworkAlternate: return RequestNetworkAlternate.Create();
				case RequestType.NetworkTransfer: return RequestNetworkTransfer.Create();
				case RequestType.NetworkMerge: return RequestNetworkMerge.Create();
				case RequestType.NetworkReconnect: return RequestNetworkReconnect.Create();
				case RequestType.NetworkSingleStepTransfer: return RequestNetworkSingleStepTransfer.Create();
				case RequestType.NetworkPrivateService: return RequestNetworkPrivateService.Create();
				case RequestType.TransactionMonitoring: return RequestTransactionMonitoring.Create();
				case RequestType.StartCallMonitoring: return RequestStartCallMonitoring.Create();
				case RequestType.StopCallMonitoring: return RequestStopCallMonitoring.Create();
				default: return null;
			}
		}

		/// <summary>
		/// Create message with specified instance.
		/// </summary>
		protected virtual IMessage CreateEvent(int id)
		{
			switch( id )
			{
				case EventType.Error: return EventError.Create();
				case EventType.Registered: return EventRegistered.Create();
				case EventType.Unregistered: return EventUnregistered.Create();
				case EventType.RegisteredAll: return EventRegisteredAll.Create();
				case EventType.UnregisteredAll: return EventUnregisteredAll.Create();
				case EventType.Queued: return EventQueued.Create();
				case EventType.Diverted: return EventDiverted.Create();
				case EventType.Abandoned: return EventAbandoned.Create();
				case EventType.Ringing: return EventRinging.Create();
				case EventType.Dialing: return EventDialing.Create();
				case EventType.NetworkReached: return EventNetworkReached.Create();
				case EventType.DestinationBusy: return EventDestinationBusy.Create();
				case EventType.Established: return EventEstablished.Create();
				case EventType.Released: return EventReleased.Create();
				case EventType.Held: return EventHeld.Create();
				case EventType.Retrieved: return EventRetrieved.Create();
				case EventType.PartyChanged: return EventPartyChanged.Create();
				case EventType.PartyAdded: return EventPartyAdded.Create();
				case EventType.PartyDeleted: return EventPartyDeleted.Create();
				case EventType.RouteRequest: return EventRouteRequest.Create();
				case EventType.RouteUsed: return EventRouteUsed.Create();
				case EventType.AgentLogin: return EventAgentLogin.Create();
				case EventType.AgentLogout: return EventAgentLogout.Create();
				case EventType.AgentReady: return EventAgentReady.Create();
				case EventType.AgentNotReady: return EventAgentNotReady.Create();
				case EventType.DNDOn: return EventDNDOn.Create();
				case EventType.DNDOff: return EventDNDOff.Create();
				case EventType.MailBoxLogin: return EventMailBoxLogin.Create();
				case EventType.MailBoxLogout: return EventMailBoxLogout.Create();
				case EventType.VoiceFileOpened: return EventVoiceFileOpened.Create();
				case EventType.VoiceFileClosed: return EventVoiceFileClosed.Create();
				case EventType.VoiceFileEndPlay: return EventVoiceFileEndPlay.Create();
				case EventType.DigitsCollected: return EventDigitsCollected.Create();
				case EventType.AttachedDataChanged: return EventAttachedDataChanged.Create();
				case EventType.OffHook: return EventOffHook.Create();
				case EventType.OnHook: return EventOnHook.Create();
				case EventType.ForwardSet: return EventForwardSet.Create();
				case EventType.ForwardCancel: return EventForwardCancel.Create();
				case EventType.MessageWaitingOn: return EventMessageWaitingOn.Create();
				case EventType.MessageWaitingOff: return EventMessageWaitingOff.Create();
				case EventType.AddressInfo: return EventAddressInfo.Create();
				case EventType.ServerInfo: return EventServerInfo.Create();
				case EventType.LinkDisconnected: return EventLinkDisconnected.Create();
				case EventType.LinkConnected: return EventLinkConnected.Create();
				case EventType.UserEvent: return EventUserEvent.Create();
				case EventType.DtmfSent: return EventDtmfSent.Create();
				case EventType.RemoteConnectionSuccess: return EventRemoteConnectionSuccess.Create();
				case EventType.RemoteConnectionFailed: return EventRemoteConnectionFailed.Create();
				case EventType.ListenDisconnected: return EventListenDisconnected.Create();
				case EventType.ListenReconnected: return EventListenReconnected.Create();
				case EventType.PartyInfo: return EventPartyInfo.Create();
				case EventType.CallInfoChanged: return EventCallInfoChanged.Create();
				case EventType.TreatmentApplied: return EventTreatmentApplied.Create();
				case EventType.TreatmentNotApplied: return EventTreatmentNotApplied.Create();
				case EventType.TreatmentEnd: return EventTreatmentEnd.Create();
				case EventType.HardwareError: return EventHardwareError.Create();
				case EventType.TreatmentRequired: return EventTreatmentRequired.Create();
				case EventType.SwitchInfo: return EventSwitchInfo.Create();
				case EventType.AnswerAccessNumber: return EventAnswerAccessNumber.Create();
				case EventType.ReqGetAccessNumberCanceled: return EventReqGetAccessNumberCanceled.Create();
				case EventType.AgentReserved: return EventAgentReserved.Create();
				case EventType.RestoreConnection: return EventRestoreConnection.Create();
				case EventType.PrimaryChanged: return EventPrimaryChanged.Create();
				case EventType.LocationInfo: return EventLocationInfo.Create();
				case EventType.ACK: return EventACK.Create();
				case EventType.MonitoringNextCall: return EventMonitoringNextCall.Create();
				case EventType.MonitoringCancelled: return EventMonitoringCancelled.Create();
				case EventType.MuteOn: return EventMuteOn.Create();
				case EventType.MuteOff: return EventMuteOff.Create();
				case EventType.DNOutOfService: return EventDNOutOfService.Create();
				case EventType.DNBackInService: return EventDNBackInService.Create();
				case EventType.PrivateInfo: return EventPrivateInfo.Create();
				case EventType.Bridged: return EventBridged.Create();
				case EventType.QueueLogout: return EventQueueLogout.Create();
				case EventType.NetworkCallStatus: return EventNetworkCallStatus.Create();
				case EventType.NetworkPrivateInfo: return EventNetworkPrivateInfo.Create();
				case EventType.TransactionStatus: return EventTransactionStatus.Create();
				case EventType.CallCreated: return EventCallCreated.Create();
				case EventType.CallDataChanged: return EventCallDataChanged.Create();
				case EventType.CallDeleted: return EventCallDeleted.Create();
				case EventType.CallPartyAdded: return EventCallPartyAdded.Create();
				case EventType.CallPartyState: return EventCallPartyState.Create();
				case EventType.CallPartyMoved: return EventCallPartyMoved.Create();
				case EventType.CallPartyDeleted: return EventCallPartyDeleted.Create();
				case EventType.ResourceInfo: return EventResourceInfo.Create();
				default: return null;
			}
		}

		/// <summary>
		/// Provides message name by it's ID. 
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			switch( id )
			{
				case EventType.Error: return "EventError";
				case EventType.Registered: return "EventRegistered";
				case EventType.Unregistered: return "EventUnregistered";
				case EventType.RegisteredAll: return "EventRegisteredAll";
				case EventType.UnregisteredAll: return "EventUnregisteredAll";
				case EventType.Queued: return "EventQueued";
				case EventType.Diverted: return "EventDiverted";
				case EventType.Abandoned: return "EventAbandoned";
				case EventType.Ringing: return "EventRinging";
				case EventType.Dialing: return "EventDialing";
				case EventType.NetworkReached: return "EventNetworkReached";
				case EventType.DestinationBusy: return "EventDestinationBusy";
				case EventType.Established: return "EventEstablished";
				case EventType.Released: return "EventReleased";
				case EventType.Held: return "EventHeld";
				case EventType.Retrieved: return "EventRetrieved";
				case EventType.PartyChanged: return "EventPartyChanged";
				case EventType.PartyAdded: return "EventPartyAdded";
				case EventType.PartyDeleted: return "EventPartyDeleted";
				case EventType.RouteRequest: return "EventRouteRequest";
				case EventType.RouteUsed: return "EventRouteUsed";
				case EventType.AgentLogin: return "EventAgentLogin";
				case EventType.AgentLogout: return "EventAgentLogout";
				case EventType.AgentReady: return "EventAgentReady";
				case EventType.AgentNotReady: return "EventAgentNotReady";
				case EventType.DNDOn: return "EventDNDOn";
				case EventType.DNDOff: return "EventDNDOff";
				case EventType.MailBoxLogin: return "EventMailBoxLogin";
				case EventType.MailBoxLogout: return "EventMailBoxLogout";
				case EventType.VoiceFileOpened: return "EventVoiceFileOpened";
				case EventType.VoiceFileClosed: return "EventVoiceFileClosed";
				case EventType.VoiceFileEndPlay: return "EventVoiceFileEndPlay";
				case EventType.DigitsCollected: return "EventDigitsCollected";
				case EventType.AttachedDataChanged: return "EventAttachedDataChanged";
				case EventType.OffHook: return "EventOffHook";
				case EventType.OnHook: return "EventOnHook";
				case EventType.ForwardSet: return "EventForwardSet";
				case EventType.ForwardCancel: return "EventForwardCancel";
				case EventType.MessageWaitingOn: return "EventMessageWaitingOn";
				case EventType.MessageWaitingOff: return "EventMessageWaitingOff";
				case EventType.AddressInfo: return "EventAddressInfo";
				case EventType.ServerInfo: return "EventServerInfo";
				case EventType.LinkDisconnected: return "EventLinkDisconnected";
				case EventType.LinkConnected: return "EventLinkConnected";
				case EventType.UserEvent: return "EventUserEvent";
				case EventType.DtmfSent: return "EventDtmfSent";
				case EventType.RemoteConnectionSuccess: return "EventRemoteConnectionSuccess";
				case EventType.RemoteConnectionFailed: return "EventRemoteConnectionFailed";
				case EventType.ListenDisconnected: return "EventListenDisconnected";
				case EventType.ListenReconnected: return "EventListenReconnected";
				case EventType.PartyInfo: return "EventPartyInfo";
				case EventType.CallInfoChanged: return "EventCallInfoChanged";
				case EventType.TreatmentApplied: return "EventTreatmentApplied";
				case EventType.TreatmentNotApplied: return "EventTreatmentNotApplied";
				case EventType.TreatmentEnd: return "EventTreatmentEnd";
				case EventType.HardwareError: return "EventHardwareError";
				case EventType.TreatmentRequired: return "EventTreatmentRequired";
				case EventType.SwitchInfo: return "EventSwitchInfo";
				case EventType.AnswerAccessNumber: return "EventAnswerAccessNumber";
				case EventType.ReqGetAccessNumberCanceled: return "EventReqGetAccessNumberCanceled";
				case EventType.AgentReserved: return "EventAgentReserved";
				case EventType.RestoreConnection: return "EventRestoreConnection";
				case EventType.PrimaryChanged: return "EventPrimaryChanged";
				case EventType.LocationInfo: return "EventLocationInfo";
				case EventType.ACK: return "EventACK";
				case EventType.MonitoringNextCall: return "EventMonitoringNextCall";
				case EventType.MonitoringCancelled: return "EventMonitoringCancelled";
				case EventType.MuteOn: return "EventMuteOn";
				case EventType.MuteOff: return "EventMuteOff";
				case EventType.DNOutOfService: return "EventDNOutOfService";
				case EventType.DNBackInService: return "EventDNBackInService";
				case EventType.PrivateInfo: return "EventPrivateInfo";
				case EventType.Bridged: return "EventBridged";
				case EventType.QueueLogout: return "EventQueueLogout";
				case EventType.NetworkCallStatus: return "EventNetworkCallStatus";
				case EventType.NetworkPrivateInfo: return "EventNetworkPrivateInfo";
				case EventType.TransactionStatus: return "EventTransactionStatus";
				case EventType.CallCreated: return "EventCallCreated";
				case EventType.CallDataChanged: return "EventCallDataChanged";
				case EventType.CallDeleted: return "EventCallDeleted";
				case EventType.CallPartyAdded: return "EventCallPartyAdded";
				case EventType.CallPartyState: return "EventCallPartyState";
				case EventType.CallPartyMoved: return "EventCallPartyMoved";
				case EventType.CallPartyDeleted: return "EventCallPartyDeleted";
				case EventType.ResourceInfo: return "EventResourceInfo";
				default: return "";
			}
		}

		/// <summary>
		/// Provides message name by it's ID. 
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
			switch( id )
			{
				case RequestType.QueryServer: return "RequestQueryServer";
				case RequestType.QueryAddress: return "RequestQueryAddress";
				case RequestType.RegisterAddress: return "RequestRegisterAddress";
				case RequestType.UnregisterAddress: return "RequestUnregisterAddress";
				case RequestType.SetInputMask: return "RequestSetInputMask";
				case RequestType.AgentLogin: return "RequestAgentLogin";
				case RequestType.AgentLogout: return "RequestAgentLogout";
				case RequestType.AgentReady: return "RequestAgentReady";
				case RequestType.AgentNotReady: return "RequestAgentNotReady";
				case RequestType.SetDNDOn: return "RequestSetDNDOn";
				case RequestType.SetDNDOff: return "RequestSetDNDOff";
				case RequestType.MakeCall: return "RequestMakeCall";
				case RequestType.MakePredictiveCall: return "RequestMakePredictiveCall";
				case RequestType.AnswerCall: return "RequestAnswerCall";
				case RequestType.ReleaseCall: return "RequestReleaseCall";
				case RequestType.HoldCall: return "RequestHoldCall";
				case RequestType.RetrieveCall: return "RequestRetrieveCall";
				case RequestType.InitiateConference: return "RequestInitiateConference";
				case RequestType.CompleteConference: return "RequestCompleteConference";
				case RequestType.DeleteFromConference: return "RequestDeleteFromConference";
				case RequestType.InitiateTransfer: return "RequestInitiateTransfer";
				case RequestType.MuteTransfer: return "RequestMuteTransfer";
				case RequestType.SingleStepTransfer: return "RequestSingleStepTransfer";
				case RequestType.CompleteTransfer: return "RequestCompleteTransfer";
				case RequestType.MergeCalls: return "RequestMergeCalls";
				case RequestType.AlternateCall: return "RequestAlternateCall";
				case RequestType.ReconnectCall: return "RequestReconnectCall";
				case RequestType.AttachUserData: return "RequestAttachUserData";
				case RequestType.UpdateUserData: return "RequestUpdateUserData";
				case RequestType.DeleteUserData: return "RequestDeleteUserData";
				case RequestType.DeletePair: return "RequestDeletePair";
				case RequestType.CallForwardSet: return "RequestCallForwardSet";
				case RequestType.CallForwardCancel: return "RequestCallForwardCancel";
				case RequestType.RouteCall: return "RequestRouteCall";
				case RequestType.GiveMusicTreatment: return "RequestGiveMusicTreatment";
				case RequestType.GiveSilenceTreatment: return "RequestGiveSilenceTreatment";
				case RequestType.GiveRingBackTreatment: return "RequestGiveRingBackTreatment";
				case RequestType.LoginMailBox: return "RequestLoginMailBox";
				case RequestType.LogoutMailBox: return "RequestLogoutMailBox";
				case RequestType.OpenVoiceFile: return "RequestOpenVoiceFile";
				case RequestType.CloseVoiceFile: return "RequestCloseVoiceFile";
				case RequestType.PlayVoiceFile: return "RequestPlayVoiceFile";
				case RequestType.CollectDigits: return "RequestCollectDigits";
				case RequestType.SetMessageWaitingOn: return "RequestSetMessageWaitingOn";
				case RequestType.SetMessageWaitingOff: return "RequestSetMessageWaitingOff";
				case RequestType.DistributeUserEvent: return "RequestDistributeUserEvent";
				case RequestType.SendEvent: return "RequestSendEvent";
				case RequestType.SendDtmf: return "RequestSendDtmf";
				case RequestType.RedirectCall: return "RequestRedirectCall";
				case RequestType.ListenDisconnect: return "RequestListenDisconnect";
				case RequestType.ListenReconnect: return "RequestListenReconnect";
				case RequestType.QueryCall: return "RequestQueryCall";
				case RequestType.ClearCall: return "RequestClearCall";
				case RequestType.SetCallInfo: return "RequestSetCallInfo";
				case RequestType.ApplyTreatment: return "RequestApplyTreatment";
				case RequestType.SingleStepConference: return "RequestSingleStepConference";
				case RequestType.QuerySwitch: return "RequestQuerySwitch";
				case RequestType.GetAccessNumber: return "RequestGetAccessNumber";
				case RequestType.CancelReqGetAccessNumber: return "RequestCancelReqGetAccessNumber";
				case RequestType.ReserveAgent: return "RequestReserveAgent";
				case RequestType.ReserveAgentAndGetAccessNumber: return "RequestReserveAgentAndGetAccessNumber";
				case RequestType.QueryLocation: return "RequestQueryLocation";
				case RequestType.MonitorNextCall: return "RequestMonitorNextCall";
				case RequestType.CancelMonitoring: return "RequestCancelMonitoring";
				case RequestType.SetMuteOn: return "RequestSetMuteOn";
				case RequestType.SetMuteOff: return "RequestSetMuteOff";
				case RequestType.PrivateService: return "RequestPrivateService";
				case RequestType.NetworkConsult: return "RequestNetworkConsult";
				case RequestType.NetworkAlternate: return "RequestNetworkAlternate";
				case RequestType.NetworkTransfer: return "RequestNetworkTransfer";
				case RequestType.NetworkMerge: return "RequestNetworkMerge";
				case RequestType.NetworkReconnect: return "RequestNetworkReconnect";
				case RequestType.NetworkSingleStepTransfer: return "RequestNetworkSingleStepTransfer";
				case RequestType.NetworkPrivateService: return "RequestNetworkPrivateService";
				case RequestType.TransactionMonitoring: return "RequestTransactionMonitoring";
				case RequestType.StartCallMonitoring: return "RequestStartCallMonitoring";
				case RequestType.StopCallMonitoring: return "RequestStopCallMonitoring";
				default: return "";
			}
		}

		/// <summary>
		/// Provides message name by it's ID. 
		/// </summary>
		public string GetMessageName(int id)
		{
			string name = GetEventMessageName(id);
			if (name != string.Empty) {return name;}
			name = GetRequestMessageName(id);
			if (name == null || name == string.Empty) throw new ArgumentException("Protocol doesn't support message #" + id);
			return name;
		}

		/// <summary>
		/// Create message with specified instance.
		/// </summary>
		public IMessage CreateMessage(int id)
		{
			IMessage message = CreateEvent(id);
			if (message != null) return message;
			message = CreateRequest(id);
			if (message != null) return message;
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		/// <summary>
		/// Create message with specified name.
		/// </summary>
		public IMessage CreateMessage(int id, string name)
		{
			if ( name == null || name == string.Empty )
				return CreateMessage(id);
			IMessage message = null;
			if (name.StartsWith("Event")) {
				message = CreateEvent(id);
			}
			else {
				message = CreateRequest(id);
			}
			if (message == null) message = CreateMessage(id);
			if (message == null) throw new ArgumentException("Protocol doesn't support message #" + id);
			return message;
		}
	}
}
