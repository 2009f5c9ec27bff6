/*
 * Carries the attributes of an agent-logout event in one name-keyed dictionary. Each attribute has
 * a strongly typed property that reads and writes that dictionary under the property's own name.
 * Plain attributes are stored and read directly. Attributes registered in the static table with a
 * codec are decoded on first read by a lazy parser that holds a reference back to this object. The
 * static table maps each name to its type, wire name and code, and every instance shares it, while
 * the string indexer and Contains give name-based access that also reaches attributes still held
 * in encoded form.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	using Torravan.Platform.Voice.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;

	/// <summary>
	/// The class's state lives almost entirely in the instance dictionary, and each inherited
	/// EventAgentLogout member it overrides goes through that dictionary. Because the class is
	/// Serializable, instance fields are serialized with the object. The static attribute table is
	/// not serialized; it is built by the static constructor in whichever process loads the type.
	/// </summary>
	[Serializable]
	internal sealed class EventAgentLogoutData : EventAgentLogout, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Per-type metadata keyed by the same strings the properties use. The static constructor
		/// fills it once, before any instance exists, and all instances then share it. It is a
		/// plain Hashtable exposed through AttrsInfo, so a change made through any instance is seen
		/// by every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Decoder for attributes still held in encoded form. The parameterless constructor creates
		/// it with this object as its argument, and every other constructor chains to that one, so
		/// the field is set before any getter runs. The lazy getters call HasAttribute and Parse on
		/// it, then read the dictionary for the decoded value.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Returns the same parser instance the getters and the indexer use, not a new one. A
		/// caller working through it therefore acts on the same pending encoded attributes as the
		/// getters.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		/// <summary>
		/// Passes the caller's enum type and integer value straight to TServerEnumDescription. No
		/// attribute of this instance is consulted.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Single store for every attribute value, keyed by the property name string.
		/// HybridDictionary keeps a small list for a few entries and switches to a hash table as it
		/// grows. Its default keys are case-sensitive, so "agentid" and "AgentID" are different
		/// entries. Presence matters here: getters fall back to a default only when the key is
		/// absent, and a later set overwrites the earlier value under the same key rather than
		/// adding a second entry.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private ArrayList packagers;

		/// <summary>
		/// Shows the plain getter pattern used by most properties. If the key is present, the
		/// stored object is cast and returned; otherwise NullValues supplies the fallback for the
		/// declared type. A key that holds null counts as present, as after AccessNumber = null or
		/// the full constructor with a null argument, so null comes back instead of the fallback.
		/// </summary>
		public override String AccessNumber
		{
			get { return properties.Contains("AccessNumber") ? (String)properties["AccessNumber"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["AccessNumber"] = value; }
		}
		/// <summary>
		/// Value-type getters unbox the stored object, which must be exactly an Int32. If a caller
		/// puts a long such as 5L into Properties under this key, the cast throws
		/// InvalidCastException on read, even though the number would fit. A value written through
		/// this setter is already an Int32, so it always unboxes cleanly.
		/// </summary>
		public override Int32 AddressInfoStatus
		{
			get { return properties.Contains("AddressInfoStatus") ? (Int32)properties["AddressInfoStatus"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["AddressInfoStatus"] = value; }
		}
		public override AddressInfoType AddressInfoType
		{
			get { return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); }
			set { properties["AddressInfoType"] = value; }
		}
		public override AddressType AddressType
		{
			get { return properties.Contains("AddressType") ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType)); }
			set { properties["AddressType"] = value; }
		}
		public override String AgentID
		{
			get { return properties.Contains("AgentID") ? (String)properties["AgentID"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["AgentID"] = value; }
		}
		public override AgentWorkMode AgentWorkMode
		{
			get { return properties.Contains("AgentWorkMode") ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); }
			set { properties["AgentWorkMode"] = value; }
		}
		public override String ANI
		{
			get { return properties.Contains("ANI") ? (String)properties["ANI"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ANI"] = value; }
		}
		public override String ApplicationName
		{
			get { return properties.Contains("ApplicationName") ? (String)properties["ApplicationName"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ApplicationName"] = value; }
		}
		public override Int32 CallID
		{
			get { return properties.Contains("CallID") ? (Int32)properties["CallID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["CallID"] = value; }
		}
		public override CallInfoType CallInfoType
		{
			get { return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); }
			set { properties["CallInfoType"] = value; }
		}
		public override Int32 CallState
		{
			get { return properties.Contains("CallState") ? (Int32)properties["CallState"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["CallState"] = value; }
		}
		public override CallType CallType
		{
			get { return properties.Contains("CallType") ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["CallType"] = value; }
		}
		/// <summary>
		/// First of the lazily decoded properties. The same steps appear for each attribute that
		/// the static table registers with a CodecAttributeInfo. Trace: on a received event whose
		/// encoded data holds Capabilities, there is no dictionary entry yet, so HasAttribute is
		/// true and Contains is false. Parse("Capabilities") runs, and the cast below reads
		/// whatever the parse left in the dictionary. On a second read the entry exists, so no
		/// parse happens.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// The Contains check does two things. It keeps a value assigned through the setter
				// from being replaced by the encoded one, and it stops repeated parsing once an
				// entry exists. If Parse leaves no entry, the next line returns the default, and
				// the next read tries Parse again.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) lazyParser.Parse("Capabilities");
				return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			// Assigning here makes the key present, so the lazy branch above is skipped from then
			// on, even if the parser still reports the attribute.
			set { properties["Capabilities"] = value; }
		}
		public override Cause Cause
		{
			get { return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause)); }
			set { properties["Cause"] = value; }
		}
		public override Int32 ClientID
		{
			get { return properties.Contains("ClientID") ? (Int32)properties["ClientID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["ClientID"] = value; }
		}
		public override String CollectedDigits
		{
			get { return properties.Contains("CollectedDigits") ? (String)properties["CollectedDigits"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["CollectedDigits"] = value; }
		}
		/// <summary>
		/// Lazy like Capabilities, but the static table names ConnectionIdCodec for it. The same
		/// pattern covers FirstTransferConnID, LastTransferConnID, PreviousConnID and
		/// TransferConnID, each checked and parsed under its own key.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) lazyParser.Parse("ConnID");
				return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}
		public override String CustomerID
		{
			get { return properties.Contains("CustomerID") ? (String)properties["CustomerID"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["CustomerID"] = value; }
		}
		public override String DNIS
		{
			get { return properties.Contains("DNIS") ? (String)properties["DNIS"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["DNIS"] = value; }
		}
		public override Int32 ErrorCode
		{
			get { return properties.Contains("ErrorCode") ? (Int32)properties["ErrorCode"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["ErrorCode"] = value; }
		}
		public override String ErrorMessage
		{
			get { return properties.Contains("ErrorMessage") ? (String)properties["ErrorMessage"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ErrorMessage"] = value; }
		}
		/// <summary>
		/// KeyValueCollection attribute that the static table ties to KeyValueCodec, as are
		/// Reasons, TreatmentParameters and UserData. The getter hands back the stored collection
		/// object itself. After Extensions = kv, the getter returns kv, and changes made to kv show
		/// up in the event's dictionary without a further assignment.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) lazyParser.Parse("Extensions");
				return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}
		public override Int32 FileHandle
		{
			get { return properties.Contains("FileHandle") ? (Int32)properties["FileHandle"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["FileHandle"] = value; }
		}
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) lazyParser.Parse("FirstTransferConnID");
				return properties.Contains("FirstTransferConnID") ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["FirstTransferConnID"] = value; }
		}
		public override ForwardMode ForwardMode
		{
			get { return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); }
			set { properties["ForwardMode"] = value; }
		}
		public override String HomeLocation
		{
			get { return properties.Contains("HomeLocation") ? (String)properties["HomeLocation"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["HomeLocation"] = value; }
		}
		public override Int32 LastCollectedDigit
		{
			get { return properties.Contains("LastCollectedDigit") ? (Int32)properties["LastCollectedDigit"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["LastCollectedDigit"] = value; }
		}
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) lazyParser.Parse("LastTransferConnID");
				return properties.Contains("LastTransferConnID") ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["LastTransferConnID"] = value; }
		}
		public override String Location
		{
			get { return properties.Contains("Location") ? (String)properties["Location"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["Location"] = value; }
		}
		public override LocationInfoType LocationInfoType
		{
			get { return properties.Contains("LocationInfoType") ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); }
			set { properties["LocationInfoType"] = value; }
		}
		public override MakeCallType MakeCallType
		{
			get { return properties.Contains("MakeCallType") ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); }
			set { properties["MakeCallType"] = value; }
		}
		public override MonitorNextCallType MonitorNextCallType
		{
			get { return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); }
			set { properties["MonitorNextCallType"] = value; }
		}
		/// <summary>
		/// NetworkCallID is stored as Int64, while TransferredNetworkCallID further down is Int32.
		/// A value moved between the two needs an explicit conversion. Putting an Int32 under this
		/// key through Properties would make the unboxing cast here throw.
		/// </summary>
		public override Int64 NetworkCallID
		{
			get { return properties.Contains("NetworkCallID") ? (Int64)properties["NetworkCallID"] : (Int64)NullValues.GetDefault(typeof(Int64)); }
			set { properties["NetworkCallID"] = value; }
		}
		public override NetworkCallState NetworkCallState
		{
			get { return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); }
			set { properties["NetworkCallState"] = value; }
		}
		public override String NetworkDestDN
		{
			get { return properties.Contains("NetworkDestDN") ? (String)properties["NetworkDestDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["NetworkDestDN"] = value; }
		}
		public override NetworkDestState NetworkDestState
		{
			get { return properties.Contains("NetworkDestState") ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); }
			set { properties["NetworkDestState"] = value; }
		}
		public override Int32 NetworkNodeID
		{
			get { return properties.Contains("NetworkNodeID") ? (Int32)properties["NetworkNodeID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["NetworkNodeID"] = value; }
		}
		public override String NetworkOrigDN
		{
			get { return properties.Contains("NetworkOrigDN") ? (String)properties["NetworkOrigDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["NetworkOrigDN"] = value; }
		}
		public override NetworkPartyRole NetworkPartyRole
		{
			get { return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); }
			set { properties["NetworkPartyRole"] = value; }
		}
		public override String OtherDN
		{
			get { return properties.Contains("OtherDN") ? (String)properties["OtherDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["OtherDN"] = value; }
		}
		public override DNRole OtherDNRole
		{
			get { return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["OtherDNRole"] = value; }
		}
		public override String OtherQueue
		{
			get { return properties.Contains("OtherQueue") ? (String)properties["OtherQueue"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["OtherQueue"] = value; }
		}
		public override Int32 OtherTrunk
		{
			get { return properties.Contains("OtherTrunk") ? (Int32)properties["OtherTrunk"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["OtherTrunk"] = value; }
		}
		public override String Place
		{
			get { return properties.Contains("Place") ? (String)properties["Place"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["Place"] = value; }
		}
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) lazyParser.Parse("PreviousConnID");
				return properties.Contains("PreviousConnID") ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["PreviousConnID"] = value; }
		}
		public override Int32 PrivateMsgID
		{
			get { return properties.Contains("PrivateMsgID") ? (Int32)properties["PrivateMsgID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["PrivateMsgID"] = value; }
		}
		/// <summary>
		/// Reasons follows the KeyValueCodec path described at Extensions. When the encoded data
		/// lacks Reasons, HasAttribute is false, Parse is skipped, and the getter returns the
		/// default straight away.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) lazyParser.Parse("Reasons");
				return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}
		public override String RemoteDN
		{
			get { return properties.Contains("RemoteDN") ? (String)properties["RemoteDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["RemoteDN"] = value; }
		}
		/// <summary>
		/// This key is the one read and written by RetrieveReference and UpdateReference. Those
		/// methods test whether the key is present rather than comparing against the default value.
		/// </summary>
		public override Int32 ReferenceID
		{
			get { return properties.Contains("ReferenceID") ? (Int32)properties["ReferenceID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["ReferenceID"] = value; }
		}
		/// <summary>
		/// RegistrationCode uses the ServerRole enum type but has its own dictionary key, so it is
		/// independent of the ServerRole property. Setting one leaves the other absent and
		/// defaulted.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get { return properties.Contains("RegistrationCode") ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["RegistrationCode"] = value; }
		}
		public override RouteType RouteType
		{
			get { return properties.Contains("RouteType") ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType)); }
			set { properties["RouteType"] = value; }
		}
		public override ServerRole ServerRole
		{
			get { return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["ServerRole"] = value; }
		}
		public override String ServerVersion
		{
			get { return properties.Contains("ServerVersion") ? (String)properties["ServerVersion"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ServerVersion"] = value; }
		}
		public override String ServerXCapabilities
		{
			get { return properties.Contains("ServerXCapabilities") ? (String)properties["ServerXCapabilities"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ServerXCapabilities"] = value; }
		}
		public override Int32 SessionID
		{
			get { return properties.Contains("SessionID") ? (Int32)properties["SessionID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["SessionID"] = value; }
		}
		public override String ThirdPartyDN
		{
			get { return properties.Contains("ThirdPartyDN") ? (String)properties["ThirdPartyDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ThirdPartyDN"] = value; }
		}
		public override DNRole ThirdPartyDNRole
		{
			get { return properties.Contains("ThirdPartyDNRole") ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThirdPartyDNRole"] = value; }
		}
		public override String ThirdPartyQueue
		{
			get { return properties.Contains("ThirdPartyQueue") ? (String)properties["ThirdPartyQueue"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ThirdPartyQueue"] = value; }
		}
		public override Int32 ThirdPartyTrunk
		{
			get { return properties.Contains("ThirdPartyTrunk") ? (Int32)properties["ThirdPartyTrunk"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["ThirdPartyTrunk"] = value; }
		}
		public override String ThisDN
		{
			get { return properties.Contains("ThisDN") ? (String)properties["ThisDN"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ThisDN"] = value; }
		}
		public override DNRole ThisDNRole
		{
			get { return properties.Contains("ThisDNRole") ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThisDNRole"] = value; }
		}
		public override String ThisQueue
		{
			get { return properties.Contains("ThisQueue") ? (String)properties["ThisQueue"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["ThisQueue"] = value; }
		}
		public override Int32 ThisTrunk
		{
			get { return properties.Contains("ThisTrunk") ? (Int32)properties["ThisTrunk"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["ThisTrunk"] = value; }
		}
		public override Int32 Timeout
		{
			get { return properties.Contains("Timeout") ? (Int32)properties["Timeout"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["Timeout"] = value; }
		}
		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) lazyParser.Parse("TransferConnID");
				return properties.Contains("TransferConnID") ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["TransferConnID"] = value; }
		}
		public override Int32 TransferredNetworkCallID
		{
			get { return properties.Contains("TransferredNetworkCallID") ? (Int32)properties["TransferredNetworkCallID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["TransferredNetworkCallID"] = value; }
		}
		public override Int32 TransferredNetworkNodeID
		{
			get { return properties.Contains("TransferredNetworkNodeID") ? (Int32)properties["TransferredNetworkNodeID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["TransferredNetworkNodeID"] = value; }
		}
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) lazyParser.Parse("TreatmentParameters");
				return properties.Contains("TreatmentParameters") ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["TreatmentParameters"] = value; }
		}
		public override TreatmentType TreatmentType
		{
			get { return properties.Contains("TreatmentType") ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); }
			set { properties["TreatmentType"] = value; }
		}
		public override KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) lazyParser.Parse("UserData");
				return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["UserData"] = value; }
		}
		public override Int32 UserEvent
		{
			get { return properties.Contains("UserEvent") ? (Int32)properties["UserEvent"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["UserEvent"] = value; }
		}
		public override Int32 XReferenceID
		{
			get { return properties.Contains("XReferenceID") ? (Int32)properties["XReferenceID"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
			set { properties["XReferenceID"] = value; }
		}
		public override String CallUuid
		{
			get { return properties.Contains("CallUuid") ? (String)properties["CallUuid"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["CallUuid"] = value; }
		}
		public override String NewCallUuid
		{
			get { return properties.Contains("NewCallUuid") ? (String)properties["NewCallUuid"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["NewCallUuid"] = value; }
		}
		public override String OriginalCallUuid
		{
			get { return properties.Contains("OriginalCallUuid") ? (String)properties["OriginalCallUuid"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["OriginalCallUuid"] = value; }
		}
		public override String PartyUuid
		{
			get { return properties.Contains("PartyUuid") ? (String)properties["PartyUuid"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["PartyUuid"] = value; }
		}
		public override String RefCallUuid
		{
			get { return properties.Contains("RefCallUuid") ? (String)properties["RefCallUuid"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["RefCallUuid"] = value; }
		}
		public override Reliability Reliability
		{
			get { return properties.Contains("Reliability") ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability)); }
			set { properties["Reliability"] = value; }
		}
		/// <summary>
		/// ServerStartTime and EventSequenceNumber are Int64 values with no codec entry, so their
		/// getters never parse. If the encoded data held them but nothing has stored them yet, the
		/// typed getter returns the default. The string indexer is the path that parses on demand
		/// for such names.
		/// </summary>
		public override Int64 ServerStartTime
		{
			get { return properties.Contains("ServerStartTime") ? (Int64)properties["ServerStartTime"] : (Int64)NullValues.GetDefault(typeof(Int64)); }
			set { properties["ServerStartTime"] = value; }
		}
		public override Int64 EventSequenceNumber
		{
			get { return properties.Contains("EventSequenceNumber") ? (Int64)properties["EventSequenceNumber"] : (Int64)NullValues.GetDefault(typeof(Int64)); }
			set { properties["EventSequenceNumber"] = value; }
		}
		public override MediaType MediaType
		{
			get { return properties.Contains("MediaType") ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType)); }
			set { properties["MediaType"] = value; }
		}
		/// <summary>
		/// LocalCallType and PropagatedCallType share the CallType enum with the CallType property,
		/// but each has its own key. The three values are stored and defaulted separately.
		/// </summary>
		public override CallType LocalCallType
		{
			get { return properties.Contains("LocalCallType") ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType
		{
			get { return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["PropagatedCallType"] = value; }
		}
		public override String SubscriptionID
		{
			get { return properties.Contains("SubscriptionID") ? (String)properties["SubscriptionID"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["SubscriptionID"] = value; }
		}
		/// <summary>
		/// CallHistory has no lazy branch. In the static table it uses the shorter AttributeInfo
		/// overload, without the Attribute name prefix used for the wire attributes. It is also
		/// missing from the indexer's setter, so it can be assigned only through this property,
		/// Properties or the full constructor.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get { return properties.Contains("CallHistory") ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); }
			set { properties["CallHistory"] = value; }
		}
		/// <summary>
		/// Time can be supplied by the single-argument constructor as well as here. Like
		/// CallHistory, it uses the shorter AttributeInfo overload and is not handled by the
		/// indexer's setter.
		/// </summary>
		public override TimeStamp Time
		{
			get { return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); }
			set { properties["Time"] = value; }
		}

		/// <summary>
		/// Exposes the live dictionary, not a copy. Writes through it skip the casts in the setters
		/// and the indexer, so a wrongly typed value fails only later, when a typed getter unboxes
		/// or casts it.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}
		/// <summary>
		/// Returns the shared static table; every instance returns the same object.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo;}
		}

		/// <summary>
		/// Every other constructor chains here, so the lazy parser exists before any attribute is
		/// stored. Field initializers have already created the dictionary by the time this body
		/// hands the half-built instance to the parser.
		/// </summary>
		public EventAgentLogoutData()
		{
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Explicit implementation, reachable only through an IEndpointSupport reference. The
		/// getter reads the inherited Endpoint property, while the setter writes the inherited
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field with no check, so null is
		/// accepted and replaces any earlier value.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Writes the caller's number into the inherited protId field; repeated calls overwrite it.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}
        
		/// <summary>
		/// Returns null rather than the Int32 default when no ReferenceID has been stored, so
		/// callers can tell a missing reference from a stored zero. Example: after
		/// UpdateReference(17) this returns a boxed 17, while on a fresh instance it returns null.
		/// Only the dictionary is checked, so a value the parser holds but has not stored is
		/// reported as absent.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return ReferenceID;
		}
	
		/// <summary>
		/// A null argument is ignored, leaving any stored ReferenceID as it was. Any other argument
		/// is unboxed as Int32, so a boxed long or a string throws InvalidCastException. A boxed
		/// int such as 17 goes through the typed setter and is later returned by RetrieveReference.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceID = (Int32) reference;
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used, so
		/// attrsInfo is complete before any getter, indexer or parser consults it. Each key equals
		/// a property name used as a dictionary key. When adding an attribute, the property, this
		/// table, the full constructor and the indexer's setter each need the same name string.
		/// </summary>
		static EventAgentLogoutData()
		{

			attrsInfo = new Hashtable();
			// Each entry records the property's CLR type, the attribute name with its Attribute
			// prefix, a code string and four flags, all passed as given to AttributeInfo. The type
			// must match the cast the property uses, here String for AccessNumber.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo with a codec type parameter marks exactly the attributes whose
			// getters take the lazy branch. EventMaskCodec is named here; ConnectionIdCodec is
			// used for the connection ids and KeyValueCodec for the key-value collections further
			// down.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID's entry is an ordinary AttributeInfo, which matches its getter having no
			// lazy branch.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a five-argument overload. Their second argument is the bare
			// property name rather than an Attribute-prefixed one, and they carry fewer flags than
			// the wire attributes above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);

		}

		/// <summary>
		/// Chains to the parameterless constructor for the parser, then stores only Time. Every
		/// other property stays absent and reads as its default until it is set or parsed.
		/// </summary>
		public EventAgentLogoutData(TimeStamp time):this() 
		{
			properties["Time"] = time;
		}
		
		/// <summary>
		/// Stores every argument, including nulls, so afterwards each listed key is present. As a
		/// result, string and collection properties passed null read back as null rather than the
		/// NullValues default. The lazy getters also never parse after this constructor, because
		/// their keys already exist.
		/// </summary>
		public EventAgentLogoutData(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			properties["AccessNumber"] = accessNumber;
			// Value-type arguments are boxed as their declared parameter types, so the unboxing
			// casts in the getters match them exactly.
			properties["AddressInfoStatus"] = addressInfoStatus;
			properties["AddressInfoType"] = addressInfoType;
			properties["AddressType"] = addressType;
			properties["AgentID"] = agentID;
			properties["AgentWorkMode"] = agentWorkMode;
			properties["ANI"] = aNI;
			properties["ApplicationName"] = applicationName;
			properties["CallID"] = callID;
			properties["CallInfoType"] = callInfoType;
			properties["CallState"] = callState;
			properties["CallType"] = callType;
			properties["Capabilities"] = capabilities;
			properties["Cause"] = cause;
			properties["ClientID"] = clientID;
			properties["CollectedDigits"] = collectedDigits;
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			properties["Extensions"] = extensions;
			properties["FileHandle"] = fileHandle;
			properties["FirstTransferConnID"] = firstTransferConnID;
			properties["ForwardMode"] = forwardMode;
			properties["HomeLocation"] = homeLocation;
			properties["LastCollectedDigit"] = lastCollectedDigit;
			properties["LastTransferConnID"] = lastTransferConnID;
			properties["Location"] = location;
			properties["LocationInfoType"] = locationInfoType;
			properties["MakeCallType"] = makeCallType;
			properties["MonitorNextCallType"] = monitorNextCallType;
			properties["NetworkCallID"] = networkCallID;
			properties["NetworkCallState"] = networkCallState;
			properties["NetworkDestDN"] = networkDestDN;
			properties["NetworkDestState"] = networkDestState;
			properties["NetworkNodeID"] = networkNodeID;
			properties["NetworkOrigDN"] = networkOrigDN;
			properties["NetworkPartyRole"] = networkPartyRole;
			properties["OtherDN"] = otherDN;
			properties["OtherDNRole"] = otherDNRole;
			properties["OtherQueue"] = otherQueue;
			properties["OtherTrunk"] = otherTrunk;
			properties["Place"] = place;
			properties["PreviousConnID"] = previousConnID;
			properties["PrivateMsgID"] = privateMsgID;
			properties["Reasons"] = reasons;
			properties["RemoteDN"] = remoteDN;
			properties["RegistrationCode"] = registrationCode;
			properties["RouteType"] = routeType;
			properties["ServerRole"] = serverRole;
			properties["ServerVersion"] = serverVersion;
			properties["ServerXCapabilities"] = serverXCapabilities;
			properties["SessionID"] = sessionID;
			properties["ThirdPartyDN"] = thirdPartyDN;
			properties["ThirdPartyDNRole"] = thirdPartyDNRole;
			properties["ThirdPartyQueue"] = thirdPartyQueue;
			properties["ThirdPartyTrunk"] = thirdPartyTrunk;
			properties["ThisDN"] = thisDN;
			properties["ThisDNRole"] = thisDNRole;
			properties["ThisQueue"] = thisQueue;
			properties["ThisTrunk"] = thisTrunk;
			properties["Timeout"] = timeout;
			properties["TransferConnID"] = transferConnID;
			properties["TransferredNetworkCallID"] = transferredNetworkCallID;
			properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
			properties["TreatmentParameters"] = treatmentParameters;
			properties["TreatmentType"] = treatmentType;
			properties["UserData"] = userData;
			properties["UserEvent"] = userEvent;
			properties["XReferenceID"] = xReferenceID;
			properties["CallUuid"] = callUuid;
			properties["NewCallUuid"] = newCallUuid;
			properties["OriginalCallUuid"] = originalCallUuid;
			properties["PartyUuid"] = partyUuid;
			properties["RefCallUuid"] = refCallUuid;
			properties["Reliability"] = reliability;
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

	    /// <summary>
	    /// Name-based access for code that only knows the attribute name as a string. Unlike the
	    /// typed getters, it parses on demand for any name the parser reports, not just the
	    /// codec-backed ones. It returns the raw object and applies no NullValues default.
	    /// </summary>
	    public override object this[string name] {
	        get
	        {
				// A null name reaches HybridDictionary.Contains, which throws
				// ArgumentNullException. A present key, including one that holds null, returns at
				// once without touching the parser.
				if(properties.Contains(name)) return properties[name];
				if(lazyParser.HasAttribute(name)) lazyParser.Parse(name);
		        // If the parse added no entry, or the name is unknown, HybridDictionary's indexer
		        // returns null instead of throwing, so callers see null for a missing attribute.
		        return properties[name];
	        }
	        set
	        {
		        // The setter checks the names in order with string.Compare, which is
		        // case-sensitive, so only exact property names match. A null name compares unequal
		        // to every entry, so nothing is stored. Each branch casts the value to the
		        // property's type before storing it. A wrongly typed value throws
		        // InvalidCastException, and null for a value-type attribute throws
		        // NullReferenceException; in both cases the dictionary is left unchanged.
		        if(string.Compare(name, "AccessNumber") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "AddressInfoStatus") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "AddressInfoType") == 0)
		        {
			        properties[name] = (AddressInfoType) value;
			        return;
		        }
		        if(string.Compare(name, "AddressType") == 0)
		        {
			        properties[name] = (AddressType) value;
			        return;
		        }
		        if(string.Compare(name, "AgentID") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "AgentWorkMode") == 0)
		        {
			        properties[name] = (AgentWorkMode) value;
			        return;
		        }
		        if(string.Compare(name, "ANI") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ApplicationName") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "CallID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "CallInfoType") == 0)
		        {
			        properties[name] = (CallInfoType) value;
			        return;
		        }
		        if(string.Compare(name, "CallState") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "CallType") == 0)
		        {
			        properties[name] = (CallType) value;
			        return;
		        }
		        // A codec-backed name such as Capabilities is stored directly here, which also
		        // stops its getter from parsing the encoded value later.
		        if(string.Compare(name, "Capabilities") == 0)
		        {
			        properties[name] = (EventMask) value;
			        return;
		        }
		        if(string.Compare(name, "Cause") == 0)
		        {
			        properties[name] = (Cause) value;
			        return;
		        }
		        if(string.Compare(name, "ClientID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "CollectedDigits") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ConnID") == 0)
		        {
			        properties[name] = (ConnectionId) value;
			        return;
		        }
		        if(string.Compare(name, "CustomerID") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "DNIS") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ErrorCode") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "ErrorMessage") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "Extensions") == 0)
		        {
			        properties[name] = (KeyValueCollection) value;
			        return;
		        }
		        if(string.Compare(name, "FileHandle") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "FirstTransferConnID") == 0)
		        {
			        properties[name] = (ConnectionId) value;
			        return;
		        }
		        if(string.Compare(name, "ForwardMode") == 0)
		        {
			        properties[name] = (ForwardMode) value;
			        return;
		        }
		        if(string.Compare(name, "HomeLocation") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "LastCollectedDigit") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "LastTransferConnID") == 0)
		        {
			        properties[name] = (ConnectionId) value;
			        return;
		        }
		        if(string.Compare(name, "Location") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "LocationInfoType") == 0)
		        {
			        properties[name] = (LocationInfoType) value;
			        return;
		        }
		        if(string.Compare(name, "MakeCallType") == 0)
		        {
			        properties[name] = (MakeCallType) value;
			        return;
		        }
		        if(string.Compare(name, "MonitorNextCallType") == 0)
		        {
			        properties[name] = (MonitorNextCallType) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkCallID") == 0)
		        {
			        properties[name] = (Int64) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkCallState") == 0)
		        {
			        properties[name] = (NetworkCallState) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkDestDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkDestState") == 0)
		        {
			        properties[name] = (NetworkDestState) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkNodeID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkOrigDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "NetworkPartyRole") == 0)
		        {
			        properties[name] = (NetworkPartyRole) value;
			        return;
		        }
		        if(string.Compare(name, "OtherDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "OtherDNRole") == 0)
		        {
			        properties[name] = (DNRole) value;
			        return;
		        }
		        if(string.Compare(name, "OtherQueue") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "OtherTrunk") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "Place") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "PreviousConnID") == 0)
		        {
			        properties[name] = (ConnectionId) value;
			        return;
		        }
		        if(string.Compare(name, "PrivateMsgID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "Reasons") == 0)
		        {
			        properties[name] = (KeyValueCollection) value;
			        return;
		        }
		        if(string.Compare(name, "RemoteDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        // Setting ReferenceID by name has the same effect on RetrieveReference as the
		        // typed setter.
		        if(string.Compare(name, "ReferenceID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "RegistrationCode") == 0)
		        {
			        properties[name] = (ServerRole) value;
			        return;
		        }
		        if(string.Compare(name, "RouteType") == 0)
		        {
			        properties[name] = (RouteType) value;
			        return;
		        }
		        if(string.Compare(name, "ServerRole") == 0)
		        {
			        properties[name] = (ServerRole) value;
			        return;
		        }
		        if(string.Compare(name, "ServerVersion") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ServerXCapabilities") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "SessionID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "ThirdPartyDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ThirdPartyDNRole") == 0)
		        {
			        properties[name] = (DNRole) value;
			        return;
		        }
		        if(string.Compare(name, "ThirdPartyQueue") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ThirdPartyTrunk") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "ThisDN") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ThisDNRole") == 0)
		        {
			        properties[name] = (DNRole) value;
			        return;
		        }
		        if(string.Compare(name, "ThisQueue") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "ThisTrunk") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "Timeout") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "TransferConnID") == 0)
		        {
			        properties[name] = (ConnectionId) value;
			        return;
		        }
		        if(string.Compare(name, "TransferredNetworkCallID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "TransferredNetworkNodeID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "TreatmentParameters") == 0)
		        {
			        properties[name] = (KeyValueCollection) value;
			        return;
		        }
		        if(string.Compare(name, "TreatmentType") == 0)
		        {
			        properties[name] = (TreatmentType) value;
			        return;
		        }
		        if(string.Compare(name, "UserData") == 0)
		        {
			        properties[name] = (KeyValueCollection) value;
			        return;
		        }
		        if(string.Compare(name, "UserEvent") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "XReferenceID") == 0)
		        {
			        properties[name] = (Int32) value;
			        return;
		        }
		        if(string.Compare(name, "CallUuid") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "NewCallUuid") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "OriginalCallUuid") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "PartyUuid") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "RefCallUuid") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
		        if(string.Compare(name, "Reliability") == 0)
		        {
			        properties[name] = (Reliability) value;
			        return;
		        }
		        if(string.Compare(name, "ServerStartTime") == 0)
		        {
			        properties[name] = (Int64) value;
			        return;
		        }
		        if(string.Compare(name, "EventSequenceNumber") == 0)
		        {
			        properties[name] = (Int64) value;
			        return;
		        }
		        if(string.Compare(name, "MediaType") == 0)
		        {
			        properties[name] = (MediaType) value;
			        return;
		        }
		        if(string.Compare(name, "LocalCallType") == 0)
		        {
			        properties[name] = (CallType) value;
			        return;
		        }
		        if(string.Compare(name, "PropagatedCallType") == 0)
		        {
			        properties[name] = (CallType) value;
			        return;
		        }
		        // SubscriptionID is the last name checked. Any name that matches no branch,
		        // CallHistory and Time included, falls out of the chain, and the setter returns
		        // without storing anything or raising an error.
		        if(string.Compare(name, "SubscriptionID") == 0)
		        {
			        properties[name] = (String) value;
			        return;
		        }
	        }
		}

		/// <summary>
		/// True when either the dictionary holds the key or the parser still has the attribute
		/// encoded, so it can report an attribute before its value has been decoded. It never
		/// triggers a parse, and a key stored with null still counts as contained.
		/// </summary>
		public override bool Contains(String name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left entirely to ToStringHelper, which receives this object with the
		/// caller's hide and truncate flags.
		/// </summary>
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
