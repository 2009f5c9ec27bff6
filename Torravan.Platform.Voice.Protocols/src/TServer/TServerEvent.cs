/*
 * Defines the integer code sets for voice-server event fields, plus TServerEvent, a property bag
 * through which one event's fields are read and written. Most enums are plain numbered lists.
 * PartyState and RegModeMask instead hold bit patterns that can be ORed into one value and pulled
 * apart with masks. The interface declares no methods, so it sets no call order and holds no
 * shared state; an implementation stores and returns whatever is assigned.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer
{
	#region Enumerations
	public enum TreatmentType
	{
		Unknown = 0,
		IVR = 1,
		Music = 2,
		RingBack = 3,
		Silence = 4,
		Busy = 5,
		CollectDigits = 6,
		PlayAnnouncement = 7,
		PlayAnnouncementAndDigits = 8,
		VerifyDigits = 9,
		RecordUserAnnouncement = 10,
		DeleteUserAnnouncement = 11,
		CancelCall = 12,
		PlayApplication = 13,
		SetDefaultRoute = 14,
		TextToSpeech = 15,
		TextToSpeechAndDigits = 16,
		FastBusy = 17,
		RAN = 18
	}

	/// <summary>
	/// Values are bit fields, not a sequence: the low nibble holds one main state, the next nibble
	/// holds modifier bits, and 0x100 to 0x800 hold treatment and routing bits; SvcObserving (0xa0)
	/// equals Audit | NoTalk.
	/// </summary>
	public enum PartyState
	{
		Null = 0x00000000,
		Initiated = 0x00000001,
		Queued = 0x00000009,
		Alerting = 0x0000000a,
		Busy = 0x0000000b,
		Connected = 0x0000000c,
		Detect = 0x0000000d,
		Held = 0x0000000e,
		Failed = 0x0000000f,
		NoListen = 0x00000010,
		NoTalk = 0x00000020,
		Bridged = 0x00000040,
		Audit = 0x00000080,
		SvcObserving = 0x000000a0,
		TreatmentReq = 0x00000100,
		Treatment = 0x00000200,
		Routing = 0x00000800,
		/// <summary>
		/// Dialing and Uncertain lie above bit 15, so ANDing with report_mask removes them; 0x2000c
		/// &amp; report_mask gives 0x0c, which is Connected.
		/// </summary>
		Dialing = 0x00010000,
		Uncertain = 0x00020000,
		/// <summary>
		/// Each mask pulls out one field; for 0x20c, AND with GTS_mask gives 0x0c (Connected) and
		/// AND with RTS_mask gives 0x200 (Treatment).
		/// </summary>
		GTS_mask = 0x0000000f,
		STS_mask = 0x000000f0,
		RTS_mask = 0x00000f00,
		report_mask = 0x0000ffff,
		/// <summary>
		/// The unchecked cast is required because 0xff000000 does not fit in a signed int; the
		/// stored value is -16777216, which covers the top byte.
		/// </summary>
		DDP_mask = unchecked((int)0xff000000)
	}

	public enum ForwardMode
	{
		None = 0,
		Unconditional = 1,
		OnBusy = 2,
		OnNoAnswer = 3,
		OnBusyAndNoAnswer = 4,
		SendAllCalls = 5
	}

	public enum LocationInfoType
	{
		AllLocations = 0,
		LocationData = 1,
		MonitorLocation = 2,
		CancelMonitorLocation = 3,
		MonitorAllLocations = 4,
		CancelMonitorAllLocations = 5,
		LocationMonitorCanceled = 6,
		AllLocationsMonitorCanceled = 7
	}

	public enum MakeCallType
	{
		Regular = 0,
		DirectAgent = 1,
		SupervisorAssist = 2,
		Priority = 3,
		DirectPriority = 4
	}

	public enum MonitorNextCallType
	{
		OneCall = 0,
		AllCalls = 1
	}

	public enum MergeType
	{
		ForTransfer = 0,
		ForConference = 1
	}

	/// <summary>
	/// NetworkDestStateNoParty and NetworkDestStateFailed both equal 3, so they compare equal and a
	/// received 3 cannot be told apart as one or the other.
	/// </summary>
	public enum NetworkDestState
	{
		NetworkDestStateUnknown = 0,
		NetworkDestStateRouting = 0X0001,
		NetworkDestStateDelivering = 0X0002,
		NetworkDestStateNoParty = 0X0003,
		NetworkDestStateFailed = 0X0003,
		NetworkDestStateOk = 0X0004
	}

    public enum ServerRole
    {
        Primary = 0,
        Backup = 1
    }

	public enum NetworkPartyRole
	{
		RoleNtwUnknown = 0,
		RoleNtwOrigParty = 1,
		RoleNtwDestParty = 2
	}

	public enum NetworkCallState
	{
		NetworkCallStateUnknown = 0,
		NetworkCallStateConsulting = 1,
		NetworkCallStateConsultHeld = 2,
		NetworkCallStateTransferred = 3,
		NetworkCallStateConferenced = 4,
		NetworkCallStateReconnected = 5,
		NetworkCallStateDisconnected = 6,
		NetworkCallStateNull = 7
	}

	/// <summary>
	/// Only Unknown and Default are given values; the rest count up from Default, so Label is 2,
	/// Reject is 7 and CallDisconnect is 14.
	/// </summary>
	public enum RouteType
	{
		Unknown = 0,
		Default = 1,
		Label,
		OverwriteDNIS,
		DDD,
		IDDD,
		Direct,
		Reject,
		Announcement,
		PostFeature,
		DirectAgent,
		Priority,
		DirectPriority,
		AgentID,
		CallDisconnect
	}

	public enum SetOpType
	{
		CreateCallInfo = 0,
		SetCallInfo = 1,
		DeleteCallInfo = 2,
		AddParty = 3,
		DeleteParty = 4,
		CallInfoUpdate = 5
	}

	public enum SubscriptionOperationType
	{
		Start = 0,
		Stop = 1,
		Modify = 2
	}

	public enum SwitchInfoType
	{
		Unused = 0,
		DateTime = 1,
		ClassifierStat = 2
	}

	public enum MediaType
	{
		MediaVoice = 0,
		MediaVoIP = 1,
		MediaEMail = 2,
		MediaVMail = 3,
		MediaSMail = 4,
		MediaChat = 5,
		MediaVideo = 6,
		MediaCobrowsing = 7,
		MediaWhiteboard = 8,
		MediaAppSharing = 9,
		MediaWebForm = 10,
		MediaWorkItem = 11,
		/// <summary>
		/// The custom range starts at 100, so the values 12 to 99 have no name; casting one of them
		/// to MediaType is still legal, but it prints as a bare number.
		/// </summary>
		MediaCustom0 = 100
	}

	/// <summary>
	/// Default sits below MIN at -1, and MIN and Route both equal 0, so a value of 0 matches both
	/// names.
	/// </summary>
	public enum XRouteType
	{
		Default = -1,
		MIN = 0,
		Route = 0,
		Direct = 1,
		Reroute = 2,
		DirectUUI = 3,
		DirectANI = 4,
		DirectNoToken = 5,
		DNISPooling = 6,
		DirectDigits = 7,
		PullBack = 8,
		ExtProtocol = 9,
		RouteUUI = 10,
		XRouteTypeDirectNetworkCallID = 11
	}

    /// <summary>
    /// The combined members are ORs of single bits: DefaultNoSync 0x09 is Default | NoSync,
    /// NoPartyEventsNoSync 0x18 is NoPartyEvents | NoSync, and NoInternalPartyEventsNoSync 0x48 is
    /// NoInternalPartyEvents | NoSync.
    /// </summary>
    public enum RegModeMask 
    {
        Default = 0x0001,
        Monitor = 0x0002,
        Control = 0x0004,
        NoSync = 0x0008,
        DefaultNoSync = 0x0009,
        NoPartyEvents = 0x0010,
        NoPartyEventsNoSync = 0x0018,
        NoCallEvents = 0x0020,
        NoInternalPartyEvents = 0x0040,
        NoInternalPartyEventsNoSync = 0x0048
    }



    public enum RegisterMode
    {
        ModeShare = 0,
        ModePrivate = 1,
        ModeMonitor = 2
    }

	public enum Reliability
	{
		Ok = 0,
		InPast = 1,
		Uncertain = 2,
		External = 3
	}



	#endregion

	#region Interface
	/// <summary>
	/// Every member is a read-write property with no logic, so the interface fixes no defaults and
	/// no validation. Any field can be reassigned after the event is built.
	/// </summary>
	public interface TServerEvent
	{
		string AccessNumber
		{
			get; set;
		}

		int AddressInfoStatus
		{
			get; set;
		}

		AddressInfoType AddressInfoType
		{
			get; set;
		}

		AddressType AddressType
		{
			get; set;
		}

		string AgentID
		{
			get; set;
		}

		AgentWorkMode AgentWorkMode
		{
			get; set;
		}

		string ANI
		{
			get; set;
		}

		string ApplicationName
		{
			get; set;
		}

		int CallID
		{
			get; set;
		}

		CallInfoType CallInfoType
		{
			get; set;
		}

		/// <summary>
		/// CallState is a plain int, not one of the enums above, so any integer can be assigned and
		/// nothing maps it to a named state.
		/// </summary>
		int CallState
		{
			get; set;
		}

		CallType CallType
		{
			get; set;
		}

		EventMask Capabilities
		{
			get; set;
		}

		Cause Cause
		{
			get; set;
		}

		int ClientID
		{
			get; set;
		}

		string CollectedDigits
		{
			get; set;
		}

		ConnectionId ConnID
		{
			get; set;
		}

		string CustomerID
		{
			get; set;
		}

		string DNIS
		{
			get; set;
		}

		int ErrorCode
		{
			get; set;
		}

		string ErrorMessage
		{
			get; set;
		}

		KeyValueCollection Extensions
		{
			get; set;
		}

		int FileHandle
		{
			get; set;
		}

		ConnectionId FirstTransferConnID
		{
			get; set;
		}

		ForwardMode ForwardMode
		{
			get; set;
		}

		string HomeLocation
		{
			get; set;
		}

		int LastCollectedDigit
		{
			get; set;
		}

		ConnectionId LastTransferConnID
		{
			get; set;
		}

		string Location
		{
			get; set;
		}

		LocationInfoType LocationInfoType
		{
			get; set;
		}

		MakeCallType MakeCallType
		{
			get; set;
		}

		MonitorNextCallType MonitorNextCallType
		{
			get; set;
		}

		long NetworkCallID
		{
			get; set;
		}

		NetworkCallState NetworkCallState
		{
			get; set;
		}

		string NetworkDestDN
		{
			get; set;
		}

		NetworkDestState NetworkDestState
		{
			get; set;
		}

		int NetworkNodeID
		{
			get; set;
		}

		string NetworkOrigDN
		{
			get; set;
		}

		NetworkPartyRole NetworkPartyRole
		{
			get; set;
		}

		string OtherDN
		{
			get; set;
		}

		DNRole OtherDNRole
		{
			get; set;
		}
		
		string OtherQueue
		{
			get; set;
		}

		int OtherTrunk
		{
			get; set;
		}

		string Place
		{
			get; set;
		}

		ConnectionId PreviousConnID
		{
			get; set;
		}

		int PrivateMsgID
		{
			get; set;
		}

		KeyValueCollection Reasons
		{
			get; set;
		}

		string RemoteDN
		{
			get; set;
		}

		int ReferenceID
		{
			get; set;
		}

        /// <summary>
        /// RegistrationCode is typed as ServerRole, so it takes the same two values as the
        /// ServerRole property: Primary (0) and Backup (1).
        /// </summary>
        ServerRole RegistrationCode
		{
			get; set;
		}

		RouteType RouteType
		{
			get; set;
		}

		ServerRole ServerRole
		{
			get; set;
		}

		string ServerVersion
		{
			get; set;
		}

		string ServerXCapabilities
		{
			get; set;
		}

		int SessionID
		{
			get; set;
		}

		string ThirdPartyDN
		{
			get; set;
		}

		DNRole ThirdPartyDNRole
		{
			get; set;
		}

		string ThirdPartyQueue
		{
			get; set;
		}

		int ThirdPartyTrunk
		{
			get; set;
		}

		string ThisDN
		{
			get; set;
		}

		DNRole ThisDNRole
		{
			get; set;
		}

		string ThisQueue
		{
			get; set;
		}

		int ThisTrunk
		{
			get; set;
		}

		int Timeout
		{
			get; set;
		}

		ConnectionId TransferConnID
		{
			get; set;
		}

		/// <summary>
		/// TransferredNetworkCallID is an int while NetworkCallID is a long, so copying a
		/// NetworkCallID into it needs an explicit cast that drops any bits above 32.
		/// </summary>
		int TransferredNetworkCallID
		{
			get; set;
		}

		int TransferredNetworkNodeID
		{
			get; set;
		}

		KeyValueCollection TreatmentParameters
		{
			get; set;
		}

		TreatmentType TreatmentType
		{
			get; set;
		}

		KeyValueCollection UserData
		{
			get; set;
		}

		int UserEvent
		{
			get; set;
		}

		int XReferenceID
		{
			get; set;
		}

		string CallUuid
		{
			get; set;
		}

		string NewCallUuid
		{
			get; set;
		}

		string OriginalCallUuid
		{
			get; set;
		}

		string PartyUuid
		{
			get; set;
		}

		string RefCallUuid
		{
			get; set;
		}

		Reliability Reliability
		{
			get; set;
		}

		long ServerStartTime
		{
			get; set;
		}

		long EventSequenceNumber
		{
			get; set;
		}

		MediaType MediaType
		{
			get; set;
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType share the CallType enum with the CallType property,
		/// so the three can be compared directly.
		/// </summary>
		CallType LocalCallType
		{
			get; set;
		}

		CallType PropagatedCallType
		{
			get; set;
		}

		string SubscriptionID
		{
			get; set;
		}

		CallHistoryInfo CallHistory
		{
			get; set;
		}

		/// <summary>
		/// Time is a separate TimeStamp value next to the long ServerStartTime and
		/// EventSequenceNumber fields; nothing here ties Time to either of them.
		/// </summary>
		TimeStamp Time
		{
			get; set;
		}
	}
	#endregion
}
