using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	///  Event from server indicating some changes during HA synchronisation process.
	/// </summary>
	[Serializable]
	abstract class EventPrimaryChanged : Message
	{
		#region Properties

		/// <summary>
		/// Possible Values: 
		/// 	SSAccessFlag
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string AccessNumber 
		{ 
			// The concrete subclass stores every attribute in one name-keyed dictionary, so the
			// name used by each property must match its key exactly. An attribute that was never
			// set reads back as the type's default from NullValues rather than throwing.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: Set of these: 
		/// 	AIReqCallStatus
		/// 	AIReqDeviceStatus
		/// 	AIReqAgentID
		/// 	AIReqPlaceStatus
		/// 	AIReqPlaceGroupStatus
		/// 	AIReqClients
		/// 	AIReqClientFlag
		/// 	AIReqTimeProfileFlag
		/// 	AIReqArchiveFlag
		/// 	AIReqServerFlag
		/// 	AIReqTimeRangesFlag
		/// 	AIReqLocationFlags
		/// 	AIReqRouteTypeFlags
		/// 	AIReqTimers
		/// 	AIReqSelrebexStats
		/// 	AIReqSelrebexDBStats
		/// 	AIReqDNDataFlag
		/// 	AIReqDeviceData
		/// 	AIReqUseParameters
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int AddressInfoStatus 
		{ 
			// Held as a plain int, although the summary lists a set of flags that can be combined.
			// Nothing here checks which bits are set, so any int is accepted.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	AIReqDN
		/// 	AIReqAgent
		/// 	AIReqPlace
		/// 	AIReqPlaceGroup
		/// 	AIReqRegisteredClient
		/// 	AIReqIDObject
		/// 	AIReqRouteTypeValue
		/// 	AIReqNoAddress
		/// 	AIReqTimeProfileName
		/// 	AIReqInclusiveConditionName
		/// 	AIReqArchiveID
		/// 	AIReqVirtualRouteType
		/// 	AIReqMrDomain
		/// 	AIReqTimeRange
		/// 	AIReqUseParameters 
		/// </summary>
		[CustomData(false, false, true)]
		public abstract AddressInfoType AddressInfoType 
		{ 
			// Declared with the AddressInfoType enum. The indexer setter casts to this exact type,
			// so a boxed value of another type passed by name fails the cast.
			get; 
			set; 
		}

		/// <summary>
		/// The type of address specified in ThisDN attribute
		/// 
		/// Possible Values: 
		/// 	CFGFNAgentLogin
		/// 	CFGFNDN
		/// 	CFGPhysicalPort
		/// 	CFGRouteDN
		/// 	CFGRouteTypeDN
		/// </summary>
		[CustomData(false, false, true)]
		public abstract AddressType AddressType 
		{ 
			// AddressType is its own enum and is independent of ThisDN. Setting one never updates
			// the other.
			get; 
			set; 
		}

		/// <summary>
		/// Agent's identifier (but not Selrebex-specific ID of the Agent object), such as the Agent's employee ID.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string AgentID 
		{ 
			// Stored as a string with no format check. A missing value reads back as the string
			// default from NullValues, not as a value parsed from anywhere else.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	LoggedOut
		/// 	Unknown
		/// 	Idle
		/// 	Ready(Work)
		/// 	NotReady(Work)
		/// 	AfterCallWork
		/// 	DoNotDisturb
		/// 	NotIdle
		/// </summary>
		[CustomData(false, false, true)]
		public abstract AgentWorkMode AgentWorkMode 
		{ 
			// The enum default returned for a missing value cannot be told apart from a value
			// explicitly set to that member. Use Contains to tell absence from a real value.
			get; 
			set; 
		}

		/// <summary>
		/// Automatic Number Identification of the calling party
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ANI 
		{ 
			// Stored as a plain string, and setting it to null still counts as present for
			// Contains.
			get; 
			set; 
		}

		/// <summary>
		/// Client Application
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ApplicationName 
		{ 
			// No validation is done. The value is kept exactly as set or as decoded.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying the call
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int CallID 
		{ 
			// Declared as int, while NetworkCallID is declared as long. The indexer setter unboxes
			// to the exact declared type, so a boxed long passed under this name throws.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGCallPrevailing
		/// 	CFGCallSource
		/// 	CFGCustomerPrevailing
		/// 	CFGCustomerSource
		/// 	CFGMSSettingsCallSource
		/// 	CFGMSSettingsCustomerSource
		/// 	CFGEndOfList
		/// </summary>
		[CustomData(false, false, true)]
		public abstract CallInfoType CallInfoType 
		{ 
			// A plain enum attribute that is read directly from the dictionary and is never lazily
			// decoded.
			get; 
			set; 
		}

		/// <summary>
		/// Work Mode of the Agent related to this call. A 32-bit integer containing bit-mask flags. The flags set is to a call hence set in event messages such as EventRinging, EventEstablished, EventReleased, etc.
		/// 	AS_BusyBits_LocalConference - Denotes state of the conference call initiated from the same extension
		/// 	AS_BusyBits_MultipleCalls - Denotes state of any additional call of an Agent having more than one active call
		/// 	AS_BusyBits_LocalBargeIn - Denotes initiation of an barge in call from the same extension
		/// 	AS_BusyBits_RemoteBargeIn - Denotes initiation of a barge-in call from some other extension
		/// 	AS_BusyBits_LocalMonitoring - Denotes that the call is in local monitoring state and the monitoring Agent is using the same extension
		/// 	AS_BusyBits_RemoteMonitoring - Denotes that the call is in remote monitoring state
		/// 	AS_BusyBits_ACDGroup - Used in conjunction with other bit masks in free channels count calculation for service objects and services
		/// 	AS_BusyBits_VoiceMail - Denotes that the call is in voice mail state
		/// 	AS_BusyBits_HomeCall - Agent is in home call PAM mode
		/// 	AS_BusyBits_Reserved - Reseved for future use
		/// 	AS_BusyBits_Consult - Agent is reachable even while having one call thererfore should not be considered as busy
		/// 	AS_BusyBits_NoCall - Agent has 0 calls
		/// 	AS_BusyBits_OneDirectCall - Agent has 1 direct call
		/// 	AS_BusyBits_TwoConnectedCalls - Agent has 2 connected calls
		/// 	AS_BusyBits_MultipleConfCalls - Agent has more than 2 connected calls
		/// 	AS_BusyBits_HoldCall - Agent has 1 call on hold
		/// 	AS_BusyBits_OneCallPreviewOrRinging - Agent has preview or ringing call
		/// 	AS_BusyBits_VoiceCall - Agent has voice call
		/// 	AS_BusyBits_CallbackCall - Agent has callback call.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int CallState 
		{ 
			// A bit mask kept as a raw int. Combining or testing flags is left to callers, and
			// zero is also what an unset attribute returns.
			get; 
			set; 
		}

		/// <summary>
		/// Indicates the type of the call involved in the event
		/// 
		/// Possible Values: 
		/// 	"0" - Unknown
		/// 	"1" - Inbound
		/// 	"2" - Outbound
		/// 	"3" - Internal
		/// 	"4" - Consult
		/// 	"5" - Other
		/// 	"">N - undefined
		/// </summary>
		[CustomData(false, false, true)]
		public abstract CallType CallType 
		{ 
			// Shares the CallType enum with LocalCallType and PropagatedCallType, but each one is
			// stored under its own key and they never affect one another.
			get; 
			set; 
		}

		/// <summary>
		/// Denotes a binary value of Bitmask. 
		/// 	EM_AttributeCallID - Mask for EventRouteUsed message
		/// 	EM_AttributeANI - Mask for EventRouteUsed message
		/// 	EM_AttributeAgentID - Mask for EventAgentLogin, EventAgentLogout, EventAgentReady, EventAgentNotReady, EventAgentAfterCallWork and EventAgentDND messages
		/// 	EM_AttributeCollectedDigits - Mask for EventRouteUsed message
		/// 	EM_AttributeConnID - Mask for EventEstablished, EventReleased, EventQueued, EventAbandoned, EventRouteRequest, EventRouteUsed, EventDestinationBusy, EventInitiateConference, EventRedirect, EventInitiateTransfer, EventDataWhere and EventMonitorBeginning messages
		/// 	EM_AttributeCustomerID - Mask for EventRouteUsed message
		/// 	EM_AttributeDNIS - Mask for EventRouteUsed message
		/// 	EM_AttributeErrorCode - Mask for EventRouteUsed message
		/// 	EM_AttributeErrorMessage - Mask for EventRouteUsed message
		/// 	EM_AttributeExtensions - Mask for EventRouteUsed message
		/// 	EM_AttributeFileHandle - Mask for EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeForwardMode - Mask for EventInternalSkillExchange message
		/// 	EM_AttributeHomeLocation - Mask for EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeLastCollectedDigit - Mask for EventRouteUsed message
		/// 	EM_AttributeLocation - Mask for EventRouteUsed and EventAgentReady messages
		/// 	EM_AttributeMakeCallType - Mask for EventRouteUsed message
		/// 	EM_AttributeNetworkCallID - Mask for this event is included in EventRouteUsed message body.
		/// 	EM_AttributeNetworkNodeID - Mask for this event is included in EventRouteUsed message body.
		/// 	EM_AttributeNotReadyReason - Mask for  EventNotReady message
		/// 	EM_AttributePhysicalPort - Mask for  EventAgentReady, EventAgentNotReady and EventAgentAfterCallWork messages
		/// 	EM_AttributePlace - Mask for EventNotReady, EventAgentDND, EventAgentNoDND, EventPartyChanged, EventAgentReady, EventAgentNotReady and EventAgentAfterCallWork  messages
		/// 	EM_AttributePreviousConnID - Mask for EventDestinationBusy, EventInitiateTransfer and EventRedirect  messages
		/// 	EM_AttributePrivateMsgID - Mask for EventMsgInQueueStats, EventPartyStateChanged, EventRouteStats and EventQueueStats  messages
		/// 	EM_AttributeQueue - Mask for EventQueued message
		/// 	EM_AttributeQueryResult - Mask for EventQueryAgentsResult  message
		/// 	EM_AttributeReferenceID - Mask for EventRouteStats message
		/// 	EM_AttributeRemoteDN - Mask for EventInternalSkillExchange message
		/// 	EM_AttributeRouteType - Mask for EventRouteUsed message
		/// 	EM_AttributeServerRole - Mask for EventServerInfo
		/// 	EM_AttributeServerVersion - Mask for EventServerInfo
		/// 	EM_AttributeSessionID - Mask for EventChannelStatus message
		/// 	EM_AttributeStatTypes - Mask for EventControllerStatistics message
		/// 	EM_AttributeThisDN - Mask for use in this tag of EventRouteUsed message body differs from other messages this mask is applied to.
		/// 	EM_AttributeThisQueue - Mask for EventInternalSkillExchange and EventQueued message
		/// 	EM_AttributeThisTrunk - Mask for this tag of EventInternalSkillExchange message body is not the same as other messages of this event is applied to.
		/// 	EM_AttributeTimeout - Mask for EventFileConsolidated, EventMsgInQueueStats, EventPartyStateChanged, EventQueueStats and EventRouteStats messages.
		/// 	EM_AttributeTransferConnID - Mask for EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeTransferredNetworkCallID - Mask for this event is included in EventInitiateTransfer, EventRouteUsed, EventRouteRequest, EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeTransferredNetworkNodeID - Mask for this event is included in EventInitiateTransfer, EventRouteUsed, EventRouteRequest, EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeTreatmentParameters - Mask for EventRouteUsed message.
		/// 	EM_AttributeTreatmentType - Mask for EventRouteUsed message.
		/// 	EM_AttributeUserData - Mask for EventPartyChanged, EventPartyAdded, EventAttachedDataChanged, EventOtherDN, EventRouteUsed, EventRouteRequest,  EventInternalSkillExchange and EventFileConsolidated messages
		/// 	EM_AttributeVirtualQueue - Mask for EventInternalSkillExchange, EventQueued and EventRetractCall messages
		/// 	EM_AttributeXReferenceID - Mask for EventRouteStats, EventInternalSkillExchange, EventInformationIsRequired and EventFileConsolidated messages
		/// 	EM_AttributeUUID - Mask for EventRouteRequest, EventRouteUsed and EventRouteEnded messages.
		/// 	EM_AttributeAddressInfoType - Mask for EventAddressInfo messages
		/// 	EM_AttributeAccessNumber - Mask for EventSSAccess messages.
		/// 	EM_AttributeID - Mask for EventSSAccess messages.
		/// 	EM_AttributeFlag - Mask for EventSSAccess messages.
		/// 	EM_AttributeSkills - Mask for EventInternalSkillExchange messages.
		/// 	EM_AttributeCallInfoType - Mask for EventCallInfoChanged messages.
		/// 	EM_AttributeLocalCallType - Mask for EventPrimaryChanged messages.
		/// 	EM_AttributePropagatedCallType - Mask for EventPrimaryChanged messages.
		/// 	EM_AttributeNewConnID - Mask for EventPrimaryChanged message
		/// 	EM_AttributeRequestedInfo - Mask for EventInformationIsRequired message
		/// 	EM_AttributeActualInfo - Mask for EventInformationIsRequired message
		/// 	EM_AttributeAddressInfoStatus - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeNotificationFrequency - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeNotificationRetries - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeNotificationTimer - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeGroupID - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeAddressInfoIndex - Mask for EventMultiAddressInfo messages
		/// 	EM_AttributeMediaType - Mask for EventMediaCharacteristicsChanged messages
		/// 	EM_AttributeCause - Mask for many events
		/// 	EM_AttributeReliability - Mask of EventDataWhere, EventDataMode, EventMediaCharacteristicsChanged, MRK_EventPartyStateChanged and EventRouteRequest messages
		/// 	EM_AttributeAdditionalInformation - Mask of EventAgentLogin, EventAgentLogout, EventAgentReady and EventAgentNotReady messages
		/// 	EM_AttributeNeededSkills - Mask for EventInformationIsRequired message
		/// 	EM_AttributeSkillBlock - Mask for EventInformationIsRequired message
		/// 	EM_AttributePartiesRole - Mask for EventPartyAdded and EventCallMerging messages
		/// 	EM_AttributeSPID - Mask for any event.
		/// 	EM_AttributeCallConsultOriginalID - Mask for EventInitiateTransfer and EventInitiateConference messages
		/// 	EM_AttributeScheduledTargetInformation - Mask for EventScheduled target messages
		/// 	EM_AttributeAgentGroup - Mask for EventAgentLogin, EventAgentLogout, EventAgentReady, EventAgentNotReady and EventAgentAfterCallWork messages
		/// 	EM_AttributeServerXCapabilities - Mask for EventServerInfo message sent by reconnecting clients.
		/// 	EM_AttributeE911ProcessAs - Mask for EventPartyAdded, EventCallMerging, EventAttachedDataChanged, EventQueued and EventSetQueue messages.
		/// 	EM_AttributeE911CacheTimeout - Mask for EventPartyAdded, EventCallMerging, EventAttachedDataChanged, EventQueued and EventSetQueue messages.
		/// 	EM_AttributeSubscriptionID - Mask for AttributeSubscriptionID attribute.
		/// 	EM_AttributeCTICallType - Mask for EventRouteRequest and EventRouteUsed messages.
		/// 	EM_AttributeCapabilities - Mask for EventPrimaryChanged messages.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract EventMask Capabilities 
		{ 
			// Typed as EventMask and handled by a dedicated codec. In the concrete class this is
			// one of the attributes decoded only on first read.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute Extension
		/// 
		/// Possible Values: 
		/// 	CFGCallFailure
		/// 	CFGDefault
		/// 	CFGException
		/// 	CFGFacilityProblem
		/// 	CFGInvalidAccessCode
		/// 	CFGIPProblem
		/// 	CFGNetworkProblem
		/// 	CFGNoRouteDN
		/// 	CFGRouteDNProblem
		/// 	CFGRouteNoAnswer
		/// 	CFGRouteNoRoute
		/// 	CFGRouteOther
		/// 	CFGRouteTimeout
		/// 	CFGRouteIncomplete
		/// 	CFGNoUserData
		/// 	CFGRerouteCalled
		/// 	CFGRerouteCalling
		/// 	CFGSuspendCalling
		/// 	CFGRequestDenied
		/// 	CFGWriteError
		/// 	CFGExtAlreadyExists
		/// 	CFGReadError
		/// 	CFGNotFound
		/// 	CFGInvalidLogID
		/// 	CFGNotSupported
		/// 	CFGInvalidBufferSize
		/// 	CFGInvalidRecordLen
		/// 	CFGInvalidFileSize
		/// 	CFGEmptyDB
		/// 	CFGInvalidTimeOffset
		/// 	CFGInvalidConstantSize
		/// 	CFGFormatSkip
		/// 	CFGNetworkDetected
		/// 	CFGInvalidFarEnd
		/// 	CFGSecurity
		/// 	CFGNeverAuthorized
		/// 	CFGPasswordExpired
		/// 	CFGInvalidLoginName
		/// 	CFGAccessDenied
		/// 	CFGNotChanged
		/// 	CFGSizeFull
		/// 	CFGNoMoreRters
		/// 	CFGRouteNotAuthorized
		/// 	CFGResourceAllocation
		/// 	CFGOutOfOrder
		/// 	CFGInvalidTransfer
		/// 	CFGAddrNotAvailable
		/// 	CFGMultipleRters
		/// 	CFGInvlAssocData
		/// 	CFGExtRoutingDenied
		/// 	CFGDeviceBusy
		/// 	CFGOutOfService
		/// 	CFGBusy
		/// 	CFGBusyMaintenance
		/// 	CFGBusyQueue
		/// 	CFGBusyBackup
		/// 	CFGBusyUnoccupied
		/// 	CFGBusyMoved
		/// 	CFGBusyOther
		/// 	CFGInvldDeviceName
		/// 	CFGModAlreadyLoaded
		/// 	CFGModAlreadyUnloaded
		/// 	CFGInvldModName
		/// 	CFGRsrcThresholdReached
		/// 	CFGSimulationDenied
		/// 	CFGGroupMember
		/// 	CFGResourceAllocPending
		/// 	CFGModNotLoaded
		/// 	CFGNotReady
		/// 	CFGRouteInProgress
		/// 	CFGAgentNotReady
		/// 	CFGSeized
		/// 	CFGRouteRequest
		/// 	CFGRouteFailedTemp
		/// 	CFGRouteFailedPerm
		/// 	CFGLapsed
		/// 	CFGNoGeneralErr
		/// 	CFGOverflow
		/// 	CFGUnderflow
		/// 	CFGCancelInconsistency
		/// 	CFGUnkMsgType
		/// 	CFGUnkDatum
		/// 	CFGGaveUp
		/// 	CFGVersionMismatch
		/// 	CFGNeedSpacePlease
		/// 	CFGWarning
		/// 	CFGError
		/// 	CFGNotInService
		/// 	CFGNoAnswer
		/// 	CFGBusyTrunk
		/// 	CFGBusySubscriber
		/// 	CFGCongestion
		/// 	CFGBlockedSwitch
		/// 	CFGBlockedSubscriber
		/// 	CFGUnassigned
		/// 	CFGUnrecognized
		/// 	CFGRedirect
		/// 	CFGIncomplete
		/// 	CFGCancel
		/// 	CFGNotAvailable
		/// 	CFGAccessProblem
		/// 	CFGNoSuccess
		/// 	CFGOtherRouteProblem
		/// 	LastCause
		/// 	CFGNoDN
		/// 	CFGNoAgentID
		/// 	CFGNoPlace
		/// 	CFGNoPlaceGroup
		/// 	CFGUnknownDN
		/// 	CFGUnknownAgent
		/// 	CFGUnknownPlace
		/// 	CFGUnknownPlaceGroup
		/// 	CFGNoRegisteredClient
		/// 	CFGInvlAddressType
		/// 	CFGInvlUnitOfMeasure
		/// 	CFGAssociationAlreadyExists
		/// 	CFGWrongPassword
		/// 	CFGInvlDNGroupType
		/// 	CFGDBServerIsBusy
		/// 	CFGInvalidInteractionType
		/// 	CFGInvalidAlarmConditionPattern
		/// 	CFGInvalidContent
		/// 	CFGObsoleteValue
		/// 	CFGInvalidObjectType
		/// 	CFGInvalidObjectID
		/// 	CFGInvalidPropertyID
		/// </summary>
		[CustomData(false, false, true)]
		public abstract Cause Cause 
		{ 
			// Returns the enum default when the attribute is absent. Check Contains first if
			// absence must be told apart from a real cause.
			get; 
			set; 
		}

		/// <summary>
		/// Client's unique identifier
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int ClientID 
		{ 
			// Declared as int. A missing attribute reads as the int default, so that default
			// cannot also serve as a real client identifier without checking Contains.
			get; 
			set; 
		}

		/// <summary>
		/// A string of digits (from 0 to 9) collected based on the DigitAnalysis strategy, which can be used in the routing and VoiceStudio decision process.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string CollectedDigits 
		{ 
			// Kept as a string, so leading zeros and length are preserved as received. The value
			// is not converted to a number.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying a connection
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ConnectionId ConnID 
		{ 
			// Decoded by a codec on first read in the concrete class. Until then it takes no space
			// in the dictionary.
			get; 
			set; 
		}

		/// <summary>
		/// Customer's unique identifier, such as Account Number
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string CustomerID 
		{ 
			// Stored as a string with no format check.
			get; 
			set; 
		}

		/// <summary>
		/// The number dialed/Dialed Number Identification Service
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string DNIS 
		{ 
			// Stored as a string, and an absent value returns the NullValues default for string.
			get; 
			set; 
		}

		/// <summary>
		/// Defines the type of error that caused the last failure
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int ErrorCode 
		{ 
			// Held independently of Cause and ErrorMessage. Nothing keeps these three values
			// consistent with each other.
			get; 
			set; 
		}

		/// <summary>
		/// Error description
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ErrorMessage 
		{ 
			// Kept as received, and it is independent of ErrorCode.
			get; 
			set; 
		}

		/// <summary>
		/// Custom data that may be appended to the message by any T-Controller. The value of an Extensions may be either: 
		/// A string value 
		/// A Boolean value 
		/// An integer value 
		/// A floating-point value 
		/// A date value, or 
		/// A null value (no value).
		/// </summary>
		[CustomData(false, false, false)]
		public abstract KeyValueCollection Extensions 
		{ 
			// Unlike the scalar attributes, the CustomData flags here end in false. The value is a
			// collection decoded on first read, and the getter hands out the stored collection
			// object itself.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of the configuration file used during consolidation
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int FileHandle 
		{ 
			// Stored as int, and absence reads as the int default.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying the call's identifier before it was transferred
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ConnectionId FirstTransferConnID 
		{ 
			// One of the four ConnectionId attributes decoded lazily through the codec when first
			// read.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGForwardBusy
		/// 	CFGForwardNoAnswer
		/// 	CFGForwardImmediate
		/// 	CFGForwardDoNotDisturb
		/// 	CFGDeflectCall
		/// 	CFGForwardNotRegistered
		/// 	CFGForwardOnSiteBusy
		/// 	CFGForwardOnSiteNoAnswer
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ForwardMode ForwardMode 
		{ 
			// A plain enum that is never lazily decoded.
			get; 
			set; 
		}

		/// <summary>
		/// Home Location
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string HomeLocation 
		{ 
			// A free string that is independent of Location and LocationInfoType.
			get; 
			set; 
		}

		/// <summary>
		/// Last digit actually collected that has to be evaluated.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int LastCollectedDigit 
		{ 
			// Held as int even though the summary speaks of a digit. No range is enforced.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying the call's last identifier before the call ended.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ConnectionId LastTransferConnID 
		{ 
			// Decoded lazily with the ConnectionId codec, just like FirstTransferConnID.
			get; 
			set; 
		}

		/// <summary>
		/// Location
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string Location 
		{ 
			// Independent of HomeLocation, and no relation between the two is enforced.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGCurrentLocation
		/// 	CFGHomeLocation
		/// </summary>
		[CustomData(false, false, true)]
		public abstract LocationInfoType LocationInfoType 
		{ 
			// Enum attribute read straight from the dictionary.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	"0" - Regular
		/// 	"1" - DirectAgent
		/// 	"2" - DirectNumber
		/// 	"3" - DirectDNIS
		/// 	"4" - AgentPreview
		/// 	"5" - RegularCallback
		/// 	"6" - PredictiveCallback
		/// 	"7" - Recall
		/// 	"8" - DirectOBN
		/// </summary>
		[CustomData(false, false, true)]
		public abstract MakeCallType MakeCallType 
		{ 
			// The summary lists the values 0 to 8, but an enum field can still hold an undefined
			// integer, and nothing here rejects one.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	"0" - ncTryOnce
		/// 	"1" - ncRequestTry
		/// 	"2" - ncRequestRetain
		/// 	"3" - ncRequestFree
		/// 	"4" - ncReject
		/// </summary>
		[CustomData(false, false, true)]
		public abstract MonitorNextCallType MonitorNextCallType 
		{ 
			// Read straight from the dictionary. An absent value returns the enum default.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Identifier of a call at the network level, if applicable. For other T-Server types: This attribute is equal to 0 and can be ignored.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract long NetworkCallID 
		{ 
			// The only call identifier here declared as long. Callers assigning by name must box a
			// long, because a boxed int fails the unboxing cast.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	"0" - Ready
		/// 	"1" - NtwkAlerting
		/// 	"2" - NtwkReached
		/// 	"3" - NtwkControl
		/// 	"4" - NoChange
		/// </summary>
		[CustomData(false, false, true)]
		public abstract NetworkCallState NetworkCallState 
		{ 
			// Plain enum, and no check is made against the listed values.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: A destination DN of the call in Network Routing domain (that is, outside of the T-Server's switch).
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string NetworkDestDN 
		{ 
			// Stored as a string without validation.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Current status of the OtherDN from the Network Routing domain point of reference.
		/// 
		/// Possible Values: 
		/// 	"0" - Ready
		/// 	"1" - Alerting
		/// 	"2" - Reached
		/// 	"3" - Control
		/// 	"4" - Unknown
		/// </summary>
		[CustomData(false, false, true)]
		public abstract NetworkDestState NetworkDestState 
		{ 
			// Plain enum read without lazy decoding.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Identifier of the Network Node that processes the call. For other T-Server types: This attribute is equal to 0 and can be ignored.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int NetworkNodeID 
		{ 
			// Declared as int, and absence reads as the int default.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: An origination DN of the call in the Network Routing domain (that is, outside of the T-Server's switch).
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string NetworkOrigDN 
		{ 
			get; 
			// Stored as a string, independent of NetworkDestDN.
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Role of the Network Routing device (DN) when the call is at this stage.
		/// 
		/// Possible Values: 
		/// 	"0" - Originator
		/// 	"1" - Intermediate
		/// 	"2" - Destination
		/// 	"3" - Unknown
		/// </summary>
		[CustomData(false, false, true)]
		public abstract NetworkPartyRole NetworkPartyRole 
		{ 
			// Plain enum, and an undefined numeric value is kept as is.
			get; 
			set; 
		}

		/// <summary>
		/// Directory Number of the second device engaged in the switch-output event. Together with AttributeConnID, this attribute identifies a call on the device with the ThisDN directory number.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string OtherDN 
		{ 
			// Stored as a string. No link to ConnID is enforced by this class.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGDNRNone
		/// 	CFGDNRACDIn
		/// 	CFGDNRACDOut
		/// 	CFGDNRConsultation
		/// 	CFGDNROtherMedia
		/// 	CFGDNROtherTargetAgent
		/// 	CFGDNROtherTargetMaster
		/// </summary>
		[CustomData(false, false, true)]
		public abstract DNRole OtherDNRole 
		{ 
			// Uses the same DNRole enum as ThisDNRole and ThirdPartyDNRole, but each has its own
			// key.
			get; 
			set; 
		}

		/// <summary>
		/// Queue's Device Number or queue's name such as ACD Queue for switch-queue events. Together with the AttributeConnID device also specified in the event, this device identifies a call location in the network telephony environment.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string OtherQueue 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of the external trunk used by the second DN for a call
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int OtherTrunk 
		{ 
			// Declared as int, and absence reads as the int default.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	Place
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string Place 
		{ 
			// Free string, stored and returned as is.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying the call's identifier before it was transferred
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ConnectionId PreviousConnID 
		{ 
			// Decoded lazily through the ConnectionId codec on first read.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of a message in the T-Server's message file. This attribute only appears if the message in the message file contains the %MSGid% macro; in such case, %MSGid% is replaced with the value of this tag. The message file describes the event.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int PrivateMsgID 
		{ 
			// Declared as int. Absence is distinguishable only through Contains.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute Reasons
		/// </summary>
		[CustomData(false, false, false)]
		public abstract KeyValueCollection Reasons 
		{ 
			// A key-value collection decoded lazily. Like Extensions, its CustomData flags differ
			// from those on scalar attributes.
			get; 
			set; 
		}

		/// <summary>
		/// For the agent device in ordinary agent monitoring: the currently observed remote device.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string RemoteDN 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier used by T-Server to build events
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int ReferenceID 
		{ 
			// Also used as the object's reference through RetrieveReference and UpdateReference in
			// the concrete class. The long constructor never sets it, so a fresh instance has no
			// reference until one is assigned.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGPrimary
		/// 	CFGBackup
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ServerRole RegistrationCode 
		{ 
			// Shares the ServerRole enum with ServerRole, but the two are stored under separate
			// keys and never kept in sync.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute RouteType
		/// 
		/// Possible Values: 
		/// 	"0" - Default
		/// 	"1" - RoundRobin
		/// 	"2" - UniformRequestPercentage
		/// 	"3" - UniformTimePercentage
		/// 	"4" - LeastCallsOverTime
		/// 	"5" - UniformCallsOverTimePercentage
		/// 	"6" - MostIdleAgent
		/// 	"7" - Overflow
		/// 	"8" - ReturnBest
		/// 	"9" - Broadcast
		/// </summary>
		[CustomData(false, false, true)]
		public abstract RouteType RouteType 
		{ 
			// The summary lists 0 to 9. The enum accepts other values without complaint.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	CFGPrimary
		/// 	CFGBackup
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ServerRole ServerRole 
		{ 
			// Separate from RegistrationCode even though both use the ServerRole type.
			get; 
			set; 
		}

		/// <summary>
		/// Version of the server
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ServerVersion 
		{ 
			// Kept as an opaque string and never parsed.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute ServerXCapabilities
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ServerXCapabilities 
		{ 
			// Kept as a string. This is separate from the EventMask in Capabilities.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of the original session that requested the service
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int SessionID 
		{ 
			// Declared as int, and absence reads as the int default.
			get; 
			set; 
		}

		/// <summary>
		/// Directory Number of a third device (another than OtherDN) involved in a conference/transfer connection
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ThirdPartyDN 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Switch-specific attribute
		/// 
		/// Possible Values: 
		/// 	CFGDNRNone
		/// 	CFGDNRAnswer
		/// 	CFGDNRActiveNumber
		/// 	CFGDNRActiveTrunk
		/// 	CFGDNROutOfService
		/// 	CFGDNRInService
		/// 	CFGDNRUnassigned
		/// 	CFGDNRNoHold
		/// 	CFGDNRDestination
		/// 	CFGDNROrigination
		/// 	CFGDNRTarget
		/// 	CFGDNRAlertWhenIdle
		/// 	CFGDNRNoAlert
		/// 	CFGDNRNoAnswer
		/// 	CFGDNRAllTrunks
		/// 	CFGDNRLRB
		/// 	CFGDNRRadioBusy
		/// 	CFGDNRGlobalNumber
		/// 	CFGDNRQueue
		/// 	CFGDNRSelrebexRouting
		/// 	CFGDNRDummy
		/// 	CFGDNRPSTNRouting
		/// 	CFGDNRInterceptPoint
		/// 	CFGDNRACDQueue
		/// 	CFGDNRHuntGroupMember
		/// 	CFGDNRAgentGroup
		/// 	CFGDNRPlaceGroup
		/// 	CFGDNRControlTable
		/// 	CFGDNRPredictiveQueue
		/// </summary>
		[CustomData(false, false, true)]
		public abstract DNRole ThirdPartyDNRole 
		{ 
			// Uses the DNRole enum shared with OtherDNRole and ThisDNRole.
			get; 
			set; 
		}

		/// <summary>
		/// Queue's DN or queue's name where the call entered a third device in a conference/transfer connection
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ThirdPartyQueue 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of the external trunk used a third device (another than OtherDN) involved in a call conference/transfer connection
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int ThirdPartyTrunk 
		{ 
			// Declared as int.
			get; 
			set; 
		}

		/// <summary>
		/// Directory Number of the device involved in this event
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ThisDN 
		{ 
			// Free string, with no link to AddressType enforced here.
			get; 
			set; 
		}

		/// <summary>
		/// This attribute specifies the role played by its associated ThisDN within a particular interaction on that DN.
		/// 
		/// Possible Values: 
		/// 	CFGDNRNone
		/// 	CFGDNRAnswer
		/// 	CFGDNRActiveNumber
		/// 	CFGDNRActiveTrunk
		/// 	CFGDNROutOfService
		/// 	CFGDNRInService
		/// 	CFGDNRUnassigned
		/// 	CFGDNRNoHold
		/// 	CFGDNRDestination
		/// 	CFGDNROrigination
		/// 	CFGDNRTarget
		/// 	CFGDNRAlertWhenIdle
		/// 	CFGDNRNoAlert
		/// 	CFGDNRNoAnswer
		/// 	CFGDNRAllTrunks
		/// 	CFGDNRLRB
		/// 	CFGDNRRadioBusy
		/// 	CFGDNRGlobalNumber
		/// 	CFGDNRQueue
		/// 	CFGDNRSelrebexRouting
		/// 	CFGDNRDummy
		/// 	CFGDNRPSTNRouting
		/// 	CFGDNRInterceptPoint
		/// 	CFGDNRACDQueue
		/// 	CFGDNRHuntGroupMember
		/// 	CFGDNRAgentGroup
		/// 	CFGDNRPlaceGroup
		/// 	CFGDNRControlTable
		/// 	CFGDNRPredictiveQueue
		/// </summary>
		[CustomData(false, false, true)]
		public abstract DNRole ThisDNRole 
		{ 
			// Read straight from the dictionary. An absent value returns the DNRole default.
			get; 
			set; 
		}

		/// <summary>
		/// Queue's Device Number or queue name such as ACD Queue for switch-queue events.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string ThisQueue 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of the external trunk used by the ThisDN device for a call
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int ThisTrunk 
		{ 
			// Declared as int.
			get; 
			set; 
		}

		/// <summary>
		/// specifies timeout value
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int Timeout 
		{ 
			// Declared as int, with no unit or range enforced.
			get; 
			set; 
		}

		/// <summary>
		/// Telephony-specific parameter identifying a new connection of the call after it has been transferred
		/// </summary>
		[CustomData(false, false, true)]
		public abstract ConnectionId TransferConnID 
		{ 
			// Decoded lazily through the ConnectionId codec on first read.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Identifier of a call at the network level, if applicable. For other T-Server types: This attribute is equal to 0 and can be ignored.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int TransferredNetworkCallID 
		{ 
			// Declared as int, even though NetworkCallID is a long. Values assigned by name must
			// be a boxed int.
			get; 
			set; 
		}

		/// <summary>
		/// For Network T-Servers: Identifier of the Network Node that processes the call, if applicable. For other T-Server types: This attribute is equal to 0 and can be ignored.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int TransferredNetworkNodeID 
		{ 
			// Declared as int.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute TreatmentParameters
		/// </summary>
		[CustomData(false, false, false)]
		public abstract KeyValueCollection TreatmentParameters 
		{ 
			// A key-value collection decoded lazily, and the getter returns the stored instance
			// itself.
			get; 
			set; 
		}

		/// <summary>
		/// Defines a type of treatment
		/// 
		/// Possible Values: 
		/// 	CFGTtAccessNumber
		/// 	CFGTTAccessNumberExtAnnWait
		/// 	CFGTtAnnouncement
		/// 	CFGTtAutoAttendant
		/// 	CFGTtDigitCollect
		/// 	CFGTtMusic
		/// 	CFGTtNone
		/// 	CFGTtPlayApplication
		/// 	CFGTtPlayApplicationAndAnnouncement
		/// 	DTGAnnouncement
		/// 	DTGDigitCollect
		/// 	DTGMultipleAnnouncements
		/// 	DTGNone
		/// 	DTGRingBack
		/// 	DTGSilence
		/// 	DTGSilenceDigitCollect
		/// 	DTGToneLoop
		/// 	DTGUserDefined
		/// 	TTRegularDigitCollect
		/// </summary>
		[CustomData(false, false, true)]
		public abstract TreatmentType TreatmentType 
		{ 
			// Plain enum, independent of TreatmentParameters.
			get; 
			set; 
		}

		/// <summary>
		/// Call-related data attached to the call (for example, by IVR, routing strategy, or an agent)
		/// </summary>
		[CustomData(false, false, false)]
		public abstract KeyValueCollection UserData 
		{ 
			// A key-value collection decoded only on first read. Changes made to the returned
			// collection affect this event's stored value.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute UserEvent
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int UserEvent 
		{ 
			// Declared as int.
			get; 
			set; 
		}

		/// <summary>
		/// Identifier of an associated database record.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract int XReferenceID 
		{ 
			// Declared as int.
			get; 
			set; 
		}

		/// <summary>
		/// Universally unique identifier of the call.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string CallUuid 
		{ 
			// Free string, with no UUID format check.
			get; 
			set; 
		}

		/// <summary>
		/// Universally unique identifier of the call which is new to Router.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string NewCallUuid 
		{ 
			// Free string, independent of CallUuid.
			get; 
			set; 
		}

		/// <summary>
		/// Universally unique identifier of the original call from which a consult call was made.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string OriginalCallUuid 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Universally unique identifier of additional call party.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string PartyUuid 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Universally unique identifier of the call referenced in transfer/conference.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string RefCallUuid 
		{ 
			// Free string.
			get; 
			set; 
		}

		/// <summary>
		/// Indicates whether the party on the device (potential supervisor) has its own dedicated media channel to the remote party (call where this party has been joined/added/originated).
		/// 
		/// Possible Values: 
		/// 	CS_REASONABLE - The low degree of reliability: This potential supervisor can use remote monitoring.
		/// 	CS_GOOD - The medium degree of reliability: This potential superviosr can use barge-in.
		/// 	CS_QUESTIONABLE - The high degree of reliability: This potential supervisor is attending in the connection media - immediate action is required.
		/// 	CS_REQUEST_INCONSISTENT - Requested monitoring mode (that is "silent|whisper|conference") is not available in the channel to which application is attending.
		/// 	MRKR_QUESTIONABLE - The high degree of reliability: Feature or mode is Not allowed - MRGS is in the passive mode service.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract Reliability Reliability 
		{ 
			// Plain enum, and absence reads as the enum default.
			get; 
			set; 
		}

		/// <summary>
		/// Server start time.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract long ServerStartTime 
		{ 
			// Declared as long, so values set by name must be boxed longs.
			get; 
			set; 
		}

		/// <summary>
		/// The sequence number of the event.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract long EventSequenceNumber 
		{ 
			// Declared as long, just like ServerStartTime.
			get; 
			set; 
		}

		/// <summary>
		/// Attribute MediaType
		/// 
		/// Possible Values: 
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventEstablished, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventDataWhere, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventDataMode, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventMonitorBeginning, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_VOICE - Attribute Media Type is included in message TEventBacktrackingStart, value can be "Voice" - "2"
		/// 	MEDIA_TYPE_CHAT - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "Chat" - "1"
		/// 	MEDIA_TYPE_CHAT - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "Chat" - "1"
		/// 	MEDIA_TYPE_EMAIL - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "E-mail" - "0"
		/// 	MEDIA_TYPE_EMAIL - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "E-mail" - "0"
		/// 	MEDIA_TYPE_CALLBACK - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "Callback" - "3"
		/// 	MEDIA_TYPE_CALLBACK - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "Callback" - "3"
		/// 	MEDIA_TYPE_OUTBOUND - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "Outbound" - "4"
		/// 	MEDIA_TYPE_OUTBOUND - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "Outbound" - "4"
		/// 	MEDIA_TYPE_DMS - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "DMS" - "5"
		/// 	MEDIA_TYPE_DMS - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "DMS" - "5"
		/// 	MEDIA_TYPE_INTERACTION_QUEUE - Attribute Media Type is included in message TEventMediaCharacteristicsChanged, value can be "Interaction Queue" - "6"
		/// 	MEDIA_TYPE_INTERACTION_QUEUE - Attribute Media Type is included in message TEventAttachedDataChanged, value can be "Interaction Queue" - "6"
		/// </summary>
		[CustomData(false, false, true)]
		public abstract MediaType MediaType 
		{ 
			// Plain enum read without lazy decoding.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	"0" - Unknown
		/// 	"1" - Inbound
		/// 	"2" - Outbound
		/// 	"3" - Internal
		/// 	"4" - Consult
		/// 	"5" - Other
		/// 	"">N - undefined
		/// </summary>
		[CustomData(false, false, true)]
		public abstract CallType LocalCallType 
		{ 
			// Uses the same CallType enum as CallType and PropagatedCallType, but under its own
			// key.
			get; 
			set; 
		}

		/// <summary>
		/// Possible Values: 
		/// 	"0" - Unknown
		/// 	"1" - Inbound
		/// 	"2" - Outbound
		/// 	"3" - Internal
		/// 	"4" - Consult
		/// 	"5" - Other
		/// 	"">N - undefined
		/// </summary>
		[CustomData(false, false, true)]
		public abstract CallType PropagatedCallType 
		{ 
			// Stored separately from LocalCallType, and the two are never reconciled.
			get; 
			set; 
		}

		/// <summary>
		/// The Interaction ID of the subscription request.
		/// </summary>
		[CustomData(false, false, true)]
		public abstract string SubscriptionID 
		{ 
			get; 
			// Free string.
			set; 
		}

		/// <summary>
		/// Contains the history of the distribution of the call
		/// </summary>
		[CustomData(false, false, false)]
		public abstract CallHistoryInfo CallHistory 
		{ 
			// Marked with the same CustomData flags as the collection attributes, yet it is not
			// decoded lazily. The indexer setter has no case for this name, so it can only be set
			// through this property or the constructor.
			get; 
			set; 
		}

		/// <summary>
		/// Time stamp of the event
		/// </summary>
		public abstract TimeStamp Time 
		{ 
			// The only property here without a CustomData attribute. As with CallHistory, the
			// indexer setter does not handle this name.
			get; 
			set; 
		}

		#endregion
	}
}
