using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Abstract message type for the event numbered 148 in this file. Code outside this assembly
    /// can only get an instance through the static Create overloads, because the only constructor
    /// is internal. Each overload returns an EventDNBackInServiceData, which supplies every
    /// attribute, the indexer, Contains and ToString(bool, bool). SerializableAttribute is not
    /// inherited, so the concrete class must carry its own mark for the fields declared here to be
    /// serialized with it. Those fields are end_point, protocolDescr and protId. Name and Id return
    /// the constants, so they stay the same for every instance, whatever its state.
    /// </summary>
    [Serializable]
    public abstract class EventDNBackInService : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
    {

        /// <summary>
        /// Represents name of class EventDNBackInService.
        /// </summary>
        public const string MessageName = "EventDNBackInService";

        /// <summary>
        /// Represents a message code of class EventDNBackInService.
        /// </summary>
        public const int MessageId = 148;

        /// <summary>
        /// Represents the endpoint that this type of messages should be sent to.
        /// </summary>
        protected Endpoint end_point;

        
        ///<summary>
        /// Represents an attribute AccessNumber.
        ///</summary>
        public abstract System.String AccessNumber { get; set; }

        
        ///<summary>
        /// Represents an attribute AddressInfoStatus.
        ///</summary>
        public abstract System.Int32 AddressInfoStatus { get; set; }

        
        ///<summary>
        /// Represents an attribute AddressInfoType.
        ///</summary>
        public abstract AddressInfoType AddressInfoType { get; set; }

        
        ///<summary>
        /// Represents an attribute AddressType.
        ///</summary>
        public abstract AddressType AddressType { get; set; }

        
        ///<summary>
        /// Represents an attribute AgentID.
        ///</summary>
        public abstract System.String AgentID { get; set; }

        
        ///<summary>
        /// Represents an attribute AgentWorkMode.
        ///</summary>
        public abstract AgentWorkMode AgentWorkMode { get; set; }

        
        ///<summary>
        /// Represents an attribute ANI.
        ///</summary>
        public abstract System.String @ANI { get; set; }

        
        ///<summary>
        /// Represents an attribute ApplicationName.
        ///</summary>
        public abstract System.String ApplicationName { get; set; }

        
        ///<summary>
        /// Represents an attribute CallID.
        ///</summary>
        public abstract System.Int32 CallID { get; set; }

        
        ///<summary>
        /// Represents an attribute CallInfoType.
        ///</summary>
        public abstract CallInfoType CallInfoType { get; set; }

        
        ///<summary>
        /// Represents an attribute CallState.
        ///</summary>
        public abstract System.Int32 CallState { get; set; }

        
        ///<summary>
        /// Represents an attribute CallType.
        ///</summary>
        public abstract CallType CallType { get; set; }

        
        ///<summary>
        /// Represents an attribute Capabilities.
        ///</summary>
        public abstract EventMask Capabilities { get; set; }

        
        ///<summary>
        /// Represents an attribute Cause.
        ///</summary>
        public abstract Cause Cause { get; set; }

        
        ///<summary>
        /// Represents an attribute ClientID.
        ///</summary>
        public abstract System.Int32 ClientID { get; set; }

        
        ///<summary>
        /// Represents an attribute CollectedDigits.
        ///</summary>
        public abstract System.String CollectedDigits { get; set; }

        
        ///<summary>
        /// Represents an attribute ConnID.
        ///</summary>
        public abstract ConnectionId ConnID { get; set; }

        
        ///<summary>
        /// Represents an attribute CustomerID.
        ///</summary>
        public abstract System.String CustomerID { get; set; }

        
        ///<summary>
        /// Represents an attribute DNIS.
        ///</summary>
        public abstract System.String @DNIS { get; set; }

        
        ///<summary>
        /// Represents an attribute ErrorCode.
        ///</summary>
        public abstract System.Int32 ErrorCode { get; set; }

        
        ///<summary>
        /// Represents an attribute ErrorMessage.
        ///</summary>
        public abstract System.String ErrorMessage { get; set; }

        
        ///<summary>
        /// Represents an attribute Extensions.
        ///</summary>
        public abstract KeyValueCollection Extensions { get; set; }

        
        ///<summary>
        /// Represents an attribute FileHandle.
        ///</summary>
        public abstract System.Int32 FileHandle { get; set; }

        
        ///<summary>
        /// Represents an attribute FirstTransferConnID.
        ///</summary>
        public abstract ConnectionId FirstTransferConnID { get; set; }

        
        ///<summary>
        /// Represents an attribute ForwardMode.
        ///</summary>
        public abstract ForwardMode ForwardMode { get; set; }

        
        ///<summary>
        /// Represents an attribute HomeLocation.
        ///</summary>
        public abstract System.String HomeLocation { get; set; }

        
        ///<summary>
        /// Represents an attribute LastCollectedDigit.
        ///</summary>
        public abstract System.Int32 LastCollectedDigit { get; set; }

        
        ///<summary>
        /// Represents an attribute LastTransferConnID.
        ///</summary>
        public abstract ConnectionId LastTransferConnID { get; set; }

        
        ///<summary>
        /// Represents an attribute Location.
        ///</summary>
        public abstract System.String Location { get; set; }

        
        ///<summary>
        /// Represents an attribute LocationInfoType.
        ///</summary>
        public abstract LocationInfoType LocationInfoType { get; set; }

        
        ///<summary>
        /// Represents an attribute MakeCallType.
        ///</summary>
        public abstract MakeCallType MakeCallType { get; set; }

        
        ///<summary>
        /// Represents an attribute MonitorNextCallType.
        ///</summary>
        public abstract MonitorNextCallType MonitorNextCallType { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkCallID.
        ///</summary>
        public abstract System.Int64 NetworkCallID { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkCallState.
        ///</summary>
        public abstract NetworkCallState NetworkCallState { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkDestDN.
        ///</summary>
        public abstract System.String NetworkDestDN { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkDestState.
        ///</summary>
        public abstract NetworkDestState NetworkDestState { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkNodeID.
        ///</summary>
        public abstract System.Int32 NetworkNodeID { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkOrigDN.
        ///</summary>
        public abstract System.String NetworkOrigDN { get; set; }

        
        ///<summary>
        /// Represents an attribute NetworkPartyRole.
        ///</summary>
        public abstract NetworkPartyRole NetworkPartyRole { get; set; }

        
        ///<summary>
        /// Represents an attribute OtherDN.
        ///</summary>
        public abstract System.String OtherDN { get; set; }

        
        ///<summary>
        /// Represents an attribute OtherDNRole.
        ///</summary>
        public abstract DNRole OtherDNRole { get; set; }

        
        ///<summary>
        /// Represents an attribute OtherQueue.
        ///</summary>
        public abstract System.String OtherQueue { get; set; }

        
        ///<summary>
        /// Represents an attribute OtherTrunk.
        ///</summary>
        public abstract System.Int32 OtherTrunk { get; set; }

        
        ///<summary>
        /// Represents an attribute Place.
        ///</summary>
        public abstract System.String Place { get; set; }

        
        ///<summary>
        /// Represents an attribute PreviousConnID.
        ///</summary>
        public abstract ConnectionId PreviousConnID { get; set; }

        
        ///<summary>
        /// Represents an attribute PrivateMsgID.
        ///</summary>
        public abstract System.Int32 PrivateMsgID { get; set; }

        
        ///<summary>
        /// Represents an attribute Reasons.
        ///</summary>
        public abstract KeyValueCollection Reasons { get; set; }

        
        ///<summary>
        /// Represents an attribute RemoteDN.
        ///</summary>
        public abstract System.String RemoteDN { get; set; }

        
        ///<summary>
        /// Represents an attribute ReferenceID.
        ///</summary>
        public abstract System.Int32 ReferenceID { get; set; }

        
        ///<summary>
        /// Represents an attribute RegistrationCode.
        ///</summary>
        public abstract ServerRole RegistrationCode { get; set; }

        
        ///<summary>
        /// Represents an attribute RouteType.
        ///</summary>
        public abstract RouteType RouteType { get; set; }

        
        ///<summary>
        /// Represents an attribute ServerRole.
        ///</summary>
        public abstract ServerRole ServerRole { get; set; }

        
        ///<summary>
        /// Represents an attribute ServerVersion.
        ///</summary>
        public abstract System.String ServerVersion { get; set; }

        
        ///<summary>
        /// Represents an attribute ServerXCapabilities.
        ///</summary>
        public abstract System.String ServerXCapabilities { get; set; }

        
        ///<summary>
        /// Represents an attribute SessionID.
        ///</summary>
        public abstract System.Int32 SessionID { get; set; }

        
        ///<summary>
        /// Represents an attribute ThirdPartyDN.
        ///</summary>
        public abstract System.String ThirdPartyDN { get; set; }

        
        ///<summary>
        /// Represents an attribute ThirdPartyDNRole.
        ///</summary>
        public abstract DNRole ThirdPartyDNRole { get; set; }

        
        ///<summary>
        /// Represents an attribute ThirdPartyQueue.
        ///</summary>
        public abstract System.String ThirdPartyQueue { get; set; }

        
        ///<summary>
        /// Represents an attribute ThirdPartyTrunk.
        ///</summary>
        public abstract System.Int32 ThirdPartyTrunk { get; set; }

        
        ///<summary>
        /// Represents an attribute ThisDN.
        ///</summary>
        public abstract System.String ThisDN { get; set; }

        
        ///<summary>
        /// Represents an attribute ThisDNRole.
        ///</summary>
        public abstract DNRole ThisDNRole { get; set; }

        
        ///<summary>
        /// Represents an attribute ThisQueue.
        ///</summary>
        public abstract System.String ThisQueue { get; set; }

        
        ///<summary>
        /// Represents an attribute ThisTrunk.
        ///</summary>
        public abstract System.Int32 ThisTrunk { get; set; }

        
        ///<summary>
        /// Represents an attribute Timeout.
        ///</summary>
        public abstract System.Int32 Timeout { get; set; }

        
        ///<summary>
        /// Represents an attribute TransferConnID.
        ///</summary>
        public abstract ConnectionId TransferConnID { get; set; }

        
        ///<summary>
        /// Represents an attribute TransferredNetworkCallID.
        ///</summary>
        public abstract System.Int32 TransferredNetworkCallID { get; set; }

        
        ///<summary>
        /// Represents an attribute TransferredNetworkNodeID.
        ///</summary>
        public abstract System.Int32 TransferredNetworkNodeID { get; set; }

        
        ///<summary>
        /// Represents an attribute TreatmentParameters.
        ///</summary>
        public abstract KeyValueCollection TreatmentParameters { get; set; }

        
        ///<summary>
        /// Represents an attribute TreatmentType.
        ///</summary>
        public abstract TreatmentType TreatmentType { get; set; }

        
        ///<summary>
        /// Represents an attribute UserData.
        ///</summary>
        public abstract KeyValueCollection UserData { get; set; }

        
        ///<summary>
        /// Represents an attribute UserEvent.
        ///</summary>
        public abstract System.Int32 UserEvent { get; set; }

        
        ///<summary>
        /// Represents an attribute XReferenceID.
        ///</summary>
        public abstract System.Int32 XReferenceID { get; set; }

        
        ///<summary>
        /// Represents an attribute CallUuid.
        ///</summary>
        public abstract System.String CallUuid { get; set; }

        
        ///<summary>
        /// Represents an attribute NewCallUuid.
        ///</summary>
        public abstract System.String NewCallUuid { get; set; }

        
        ///<summary>
        /// Represents an attribute OriginalCallUuid.
        ///</summary>
        public abstract System.String OriginalCallUuid { get; set; }

        
        ///<summary>
        /// Represents an attribute PartyUuid.
        ///</summary>
        public abstract System.String PartyUuid { get; set; }

        
        ///<summary>
        /// Represents an attribute RefCallUuid.
        ///</summary>
        public abstract System.String RefCallUuid { get; set; }

        
        ///<summary>
        /// Represents an attribute Reliability.
        ///</summary>
        public abstract Reliability Reliability { get; set; }

        
        ///<summary>
        /// Represents an attribute ServerStartTime.
        ///</summary>
        public abstract System.Int64 ServerStartTime { get; set; }

        
        ///<summary>
        /// Represents an attribute EventSequenceNumber.
        ///</summary>
        public abstract System.Int64 EventSequenceNumber { get; set; }

        
        ///<summary>
        /// Represents an attribute MediaType.
        ///</summary>
        public abstract MediaType MediaType { get; set; }

        
        ///<summary>
        /// Represents an attribute LocalCallType.
        ///</summary>
        public abstract CallType LocalCallType { get; set; }

        
        ///<summary>
        /// Represents an attribute PropagatedCallType.
        ///</summary>
        public abstract CallType PropagatedCallType { get; set; }

        
        ///<summary>
        /// Represents an attribute SubscriptionID.
        ///</summary>
        public abstract System.String SubscriptionID { get; set; }

        
        ///<summary>
        /// Represents an attribute CallHistory.
        ///</summary>
        public abstract CallHistoryInfo CallHistory { get; set; }

        /// <summary>
        /// The Create overload that takes one argument sets only this attribute, and its summary
        /// calls that overload the one with all mandatory attributes set. This attribute has no doc
        /// comment, unlike the others. Keep it as the last parameter of the full Create overload so
        /// the two overloads stay aligned.
        /// </summary>
        public abstract TimeStamp Time { get; set; }

        /// <summary>
        /// Indexer for accessing any custom attribute of the message
        /// </summary>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Tells if a custom attribute exists
        /// </summary>      
        public abstract bool Contains(string name);

        /// <summary>
        /// Dumps the message to a user-friendly string
        /// </summary>      
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Creates a new empty message of type EventDNBackInService
        /// </summary>      
        public static EventDNBackInService Create()
        {
            // Returns a message with no attribute set here, including Time. Whatever values the
            // attributes start with come from the parameterless EventDNBackInServiceData
            // constructor. A caller that needs Time must assign it after creation.
            return new EventDNBackInServiceData();
        }

        /// <summary>
        /// Creates a new message of type EventDNBackInService with all attributes set
        /// </summary>
        public static EventDNBackInService Create(
            System.String accessNumber,
            System.Int32 addressInfoStatus,
            AddressInfoType addressInfoType,
            AddressType addressType,
            System.String agentID,
            AgentWorkMode agentWorkMode,
            System.String aNI,
            System.String applicationName,
            System.Int32 callID,
            CallInfoType callInfoType,
            System.Int32 callState,
            CallType callType,
            EventMask capabilities,
            Cause cause,
            System.Int32 clientID,
            System.String collectedDigits,
            ConnectionId connID,
            System.String customerID,
            System.String dNIS,
            System.Int32 errorCode,
            System.String errorMessage,
            KeyValueCollection extensions,
            System.Int32 fileHandle,
            ConnectionId firstTransferConnID,
            ForwardMode forwardMode,
            System.String homeLocation,
            System.Int32 lastCollectedDigit,
            ConnectionId lastTransferConnID,
            System.String location,
            LocationInfoType locationInfoType,
            MakeCallType makeCallType,
            MonitorNextCallType monitorNextCallType,
            System.Int64 networkCallID,
            NetworkCallState networkCallState,
            System.String networkDestDN,
            NetworkDestState networkDestState,
            System.Int32 networkNodeID,
            System.String networkOrigDN,
            NetworkPartyRole networkPartyRole,
            System.String otherDN,
            DNRole otherDNRole,
            System.String otherQueue,
            System.Int32 otherTrunk,
            System.String place,
            ConnectionId previousConnID,
            System.Int32 privateMsgID,
            KeyValueCollection reasons,
            System.String remoteDN,
            ServerRole registrationCode,
            RouteType routeType,
            ServerRole serverRole,
            System.String serverVersion,
            System.String serverXCapabilities,
            System.Int32 sessionID,
            System.String thirdPartyDN,
            DNRole thirdPartyDNRole,
            System.String thirdPartyQueue,
            System.Int32 thirdPartyTrunk,
            System.String thisDN,
            DNRole thisDNRole,
            System.String thisQueue,
            System.Int32 thisTrunk,
            System.Int32 timeout,
            ConnectionId transferConnID,
            System.Int32 transferredNetworkCallID,
            System.Int32 transferredNetworkNodeID,
            KeyValueCollection treatmentParameters,
            TreatmentType treatmentType,
            KeyValueCollection userData,
            System.Int32 userEvent,
            System.Int32 xReferenceID,
            System.String callUuid,
            System.String newCallUuid,
            System.String originalCallUuid,
            System.String partyUuid,
            System.String refCallUuid,
            Reliability reliability,
            System.Int64 serverStartTime,
            System.Int64 eventSequenceNumber,
            MediaType mediaType,
            CallType localCallType,
            CallType propagatedCallType,
            System.String subscriptionID,
            CallHistoryInfo callHistory,
            TimeStamp time
        )
        {
            // Arguments pass positionally in the same order as the parameter list above. Many
            // neighbours share a type: runs of String and Int32, registrationCode and serverRole
            // (both ServerRole), callType, localCallType and propagatedCallType (all CallType),
            // and several ConnectionId values. Reordering or inserting one on only one side
            // therefore still compiles but stores values under the wrong attributes. Add or move
            // parameters in this list, in the parameter list and in the data class constructor
            // together.
            return new EventDNBackInServiceData(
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
        /// Creates a new message of type EventDNBackInService with all mandatory attributes set
        /// </summary>
        public static EventDNBackInService Create(
            TimeStamp time
        )
        {
            // Only Time is passed in. All other attributes stay as the data class constructor
            // leaves them.
            return new EventDNBackInServiceData(
            time
            );
        }

        /// <summary>
        /// Used internally for initialization
        /// </summary>
        internal EventDNBackInService()
        {
        }
        
        /// <summary>
        /// Returns a string representing type of the message
        /// </summary>
        public string Name { get { return MessageName; } }

        /// <summary>
        /// Returns the code of the message
        /// </summary>
        public int Id { get { return MessageId; } }

        /// <summary>
        /// Returns the message in a user-friendly string format
        /// </summary>
        public override string ToString()
        {
            // Both flags are passed as true, so the plain string form is the hide-and-truncate
            // variant. The formatting itself lives in the abstract overload implemented by the
            // data class. Call ToString(false, false) directly when the other form is needed.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns the endpoint that this message should be sent to
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }

        /// <summary> 
        /// Contains a protocol description that includes a factory object to create messages
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// Returns a protocol description object used for message creation
        /// </summary>
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
    
        /// <summary>
        /// Returns a protocol ID of this message
        /// </summary>
        protected int protId ;
        /// <summary>
        /// Returns a protocol ID of this message
        /// </summary>
        public int ProtocolId
        {
            // protId is a protected int that this class never assigns, so ProtocolId returns 0
            // unless a derived class or other code in this assembly sets it. ProtocolDescription
            // is filled from TServerProtocolFactory.protocolDescription by a field initializer.
            // That initializer runs for every instance before any constructor body, so every
            // message shares whatever object that static holds when the instance is built.
            get
            {
                // Reads the field each time rather than caching it, so a later assignment by a
                // derived class shows up here.
                return protId;
            }
        }
    }
}
