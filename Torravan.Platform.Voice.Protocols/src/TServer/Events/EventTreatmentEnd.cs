/*
 * Defines the abstract TServer event message named EventTreatmentEnd with id 116, reporting that a
 * treatment has finished playing and that no further treatment can be applied to the call. Callers
 * obtain instances only through the static Create overloads, each of which constructs an
 * EventTreatmentEndData and returns it typed as this base class. The many abstract parameters, the
 * name-keyed indexer, Contains and the two-flag ToString are implemented by that concrete type.
 * This class itself answers the message identity (Name, Id) and the protocol metadata
 * (ProtocolDescription, Endpoint, ProtocolId) from constants and its own fields. The protected
 * fields end_point and protId are read here but never assigned in this class, so they hold
 * whatever a subclass stores, or null and 0 otherwise.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	///<p>Indicates that playing the treatment has ended, and an 
	/// additional treatment cannot be applied to the call. See Details for more information.</p> 
	///</summary>
	[Serializable]
	public abstract class EventTreatmentEnd : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		///<summary>
		/// Message name constant
		///</summary>
		public const string MessageName = "EventTreatmentEnd";
		///<summary>
		/// Message id constant
		///</summary>
		public const  int MessageId = 116;
		///<summary>
		/// Protocol description
		///</summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// This is the only constructor and it is internal, so only types in this assembly can
		/// derive from the class. The protocolDescr field initializer runs before this empty body,
		/// so every instance starts out holding the shared TServer protocol description.
		/// </summary>
		internal EventTreatmentEnd()
		{
		}

		///<summary>
		/// Message endpoint
		///</summary>
		protected Endpoint end_point;
		///<summary>
		/// Protocol id
		///</summary>
		protected int protId;


		#region Parameters
		/// <summary>
		/// Every parameter is abstract, so storage, defaults and the handling of null or unset
		/// values belong to the subclass. The order of this list matches the parameter order of the
		/// full Create overload, which hands each argument straight to the concrete constructor.
		/// </summary>
		public abstract string AccessNumber { get; set; }
		public abstract int AddressInfoStatus { get; set; }
		public abstract AddressInfoType AddressInfoType { get; set; }
		public abstract AddressType AddressType { get; set; }
		public abstract string AgentID { get; set; }
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		public abstract string ANI { get; set; }
		public abstract string ApplicationName { get; set; }
		public abstract int CallID { get; set; }
		public abstract CallInfoType CallInfoType { get; set; }
		public abstract int CallState { get; set; }
		public abstract CallType CallType { get; set; }
		public abstract EventMask Capabilities { get; set; }
		public abstract Cause Cause { get; set; }
		public abstract int ClientID { get; set; }
		public abstract string CollectedDigits { get; set; }
		public abstract ConnectionId ConnID { get; set; }
		public abstract string CustomerID { get; set; }
		public abstract string DNIS { get; set; }
		public abstract int ErrorCode { get; set; }
		public abstract string ErrorMessage { get; set; }
		public abstract KeyValueCollection Extensions { get; set; }
		public abstract int FileHandle { get; set; }
		public abstract ConnectionId FirstTransferConnID { get; set; }
		public abstract ForwardMode ForwardMode { get; set; }
		public abstract string HomeLocation { get; set; }
		public abstract int LastCollectedDigit { get; set; }
		public abstract ConnectionId LastTransferConnID { get; set; }
		public abstract string Location { get; set; }
		public abstract LocationInfoType LocationInfoType { get; set; }
		public abstract MakeCallType MakeCallType { get; set; }
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		public abstract long NetworkCallID { get; set; }
		public abstract NetworkCallState NetworkCallState { get; set; }
		public abstract string NetworkDestDN { get; set; }
		public abstract NetworkDestState NetworkDestState { get; set; }
		public abstract int NetworkNodeID { get; set; }
		public abstract string NetworkOrigDN { get; set; }
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		public abstract string OtherDN { get; set; }
		public abstract DNRole OtherDNRole { get; set; }
		public abstract string OtherQueue { get; set; }
		public abstract int OtherTrunk { get; set; }
		public abstract string Place { get; set; }
		public abstract ConnectionId PreviousConnID { get; set; }
		public abstract int PrivateMsgID { get; set; }
		public abstract KeyValueCollection Reasons { get; set; }
		public abstract string RemoteDN { get; set; }
		public abstract int ReferenceID { get; set; }
		public abstract ServerRole RegistrationCode { get; set; }
		public abstract RouteType RouteType { get; set; }
		public abstract ServerRole ServerRole { get; set; }
		public abstract string ServerVersion { get; set; }
		public abstract string ServerXCapabilities { get; set; }
		public abstract int SessionID { get; set; }
		public abstract string ThirdPartyDN { get; set; }
		public abstract DNRole ThirdPartyDNRole { get; set; }
		public abstract string ThirdPartyQueue { get; set; }
		public abstract int ThirdPartyTrunk { get; set; }
		public abstract string ThisDN { get; set; }
		public abstract DNRole ThisDNRole { get; set; }
		public abstract string ThisQueue { get; set; }
		public abstract int ThisTrunk { get; set; }
		public abstract int Timeout { get; set; }
		public abstract ConnectionId TransferConnID { get; set; }
		public abstract int TransferredNetworkCallID { get; set; }
		public abstract int TransferredNetworkNodeID { get; set; }
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		public abstract TreatmentType TreatmentType { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		public abstract int UserEvent { get; set; }
		public abstract int XReferenceID { get; set; }
		public abstract string CallUuid { get; set; }
		public abstract string NewCallUuid { get; set; }
		public abstract string OriginalCallUuid { get; set; }
		public abstract string PartyUuid { get; set; }
		public abstract string RefCallUuid { get; set; }
		public abstract Reliability Reliability { get; set; }
		public abstract long ServerStartTime { get; set; }
		public abstract long EventSequenceNumber { get; set; }
		public abstract MediaType MediaType { get; set; }
		public abstract CallType LocalCallType { get; set; }
		public abstract CallType PropagatedCallType { get; set; }
		public abstract string SubscriptionID { get; set; }
		public abstract CallHistoryInfo CallHistory { get; set; }
		public abstract TimeStamp Time { get; set; }
		/// <summary>
		/// Gives name-keyed access to the parameters. Which names are recognised, and what happens
		/// for an unknown name or a null value, is decided by the subclass.
		/// </summary>
		public abstract object this[string name] { get; set; }
		/// <summary>
		/// Lets a caller check whether a named parameter is present before reading it through the
		/// indexer.
		/// </summary>
		public abstract bool Contains(string name);
		/// <summary>
		/// The parameterless ToString below calls this overload with both flags set to true.
		/// Callers who need different output call this overload directly with their own flag
		/// values.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		#endregion

		#region IMessage Members

		/// <summary>
		/// 
		/// </summary>
		/// <returns>The new instance of the Message.</returns>
		public static EventTreatmentEnd Create()
		{
			// Uses the parameterless constructor of EventTreatmentEndData and returns the result
			// typed as the abstract base, so callers depend only on the members declared here.
			return new EventTreatmentEndData();
		}

		///<summary>
		///Creates a new instance of the Message 'EventTreatmentEnd' with id = 116
		///</summary>
		///<returns>The new instance of the Message.</returns>
		public static EventTreatmentEnd Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Passes each argument, in the same position, to the EventTreatmentEndData
			// constructor. Many neighbouring parameters share a type (string, int, ConnectionId,
			// KeyValueCollection), so swapping two of them still compiles. Any reordering here
			// must therefore match that constructor exactly, or values land in the wrong fields
			// with no error.
			return new EventTreatmentEndData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}
		///<summary>
		///Creates a new instance of the Message 'EventTreatmentEnd' with id = 116
		///</summary>
		///<returns>The new instance of the Message.</returns>
		public static EventTreatmentEnd Create(TimeStamp time)
		{
			// Use this when only the event time is known. Every other parameter takes whatever the
			// EventTreatmentEndData(TimeStamp) constructor gives it.
			return new EventTreatmentEndData(time);
		}


		/// <summary>
		/// /// <returns>The name of the Message.</returns>
		/// </summary>
		public string Name
		{
			// Returns the constant MessageName. The property is not virtual, so every instance
			// reports the same name whatever its subclass.
			get { return MessageName; }
		}

		/// <summary>
		/// /// <returns>The id of the Message.</returns>
		/// </summary>
		public int Id
		{
			// Returns the constant 116, whereas EventTreatmentNotApplied returns 115, so the two
			// treatment events can be told apart by Id.
			get { return MessageId; }
		}

		#endregion

		public override string ToString()
		{
			// The default string form hands off to the abstract ToString(hide, truncate) overload
			// with both arguments set to true.
			return ToString(true, true);
		}


		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// /// <returns>The endpoint of the Message.</returns>
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This property is virtual, so a subclass can supply the endpoint some other way. As
			// written, it returns the protected end_point field, which remains null unless a
			// subclass assigns it.
			get { return end_point; }
		}

		/// <summary>
		/// /// <returns>The protocol description.</returns>
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			// Returns the reference captured from TServerProtocolFactory.protocolDescription when
			// the instance was created. Reassigning that static field later does not affect
			// existing instances unless protocolDescr is also reassigned.
			get { return protocolDescr; }
		}

		/// <summary>
		/// /// <returns>The id of the Protocol.</returns>
		/// </summary>
		public int ProtocolId
		{
			// Reads protId, which nothing in this class sets, so it stays 0 unless a subclass
			// stores a value.
			get { return protId; }
		}

		#endregion
	}
}
