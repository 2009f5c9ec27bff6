using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	///  Describes the application of a routing strategy or call treatment on the call by &lt;Blending>. 	
	/// </summary>
	[Serializable]
	public abstract class EventTreatmentApplied : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		///  The official name of the message.
		/// </summary>
		public const string MessageName = "EventTreatmentApplied";

		/// <summary>
		///  The official id (code) of the message.
		/// </summary>
		public const int MessageId = 114;

		/// <summary>
		/// Every instance points at the one shared description from the protocol factory, so
		/// encoding and decoding rules are the same for all EventTreatmentApplied messages.
		/// Replacing it per instance would make this message encode differently from the others.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// This field is never assigned in this class, so it holds null unless a derived type sets
		/// it. Endpoint returns it directly, so a locally created message has a null source.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// This field is never assigned here, so it holds 0 until a derived type sets it.
		/// ProtocolId passes that value through unchanged.
		/// </summary>
		protected int protId;

		/// <summary>
		/// The constructor is internal, so only this assembly can subclass this type. Outside code
		/// uses the Create methods, which always return EventTreatmentAppliedData.
		/// </summary>
		internal EventTreatmentApplied()
		{
		}

		/// <summary>
		///  Factory method for message type creation.
		/// </summary>
		public static EventTreatmentApplied Create()
		{
			// This returns a message with all attributes at their defaults and no timestamp. Set
			// the needed attributes through the properties or the indexer.
			return new EventTreatmentAppliedData();
		}

		/// <summary>
		///  Factory method for message type creation with all required fields.
		/// </summary>
		public static EventTreatmentApplied Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are passed by position, and many neighbours share a type, so reordering
			// compiles silently and misassigns values. The order must match the data constructor
			// exactly. Unlike EventCallInfoChanged there is no setOperation, so the list starts at
			// accessNumber. ReferenceID is not passed either and must be set through its property
			// afterwards.
			return new
                EventTreatmentAppliedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		///  Factory method for message type creation with required timestamp.
		/// </summary>
		public static EventTreatmentApplied Create(TimeStamp time)
		{
			// Only the timestamp is supplied; every other attribute keeps its default.
			return new EventTreatmentAppliedData(time);
		}

		#region IMessage Members

		/// <summary>
		///  Gets the official name of the message.
		/// </summary>
		public string Name
		{
			// This returns a const, which C# inlines into calling assemblies at compile time. A
			// change to MessageName takes effect there only after those assemblies are rebuilt.
			get
			{
				// The name and MessageId together identify the message type and must change
				// together.
				return MessageName;
			}
		}

		/// <summary>
		///  Gets the official ID of the message.
		/// </summary>
		public int Id
		{
			// MessageId is a const and is copied into callers at compile time in the same way.
			get
			{
				// The value 114 is this event's wire code and must match the protocol
				// description's entry for EventTreatmentApplied.
				return MessageId;
			}
		}

		#endregion IMessage Members

		/// <summary>
		///  Uses ToString(bool, bool) method and specifies to hide and truncate long values.
		/// </summary>
		/// <returns>
		///  A string that represents the message.
		/// </returns>
		public override string ToString()
		{
			// Hiding and truncation are both on by default, so an accidental ToString in a log
			// does not print possibly confidential fields or long values. Pass false explicitly to
			// see everything.
			return ToString(true, true);
		}
		/// <summary>
		///  Gets or sets the value of the "AccessNumber" attribute.
		/// </summary>
		public abstract string AccessNumber
		{
			// AccessNumber is the first attribute here because this event has no SetOperation
			// attribute.
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "AddressInfoStatus" attribute.
		/// </summary>
		public abstract int AddressInfoStatus
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "AddressInfoType" attribute.
		/// </summary>
		public abstract AddressInfoType AddressInfoType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "AddressType" attribute.
		/// </summary>
		public abstract AddressType AddressType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "AgentID" attribute.
		/// </summary>
		public abstract string AgentID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "AgentWorkMode" attribute.
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ANI" attribute.
		/// </summary>
		public abstract string ANI
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ApplicationName" attribute.
		/// </summary>
		public abstract string ApplicationName
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallID" attribute.
		/// </summary>
		public abstract int CallID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallInfoType" attribute.
		/// </summary>
		public abstract CallInfoType CallInfoType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallState" attribute.
		/// </summary>
		public abstract int CallState
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallType" attribute.
		/// </summary>
		public abstract CallType CallType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Capabilities" attribute.
		/// </summary>
		public abstract EventMask Capabilities
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Cause" attribute.
		/// </summary>
		public abstract Cause Cause
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ClientID" attribute.
		/// </summary>
		public abstract int ClientID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CollectedDigits" attribute.
		/// </summary>
		public abstract string CollectedDigits
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ConnID" attribute.
		/// </summary>
		public abstract ConnectionId ConnID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CustomerID" attribute.
		/// </summary>
		public abstract string CustomerID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "DNIS" attribute.
		/// </summary>
		public abstract string DNIS
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ErrorCode" attribute.
		/// </summary>
		public abstract int ErrorCode
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ErrorMessage" attribute.
		/// </summary>
		public abstract string ErrorMessage
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Extensions" attribute.
		/// </summary>
		public abstract KeyValueCollection Extensions
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "FileHandle" attribute.
		/// </summary>
		public abstract int FileHandle
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "FirstTransferConnID" attribute.
		/// </summary>
		public abstract ConnectionId FirstTransferConnID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ForwardMode" attribute.
		/// </summary>
		public abstract ForwardMode ForwardMode
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "HomeLocation" attribute.
		/// </summary>
		public abstract string HomeLocation
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "LastCollectedDigit" attribute.
		/// </summary>
		public abstract int LastCollectedDigit
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "LastTransferConnID" attribute.
		/// </summary>
		public abstract ConnectionId LastTransferConnID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Location" attribute.
		/// </summary>
		public abstract string Location
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "LocationInfoType" attribute.
		/// </summary>
		public abstract LocationInfoType LocationInfoType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "MakeCallType" attribute.
		/// </summary>
		public abstract MakeCallType MakeCallType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "MonitorNextCallType" attribute.
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkCallID" attribute.
		/// </summary>
		public abstract long NetworkCallID
		{
			// NetworkCallID is a long, while TransferredNetworkCallID is an int. Copying one into
			// the other needs a range check.
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkCallState" attribute.
		/// </summary>
		public abstract NetworkCallState NetworkCallState
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkDestDN" attribute.
		/// </summary>
		public abstract string NetworkDestDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkDestState" attribute.
		/// </summary>
		public abstract NetworkDestState NetworkDestState
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkNodeID" attribute.
		/// </summary>
		public abstract int NetworkNodeID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkOrigDN" attribute.
		/// </summary>
		public abstract string NetworkOrigDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NetworkPartyRole" attribute.
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "OtherDN" attribute.
		/// </summary>
		public abstract string OtherDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "OtherDNRole" attribute.
		/// </summary>
		public abstract DNRole OtherDNRole
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "OtherQueue" attribute.
		/// </summary>
		public abstract string OtherQueue
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "OtherTrunk" attribute.
		/// </summary>
		public abstract int OtherTrunk
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Place" attribute.
		/// </summary>
		public abstract string Place
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "PreviousConnID" attribute.
		/// </summary>
		public abstract ConnectionId PreviousConnID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "PrivateMsgID" attribute.
		/// </summary>
		public abstract int PrivateMsgID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Reasons" attribute.
		/// </summary>
		public abstract KeyValueCollection Reasons
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "RemoteDN" attribute.
		/// </summary>
		public abstract string RemoteDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ReferenceID" attribute.
		/// </summary>
		public abstract int ReferenceID
		{
			// ReferenceID is not among the Create arguments, so the full factory leaves it at its
			// default.
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "RegistrationCode" attribute.
		/// </summary>
		public abstract ServerRole RegistrationCode
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "RouteType" attribute.
		/// </summary>
		public abstract RouteType RouteType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ServerRole" attribute.
		/// </summary>
		public abstract ServerRole ServerRole
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ServerVersion" attribute.
		/// </summary>
		public abstract string ServerVersion
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ServerXCapabilities" attribute.
		/// </summary>
		public abstract string ServerXCapabilities
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "SessionID" attribute.
		/// </summary>
		public abstract int SessionID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThirdPartyDN" attribute.
		/// </summary>
		public abstract string ThirdPartyDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThirdPartyDNRole" attribute.
		/// </summary>
		public abstract DNRole ThirdPartyDNRole
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThirdPartyQueue" attribute.
		/// </summary>
		public abstract string ThirdPartyQueue
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThirdPartyTrunk" attribute.
		/// </summary>
		public abstract int ThirdPartyTrunk
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThisDN" attribute.
		/// </summary>
		public abstract string ThisDN
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThisDNRole" attribute.
		/// </summary>
		public abstract DNRole ThisDNRole
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThisQueue" attribute.
		/// </summary>
		public abstract string ThisQueue
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ThisTrunk" attribute.
		/// </summary>
		public abstract int ThisTrunk
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Timeout" attribute.
		/// </summary>
		public abstract int Timeout
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "TransferConnID" attribute.
		/// </summary>
		public abstract ConnectionId TransferConnID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "TransferredNetworkCallID"
		///  attribute.
		/// </summary>
		public abstract int TransferredNetworkCallID
		{
			// This is an int, so a network call ID larger than int range cannot be stored here,
			// unlike NetworkCallID.
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "TransferredNetworkNodeID" attribute.
		/// </summary>
		public abstract int TransferredNetworkNodeID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "TreatmentParameters" attribute.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "TreatmentType" attribute.
		/// </summary>
		public abstract TreatmentType TreatmentType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "UserData" attribute.
		/// </summary>
		public abstract KeyValueCollection UserData
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "UserEvent" attribute.
		/// </summary>
		public abstract int UserEvent
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "XReferenceID" attribute.
		/// </summary>
		public abstract int XReferenceID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallUuid" attribute.
		/// </summary>
		public abstract string CallUuid
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "NewCallUuid" attribute.
		/// </summary>
		public abstract string NewCallUuid
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "OriginalCallUuid" attribute.
		/// </summary>
		public abstract string OriginalCallUuid
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "PartyUuid" attribute.
		/// </summary>
		public abstract string PartyUuid
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "RefCallUuid" attribute.
		/// </summary>
		public abstract string RefCallUuid
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Reliability" attribute.
		/// </summary>
		public abstract Reliability Reliability
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "ServerStartTime" attribute.
		/// </summary>
		public abstract long ServerStartTime
		{
			// ServerStartTime and EventSequenceNumber are longs and do not overflow at int range.
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "EventSequenceNumber" attribute.
		/// </summary>
		public abstract long EventSequenceNumber
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "MediaType" attribute.
		/// </summary>
		public abstract MediaType MediaType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "LocalCallType" attribute.
		/// </summary>
		public abstract CallType LocalCallType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "PropagatedCallType" attribute.
		/// </summary>
		public abstract CallType PropagatedCallType
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "SubscriptionID" attribute.
		/// </summary>
		public abstract string SubscriptionID
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "CallHistory" attribute.
		/// </summary>
		public abstract CallHistoryInfo CallHistory
		{
			get; set;
		}

		/// <summary>
		///  Gets or sets the value of the "Time" attribute.
		/// </summary>
		public abstract TimeStamp Time
		{
			// Time is the only attribute the short factory sets; the others may stay unset.
			get; set;
		}

		/// <summary>
		///  Operator [] receives a reference to a object of type object.
		/// </summary>
		/// <param name="name">
		///  Gets or sets a message attribute by name.
		/// </param>
		/// <returns>
		///  Message attribute value or null if value has not been set.
		///  returns the System.Object
		/// </returns>
		public abstract object this[string name]
		{
			// This is untyped access by attribute name and returns null for an attribute that was
			// never set. Null from an int attribute means unset, not 0.
			get; set;
		}

		/// <summary>
		///  Returns True if the attribute is in the list of attribute extensions.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		///  Converts a message to a string, using specified parameters
		/// </summary>
		/// <param name="hide">
		///  True  - hide some fields that might be confidential
		///  False - show all fields
		/// </param>
		/// <param name="truncate">
		///  True  - cut long messages ( more the 256 symbols )
		///  False - don't cut
		/// </param>
		/// <returns>
		///  returns the System.String
		/// </returns>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		///  This object descibes how to encode/decode the message.
		/// </summary>
		/// <returns>
		///  returns the Torravan.Platform.Commons.Protocols.ProtocolDescription
		/// </returns>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				// The getter returns the shared factory instance, not a copy, so changing its
				// state affects all messages of this protocol.
				return protocolDescr;
			}
		}

		/// <summary>
		///  Endpoint is the message source. Valid for incomming messages only
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is virtual so derived types can supply the source of an incoming message. For
			// locally built messages it returns the unassigned field, which is null.
			get
			{
				return end_point;
			}
		}

		/// <summary>
		///  Returns the ID of the protocol which uses these messages
		/// </summary>
		public int ProtocolId
		{
			get
			{
				// The field stays 0 unless a derived type assigns it.
				return protId;
			}
		}
	}
}
