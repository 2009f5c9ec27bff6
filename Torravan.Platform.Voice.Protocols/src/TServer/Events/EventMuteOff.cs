#pragma warning disable 1591
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The EventMuteOff notifies a client that the specified party has
	/// disabled the muting function and is no longer muted. This event
	/// is heard or seen by all parties to the call, even those parties
	/// who had the muting function off prior to this party disabling the
	/// function. This event does not mean that the call is no longer on
	/// mute; only the specified party is no longer muted. If the
	/// specified party was not muted, the event is not generated.
	/// </summary>
	public class EventMuteOff : Event
	{
		#region Constructors
		/// <summary>
		/// Constructs the instance of EventMuteOff message.
		/// </summary>
		public EventMuteOff()
			: base((int)MessageId.EvMuteOff)
		{
		}

		/// <summary>
		/// Constructs the instance of EventMuteOff message.
		/// </summary>
		/// <param name="map">The backing data structure.</param>
		internal EventMuteOff(KeyValueCollection map)
			: base(map)
		{
		}
		#endregion

		#region Properties

        /// <summary>
        /// AccessNumber: A telephone number that the customer can call directly to
        /// connect to the party (call).
        /// The AccessNumber attribute is an optional attribute and is
        /// typically used in distributed customer environments. The phone
        /// number that the call came in on will probably differ from the
        /// one that the customer would speed-dial to reach the same party.
        /// The value's maximum size (before encoding) is 48 bytes.
        /// </summary>
        public virtual string AccessNumber
        {
            // Every accessor here reads and writes through the string indexer under a key equal to
            // the property name. Renaming a property does not rename its key, and the key must
            // stay in step with the attribute table in the data class.
            get { return (string)this["AccessNumber"]; }
            // The setter stores whatever the indexer accepts. A subclass indexer can cast the
            // value, so a value of the wrong type can fail here and not at encode time.
            set { this["AccessNumber"] = value; }
        }
		/// <summary>
		/// AddressInfoStatus: This parameter explains the availability of the corresponding address information.
		/// Valid values are: 0, 1, and 3. When the address is unavailable
		/// (1), then the value should also be set to 1.
		/// </summary>
		public virtual int AddressInfoStatus
		{
			// For an int-typed attribute, the unboxing cast throws if the indexer yields null for
			// an absent attribute. The data class overrides this getter to return a default
			// instead.
			get { return (int)this["AddressInfoStatus"]; }
			set { this["AddressInfoStatus"] = value; }
		}
			
			/// <summary>
			/// AddressInfoType: This attribute represents the type of the most
			/// relevant information the server could provide in the
			/// address information in the event. This attribute can have
			/// one of the following values.
			/// AddressNotAvailable (0) - Indicates that no address information was
					/// provided. In this case the AddressInfoStatus
					/// should be assigned AddressInfoUnavailable (1).
			/// AddressAvailable (1) - Indicates the address is available
					/// and passed as expected.
			/// AddressNotValid (2) - Indicates the address type doesn't
					/// match the AddressType provided in this event.
					/// AddressInfoStatus should be assigned 0.
			/// Applicable events are EventRouteUsed and
			/// EventPartyAdded.
			/// </summary>
			public virtual AddressInfoType AddressInfoType
		{
			// Casting a boxed enum accepts any underlying int, so a wire value with no named
			// member still comes back as an AddressInfoType holding that raw number.
			get { return (AddressInfoType)this["AddressInfoType"]; }
			set { this["AddressInfoType"] = value; }
		}
			
			/// <summary>
			/// AddressType: This attribute determines how the server
			/// interprets the data found in the ThisDN, ThirdPartyDN and
			/// OtherDN attributes. This attribute can have one of the
			/// following values.
			/// DN (0) - Directory Number (default) - <CPN>.
			/// Pilot (8) - Pilot number - <CPN>.
			/// UserData (5) - User data (the size of user data should not
					/// exceed the size defined in the OTServer
					/// ProtocolMaximumMessageSize); not a DN.
					/// Applicable events are EventDialing,
					/// EventNetworkCallSucceeded, EventQueued.
					/// </summary>
					public virtual AddressType AddressType
		{
			// The summary lists DN 0, UserData 5 and Pilot 8 as values. Any other number received
			// still casts to AddressType and must be handled by callers.
			get { return (AddressType)this["AddressType"]; }
			set { this["AddressType"] = value; }
		}
		/// <summary>
		/// AgentID: (Event-processing attribute) The configured login ID of the agent
		/// associated with this DN.
		/// </summary>
		public virtual string AgentID
		{
			get { return (string)this["AgentID"]; }
			set { this["AgentID"] = value; }
		}
			
		/// <summary>
		/// AgentWorkMode: Actual work mode of the associated agent.
		/// </summary>
		public virtual AgentWorkMode AgentWorkMode
		{
			get { return (AgentWorkMode)this["AgentWorkMode"]; }
			set { this["AgentWorkMode"] = value; }
		}
		/// <summary>
		/// ANI: (Event-processing attribute) Calling Line Identification (sometimes
		/// called Automatic Number Identification). This is an optional
		/// attribute.
		/// </summary>
		public virtual string ANI
		{
			get { return (string)this["ANI"]; }
			set { this["ANI"] = value; }
		}
		/// <summary>
		/// ApplicationName: The alphanumeric logical name associated with the
		/// application that is client to the server component that sends
		/// or receives this attribute.
		/// </summary>
		public virtual string ApplicationName
		{
			get { return (string)this["ApplicationName"]; }
			set { this["ApplicationName"] = value; }
		}
		/// <summary>
		/// CallID: Server-generated unique call identification number.
		/// </summary>
		public virtual int CallID
		{
			// The attribute is an int. A server identifier above 2147483647 would not fit, so it
			// relies on the server keeping values in that range.
			get { return (int)this["CallID"]; }
			set { this["CallID"] = value; }
		}
			
		/// <summary>
		/// CallInfoType: The type of call information present in the event. Is the
		/// designated operation successful? This attribute can have one
		/// of the following values: 0 (No Call info type available); 1
		/// (Call information AttributeAddress is available); 2 (Using
		/// Misdialed Address)
		/// </summary>
		public virtual CallInfoType CallInfoType
		{
			get { return (CallInfoType)this["CallInfoType"]; }
			set { this["CallInfoType"] = value; }
		}
		/// <summary>
		/// CallState: Call state, as determined by T-Server (see Table 15 on page 285).
		/// </summary>
		public virtual int CallState
		{
			get { return (int)this["CallState"]; }
			set { this["CallState"] = value; }
		}
		/// <summary>
		/// CallType: Type of call; can be one of the following values:
		/// Inbound (1) - Inbound from the outside for this location
		/// InternalInbound (2) -
		/// Inbound call, originated at this location, ended at this
		/// location
		/// Outbound (3) - Outbound from this location
		/// </summary>
		public virtual CallType CallType
		{
			get { return (CallType)this["CallType"]; }
			set { this["CallType"] = value; }
		}
		/// <summary>
		/// Capabilities: (Event-processing attribute only. The server does not
		/// interpret this attribute and assumes it is always in OFF state)
		/// The type of capabilities the server should apply for an
		/// arriving event.
		/// </summary>
		public virtual EventMask Capabilities
		{
			// EventMask is encoded by its own codec, so the data class decodes it from the wire
			// only when it is first read.
			get { return (EventMask)this["Capabilities"]; }
			set { this["Capabilities"] = value; }
		}
		/// <summary>
		/// Cause: Provide internal reason for processing call unsuccessfully
		/// </summary>
		public virtual Cause Cause
		{
			get { return (Cause)this["Cause"]; }
			set { this["Cause"] = value; }
		}
		/// <summary>
		/// ClientID: This attribute is used to report to T-Server that the
		/// original call this DN was previously involved in with a client
		/// is being completed and all call-related data distributed in
		/// conjunction with that call could be deleted.
		/// </summary>
		public virtual int ClientID
		{
			get { return (int)this["ClientID"]; }
			set { this["ClientID"] = value; }
		}
		/// <summary>
		/// CollectedDigits: (Event-processing attribute) Digits collected by the server.
		/// </summary>
		public virtual string CollectedDigits
		{
			get { return (string)this["CollectedDigits"]; }
			set { this["CollectedDigits"] = value; }
		}
			
			/// <summary>
			/// ConnID: This call-associated identifier is assigned by the
			/// originating T-Server. This attribute can have the special
			/// values noConnection (0) or specify the actual number (1-
			/// 4294967295). Exception: can be absent, in which case the
			/// value should be interpreted as 0.For a multi-site call,
			/// when T-Server reports the call association it assigns one
			/// value to the actual call (owner's ConnID) and another
			/// value to the call association (peer's ConnID).
			/// </summary>
			public virtual ConnectionId ConnID
		{
			// ConnectionId is used because the summary gives the range 1 to 4294967295 (2^32 - 1),
			// which is wider than an int can hold. Zero stands for no connection, and an absent
			// attribute is to be read as 0 as well.
			get { return (ConnectionId)this["ConnID"]; }
			set { this["ConnID"] = value; }
		}
		/// <summary>
		/// CustomerID: The unique identifier of the customer associated with this call.
		/// </summary>
		public virtual string CustomerID
		{
			get { return (string)this["CustomerID"]; }
			set { this["CustomerID"] = value; }
		}
		/// <summary>
		/// DNIS: (Event-processing attribute) Dialed Number Information Service
		/// (sometimes called Dialed Number Identification Service).
		/// </summary>
		public virtual string DNIS
		{
			get { return (string)this["DNIS"]; }
			set { this["DNIS"] = value; }
		}
		/// <summary>
		/// ErrorCode: In a request-response message, this parameter contains error code if
		/// processing on a request failed.
		/// </summary>
		public virtual int ErrorCode
		{
			get { return (int)this["ErrorCode"]; }
			set { this["ErrorCode"] = value; }
		}
		/// <summary>
		/// ErrorMessage: In a request-response message, if IsOK=false, this parameter
		/// contains error message.
		/// </summary>
		public virtual string ErrorMessage
		{
			get { return (string)this["ErrorMessage"]; }
			set { this["ErrorMessage"] = value; }
		}
		/// <summary>
		/// Extensions: (Optional) Custom extensions.
		/// </summary>
		public virtual KeyValueCollection Extensions
		{
			// The getter returns the stored collection itself, so changes made by the caller show
			// up in this event.
			get { return (KeyValueCollection)this["Extensions"]; }
			set { this["Extensions"] = value; }
		}
		/// <summary>
		/// FileHandle: A reference to the collected-digit file opened with the CallOverflow request.
		/// </summary>
		public virtual int FileHandle
		{
			get { return (int)this["FileHandle"]; }
			set { this["FileHandle"] = value; }
		}
		/// <summary>
		/// FirstTransferConnID: Aggregated connection ID of the first consult call after a transfer.
		/// </summary>
		public virtual ConnectionId FirstTransferConnID
		{
			get { return (ConnectionId)this["FirstTransferConnID"]; }
			set { this["FirstTransferConnID"] = value; }
		}
			
		/// <summary>
		/// ForwardMode: This attribute determines how the server interprets the data
		/// in the DestinationDN attribute. This attribute can have one of
		/// the following
		/// values.
		/// Default (0) - Interpret the destination DN in order, first in
		/// the Virtual Routing Point (VRP, unless the
		/// interpretation is disabled in DN configuration options)
		/// and then in the switch.
		/// ByDestinationDN (2) - Interpret the destination DN in the
		/// switch only (not in VRP).
		/// ByDialedNumber (4) - Use the Dialed number attribute, that
		/// was previously sent in the EventRouteRequest event and
		/// not from the CallForwardMode attribute, for interpreting
		/// how to handle the call.
		/// </summary>
		public virtual ForwardMode ForwardMode
		{
			get { return (ForwardMode)this["ForwardMode"]; }
			set { this["ForwardMode"] = value; }
		}
		/// <summary>
		/// HomeLocation: The string defines the home location of the customer as
		/// classified by the database lookup. The database can be
		/// determined by the client application, but in most cases it
		/// is determined by the LocationInfoType attribute.
		/// The value's maximum size (before encoding) is 64 bytes.
		/// </summary>
		public virtual string HomeLocation
		{
			get { return (string)this["HomeLocation"]; }
			set { this["HomeLocation"] = value; }
		}
		/// <summary>
		/// LastCollectedDigit: (Event-processing attribute) The last digit collected.
		/// </summary>
		public virtual int LastCollectedDigit
		{
			get { return (int)this["LastCollectedDigit"]; }
			set { this["LastCollectedDigit"] = value; }
		}
			
		/// <summary>
		/// LastTransferConnID: Aggregated connection ID of the last consult call before the transfer.
		/// </summary>
		public virtual ConnectionId LastTransferConnID
		{
			get { return (ConnectionId)this["LastTransferConnID"]; }
			set { this["LastTransferConnID"] = value; }
		}
		/// <summary>
		/// Location: Name of a database used to determine the customer's geographic
		/// location (the LocationInfoType attribute determines the
		/// database; if absent, the name configured as default-database
		/// in the [Location-info-dbs] section is used).
		/// </summary>
		public virtual string Location
		{
			get { return (string)this["Location"]; }
			set { this["Location"] = value; }
		}
		/// <summary>
		/// LocationInfoType: This attribute defines the geographic location
		/// information the server could provide in the event. As is
		/// the case with the AddressType attribute, this attribute is
		/// defined by the requesting client. This attribute can have
		/// one of the following values.
		/// 1. LocationNotAvailable (0) - (default) no geography-
		/// dependent information is available
		/// 2. LocationBinary (1) - provides a more accurate and
		/// detailed view of a single customer and is more
		/// portable but requires more processing to use
		/// productively and is much more system-specific
		/// 3. LocationClassification (2) - classifies customers by
		/// market, geography, or other data more pertinent to
		/// a wider audience
		/// </summary>
		public virtual LocationInfoType LocationInfoType
		{
			get { return (LocationInfoType)this["LocationInfoType"]; }
			set { this["LocationInfoType"] = value; }
		}
			
		/// <summary>
		/// MakeCallType: Type of call to be made; can have the following values
		/// when specified in the TMakeCall request:
		/// Regular (0) - This call can be treated normally, in
		/// accordance with configured IVR routing strategies.
		/// Priority (1) - This call should be treated in preferential
		/// order, getting priority over other regularly made calls.
		/// Emergency (2) - This call should get immediate attention,
		/// pre-empting any other emergency calls in an emergency
		/// queue, or in front of queues if no emergency queue is
		/// available.
		/// Automatic (4) - An automatically generated call; the generating
		/// party is interested in receiving assistance in treating the
		/// call, but no preferential treatment is required. RequestWeb
		/// Callback-generated calls are an example of automatically
		/// generated calls.
		/// Automatic Priority (5) - An automatically generated call;
		/// should be processed in preference to other calls. The
		/// generating party is interested in receiving assistance in
		/// treating the call, but no preferential treatment is
		/// required.
		/// </summary>
		public virtual MakeCallType MakeCallType
		{
			get { return (MakeCallType)this["MakeCallType"]; }
			set { this["MakeCallType"] = value; }
		}
			
		/// <summary>
		/// MonitorNextCallType: This attribute indicates the type of call for
		/// which the SelrebexCTI Monitor Mode should be enabled. This
		/// can have one of the following values: 0-Local, 1-Inbound,
		/// 2-InternalInbound, 3-Outbound, 4-ThirdParty, 5-Consult,
		/// 6-Consultative. Any existing calls of this type will not be
		/// monitored.
		/// </summary>
		public virtual MonitorNextCallType MonitorNextCallType
		{
			get { return (MonitorNextCallType)this["MonitorNextCallType"]; }
			set { this["MonitorNextCallType"] = value; }
		}
		/// <summary>
		/// NetworkCallID: Network server-assigned unique call identification number (returned in the EventNetworkCallSucceeded event).
		/// </summary>
		public virtual long NetworkCallID
		{
			// NetworkCallID is a long, while TransferredNetworkCallID is an int. Values must not
			// be copied between the two without a range check.
			get { return (long)this["NetworkCallID"]; }
			set { this["NetworkCallID"] = value; }
		}
			
		/// <summary>
		/// NetworkCallState: Underlying network protocol-specific call state.
		/// </summary>
		public virtual NetworkCallState NetworkCallState
		{
			get { return (NetworkCallState)this["NetworkCallState"]; }
			set { this["NetworkCallState"] = value; }
		}
		/// <summary>
		/// NetworkDestDN: Destination DN configured in the Network server.
		/// </summary>
		public virtual string NetworkDestDN
		{
			get { return (string)this["NetworkDestDN"]; }
			set { this["NetworkDestDN"] = value; }
		}
			
		/// <summary>
		/// NetworkDestState: Network server-determined state of the destination.
		/// </summary>
		public virtual NetworkDestState NetworkDestState
		{
			get { return (NetworkDestState)this["NetworkDestState"]; }
			set { this["NetworkDestState"] = value; }
		}
		/// <summary>
		/// NetworkNodeID: Network server-assigned unique node identification number (returned in the EventNetworkCallSucceeded event).
		/// </summary>
		public virtual int NetworkNodeID
		{
			get { return (int)this["NetworkNodeID"]; }
			set { this["NetworkNodeID"] = value; }
		}
		/// <summary>
		/// NetworkOrigDN: Originating DN configured in the Network server.
		/// </summary>
		public virtual string NetworkOrigDN
		{
			get { return (string)this["NetworkOrigDN"]; }
			set { this["NetworkOrigDN"] = value; }
		}
			
		/// <summary>
		/// NetworkPartyRole: Role-in-call of a T-Server application.
		/// </summary>
		public virtual NetworkPartyRole NetworkPartyRole
		{
			get { return (NetworkPartyRole)this["NetworkPartyRole"]; }
			set { this["NetworkPartyRole"] = value; }
		}
		/// <summary>
		/// OtherDN: (Event-processing attribute) A party that is associated with this call, or who initiated this event.
		/// </summary>
		public virtual string OtherDN
		{
			get { return (string)this["OtherDN"]; }
			set { this["OtherDN"] = value; }
		}
			
		/// <summary>
		/// OtherDNRole: (Event-processing attribute) The role of the device being reported by OtherDN.
		/// </summary>
		public virtual DNRole OtherDNRole
		{
			get { return (DNRole)this["OtherDNRole"]; }
			set { this["OtherDNRole"] = value; }
		}
		/// <summary>
		/// OtherQueue, like RemoteDN and ThirdPartyQueue, has no summary, but its accessors follow
		/// the same key-equals-name rule.
		/// </summary>
		public virtual string OtherQueue
		{
			get { return (string)this["OtherQueue"]; }
			set { this["OtherQueue"] = value; }
		}
		/// <summary>
		/// OtherTrunk: (Event-processing attribute) Trunk number of another trunk; this field is optional.
		/// </summary>
		public virtual int OtherTrunk
		{
			get { return (int)this["OtherTrunk"]; }
			set { this["OtherTrunk"] = value; }
		}
		/// <summary>
		/// Place: Name of the call destination place (for example, 'Office A', or
		/// 'Customer Service Enquiry'). The value's maximum size
		/// (before encoding) is 64 bytes.
		/// </summary>
		public virtual string Place
		{
			get { return (string)this["Place"]; }
			set { this["Place"] = value; }
		}
			
		/// <summary>
		/// PreviousConnID: This call-associated identifier is assigned by a client
		/// and must be unique for the connected T-Server instance.
		/// This attribute can have the special values noConnection
		/// (0) or specify the actual number (1-4294967295).
		/// </summary>
		public virtual ConnectionId PreviousConnID
		{
			get { return (ConnectionId)this["PreviousConnID"]; }
			set { this["PreviousConnID"] = value; }
		}
		/// <summary>
		/// PrivateMsgID: Private service identifier.
		/// </summary>
		public virtual int PrivateMsgID
		{
			get { return (int)this["PrivateMsgID"]; }
			set { this["PrivateMsgID"] = value; }
		}
		/// <summary>
		/// Reasons: Additional explanation on the event being reported in the form
		/// of [key, pair] structure
		/// </summary>
		public virtual KeyValueCollection Reasons
		{
			get { return (KeyValueCollection)this["Reasons"]; }
			set { this["Reasons"] = value; }
		}
		public virtual string RemoteDN
		{
			get { return (string)this["RemoteDN"]; }
			set { this["RemoteDN"] = value; }
		}
		/// <summary>
		/// ReferenceID: Request reference identification unique to a client connection.
		/// </summary>
		public virtual int ReferenceID
		{
			get { return (int)this["ReferenceID"]; }
			set { this["ReferenceID"] = value; }
		}
		/// <summary>
		/// RegistrationCode: URS Registration Code.
		/// </summary>
		public virtual ServerRole RegistrationCode
		{
			get { return (ServerRole)this["RegistrationCode"]; }
			set { this["RegistrationCode"] = value; }
		}
			
		/// <summary>
		/// RouteType: Virtual Routing Point's routing mode; used by OCS.
		/// </summary>
		public virtual RouteType RouteType
		{
			get { return (RouteType)this["RouteType"]; }
			set { this["RouteType"] = value; }
		}
			
		/// <summary>
		/// ServerRole: Represents the role of the server component that sent this event.
		/// </summary>
		public virtual ServerRole ServerRole
		{
			get { return (ServerRole)this["ServerRole"]; }
			set { this["ServerRole"] = value; }
		}
		/// <summary>
		/// ServerVersion: Represents the version of the server component that
		/// sent this event.The value's maximum size (before encoding)
		/// is 16 bytes.
		/// </summary>
		public virtual string ServerVersion
		{
			get { return (string)this["ServerVersion"]; }
			set { this["ServerVersion"] = value; }
		}
		/// <summary>
		/// ServerXCapabilities: Lists of supported XAttributes values for various
		/// protocol objects and operations.
		/// </summary>
		public virtual string ServerXCapabilities
		{
			get { return (string)this["ServerXCapabilities"]; }
			set { this["ServerXCapabilities"] = value; }
		}
		/// <summary>
		/// SessionID: This field is available only with a multi-session
		/// (multiplexing) T-Server connection. This session-associated
		/// identifier is a unique number assigned by a client and must
		/// be unique for the connected T-Server instance.
		/// Note: Do not pass the SessionID value along different
		/// sessions.
		/// </summary>
		public virtual int SessionID
		{
			get { return (int)this["SessionID"]; }
			set { this["SessionID"] = value; }
		}
		/// <summary>
		/// ThirdPartyDN: (Event-processing attribute) The third party.
		/// </summary>
		public virtual string ThirdPartyDN
		{
			get { return (string)this["ThirdPartyDN"]; }
			set { this["ThirdPartyDN"] = value; }
		}
			
		/// <summary>
		/// ThirdPartyDNRole: (Event-processing attribute) The role-in-call for ThirdPartyDN.
		/// </summary>
		public virtual DNRole ThirdPartyDNRole
		{
			get { return (DNRole)this["ThirdPartyDNRole"]; }
			set { this["ThirdPartyDNRole"] = value; }
		}
		public virtual string ThirdPartyQueue
		{
			get { return (string)this["ThirdPartyQueue"]; }
			set { this["ThirdPartyQueue"] = value; }
		}
		/// <summary>
		/// ThirdPartyTrunk: (Event-processing attribute) Third-party trunk number (optional).
		/// </summary>
		public virtual int ThirdPartyTrunk
		{
			get { return (int)this["ThirdPartyTrunk"]; }
			set { this["ThirdPartyTrunk"] = value; }
		}
		/// <summary>
		/// ThisDN: (Event-processing attribute) The DN to which the event is reported.
		/// </summary>
		public virtual string ThisDN
		{
			get { return (string)this["ThisDN"]; }
			set { this["ThisDN"] = value; }
		}
			
		/// <summary>
		/// ThisDNRole: (Event-processing attribute) The role of the device being reported.
		/// </summary>
		public virtual DNRole ThisDNRole
		{
			get { return (DNRole)this["ThisDNRole"]; }
			set { this["ThisDNRole"] = value; }
		}
		/// <summary>
		/// ThisQueue: (Event-processing attribute) The DN to which the are being distributed.
		/// </summary>
		public virtual string ThisQueue
		{
			get { return (string)this["ThisQueue"]; }
			set { this["ThisQueue"] = value; }
		}
		/// <summary>
		/// ThisTrunk: (Event-processing attribute) ThisDN trunk number for this leg of the call.
		/// </summary>
		public virtual int ThisTrunk
		{
			get { return (int)this["ThisTrunk"]; }
			set { this["ThisTrunk"] = value; }
		}
		/// <summary>
		/// Timeout: This attribute indicates the time frame in which the socket monitoring the
		/// client connection should be closed if T-Server receives no activity from the
		/// client. The default is 60 seconds, the minimum is 1 second, and the maximum is
		/// 2147483 seconds. (The maximum value is equal to MAXINT4/1000, where MAXINT4
		/// is the maximum integer that can be represented in four bytes or Int32.MaxValue).
		/// </summary>
		public virtual int Timeout
		{
			// The doc range is 1 to 2147483 seconds. 2147483647 / 1000 = 2147483 in whole numbers,
			// which keeps the value times 1000 inside an int when converted to milliseconds.
			get { return (int)this["Timeout"]; }
			set { this["Timeout"] = value; }
		}
			
		/// <summary>
		/// TransferConnID: The aggregated default identifier for ...
		/// </summary>
		public virtual ConnectionId TransferConnID
		{
			get { return (ConnectionId)this["TransferConnID"]; }
			set { this["TransferConnID"] = value; }
		}
		/// <summary>
		/// TransferredNetworkCallID: If registered via referral list, the network call ID that
		/// the T-Server returns to identify this call.
		/// </summary>
		public virtual int TransferredNetworkCallID
		{
			get { return (int)this["TransferredNetworkCallID"]; }
			set { this["TransferredNetworkCallID"] = value; }
		}
		/// <summary>
		/// TransferredNetworkNodeID: If registered via referral list, the network node ID that
		/// the T-Server returns to identify this call.
		/// </summary>
		public virtual int TransferredNetworkNodeID
		{
			get { return (int)this["TransferredNetworkNodeID"]; }
			set { this["TransferredNetworkNodeID"] = value; }
		}
		/// <summary>
		/// TreatmentParameters: Additional parameters specific to the US services.
		/// Applicable events are EventDialing, EventQueued.
		/// The following six treatments and their attributes are defined in Hosted
		/// Matrix Messenger. Details about the applicable T-Server versions for
		/// these treatments are available from your T-Server representative.
		/// 1. Silence (CallFilteringApplyTreatmentCode=UCTCQ):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Silence
		/// 2. Dial RAN and silence (Chain) (OCTD): TreatmentParameters - key =
		/// DTMFDigits, value=10_302_311_1200+1000+0100+0+0+0+ 120
		/// 3. Dial RAN and play music (Chain) (OCTM): TreatmentParameters -
		/// key=DTMFDigits, value=10_312_31_1200+1000+0100+0+0+1100 _10
		/// 4. Dial RAN and play announcement (Chain) (OCTP):
		/// TreatmentParameters - key=DTMFDigits, value=10_313_24_1200+1000+0100+ 0+0+1100_10. Also the TreatmentType attribute should be set to f-1
		/// 5. Initiate the routing request to another ABM (ICON) (CallFilteringType=UCTCT):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Route:__ded_DN_RP_Test_RP__ocs_t
		/// 6. Make an announcement only (CallFilteringApplyTreatmentCode=UCTCP):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Announcement:<VALUE> where <VALUE> is a
		/// phone number, for example 31000.
		/// </summary>
		public virtual KeyValueCollection TreatmentParameters
		{
			// TreatmentParameters is a key-value collection decoded by its own codec, and it is
			// read lazily in the data class.
			get { return (KeyValueCollection)this["TreatmentParameters"]; }
			set { this["TreatmentParameters"] = value; }
		}
			
		/// <summary>
		/// TreatmentType: A type of treatment; can have the following values:
		/// 0 - f-0; 1 - f-1; 2 - f-2; 3 - f-3
		/// Note: Event AttributeExtensions fields are primarily intended to
		/// be used in Outbound Contact. Future releases of Universal Contact
		/// Server may use these fields for other applications.
		/// </summary>
		public virtual TreatmentType TreatmentType
		{
			get { return (TreatmentType)this["TreatmentType"]; }
			set { this["TreatmentType"] = value; }
		}
			
		/// <summary>
		/// UserData: (Event-processing attribute; set by the application)
		/// User data pairs. Using these attributes, client applications can exchange
		/// service information. In most cases, data arrives when another party is brought to a call,
		/// and this extensions are delivered from party-to-party as well.
		/// For calls that arrive through the network server (such as URS), the network server can set
		/// any UserData pairs for an incoming call. Data judgments are based on established agreements.
		/// Possible operations include suppressing ringing in extensions or shortening processing time.
		/// </summary>
		public virtual KeyValueCollection UserData
		{
			// UserData is carried from party to party, so it can be large. This is why it is
			// decoded only on first access in the data class.
			get { return (KeyValueCollection)this["UserData"]; }
			set { this["UserData"] = value; }
		}
		/// <summary>
		/// UserEvent: Allows passing user-defined information along with the event.
		/// </summary>
		public virtual int UserEvent
		{
			get { return (int)this["UserEvent"]; }
			set { this["UserEvent"] = value; }
		}
		/// <summary>
		/// XReferenceID: Reserved for future use.
		/// </summary>
		public virtual int XReferenceID
		{
			get { return (int)this["XReferenceID"]; }
			set { this["XReferenceID"] = value; }
		}
		/// <summary>
		/// CallUuid: Original Call Identifier that is attached to a call/conversation
		/// in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public virtual string CallUuid
		{
			get { return (string)this["CallUuid"]; }
			set { this["CallUuid"] = value; }
		}
		/// <summary>
		/// NewCallUuid: New Call Identifier of the consult call that is being attached
		/// to the same interaction in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public virtual string NewCallUuid
		{
			get { return (string)this["NewCallUuid"]; }
			set { this["NewCallUuid"] = value; }
		}
		/// <summary>
		/// OriginalCallUuid: Call Identifier of the base call that is being attached
		/// to the same interaction in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public virtual string OriginalCallUuid
		{
			get { return (string)this["OriginalCallUuid"]; }
			set { this["OriginalCallUuid"] = value; }
		}
		/// <summary>
		/// PartyUuid: A corresponding unique Identifier of an Interaction Party record
		/// in the Interaction Database.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public virtual string PartyUuid
		{
			get { return (string)this["PartyUuid"]; }
			set { this["PartyUuid"] = value; }
		}
		/// <summary>
		/// RefCallUuid: Represents a relation of a particular call to others in the
		/// original interaction. Denotes a linkage between a call and its original
		/// (either CallUuid or OriginalCallUuid).
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public virtual string RefCallUuid
		{
			get { return (string)this["RefCallUuid"]; }
			set { this["RefCallUuid"] = value; }
		}
			
		/// <summary>
		/// Reliability: This parameter specifies the level of reliability in receiving
		/// this event by the other server or client.
		/// </summary>
		public virtual Reliability Reliability
		{
			get { return (Reliability)this["Reliability"]; }
			set { this["Reliability"] = value; }
		}
		/// <summary>
		/// ServerStartTime: Represents the startup time of an Interaction Server.
		/// This timestamp is used along with the EventSequenceNumber attribute
		/// to guarantee a unique sequential identification for each event generated
		/// by an Interaction Server and consumed by a T-Server. Unit is milliseconds.
		/// </summary>
		public virtual long ServerStartTime
		{
			// ServerStartTime is in milliseconds. Together with EventSequenceNumber it forms the
			// pair that orders events from one server, so both values must be compared together.
			get { return (long)this["ServerStartTime"]; }
			set { this["ServerStartTime"] = value; }
		}
		/// <summary>
		/// EventSequenceNumber: Represents a particular event's sequence number
		/// (incremented internally by an Interaction Server for each new event).
		/// </summary>
		public virtual long EventSequenceNumber
		{
			get { return (long)this["EventSequenceNumber"]; }
			set { this["EventSequenceNumber"] = value; }
		}
			
		/// <summary>
		/// MediaType: This parameter determines medium that are being served by this call.
		/// </summary>
		public virtual MediaType MediaType
		{
			get { return (MediaType)this["MediaType"]; }
			set { this["MediaType"] = value; }
		}
			
		/// <summary>
		/// LocalCallType and PropagatedCallType reuse the CallType enum and are stored under their
		/// own keys, separate from CallType.
		/// </summary>
		public virtual CallType LocalCallType
		{
			get { return (CallType)this["LocalCallType"]; }
			set { this["LocalCallType"] = value; }
		}
			
		public virtual CallType PropagatedCallType
		{
			get { return (CallType)this["PropagatedCallType"]; }
			set { this["PropagatedCallType"] = value; }
		}
		/// <summary>
		/// SubscriptionID is a plain string attribute with no documented size limit here.
		/// </summary>
		public virtual string SubscriptionID
		{
			get { return (string)this["SubscriptionID"]; }
			set { this["SubscriptionID"] = value; }
		}
		/// <summary>
		/// CallHistory: This parameter contains CallId of 'related call'.
		/// </summary>
		public virtual CallHistoryInfo CallHistory
		{
			// CallHistory has no wire id in the data class's attribute table, unlike most
			// attributes. It is described there by a different AttributeInfo form.
			get { return (CallHistoryInfo)this["CallHistory"]; }
			set { this["CallHistory"] = value; }
		}
		#endregion
	}
}
