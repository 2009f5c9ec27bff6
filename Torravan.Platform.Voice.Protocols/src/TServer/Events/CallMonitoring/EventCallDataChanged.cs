/*
 * Defines the abstract contract for the TServer event message that reports changed call data. It
 * has the same property set and factory layout as EventCallCreated, but its own message name and
 * id. Every Create overload returns a new EventCallDataChangedData, which supplies the storage
 * behind the abstract properties, the name indexer, Contains and the two-flag ToString. The base
 * keeps only the endpoint, protocol id and protocol description, and exposes them through
 * read-only properties.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

/// <summary>
/// The attribute does not pass to subclasses, so EventCallDataChangedData must declare it too to be
/// serializable by the runtime serializer.
/// </summary>
[System.Serializable]
public abstract class EventCallDataChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
{
    /// <summary>
    /// These constants back Name and Id for every instance. Being const, they are embedded in
    /// calling assemblies at compile time, so editing them requires rebuilding those callers.
    /// </summary>
    public const string MessageName = "EventCallDataChanged";
    public const int MessageId = 161;

    /// <summary>
    /// Exposed through Endpoint. This class never assigns it, so it remains null unless a derived
    /// type fills it in.
    /// </summary>
    protected Endpoint end_point;
    /// <summary>
    /// Exposed through ProtocolId. It is never written here and stays 0 until derived code sets it.
    /// </summary>
    protected int protId;

	/// <summary>
	/// All fields are abstract; storage and the value seen for an unset field come from the
	/// concrete object Create returns. The full Create overload mirrors this order parameter by
	/// parameter, with ReferenceID the one property it does not take.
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
    public abstract string DN { get; set; }
    public abstract long CMTimeStamp { get; set; }
    public abstract int PartyType { get; set; }
    public abstract int PartyState { get; set; }
    public abstract int Dbid { get; set; }
    public abstract byte[] ISLinkList { get; set; }
    public abstract string RefParty { get; set; }
    public abstract string CtrlParty { get; set; }
    public abstract string DialedNumber { get; set; }
    public abstract ConnectionId OriginConnID { get; set; }
    public abstract ConnectionId RefConnID { get; set; }

    /// <summary>
    /// Name-based access whose accepted names and unknown-name behaviour are set by the derived
    /// type. Contains tests a name through the same implementation.
    /// </summary>
    public abstract object this[string name] { get; set; }
    public abstract bool Contains(string name);
    /// <summary>
    /// Called by the parameterless ToString with hide and truncate both true. The derived type
    /// decides what each flag changes in the output.
    /// </summary>
    public abstract string ToString(bool hide, bool truncate);


    /// <summary>
    /// Being internal, this constructor limits subclasses to this assembly, which leaves the Create
    /// overloads as the only way for other code to get an instance.
    /// </summary>
    internal EventCallDataChanged()
    {
    }

    /// <summary>
    /// Supplies no values, so each field holds whatever EventCallDataChangedData's parameterless
    /// constructor sets.
    /// </summary>
    public static EventCallDataChanged Create()
    {
        return new EventCallDataChangedData();
    }

    /// <summary>
    /// Passes the arguments straight through, by position, to the EventCallDataChangedData
    /// constructor in property declaration order. ReferenceID has no parameter and must be set on
    /// the result afterwards. Because long runs of parameters share int or string types, an
    /// accidental swap still compiles, so the order here and in the data constructor must change
    /// together.
    /// </summary>
    public static EventCallDataChanged Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time, string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID)
    {
        // Nothing is validated first; null references and empty values are handed to the data
        // constructor as given.
        return new EventCallDataChangedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time, dN, cMTimeStamp, partyType, partyState, dbid, iSLinkList, refParty, ctrlParty, dialedNumber, originConnID, refConnID);
    }

    /// <summary>
    /// Used when only the timestamp is available. Just the TimeStamp is forwarded, and all other
    /// fields keep the data type's starting values.
    /// </summary>
    public static EventCallDataChanged Create(TimeStamp time)
    {
        return new EventCallDataChangedData(time);
    }    

    /// <summary>
    /// Fixed for the class, so it names the kind of message and not a particular event.
    /// </summary>
    public string Name
    {
        get { return MessageName; }
    }

    public int Id
    {
        get { return MessageId;   }
    }

    /// <summary>
    /// Makes plain ToString, as used in logging or string concatenation, identical to
    /// ToString(true, true).
    /// </summary>
    public override string ToString()
    {
        return ToString(true, true);
    }
	
    /// <summary>
    /// A derived type may override this to obtain the endpoint another way. The base version just
    /// returns end_point.
    /// </summary>
    public virtual Endpoint Endpoint
    {
        get
        {
            return end_point; 
        }
    }

    /// <summary>
    /// Set for each instance from the factory's shared description before constructor bodies run.
    /// Since it is protected and writable, derived code may swap it, and ProtocolDescription
    /// reports whatever it currently holds.
    /// </summary>
    protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

    public ProtocolDescription ProtocolDescription
    {
        get
        {
            return protocolDescr;
        }
    }

    /// <summary>
    /// Returns protId as stored, so 0 means derived code never assigned a protocol id to this
    /// instance.
    /// </summary>
    public int ProtocolId
    {
        get
        {
            return protId;
        }
    }
}

}
