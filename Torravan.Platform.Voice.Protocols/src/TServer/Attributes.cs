/*
 * Holds the string keys under which event data is stored and looked up, one constant per
 * attribute, and each one's text is exactly its own identifier. As internal const fields, their
 * text is compiled into every use within the assembly. The code that stores a value and the
 * property that reads it therefore agree only because both go through the same constant.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Attribute names under which event data classes keep their values: each is the name of the
	/// property that reads it, as the other data classes write them out.
	/// </summary>
	internal static class Attributes
	{
		/// <summary>
		/// Each value must stay equal to its identifier. Identifiers in a class are unique, so this
		/// rule keeps every key distinct. Editing one string changes the key for every user of that
		/// constant at once, but data already held under the old text would no longer be found.
		/// </summary>
		public const string AccessNumber = "AccessNumber";
		public const string AddressInfoStatus = "AddressInfoStatus";
		public const string AddressInfoType = "AddressInfoType";
		public const string AddressType = "AddressType";
		public const string AgentID = "AgentID";
		public const string AgentWorkMode = "AgentWorkMode";
		public const string ANI = "ANI";
		public const string ApplicationName = "ApplicationName";
		public const string CallID = "CallID";
		public const string CallInfoType = "CallInfoType";
		public const string CallState = "CallState";
		public const string CallType = "CallType";
		public const string Capabilities = "Capabilities";
		public const string Cause = "Cause";
		public const string ClientID = "ClientID";
		public const string CollectedDigits = "CollectedDigits";
		/// <summary>
		/// Each of these is a separate key. A lookup with ConnID finds nothing stored under
		/// PreviousConnID, TransferConnID or the other ConnID keys, because only exact text is
		/// compared through these constants.
		/// </summary>
		public const string ConnID = "ConnID";
		public const string CustomerID = "CustomerID";
		public const string DNIS = "DNIS";
		public const string ErrorCode = "ErrorCode";
		public const string ErrorMessage = "ErrorMessage";
		public const string Extensions = "Extensions";
		public const string FileHandle = "FileHandle";
		public const string FirstTransferConnID = "FirstTransferConnID";
		public const string ForwardMode = "ForwardMode";
		public const string HomeLocation = "HomeLocation";
		public const string LastCollectedDigit = "LastCollectedDigit";
		public const string LastTransferConnID = "LastTransferConnID";
		public const string Location = "Location";
		public const string LocationInfoType = "LocationInfoType";
		public const string MakeCallType = "MakeCallType";
		public const string MonitorNextCallType = "MonitorNextCallType";
		public const string NetworkCallID = "NetworkCallID";
		public const string NetworkCallState = "NetworkCallState";
		public const string NetworkDestDN = "NetworkDestDN";
		public const string NetworkDestState = "NetworkDestState";
		public const string NetworkNodeID = "NetworkNodeID";
		public const string NetworkOrigDN = "NetworkOrigDN";
		public const string NetworkPartyRole = "NetworkPartyRole";
		public const string OtherDN = "OtherDN";
		public const string OtherDNRole = "OtherDNRole";
		public const string OtherQueue = "OtherQueue";
		public const string OtherTrunk = "OtherTrunk";
		public const string Place = "Place";
		public const string PreviousConnID = "PreviousConnID";
		public const string PrivateMsgID = "PrivateMsgID";
		public const string Reasons = "Reasons";
		public const string RemoteDN = "RemoteDN";
		/// <summary>
		/// The list is not strictly alphabetical, since RegistrationCode follows RemoteDN. Position
		/// carries no meaning: only the string value is used, so members can be moved or inserted
		/// anywhere without effect.
		/// </summary>
		public const string RegistrationCode = "RegistrationCode";
		public const string RouteType = "RouteType";
		public const string ServerRole = "ServerRole";
		public const string ServerVersion = "ServerVersion";
		public const string ServerXCapabilities = "ServerXCapabilities";
		public const string SessionID = "SessionID";
		public const string ThirdPartyDN = "ThirdPartyDN";
		public const string ThirdPartyDNRole = "ThirdPartyDNRole";
		public const string ThirdPartyQueue = "ThirdPartyQueue";
		public const string ThirdPartyTrunk = "ThirdPartyTrunk";
		public const string ThisDN = "ThisDN";
		public const string ThisDNRole = "ThisDNRole";
		public const string ThisQueue = "ThisQueue";
		public const string ThisTrunk = "ThisTrunk";
		public const string Timeout = "Timeout";
		public const string TransferConnID = "TransferConnID";
		public const string TransferredNetworkCallID = "TransferredNetworkCallID";
		public const string TransferredNetworkNodeID = "TransferredNetworkNodeID";
		public const string TreatmentParameters = "TreatmentParameters";
		public const string TreatmentType = "TreatmentType";
		public const string UserData = "UserData";
		public const string UserEvent = "UserEvent";
		public const string XReferenceID = "XReferenceID";
		/// <summary>
		/// The members from here on follow the same scheme. A new attribute only needs a constant
		/// whose text matches its identifier, added at any point in the class.
		/// </summary>
		public const string CallUuid = "CallUuid";
		public const string NewCallUuid = "NewCallUuid";
		public const string OriginalCallUuid = "OriginalCallUuid";
		public const string PartyUuid = "PartyUuid";
		public const string RefCallUuid = "RefCallUuid";
		public const string Reliability = "Reliability";
		public const string ServerStartTime = "ServerStartTime";
		public const string EventSequenceNumber = "EventSequenceNumber";
		public const string MediaType = "MediaType";
		public const string LocalCallType = "LocalCallType";
		public const string PropagatedCallType = "PropagatedCallType";
		public const string SubscriptionID = "SubscriptionID";
		public const string CallHistory = "CallHistory";
		public const string Time = "Time";
		/// <summary>
		/// ReferenceID and XReferenceID are different keys. A value stored under one is never
		/// returned by a lookup with the other, because the texts differ.
		/// </summary>
		public const string ReferenceID = "ReferenceID";
	}
}
