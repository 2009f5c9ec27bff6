/*
 * Gives each request message a readable name for its integer id, copied from the MessageId
 * constant that the request's own class declares, so each number is defined in one place. The
 * using directives bring every request family's namespace into scope so that these class names
 * resolve. Because the members are const, they can serve as switch case labels. C# also copies
 * const values into each assembly that reads them at compile time, so a changed MessageId reaches
 * other assemblies only when they are rebuilt.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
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

	/// <summary>
	/// Ids of the requests, as the message factory switches on them: each is the MessageId that
	/// the request's own class declares.
	/// </summary>
	public static class RequestType
	{
		/// <summary>
		/// Every value here comes from a request class. If two classes declared the same MessageId,
		/// a switch that used both constants as case labels would fail to compile.
		/// </summary>
		public const int QueryServer = RequestQueryServer.MessageId;
		public const int QueryAddress = RequestQueryAddress.MessageId;
		public const int RegisterAddress = RequestRegisterAddress.MessageId;
		public const int UnregisterAddress = RequestUnregisterAddress.MessageId;
		public const int SetInputMask = RequestSetInputMask.MessageId;
		public const int AgentLogin = RequestAgentLogin.MessageId;
		public const int AgentLogout = RequestAgentLogout.MessageId;
		public const int AgentReady = RequestAgentReady.MessageId;
		public const int AgentNotReady = RequestAgentNotReady.MessageId;
		public const int SetDNDOn = RequestSetDNDOn.MessageId;
		public const int SetDNDOff = RequestSetDNDOff.MessageId;
		public const int MakeCall = RequestMakeCall.MessageId;
		public const int MakePredictiveCall = RequestMakePredictiveCall.MessageId;
		public const int AnswerCall = RequestAnswerCall.MessageId;
		public const int ReleaseCall = RequestReleaseCall.MessageId;
		public const int HoldCall = RequestHoldCall.MessageId;
		public const int RetrieveCall = RequestRetrieveCall.MessageId;
		public const int InitiateConference = RequestInitiateConference.MessageId;
		public const int CompleteConference = RequestCompleteConference.MessageId;
		public const int DeleteFromConference = RequestDeleteFromConference.MessageId;
		public const int InitiateTransfer = RequestInitiateTransfer.MessageId;
		public const int MuteTransfer = RequestMuteTransfer.MessageId;
		public const int SingleStepTransfer = RequestSingleStepTransfer.MessageId;
		/// <summary>
		/// Resolves to 26 through RequestCompleteTransfer.MessageId, so a switch case on
		/// RequestType.CompleteTransfer matches a message whose Id is 26. The name kept with that
		/// id, "RequestCompleteTransfer", lives on the class and not here.
		/// </summary>
		public const int CompleteTransfer = RequestCompleteTransfer.MessageId;
		public const int MergeCalls = RequestMergeCalls.MessageId;
		public const int AlternateCall = RequestAlternateCall.MessageId;
		public const int ReconnectCall = RequestReconnectCall.MessageId;
		public const int AttachUserData = RequestAttachUserData.MessageId;
		public const int UpdateUserData = RequestUpdateUserData.MessageId;
		public const int DeleteUserData = RequestDeleteUserData.MessageId;
		public const int DeletePair = RequestDeletePair.MessageId;
		public const int CallForwardSet = RequestCallForwardSet.MessageId;
		public const int CallForwardCancel = RequestCallForwardCancel.MessageId;
		public const int RouteCall = RequestRouteCall.MessageId;
		public const int GiveMusicTreatment = RequestGiveMusicTreatment.MessageId;
		public const int GiveSilenceTreatment = RequestGiveSilenceTreatment.MessageId;
		public const int GiveRingBackTreatment = RequestGiveRingBackTreatment.MessageId;
		public const int LoginMailBox = RequestLoginMailBox.MessageId;
		public const int LogoutMailBox = RequestLogoutMailBox.MessageId;
		public const int OpenVoiceFile = RequestOpenVoiceFile.MessageId;
		public const int CloseVoiceFile = RequestCloseVoiceFile.MessageId;
		public const int PlayVoiceFile = RequestPlayVoiceFile.MessageId;
		public const int CollectDigits = RequestCollectDigits.MessageId;
		public const int SetMessageWaitingOn = RequestSetMessageWaitingOn.MessageId;
		public const int SetMessageWaitingOff = RequestSetMessageWaitingOff.MessageId;
		public const int DistributeUserEvent = RequestDistributeUserEvent.MessageId;
		public const int SendEvent = RequestSendEvent.MessageId;
		public const int SendDtmf = RequestSendDtmf.MessageId;
		public const int RedirectCall = RequestRedirectCall.MessageId;
		public const int ListenDisconnect = RequestListenDisconnect.MessageId;
		public const int ListenReconnect = RequestListenReconnect.MessageId;
		public const int QueryCall = RequestQueryCall.MessageId;
		public const int ClearCall = RequestClearCall.MessageId;
		public const int SetCallInfo = RequestSetCallInfo.MessageId;
		public const int ApplyTreatment = RequestApplyTreatment.MessageId;
		public const int SingleStepConference = RequestSingleStepConference.MessageId;
		public const int QuerySwitch = RequestQuerySwitch.MessageId;
		public const int GetAccessNumber = RequestGetAccessNumber.MessageId;
		public const int CancelReqGetAccessNumber = RequestCancelReqGetAccessNumber.MessageId;
		public const int ReserveAgent = RequestReserveAgent.MessageId;
		public const int ReserveAgentAndGetAccessNumber = RequestReserveAgentAndGetAccessNumber.MessageId;
		public const int QueryLocation = RequestQueryLocation.MessageId;
		public const int MonitorNextCall = RequestMonitorNextCall.MessageId;
		public const int CancelMonitoring = RequestCancelMonitoring.MessageId;
		public const int SetMuteOn = RequestSetMuteOn.MessageId;
		public const int SetMuteOff = RequestSetMuteOff.MessageId;
		public const int PrivateService = RequestPrivateService.MessageId;
		public const int NetworkConsult = RequestNetworkConsult.MessageId;
		public const int NetworkAlternate = RequestNetworkAlternate.MessageId;
		public const int NetworkTransfer = RequestNetworkTransfer.MessageId;
		public const int NetworkMerge = RequestNetworkMerge.MessageId;
		public const int NetworkReconnect = RequestNetworkReconnect.MessageId;
		public const int NetworkSingleStepTransfer = RequestNetworkSingleStepTransfer.MessageId;
		public const int NetworkPrivateService = RequestNetworkPrivateService.MessageId;
		public const int TransactionMonitoring = RequestTransactionMonitoring.MessageId;
		public const int StartCallMonitoring = RequestStartCallMonitoring.MessageId;
		/// <summary>
		/// To add a request, declare its class with a MessageId and add a constant here that reads
		/// it. Each entry is tied to a class this way, so the table and the classes cannot drift
		/// apart.
		/// </summary>
		public const int StopCallMonitoring = RequestStopCallMonitoring.MessageId;
	}
}
