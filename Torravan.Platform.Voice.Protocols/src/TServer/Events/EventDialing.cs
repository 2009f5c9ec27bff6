/*
 * Defines the abstract form of the TServer dialing event: a fixed message name and id, the
 * protocol description, and an abstract get/set property for every field the event can carry.
 * Callers get instances only through the static Create overloads, each of which returns a new
 * EventDialingData, the concrete type that holds the fields. The base answers the IMessage and
 * IProtocolDescriptionSupport members from constants and protected fields, and sends the
 * parameterless ToString to the abstract two-flag overload. Nothing here checks or stores field
 * values; that is left to the data class.
 */
using System;

using com = Torravan.Platform.Commons.Collections;
using cp = Torravan.Platform.Commons.Protocols;
using CommonsConnection = Torravan.Platform.Commons.Connection;
using CommonsProtocols = Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#region EventDialing
	/*
	 * <remarks>
	 * The message being reported to the client refers to treatment of a call that is still at the beginning stages of its progress.
	 * </remarks>
	 */
	[Serializable]
	public abstract class EventDialing : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Constants

		/// <summary>
		/// Returned unchanged by Name for every instance. Because it is a const, its value is
		/// copied into any assembly that reads EventDialing.MessageName at compile time, so a
		/// change reaches such callers only after they are rebuilt.
		/// </summary>
		public const string MessageName = "EventDialing";
		/// <summary>
		/// Returned by Id, so every EventDialing reports this id whatever fields it holds; the same
		/// const copying applies as for MessageName.
		/// </summary>
		public const int MessageId = 61;

		#endregion

		/// <summary>
		/// Starts null and is not assigned anywhere in this class, so Endpoint yields null unless a
		/// derived type sets this field or overrides the property.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Not initialized here, so ProtocolId reports 0 until a derived type assigns it.
		/// </summary>
		protected int protId;
		/// <summary>
		/// For internal use only
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		#region Constructors and factory methods
		
		/// <summary>
		/// Internal, so only types in this assembly can derive; outside code gets instances through
		/// the Create methods below.
		/// </summary>
		internal EventDialing()
			:base()
		{
		}

		/// <summary>
		/// Returns an EventDialingData built with its parameterless constructor; the caller then
		/// fills the values it needs through the setters.
		/// </summary>
		public static EventDialing Create()
		{
			
			return new EventDialingData();
		}

		
		/// <summary>
		/// Takes one argument per field and hands them all to the matching EventDialingData
		/// constructor. There is no parameter for ReferenceID, so that property has to be set after
		/// creation if it is needed.
		/// </summary>
		public static EventDialing Create(
			string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, 
			AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, 
			CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, 
			string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, 
			ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, 
			MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, 
			int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, 
			string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, 
			RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, 
			string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, 
			int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, 
			KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, 
			string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, 
			CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			
			// Arguments pass by position in the same order as the parameter list. Many neighbours
			// share a type (runs of strings, ints and ConnectionId values), so a swap in either
			// list still compiles and quietly puts values into the wrong fields.
			return new EventDialingData(accessNumber,addressInfoStatus,addressInfoType,addressType,agentID,agentWorkMode,aNI,applicationName,callID,
				callInfoType,callState,callType,capabilities,cause,clientID,collectedDigits,connID,customerID,dNIS,errorCode,errorMessage,extensions,fileHandle,
				firstTransferConnID,forwardMode,homeLocation,lastCollectedDigit,lastTransferConnID,location,locationInfoType,makeCallType,monitorNextCallType,
				networkCallID,networkCallState,networkDestDN,networkDestState,networkNodeID,networkOrigDN,networkPartyRole,otherDN,otherDNRole,otherQueue,
				otherTrunk,place,previousConnID,privateMsgID,reasons,remoteDN,registrationCode,routeType,serverRole,serverVersion,serverXCapabilities,sessionID,
				thirdPartyDN,thirdPartyDNRole,thirdPartyQueue,thirdPartyTrunk,thisDN,thisDNRole,thisQueue,thisTrunk,timeout,transferConnID,transferredNetworkCallID,
				transferredNetworkNodeID,treatmentParameters,treatmentType,userData,userEvent,xReferenceID,callUuid,newCallUuid,originalCallUuid,partyUuid,
				refCallUuid,reliability,serverStartTime,eventSequenceNumber,mediaType,localCallType,propagatedCallType,subscriptionID,callHistory,time);
		}
		
		/// <summary>
		/// Overload for an event built from a timestamp alone; it passes time to the one-argument
		/// EventDialingData constructor and sets nothing else here.
		/// </summary>
		public static EventDialing Create(TimeStamp time)
		{
			
            return new EventDialingData(time);
        }
		#endregion

		#region IMessage Members

		/// <summary>
		/// Gets the name of the message.
		/// </summary>
		/// <value>The name of the message.</value>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>The id of the message.</value>
		public int Id
		{
			get
			{
				// Always MessageId, so two EventDialing instances never differ by Id.
				return MessageId;
			}
		}

		/// <summary>
		/// Gets connection endpoint that message was sent from or received into. [Optional]
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// Virtual, so a derived type may replace this read of the null-by-default field with
			// its own source.
			get { return end_point; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Gets description of protocol that instance of Message belongs to.
		/// </summary>
		/// <value>The protocol description.</value>
		public ProtocolDescription ProtocolDescription
		{
			get 
			{
				// protocolDescr is filled from the static
				// TServerProtocolFactory.protocolDescription when the instance is constructed, so
				// each event keeps the reference that field held at that moment; assigning a new
				// object to the static later does not change events already built.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Gets id of protocol that message belongs to.
		/// </summary>
		/// <value>The id of the protocol.</value>
		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}
		#endregion

		public override string ToString()
		{
			// Calls the abstract overload with both flags true, so the default text form is
			// whatever the derived type produces when hide and truncate are both set.
			return ToString(true, true);
		}

		#region TServerEvent Members

		/// <summary>
		/// Each TServerEvent member below is abstract with both accessors, so this class stores
		/// none of these values; reads and writes go to the derived type, which for the Create
		/// methods is EventDialingData.
		/// </summary>
		public abstract string AccessNumber
		{
			get;set;
		}

		public abstract int AddressInfoStatus
		{
			get;set;
		}

		public abstract AddressInfoType AddressInfoType
		{
			get;set;
		}

		public abstract AddressType AddressType
		{
			get;set;
		}

		public abstract string AgentID
		{
			get;set;
		}

		public abstract AgentWorkMode AgentWorkMode
		{
			get;set;
		}

		public abstract string ANI
		{
			get;set;
		}

		public abstract string ApplicationName
		{
			get;set;
		}

		public abstract int CallID
		{
			get;set;
		}

		public abstract CallInfoType CallInfoType
		{
			get;set;
		}

		public abstract int CallState
		{
			get;set;
		}

		public abstract CallType CallType
		{
			get;set;
		}

		public abstract EventMask Capabilities
		{
			get;set;
		}

		public abstract Cause Cause
		{
			get;set;
		}

		public abstract int ClientID
		{
			get;set;
		}

		public abstract string CollectedDigits
		{
			get;set;
		}

		public abstract ConnectionId ConnID
		{
			get;set;
		}

		public abstract string CustomerID
		{
			get;set;
		}

		public abstract string DNIS
		{
			get;set;
		}

		public abstract int ErrorCode
		{
			get;set;
		}

		public abstract string ErrorMessage
		{
			get;set;
		}

		public abstract KeyValueCollection Extensions
		{
			get;set;
		}

		public abstract int FileHandle
		{
			get;set;
		}

		public abstract ConnectionId FirstTransferConnID
		{
			get;set;
		}

		public abstract ForwardMode ForwardMode
		{
			get;set;
		}

		public abstract string HomeLocation
		{
			get;set;
		}

		public abstract int LastCollectedDigit
		{
			get;set;
		}

		public abstract ConnectionId LastTransferConnID
		{
			get;set;
		}

		public abstract string Location
		{
			get;set;
		}

		public abstract LocationInfoType LocationInfoType
		{
			get;set;
		}

		public abstract MakeCallType MakeCallType
		{
			get;set;
		}

		public abstract MonitorNextCallType MonitorNextCallType
		{
			get;set;
		}

		public abstract long NetworkCallID
		{
			get;set;
		}

		public abstract NetworkCallState NetworkCallState
		{
			get;set;
		}

		public abstract string NetworkDestDN
		{
			get;set;
		}

		public abstract NetworkDestState NetworkDestState
		{
			get;set;
		}

		public abstract int NetworkNodeID
		{
			get;set;
		}

		public abstract string NetworkOrigDN
		{
			get;set;
		}

		public abstract NetworkPartyRole NetworkPartyRole
		{
			get;set;
		}

		public abstract string OtherDN
		{
			get;set;
		}

		public abstract DNRole OtherDNRole
		{
			get;set;
		}

		public abstract string OtherQueue
		{
			get;set;
		}

		public abstract int OtherTrunk
		{
			get;set;
		}

		public abstract string Place
		{
			get;set;
		}

		public abstract ConnectionId PreviousConnID
		{
			get;set;
		}

		public abstract int PrivateMsgID
		{
			get;set;
		}

		public abstract KeyValueCollection Reasons
		{
			get;set;
		}

		public abstract string RemoteDN
		{
			get;set;
		}

		/// <summary>
		/// Settable here but not among the Create parameters, unlike XReferenceID further down.
		/// </summary>
		public abstract int ReferenceID
		{
			get;set;
		}

		public abstract ServerRole RegistrationCode
		{
			get;set;
		}

		public abstract RouteType RouteType
		{
			get;set;
		}

		public abstract ServerRole ServerRole
		{
			get;set;
		}

		public abstract string ServerVersion
		{
			get;set;
		}

		public abstract string ServerXCapabilities
		{
			get;set;
		}

		public abstract int SessionID
		{
			get;set;
		}

		public abstract string ThirdPartyDN
		{
			get;set;
		}

		public abstract DNRole ThirdPartyDNRole
		{
			get;set;
		}

		public abstract string ThirdPartyQueue
		{
			get;set;
		}

		public abstract int ThirdPartyTrunk
		{
			get;set;
		}

		public abstract string ThisDN
		{
			get;set;
		}

		public abstract DNRole ThisDNRole
		{
			get;set;
		}

		public abstract string ThisQueue
		{
			get;set;
		}

		public abstract int ThisTrunk
		{
			get;set;
		}

		public abstract int Timeout
		{
			get;set;
		}

		public abstract ConnectionId TransferConnID
		{
			get;set;
		}

		public abstract int TransferredNetworkCallID
		{
			get;set;
		}

		public abstract int TransferredNetworkNodeID
		{
			get;set;
		}

		public abstract KeyValueCollection TreatmentParameters
		{
			get;set;
		}

		public abstract TreatmentType TreatmentType
		{
			get;set;
		}

		public abstract KeyValueCollection UserData
		{
			get;set;
		}

		public abstract int UserEvent
		{
			get;set;
		}

		public abstract int XReferenceID
		{
			get;set;
		}

		#endregion

		#region TMultiJsonData Members

		/// <summary>
		/// Answers by field name instead of through a typed property; the accepted names and the
		/// result for an unknown or null name are decided by the derived type.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// Untyped access to fields by name; values come back as object, so callers must cast to
		/// the type of the matching property.
		/// </summary>
		public abstract object this[string name]
		{
			get;set;
		}

		/// <summary>
		/// Two-flag text form that the parameterless ToString calls; derived types decide what hide
		/// and truncate change in the output.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		#endregion

		#region MessageBodyUuid Members

		/// <summary>
		/// The UUID members are filled by position in the full Create method, after xReferenceID
		/// and before reliability.
		/// </summary>
		public abstract string CallUuid
		{
			get;set;
		}

		public abstract string NewCallUuid
		{
			get;set;
		}

		public abstract string OriginalCallUuid
		{
			get;set;
		}

		public abstract string PartyUuid
		{
			get;set;
		}

		public abstract string RefCallUuid
		{
			get;set;
		}

		#endregion

		#region TEventRegular Members

		public abstract Reliability Reliability
		{
			get;set;
		}

		/// <summary>
		/// ServerStartTime and EventSequenceNumber are long, as is NetworkCallID, while most other
		/// numeric fields here are int, so only these three can hold values beyond the int range.
		/// </summary>
		public abstract long ServerStartTime
		{
			get;set;
		}

		public abstract long EventSequenceNumber
		{
			get;set;
		}

		#endregion

		#region TEventOperational Members

		public abstract MediaType MediaType
		{
			get;set;
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType share the CallType enum with CallType itself, so
		/// the compiler cannot catch these three being swapped in the Create arguments.
		/// </summary>
		public abstract CallType LocalCallType
		{
			get;set;
		}

		public abstract CallType PropagatedCallType
		{
			get;set;
		}

		public abstract string SubscriptionID
		{
			get;set;
		}

		#endregion

		#region TEventCallHistory Members

		public abstract CallHistoryInfo CallHistory
		{
			get;set;
		}

		/// <summary>
		/// The one field the single-argument Create sets, and the last argument of the full Create.
		/// </summary>
		public abstract TimeStamp Time
		{
			get;set;
		}

		#endregion
	}
	#endregion
}
