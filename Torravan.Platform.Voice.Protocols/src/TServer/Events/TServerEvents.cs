/*
 * Defines two TServer event message types, EventPrivateInfo and EventBridged, as abstract classes
 * with the same shape. Callers get instances only through the static Create factories, which
 * return a new EventPrivateInfoData or EventBridgedData. The concrete classes implement every
 * attribute property, the name-keyed indexer, Contains and the two-flag ToString. Each abstract
 * class supplies its own protocol identity: a constant message name and numeric id, an endpoint
 * field, a captured ProtocolDescription and a per-type protocol id. The default ToString always
 * forwards to the abstract overload with both flags set, so the concrete class alone decides how
 * text is produced.
 */
using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
   #region EventPrivateInfo
	/// <summary>
	/// Abstract base for the private-info event; the internal constructor at the bottom means only
	/// types in this assembly can derive from it, so the Create methods are the way for other code
	/// to obtain one.
	/// </summary>
	[Serializable]
	public abstract class EventPrivateInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Helpers
		/// <summary>
		/// Returns a fresh EventPrivateInfoData built by its parameterless constructor; attributes
		/// are left at whatever that constructor assigns and are filled in afterwards through the
		/// properties.
		/// </summary>
		public static EventPrivateInfo Create()
		{
			return new EventPrivateInfoData();
		}

		/// <summary>
		/// Takes one argument per attribute, in declaration order, and forwards them all
		/// positionally; there is no parameter for ReferenceID, so that attribute is only reachable
		/// through its property after creation.
		/// </summary>
		public static EventPrivateInfo Create(
			string accessNumber,
			int addressInfoStatus,
			AddressInfoType addressInfoType,
			AddressType addressType,
			string agentID,
			AgentWorkMode agentWorkMode,
			string aNI,
			string applicationName,
			int callID,
			CallInfoType callInfoType,
			int callState,
			CallType callType,
			EventMask capabilities,
			Cause cause,
			int clientID,
			string collectedDigits,
			ConnectionId connID,
			string customerID,
			string dNIS,
			int errorCode,
			string errorMessage,
			KeyValueCollection extensions,
			int fileHandle,
			ConnectionId firstTransferConnID,
			ForwardMode forwardMode,
			string homeLocation,
			int lastCollectedDigit,
			ConnectionId lastTransferConnID,
			string location,
			LocationInfoType locationInfoType,
			MakeCallType makeCallType,
			MonitorNextCallType monitorNextCallType,
			long networkCallID,
			NetworkCallState networkCallState,
			string networkDestDN,
			NetworkDestState networkDestState,
			int networkNodeID,
			string networkOrigDN,
			NetworkPartyRole networkPartyRole,
			string otherDN,
			DNRole otherDNRole,
			string otherQueue,
			int otherTrunk,
			string place,
			ConnectionId previousConnID,
			int privateMsgID,
			KeyValueCollection reasons,
			string remoteDN,
			ServerRole registrationCode,
			RouteType routeType,
			ServerRole serverRole,
			string serverVersion,
			string serverXCapabilities,
			int sessionID,
			string thirdPartyDN,
			DNRole thirdPartyDNRole,
			string thirdPartyQueue,
			int thirdPartyTrunk,
			string thisDN,
			DNRole thisDNRole,
			string thisQueue,
			int thisTrunk,
			int timeout,
			ConnectionId transferConnID,
			int transferredNetworkCallID,
			int transferredNetworkNodeID,
			KeyValueCollection treatmentParameters,
			TreatmentType treatmentType,
			KeyValueCollection userData,
			int userEvent,
			int xReferenceID,
			string callUuid,
			string newCallUuid,
			string originalCallUuid,
			string partyUuid,
			string refCallUuid,
			Reliability reliability,
			long serverStartTime,
			long eventSequenceNumber,
			MediaType mediaType,
			CallType localCallType,
			CallType propagatedCallType,
			string subscriptionID,
			CallHistoryInfo callHistory,
			TimeStamp time
			)
		{
			// Arguments are passed by position, and long runs share a type (string, int,
			// ConnectionId, DNRole, and both registrationCode and serverRole are ServerRole), so
			// reordering a parameter here or in the data constructor still compiles but silently
			// stores values in the wrong attributes.
			return new EventPrivateInfoData(
				accessNumber,
				addressInfoStatus,
				addressInfoType,
				addressType,
				agentID,
				agentWorkMode,
				aNI,
				applicationName,
				callID,
				callInfoType,
				callState,
				callType,
				capabilities,
				cause,
				clientID,
				collectedDigits,
				connID,
				customerID,
				dNIS,
				errorCode,
				errorMessage,
				extensions,
				fileHandle,
				firstTransferConnID,
				forwardMode,
				homeLocation,
				lastCollectedDigit,
				lastTransferConnID,
				location,
				locationInfoType,
				makeCallType,
				monitorNextCallType,
				networkCallID,
				networkCallState,
				networkDestDN,
				networkDestState,
				networkNodeID,
				networkOrigDN,
				networkPartyRole,
				otherDN,
				otherDNRole,
				otherQueue,
				otherTrunk,
				place,
				previousConnID,
				privateMsgID,
				reasons,
				remoteDN,
				registrationCode,
				routeType,
				serverRole,
				serverVersion,
				serverXCapabilities,
				sessionID,
				thirdPartyDN,
				thirdPartyDNRole,
				thirdPartyQueue,
				thirdPartyTrunk,
				thisDN,
				thisDNRole,
				thisQueue,
				thisTrunk,
				timeout,
				transferConnID,
				transferredNetworkCallID,
				transferredNetworkNodeID,
				treatmentParameters,
				treatmentType,
				userData,
				userEvent,
				xReferenceID,
				callUuid,
				newCallUuid,
				originalCallUuid,
				partyUuid,
				refCallUuid,
				reliability,
				serverStartTime,
				eventSequenceNumber,
				mediaType,
				localCallType,
				propagatedCallType,
				subscriptionID,
				callHistory,
				time
				);
		}

		/// <summary>
		/// Builds the event with only its timestamp supplied, for callers that set the remaining
		/// attributes one by one.
		/// </summary>
		public static EventPrivateInfo Create(TimeStamp time)
		{
			return new EventPrivateInfoData(time);
		}

		/// <summary>
		///  Returns string representation of this event.
		/// </summary>
		public override string ToString()
		{
			// Both flags are passed as true, so plain ToString always uses the hiding and
			// truncating form defined by the concrete class.
			return ToString(true, true);
		}

		#endregion

		#region Constants
		/// <summary>
		/// Returned by Name for every instance; this constant is the message name, not a
		/// per-instance value.
		/// </summary>
		public const string MessageName = "EventPrivateInfo";
		/// <summary>
		/// Returned by Id for every instance, independent of the protected protId that backs
		/// ProtocolId.
		/// </summary>
		public const int MessageId = 150;
		#endregion

		#region Attributes declarations
		public abstract string AccessNumber
		{
			get;
			set;
		}

		public abstract int AddressInfoStatus
		{
			get;
			set;
		}

		public abstract AddressInfoType AddressInfoType
		{
			get;
			set;
		}

		public abstract AddressType AddressType
		{
			get;
			set;
		}

		public abstract string AgentID
		{
			get;
			set;
		}

		public abstract AgentWorkMode AgentWorkMode
		{
			get;
			set;
		}

		public abstract string ANI
		{
			get;
			set;
		}

		public abstract string ApplicationName
		{
			get;
			set;
		}

		public abstract int CallID
		{
			get;
			set;
		}

		public abstract CallInfoType CallInfoType
		{
			get;
			set;
		}

		public abstract int CallState
		{
			get;
			set;
		}

		public abstract CallType CallType
		{
			get;
			set;
		}

		/// <summary>
		/// Typed as an EventMask rather than an integer, so the capability set is carried as that
		/// flag type.
		/// </summary>
		public abstract EventMask Capabilities
		{
			get;
			set;
		}

		public abstract Cause Cause
		{
			get;
			set;
		}

		public abstract int ClientID
		{
			get;
			set;
		}

		public abstract string CollectedDigits
		{
			get;
			set;
		}

		/// <summary>
		/// One of several ConnectionId attributes (with FirstTransferConnID, LastTransferConnID,
		/// PreviousConnID and TransferConnID) that share the same type and are told apart only by
		/// name.
		/// </summary>
		public abstract ConnectionId ConnID
		{
			get;
			set;
		}

		public abstract string CustomerID
		{
			get;
			set;
		}

		public abstract string DNIS
		{
			get;
			set;
		}

		public abstract int ErrorCode
		{
			get;
			set;
		}

		public abstract string ErrorMessage
		{
			get;
			set;
		}

		/// <summary>
		/// Extensions, Reasons, TreatmentParameters and UserData all share the KeyValueCollection
		/// type; each is a separate attribute even though they hold the same kind of data.
		/// </summary>
		public abstract KeyValueCollection Extensions
		{
			get;
			set;
		}

		public abstract int FileHandle
		{
			get;
			set;
		}

		public abstract ConnectionId FirstTransferConnID
		{
			get;
			set;
		}

		public abstract ForwardMode ForwardMode
		{
			get;
			set;
		}

		public abstract string HomeLocation
		{
			get;
			set;
		}

		public abstract int LastCollectedDigit
		{
			get;
			set;
		}

		public abstract ConnectionId LastTransferConnID
		{
			get;
			set;
		}

		public abstract string Location
		{
			get;
			set;
		}

		public abstract LocationInfoType LocationInfoType
		{
			get;
			set;
		}

		public abstract MakeCallType MakeCallType
		{
			get;
			set;
		}

		public abstract MonitorNextCallType MonitorNextCallType
		{
			get;
			set;
		}

		/// <summary>
		/// Held as a long, unlike TransferredNetworkCallID, which is an int; converting between the
		/// two can lose range.
		/// </summary>
		public abstract long NetworkCallID
		{
			get;
			set;
		}

		public abstract NetworkCallState NetworkCallState
		{
			get;
			set;
		}

		public abstract string NetworkDestDN
		{
			get;
			set;
		}

		public abstract NetworkDestState NetworkDestState
		{
			get;
			set;
		}

		public abstract int NetworkNodeID
		{
			get;
			set;
		}

		public abstract string NetworkOrigDN
		{
			get;
			set;
		}

		public abstract NetworkPartyRole NetworkPartyRole
		{
			get;
			set;
		}

		public abstract string OtherDN
		{
			get;
			set;
		}

		public abstract DNRole OtherDNRole
		{
			get;
			set;
		}

		public abstract string OtherQueue
		{
			get;
			set;
		}

		public abstract int OtherTrunk
		{
			get;
			set;
		}

		public abstract string Place
		{
			get;
			set;
		}

		public abstract ConnectionId PreviousConnID
		{
			get;
			set;
		}

		public abstract int PrivateMsgID
		{
			get;
			set;
		}

		public abstract KeyValueCollection Reasons
		{
			get;
			set;
		}

		public abstract string RemoteDN
		{
			get;
			set;
		}

		/// <summary>
		/// This attribute has no matching parameter in the long Create overload, unlike
		/// XReferenceID, which does.
		/// </summary>
		public abstract int ReferenceID
		{
			get;
			set;
		}

		/// <summary>
		/// Shares the ServerRole type with ServerRole below, so the two are easy to swap by
		/// mistake.
		/// </summary>
		public abstract ServerRole RegistrationCode
		{
			get;
			set;
		}

		public abstract RouteType RouteType
		{
			get;
			set;
		}

		public abstract ServerRole ServerRole
		{
			get;
			set;
		}

		public abstract string ServerVersion
		{
			get;
			set;
		}

		public abstract string ServerXCapabilities
		{
			get;
			set;
		}

		public abstract int SessionID
		{
			get;
			set;
		}

		public abstract string ThirdPartyDN
		{
			get;
			set;
		}

		public abstract DNRole ThirdPartyDNRole
		{
			get;
			set;
		}

		public abstract string ThirdPartyQueue
		{
			get;
			set;
		}

		public abstract int ThirdPartyTrunk
		{
			get;
			set;
		}

		public abstract string ThisDN
		{
			get;
			set;
		}

		public abstract DNRole ThisDNRole
		{
			get;
			set;
		}

		public abstract string ThisQueue
		{
			get;
			set;
		}

		public abstract int ThisTrunk
		{
			get;
			set;
		}

		public abstract int Timeout
		{
			get;
			set;
		}

		public abstract ConnectionId TransferConnID
		{
			get;
			set;
		}

		public abstract int TransferredNetworkCallID
		{
			get;
			set;
		}

		public abstract int TransferredNetworkNodeID
		{
			get;
			set;
		}

		public abstract KeyValueCollection TreatmentParameters
		{
			get;
			set;
		}

		public abstract TreatmentType TreatmentType
		{
			get;
			set;
		}

		public abstract KeyValueCollection UserData
		{
			get;
			set;
		}

		public abstract int UserEvent
		{
			get;
			set;
		}

		public abstract int XReferenceID
		{
			get;
			set;
		}

		public abstract string CallUuid
		{
			get;
			set;
		}

		public abstract string NewCallUuid
		{
			get;
			set;
		}

		public abstract string OriginalCallUuid
		{
			get;
			set;
		}

		public abstract string PartyUuid
		{
			get;
			set;
		}

		public abstract string RefCallUuid
		{
			get;
			set;
		}

		public abstract Reliability Reliability
		{
			get;
			set;
		}

		/// <summary>
		/// ServerStartTime and EventSequenceNumber are longs; their units and ordering are defined
		/// by the concrete class and the protocol, not here.
		/// </summary>
		public abstract long ServerStartTime
		{
			get;
			set;
		}

		public abstract long EventSequenceNumber
		{
			get;
			set;
		}

		public abstract MediaType MediaType
		{
			get;
			set;
		}

		public abstract CallType LocalCallType
		{
			get;
			set;
		}

		public abstract CallType PropagatedCallType
		{
			get;
			set;
		}

		public abstract string SubscriptionID
		{
			get;
			set;
		}

		public abstract CallHistoryInfo CallHistory
		{
			get;
			set;
		}

		public abstract TimeStamp Time
		{
			get;
			set;
		}

		/// <summary>
		/// Name-keyed access to the same attributes the typed properties expose, left to the
		/// concrete class to map names to fields.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Lets a caller test for an attribute by name before reading it through the indexer.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// The two flags control hiding and truncation in the string form; the parameterless
		/// ToString above always calls this with both set to true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		#endregion

		#region Protocol Description
		/// <summary>
		/// Always returns MessageName, so every instance reports the same name whatever its
		/// content.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// Always returns MessageId, the fixed numeric id of this message type.
		/// </summary>
		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// Virtual, so a derived type may compute the endpoint instead of reading end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Starts as null, so Endpoint returns null until a derived class assigns this field.
		/// </summary>
		protected Endpoint end_point = null;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		/// <summary>
		/// Taken from TServerProtocolFactory.protocolDescription when the instance is built;
		/// reassigning that static field later leaves existing instances pointing at their original
		/// value.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// MessageType Id within Protocol
		/// </summary>
		protected int protId;

		/// <summary>
		/// MessageType identifier within appropriate ProtocolDescription
		/// </summary>
		public int ProtocolId
		{
			// Reads protId, which nothing in this class assigns, so its value depends on the
			// derived type setting it.
			get
			{
				return protId;
			}
		}

		#endregion
		/// <summary>
		/// internal class constructor
		/// </summary>
		internal EventPrivateInfo() {}
   }
   #endregion

   #region EventBridged
	/// <summary>
	/// Abstract base for the bridged event, with the same attribute set and protocol members as
	/// EventPrivateInfo but its own name and id; the internal constructor limits subclassing to
	/// this assembly.
	/// </summary>
	[Serializable]
	public abstract class EventBridged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Helpers
		/// <summary>
		/// Returns a new EventBridgedData from its parameterless constructor, with attributes to be
		/// set through the properties afterwards.
		/// </summary>
		public static EventBridged Create()
		{
			return new EventBridgedData();
		}

		/// <summary>
		/// Parameter list matches EventPrivateInfo.Create one for one; it likewise has no
		/// ReferenceID parameter, so that attribute can only be set through its property.
		/// </summary>
		public static EventBridged Create(
			string accessNumber,
			int addressInfoStatus,
			AddressInfoType addressInfoType,
			AddressType addressType,
			string agentID,
			AgentWorkMode agentWorkMode,
			string aNI,
			string applicationName,
			int callID,
			CallInfoType callInfoType,
			int callState,
			CallType callType,
			EventMask capabilities,
			Cause cause,
			int clientID,
			string collectedDigits,
			ConnectionId connID,
			string customerID,
			string dNIS,
			int errorCode,
			string errorMessage,
			KeyValueCollection extensions,
			int fileHandle,
			ConnectionId firstTransferConnID,
			ForwardMode forwardMode,
			string homeLocation,
			int lastCollectedDigit,
			ConnectionId lastTransferConnID,
			string location,
			LocationInfoType locationInfoType,
			MakeCallType makeCallType,
			MonitorNextCallType monitorNextCallType,
			long networkCallID,
			NetworkCallState networkCallState,
			string networkDestDN,
			NetworkDestState networkDestState,
			int networkNodeID,
			string networkOrigDN,
			NetworkPartyRole networkPartyRole,
			string otherDN,
			DNRole otherDNRole,
			string otherQueue,
			int otherTrunk,
			string place,
			ConnectionId previousConnID,
			int privateMsgID,
			KeyValueCollection reasons,
			string remoteDN,
			ServerRole registrationCode,
			RouteType routeType,
			ServerRole serverRole,
			string serverVersion,
			string serverXCapabilities,
			int sessionID,
			string thirdPartyDN,
			DNRole thirdPartyDNRole,
			string thirdPartyQueue,
			int thirdPartyTrunk,
			string thisDN,
			DNRole thisDNRole,
			string thisQueue,
			int thisTrunk,
			int timeout,
			ConnectionId transferConnID,
			int transferredNetworkCallID,
			int transferredNetworkNodeID,
			KeyValueCollection treatmentParameters,
			TreatmentType treatmentType,
			KeyValueCollection userData,
			int userEvent,
			int xReferenceID,
			string callUuid,
			string newCallUuid,
			string originalCallUuid,
			string partyUuid,
			string refCallUuid,
			Reliability reliability,
			long serverStartTime,
			long eventSequenceNumber,
			MediaType mediaType,
			CallType localCallType,
			CallType propagatedCallType,
			string subscriptionID,
			CallHistoryInfo callHistory,
			TimeStamp time
			)
		{
			// Forwarded by position to the EventBridgedData constructor; because many neighbouring
			// parameters share a type, any change in order must be made here and in that
			// constructor together or values land in the wrong attributes.
			return new EventBridgedData(
				accessNumber,
				addressInfoStatus,
				addressInfoType,
				addressType,
				agentID,
				agentWorkMode,
				aNI,
				applicationName,
				callID,
				callInfoType,
				callState,
				callType,
				capabilities,
				cause,
				clientID,
				collectedDigits,
				connID,
				customerID,
				dNIS,
				errorCode,
				errorMessage,
				extensions,
				fileHandle,
				firstTransferConnID,
				forwardMode,
				homeLocation,
				lastCollectedDigit,
				lastTransferConnID,
				location,
				locationInfoType,
				makeCallType,
				monitorNextCallType,
				networkCallID,
				networkCallState,
				networkDestDN,
				networkDestState,
				networkNodeID,
				networkOrigDN,
				networkPartyRole,
				otherDN,
				otherDNRole,
				otherQueue,
				otherTrunk,
				place,
				previousConnID,
				privateMsgID,
				reasons,
				remoteDN,
				registrationCode,
				routeType,
				serverRole,
				serverVersion,
				serverXCapabilities,
				sessionID,
				thirdPartyDN,
				thirdPartyDNRole,
				thirdPartyQueue,
				thirdPartyTrunk,
				thisDN,
				thisDNRole,
				thisQueue,
				thisTrunk,
				timeout,
				transferConnID,
				transferredNetworkCallID,
				transferredNetworkNodeID,
				treatmentParameters,
				treatmentType,
				userData,
				userEvent,
				xReferenceID,
				callUuid,
				newCallUuid,
				originalCallUuid,
				partyUuid,
				refCallUuid,
				reliability,
				serverStartTime,
				eventSequenceNumber,
				mediaType,
				localCallType,
				propagatedCallType,
				subscriptionID,
				callHistory,
				time
				);
		}

		/// <summary>
		/// Creates the event carrying only its timestamp, leaving the other attributes to be
		/// assigned afterwards.
		/// </summary>
		public static EventBridged Create(TimeStamp time)
		{
			return new EventBridgedData(time);
		}

		/// <summary>
		///  Returns string representation of this event.
		/// </summary>
		public override string ToString()
		{
			// Calls the abstract overload with hide and truncate both true, matching
			// EventPrivateInfo's default.
			return ToString(true, true);
		}

		#endregion

		#region Constants
		/// <summary>
		/// Name constant distinct from EventPrivateInfo's, so the two types are told apart by Name
		/// even though their attributes are identical.
		/// </summary>
		public const string MessageName = "EventBridged";
		/// <summary>
		/// Fixed id returned by Id, distinct from EventPrivateInfo's MessageId.
		/// </summary>
		public const int MessageId = 151;
		#endregion

		#region Attributes declarations
		public abstract string AccessNumber
		{
			get;
			set;
		}

		public abstract int AddressInfoStatus
		{
			get;
			set;
		}

		public abstract AddressInfoType AddressInfoType
		{
			get;
			set;
		}

		public abstract AddressType AddressType
		{
			get;
			set;
		}

		public abstract string AgentID
		{
			get;
			set;
		}

		public abstract AgentWorkMode AgentWorkMode
		{
			get;
			set;
		}

		public abstract string ANI
		{
			get;
			set;
		}

		public abstract string ApplicationName
		{
			get;
			set;
		}

		public abstract int CallID
		{
			get;
			set;
		}

		public abstract CallInfoType CallInfoType
		{
			get;
			set;
		}

		public abstract int CallState
		{
			get;
			set;
		}

		public abstract CallType CallType
		{
			get;
			set;
		}

		public abstract EventMask Capabilities
		{
			get;
			set;
		}

		public abstract Cause Cause
		{
			get;
			set;
		}

		public abstract int ClientID
		{
			get;
			set;
		}

		public abstract string CollectedDigits
		{
			get;
			set;
		}

		public abstract ConnectionId ConnID
		{
			get;
			set;
		}

		public abstract string CustomerID
		{
			get;
			set;
		}

		public abstract string DNIS
		{
			get;
			set;
		}

		public abstract int ErrorCode
		{
			get;
			set;
		}

		public abstract string ErrorMessage
		{
			get;
			set;
		}

		public abstract KeyValueCollection Extensions
		{
			get;
			set;
		}

		public abstract int FileHandle
		{
			get;
			set;
		}

		public abstract ConnectionId FirstTransferConnID
		{
			get;
			set;
		}

		public abstract ForwardMode ForwardMode
		{
			get;
			set;
		}

		public abstract string HomeLocation
		{
			get;
			set;
		}

		public abstract int LastCollectedDigit
		{
			get;
			set;
		}

		public abstract ConnectionId LastTransferConnID
		{
			get;
			set;
		}

		public abstract string Location
		{
			get;
			set;
		}

		public abstract LocationInfoType LocationInfoType
		{
			get;
			set;
		}

		public abstract MakeCallType MakeCallType
		{
			get;
			set;
		}

		public abstract MonitorNextCallType MonitorNextCallType
		{
			get;
			set;
		}

		public abstract long NetworkCallID
		{
			get;
			set;
		}

		public abstract NetworkCallState NetworkCallState
		{
			get;
			set;
		}

		public abstract string NetworkDestDN
		{
			get;
			set;
		}

		public abstract NetworkDestState NetworkDestState
		{
			get;
			set;
		}

		public abstract int NetworkNodeID
		{
			get;
			set;
		}

		public abstract string NetworkOrigDN
		{
			get;
			set;
		}

		public abstract NetworkPartyRole NetworkPartyRole
		{
			get;
			set;
		}

		public abstract string OtherDN
		{
			get;
			set;
		}

		public abstract DNRole OtherDNRole
		{
			get;
			set;
		}

		public abstract string OtherQueue
		{
			get;
			set;
		}

		public abstract int OtherTrunk
		{
			get;
			set;
		}

		public abstract string Place
		{
			get;
			set;
		}

		public abstract ConnectionId PreviousConnID
		{
			get;
			set;
		}

		public abstract int PrivateMsgID
		{
			get;
			set;
		}

		public abstract KeyValueCollection Reasons
		{
			get;
			set;
		}

		public abstract string RemoteDN
		{
			get;
			set;
		}

		/// <summary>
		/// As in EventPrivateInfo, this attribute is not covered by the long Create overload.
		/// </summary>
		public abstract int ReferenceID
		{
			get;
			set;
		}

		/// <summary>
		/// Same ServerRole type as the ServerRole attribute; both can be assigned each other's
		/// values without a compile error.
		/// </summary>
		public abstract ServerRole RegistrationCode
		{
			get;
			set;
		}

		public abstract RouteType RouteType
		{
			get;
			set;
		}

		public abstract ServerRole ServerRole
		{
			get;
			set;
		}

		public abstract string ServerVersion
		{
			get;
			set;
		}

		public abstract string ServerXCapabilities
		{
			get;
			set;
		}

		public abstract int SessionID
		{
			get;
			set;
		}

		public abstract string ThirdPartyDN
		{
			get;
			set;
		}

		public abstract DNRole ThirdPartyDNRole
		{
			get;
			set;
		}

		public abstract string ThirdPartyQueue
		{
			get;
			set;
		}

		public abstract int ThirdPartyTrunk
		{
			get;
			set;
		}

		public abstract string ThisDN
		{
			get;
			set;
		}

		public abstract DNRole ThisDNRole
		{
			get;
			set;
		}

		public abstract string ThisQueue
		{
			get;
			set;
		}

		public abstract int ThisTrunk
		{
			get;
			set;
		}

		public abstract int Timeout
		{
			get;
			set;
		}

		public abstract ConnectionId TransferConnID
		{
			get;
			set;
		}

		public abstract int TransferredNetworkCallID
		{
			get;
			set;
		}

		public abstract int TransferredNetworkNodeID
		{
			get;
			set;
		}

		public abstract KeyValueCollection TreatmentParameters
		{
			get;
			set;
		}

		public abstract TreatmentType TreatmentType
		{
			get;
			set;
		}

		public abstract KeyValueCollection UserData
		{
			get;
			set;
		}

		public abstract int UserEvent
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike ReferenceID above, this attribute is passed through the long Create overload.
		/// </summary>
		public abstract int XReferenceID
		{
			get;
			set;
		}

		public abstract string CallUuid
		{
			get;
			set;
		}

		public abstract string NewCallUuid
		{
			get;
			set;
		}

		public abstract string OriginalCallUuid
		{
			get;
			set;
		}

		public abstract string PartyUuid
		{
			get;
			set;
		}

		public abstract string RefCallUuid
		{
			get;
			set;
		}

		public abstract Reliability Reliability
		{
			get;
			set;
		}

		public abstract long ServerStartTime
		{
			get;
			set;
		}

		public abstract long EventSequenceNumber
		{
			get;
			set;
		}

		public abstract MediaType MediaType
		{
			get;
			set;
		}

		public abstract CallType LocalCallType
		{
			get;
			set;
		}

		public abstract CallType PropagatedCallType
		{
			get;
			set;
		}

		public abstract string SubscriptionID
		{
			get;
			set;
		}

		public abstract CallHistoryInfo CallHistory
		{
			get;
			set;
		}

		public abstract TimeStamp Time
		{
			get;
			set;
		}

		/// <summary>
		/// Access by attribute name, with the name-to-field mapping supplied by the concrete class.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Tests whether an attribute of this name is present, for use before reading it through
		/// the indexer.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// Receives both flags as true from the parameterless ToString; other callers can pass
		/// false to change hiding or truncation.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		#endregion

		#region Protocol Description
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

		/// <summary>
		/// Virtual, so derived types may override it; the base version just returns end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Null by default, so a fresh event has no endpoint until a subclass sets one.
		/// </summary>
		protected Endpoint end_point = null;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		/// <summary>
		/// Captured from TServerProtocolFactory.protocolDescription at construction, so later
		/// reassignment of that static field does not reach this instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// MessageType Id within Protocol
		/// </summary>
		protected int protId;

		/// <summary>
		/// MessageType identifier within appropriate ProtocolDescription
		/// </summary>
		public int ProtocolId
		{
			// Returns protId, which this class never assigns; its value is whatever a derived
			// class stores there.
			get
			{
				return protId;
			}
		}

		#endregion
		/// <summary>
		/// internal class constructor
		/// </summary>
		internal EventBridged() {}
   }
   #endregion
}
