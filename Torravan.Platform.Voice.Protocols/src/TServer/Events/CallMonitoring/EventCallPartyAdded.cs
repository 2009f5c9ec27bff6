/*
 * Declares the abstract contract for the call-monitoring message named EventCallPartyAdded, with
 * the same property set as EventCallDeleted but its own name and id. Each static Create overload
 * builds an EventCallPartyAddedData and returns it typed as this base class, and that subclass
 * holds the data and implements the abstract members. Fields are reachable through the typed
 * properties or through the abstract indexer and Contains by name. Identity and protocol metadata
 * (Name, Id, ProtocolDescription, ProtocolId, Endpoint) are answered here from constants and
 * protected fields that a subclass may assign.
 */
using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;
using TServer = Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
    /// <summary>
    /// This attribute is not inherited, so EventCallPartyAddedData must carry its own before its
    /// instances can be runtime-serialized; here it covers only the protected fields below.
    /// </summary>
    [Serializable()]
	public abstract class EventCallPartyAdded : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, Torravan.Platform.Commons.Protocols.IMessage, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// A const, so its value is baked into compiled callers; renaming the message means
		/// rebuilding every assembly that reads MessageName.
		/// </summary>
		public const string MessageName = "EventCallPartyAdded";
		/// <summary>
		/// Distinct from EventCallDeleted's 162, which lets Id separate the two messages despite
		/// their identical property lists. Being const, a change here also needs dependent
		/// assemblies rebuilt.
		/// </summary>
		public const int MessageId = 163;

		/// <summary>
		/// Null until a subclass writes it; nothing in this class sets it.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point = null;
		/// <summary>
		/// Evaluated per instance at construction, so each message keeps the description referenced
		/// by TServerProtocolFactory.protocolDescription at that moment, not a later reassignment.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// Left at 0 here; only a subclass assignment changes what ProtocolId reports.
		/// </summary>
		protected int protId = 0;
	
        #region Public properties

		/// <summary>
		/// All properties from here to RefConnID are abstract get/set pairs, so this class fixes
		/// only names and types; storage, defaults and any checks on set belong to the subclass.
		/// </summary>
		public abstract string AccessNumber { get; set; }
		public abstract int AddressInfoStatus { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType { get; set; }
		public abstract string AgentID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode { get; set; }
		public abstract string ANI { get; set; }
		public abstract string ApplicationName { get; set; }
		public abstract int CallID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType { get; set; }
		public abstract int CallState { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.CallType CallType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.Cause Cause { get; set; }
		public abstract int ClientID { get; set; }
		public abstract string CollectedDigits { get; set; }
		/// <summary>
		/// Seven properties share the ConnectionId type (ConnID, FirstTransferConnID,
		/// LastTransferConnID, PreviousConnID, TransferConnID, OriginConnID, RefConnID), so mixing
		/// them up is not a compile error, in assignments or in the long Create.
		/// </summary>
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID { get; set; }
		public abstract string CustomerID { get; set; }
		public abstract string DNIS { get; set; }
		public abstract int ErrorCode { get; set; }
		public abstract string ErrorMessage { get; set; }
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }
		public abstract int FileHandle { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode { get; set; }
		public abstract string HomeLocation { get; set; }
		public abstract int LastCollectedDigit { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID { get; set; }
		public abstract string Location { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType { get; set; }
		public abstract long NetworkCallID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState { get; set; }
		public abstract string NetworkDestDN { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState { get; set; }
		public abstract int NetworkNodeID { get; set; }
		public abstract string NetworkOrigDN { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole { get; set; }
		public abstract string OtherDN { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole { get; set; }
		public abstract string OtherQueue { get; set; }
		public abstract int OtherTrunk { get; set; }
		public abstract string Place { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID { get; set; }
		public abstract int PrivateMsgID { get; set; }
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }
		public abstract string RemoteDN { get; set; }
		public abstract int ReferenceID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole { get; set; }
		public abstract string ServerVersion { get; set; }
		public abstract string ServerXCapabilities { get; set; }
		public abstract int SessionID { get; set; }
		public abstract string ThirdPartyDN { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole { get; set; }
		public abstract string ThirdPartyQueue { get; set; }
		public abstract int ThirdPartyTrunk { get; set; }
		public abstract string ThisDN { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole { get; set; }
		public abstract string ThisQueue { get; set; }
		public abstract int ThisTrunk { get; set; }
		public abstract int Timeout { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID { get; set; }
		public abstract int TransferredNetworkCallID { get; set; }
		public abstract int TransferredNetworkNodeID { get; set; }
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType { get; set; }
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData { get; set; }
		public abstract int UserEvent { get; set; }
		public abstract int XReferenceID { get; set; }
		public abstract string CallUuid { get; set; }
		public abstract string NewCallUuid { get; set; }
		public abstract string OriginalCallUuid { get; set; }
		public abstract string PartyUuid { get; set; }
		public abstract string RefCallUuid { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability { get; set; }
		public abstract long ServerStartTime { get; set; }
		public abstract long EventSequenceNumber { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType { get; set; }
		public abstract string SubscriptionID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory { get; set; }
		/// <summary>
		/// Time is also the only value the one-argument Create overload accepts.
		/// </summary>
		public abstract Torravan.Platform.Voice.Protocols.TServer.TimeStamp Time { get; set; }
		public abstract string DN { get; set; }
		public abstract long CMTimeStamp { get; set; }
		public abstract int PartyType { get; set; }
		public abstract int PartyState { get; set; }
		public abstract int Dbid { get; set; }
		/// <summary>
		/// The sole array-typed property; an array is a reference type, so whoever holds it can see
		/// changes made through another holder.
		/// </summary>
		public abstract byte[] ISLinkList { get; set; }
		public abstract string RefParty { get; set; }
		public abstract string CtrlParty { get; set; }
		public abstract string DialedNumber { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId OriginConnID { get; set; }
		public abstract Torravan.Platform.Voice.Protocols.TServer.ConnectionId RefConnID { get; set; }
		/// <summary>
		/// Fixed to the constant, so every instance answers "EventCallPartyAdded" regardless of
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
		/// Always 163; not virtual, so a subclass can only hide it with new, not override it.
		/// </summary>
		public int Id
		{
			get
			{
				return MessageId;
			}
		}

        /// <summary>
        /// Calls the abstract overload with both hide and truncate true; the meaning of those flags
        /// lives in the subclass.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// Virtual, unlike the other metadata accessors, so a subclass can supply an endpoint by
        /// overriding instead of writing end_point.
        /// </summary>
        public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
        {
            get
            {
                return end_point;
            }
        }

        /// <summary>
        /// Hands back the per-instance reference set by the initializer, or a value a subclass
        /// later stored in protocolDescr.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
        {
            get
            {
                return protocolDescr;
            }
        }

        public int ProtocolId
        {
            get
            {
                return protId;
            }
        }
        #endregion
		#region New operator methods

		/// <summary>
		/// Relies on the parameterless EventCallPartyAddedData constructor for every starting
		/// property value.
		/// </summary>
		public static Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring.EventCallPartyAdded Create() 
		{
			return new EventCallPartyAddedData();
		}

		/// <summary>
		/// Accepts a value for each typed property in their declared order, except ReferenceID,
		/// which has no parameter and must be set on the returned object. Long runs of same-typed
		/// parameters mean a swapped pair still compiles, so named arguments make call sites safer.
		/// </summary>
		public static Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring.EventCallPartyAdded Create( 
			string accessNumber
			, int addressInfoStatus
			, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType
			, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType
			, string agentID
			, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode
			, string aNI
			, string applicationName
			, int callID
			, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType
			, int callState
			, Torravan.Platform.Voice.Protocols.TServer.CallType callType
			, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities
			, Torravan.Platform.Voice.Protocols.TServer.Cause cause
			, int clientID
			, string collectedDigits
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID
			, string customerID
			, string dNIS
			, int errorCode
			, string errorMessage
			, Torravan.Platform.Commons.Collections.KeyValueCollection extensions
			, int fileHandle
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID
			, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode
			, string homeLocation
			, int lastCollectedDigit
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID
			, string location
			, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType
			, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType
			, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType
			, long networkCallID
			, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState
			, string networkDestDN
			, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState
			, int networkNodeID
			, string networkOrigDN
			, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole
			, string otherDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole
			, string otherQueue
			, int otherTrunk
			, string place
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID
			, int privateMsgID
			, Torravan.Platform.Commons.Collections.KeyValueCollection reasons
			, string remoteDN
			, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode
			, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType
			, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole
			, string serverVersion
			, string serverXCapabilities
			, int sessionID
			, string thirdPartyDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole
			, string thirdPartyQueue
			, int thirdPartyTrunk
			, string thisDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole
			, string thisQueue
			, int thisTrunk
			, int timeout
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID
			, int transferredNetworkCallID
			, int transferredNetworkNodeID
			, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters
			, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType
			, Torravan.Platform.Commons.Collections.KeyValueCollection userData
			, int userEvent
			, int xReferenceID
			, string callUuid
			, string newCallUuid
			, string originalCallUuid
			, string partyUuid
			, string refCallUuid
			, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability
			, long serverStartTime
			, long eventSequenceNumber
			, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType
			, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType
			, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType
			, string subscriptionID
			, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory
			, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time
			, string dN
			, long cMTimeStamp
			, int partyType
			, int partyState
			, int dbid
			, byte[] iSLinkList
			, string refParty
			, string ctrlParty
			, string dialedNumber
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId originConnID
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId refConnID
			)
		{
			// Passes every argument straight through by position. This list, the parameter list
			// above and the EventCallPartyAddedData constructor must change together, or
			// same-typed values can end up in the wrong fields.
			return new EventCallPartyAddedData(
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
				time,
				dN,
				cMTimeStamp,
				partyType,
				partyState,
				dbid,
				iSLinkList,
				refParty,
				ctrlParty,
				dialedNumber,
				originConnID,
				refConnID
				);
		}

		/// <summary>
		/// Only Time is supplied; the rest come from the EventCallPartyAddedData(TimeStamp)
		/// constructor.
		/// </summary>
		public static Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring.EventCallPartyAdded Create(Torravan.Platform.Voice.Protocols.TServer.TimeStamp time) 
		{
			return new EventCallPartyAddedData(time);
		}

		#endregion

		/// <summary>
		/// Internal, so derivation is limited to types in this assembly, such as
		/// EventCallPartyAddedData.
		/// </summary>
		internal EventCallPartyAdded() 
		{ 
		}

		/// <summary>
		/// Pairs with the indexer below; the subclass defines which field names count as present.
		/// </summary>
		public		abstract bool Contains(string name);
		/// <summary>
		/// Target of the parameterless ToString, which passes true for both arguments.
		/// </summary>
		public		abstract string ToString(bool hide, bool truncate);
		/// <summary>
		/// By-name access typed as object, so callers cast what they read; the subclass defines the
		/// name mapping and how unknown names behave.
		/// </summary>
		public		abstract object this[string name]
		{
			get;
			set;
		}
	}
}
