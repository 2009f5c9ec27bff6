/*
 * Holds the attributes of one message-waiting-off event in a single dictionary keyed by attribute
 * name, and exposes them through typed overrides, a string indexer and a few small interfaces.
 * Values arrive in three ways: the long constructor writes every parameter at once, the typed
 * setters and the indexer write one at a time, and a CodecLazyParser decodes the codec-backed
 * attributes into the dictionary on first read. A static table, built once and shared by every
 * instance, records each known attribute's CLR type, wire name and identifier. Typed reads check
 * the dictionary first, parse on demand for codec-backed attributes, and otherwise fall back to a
 * NullValues default.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Sealed event whose attribute state lives entirely in the properties dictionary, with no
	/// per-attribute fields. Besides that dictionary it writes only the endpoint, protocol
	/// description and protocol id, which are members declared outside this class.
	/// </summary>
	[Serializable]
	internal sealed class EventMessageWaitingOffData : EventMessageWaitingOff, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Maps each attribute key used in properties to an AttributeInfo giving its CLR type, wire
		/// attribute name and a string identifier. The static constructor fills it once, and it is
		/// shared by every instance, so a change made through AttrsInfo is seen by all of them.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// is set once construction finishes. The codec-backed getters, the indexer and Contains
		/// ask it whether an undecoded attribute exists and have it decode that attribute into
		/// properties.
		/// </summary>
		public CodecLazyParser LazyParser { get; }

		/// <summary>
		/// Delegates to TServerEnumDescription, so enum descriptions come from that shared lookup
		/// and not from any state of this instance.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Single store for every attribute value, keyed by the same names used in attrsInfo and in
		/// the getters. HybridDictionary keeps a small list while there are few entries and
		/// switches to a hashtable as it grows. A key may be present with a null value; getters
		/// then return that null, not the NullValues default, because they test for the key and not
		/// for the value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Runs the base setup first and then binds the lazy parser to this instance. The
		/// properties field initializer has already run by then, so the dictionary exists before
		/// the parser is created.
		/// </summary>
		public EventMessageWaitingOffData() : base()
		{
			// The parser receives this instance, which lets its Parse calls fill the same
			// properties dictionary that the getters read right afterwards.
			LazyParser = new CodecLazyParser(this);
		}
		
		#region Constructors
		
		/// <summary>
		/// Chains to this() so the lazy parser exists, then stores each argument under its
		/// attribute key. Every listed key ends up present even when its argument is null or zero,
		/// so later reads return those values and the lazy parser is never consulted for
		/// codec-backed keys such as ConnID or UserData. ReferenceID is not a parameter and stays
		/// absent until it is set.
		/// </summary>
		public EventMessageWaitingOffData( 
			string                    accessNumber,
			int                       addressInfoStatus,
			AddressInfoType           addressInfoType,
			AddressType               addressType,
			string                    agentID,
			AgentWorkMode             agentWorkMode,
			string                    aNI,
			string                    applicationName,
			int                       callID,
			CallInfoType              callInfoType,
			int                       callState,
			CallType                  callType,
			EventMask                 capabilities,
			Cause                     cause,
			int                       clientID,
			string                    collectedDigits,
			ConnectionId              connID,
			string                    customerID,
			string                    dNIS,
			int                       errorCode,
			string                    errorMessage,
			KeyValueCollection        extensions,
			int                       fileHandle,
			ConnectionId              firstTransferConnID,
			ForwardMode               forwardMode,
			string                    homeLocation,
			int                       lastCollectedDigit,
			ConnectionId              lastTransferConnID,
			string                    location,
			LocationInfoType          locationInfoType,
			MakeCallType              makeCallType,
			MonitorNextCallType       monitorNextCallType,
			long                      networkCallID,
			NetworkCallState          networkCallState,
			string                    networkDestDN,
			NetworkDestState          networkDestState,
			int                       networkNodeID,
			string                    networkOrigDN,
			NetworkPartyRole          networkPartyRole,
			string                    otherDN,
			DNRole                    otherDNRole,
			string                    otherQueue,
			int                       otherTrunk,
			string                    place,
			ConnectionId              previousConnID,
			int                       privateMsgID,
			KeyValueCollection        reasons,
			string                    remoteDN,
			ServerRole                registrationCode,
			RouteType                 routeType,
			ServerRole                serverRole,
			string                    serverVersion,
			string                    serverXCapabilities,
			int                       sessionID,
			string                    thirdPartyDN,
			DNRole                    thirdPartyDNRole,
			string                    thirdPartyQueue,
			int                       thirdPartyTrunk,
			string                    thisDN,
			DNRole                    thisDNRole,
			string                    thisQueue,
			int                       thisTrunk,
			int                       timeout,
			ConnectionId              transferConnID,
			int                       transferredNetworkCallID,
			int                       transferredNetworkNodeID,
			KeyValueCollection        treatmentParameters,
			TreatmentType             treatmentType,
			KeyValueCollection        userData,
			int                       userEvent,
			int                       xReferenceID,
			string                    callUuid,
			string                    newCallUuid,
			string                    originalCallUuid,
			string                    partyUuid,
			string                    refCallUuid,
			Reliability               reliability,
			long serverStartTime,
			long eventSequenceNumber,
			MediaType mediaType,
			CallType localCallType,
			CallType propagatedCallType,
			string                    subscriptionID,
			CallHistoryInfo           callHistory,
			TimeStamp    				time
			) : this()
		{
			// Assignment through the dictionary indexer overwrites rather than throws on a
			// repeated key. Keys must match the attrsInfo keys and the getter keys exactly,
			// including case, or the value is stored under a name no typed property reads.
			properties["AccessNumber"] = accessNumber;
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
			// Reference-typed arguments such as ConnectionId are stored as given, so a null here
			// leaves the key present with a null value and the ConnID getter returns null without
			// parsing.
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
			// NetworkCallID is boxed as a long. Its getter unboxes with (long), so any later write
			// of this key through Properties must also be a long and not an int.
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
			// Time is stored last, and the shorter constructor below stores only this key.
			properties["Time"] = time;
		}
		#endregion 
		
		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, and fills
		/// the shared metadata table. Plain AttributeInfo is used for string, numeric and enum
		/// attributes, while CodecAttributeInfo&lt;T&gt; names a codec type. The keys registered
		/// with a codec are exactly the ones whose typed getters go through the lazy parser.
		/// </summary>
		static EventMessageWaitingOffData()
		{
			// A plain Hashtable, not the HybridDictionary used per instance; it is written only
			// here and read afterwards through AttrsInfo.
			attrsInfo = new Hashtable();
			// Arguments are the CLR type, the wire attribute name, a string identifier and four
			// flags. Every entry down to SubscriptionID passes the same flag pattern, so only the
			// type, the name and the identifier differ between them.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", @"90", false, false, true, false); 
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", @"57", false, false, true, false); 
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", @"56", false, false, true, false); 
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", @"47", false, false, true, false); 
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", @"14", false, false, true, false); 
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", @"16", false, false, true, false); 
			attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", @"19", false, false, true, false); 
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", @"64", false, false, true, false); 
			attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", @"3", false, false, true, false); 
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", @"74", false, false, true, false); 
			attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", @"13", false, false, true, false); 
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", @"54", false, false, true, false); 
			// EventMask needs EventMaskCodec, so Capabilities is registered with
			// CodecAttributeInfo and its getter can defer decoding to the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", @"63", false, false, true, false); 
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", @"114", false, false, true, false); 
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", @"102", false, false, true, false); 
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", @"43", false, false, true, false); 
			// ConnectionId values use ConnectionIdCodec. The same registration appears for
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID, and each
			// of those getters parses lazily.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", @"9", false, false, true, false); 
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", @"76", false, false, true, false); 
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", @"18", false, false, true, false); 
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", @"46", false, false, true, false); 
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", @"1", false, false, true, false); 
			// The KeyValueCollection attributes Extensions, Reasons, TreatmentParameters and
			// UserData all share KeyValueCodec.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", @"53", false, false, true, false); 
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", @"34", false, false, true, false); 
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", @"106", false, false, true, false); 
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", @"67", false, false, true, false); 
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", @"75", false, false, true, false); 
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", @"44", false, false, true, false); 
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", @"107", false, false, true, false); 
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", @"69", false, false, true, false); 
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", @"98", false, false, true, false); 
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", @"73", false, false, true, false); 
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", @"101", false, false, true, false); 
			// NetworkCallID is the only call identifier registered as long here. CallID,
			// TransferredNetworkCallID and the other identifiers are int, and the casts in the
			// getters and the indexer follow these types.
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", @"5", false, false, true, false); 
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", @"136", false, false, true, false); 
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", @"140", false, false, true, false); 
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", @"137", false, false, true, false); 
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", @"6", false, false, true, false); 
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", @"139", false, false, true, false); 
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", @"138", false, false, true, false); 
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", @"24", false, false, true, false); 
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", @"27", false, false, true, false); 
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", @"25", false, false, true, false); 
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", @"26", false, false, true, false); 
			attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", @"92", false, false, true, false); 
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", @"10", false, false, true, false); 
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", @"105", false, false, true, false); 
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", @"17", false, false, true, false); 
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", @"72", false, false, true, false); 
			// ReferenceID is described here and read by RetrieveReference, but the long
			// constructor does not set it. It enters properties only through the ReferenceID
			// setter, the indexer or UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", @"2", false, false, true, false); 
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", @"95", false, false, true, false); 
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", @"60", false, false, true, false); 
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", @"62", false, false, true, false); 
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", @"61", false, false, true, false); 
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", @"135", false, false, true, false); 
			attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", @"108", false, false, true, false); 
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", @"28", false, false, true, false); 
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", @"31", false, false, true, false); 
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", @"29", false, false, true, false); 
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", @"30", false, false, true, false); 
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", @"20", false, false, true, false); 
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", @"23", false, false, true, false); 
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", @"21", false, false, true, false); 
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", @"22", false, false, true, false); 
			attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", @"42", false, false, true, false); 
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", @"11", false, false, true, false); 
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", @"7", false, false, true, false); 
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", @"8", false, false, true, false); 
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", @"84", false, false, true, false); 
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", @"83", false, false, true, false); 
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", @"51", false, false, true, false); 
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", @"58", false, false, true, false); 
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", @"91", false, false, true, false); 
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", @"141", false, false, true, false); 
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", @"142", false, false, true, false); 
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", @"143", false, false, true, false); 
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", @"145", false, false, true, false); 
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", @"144", false, false, true, false); 
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", @"119", false, false, true, false); 
			// ServerStartTime and EventSequenceNumber are typed long here, matching the long casts
			// in their getters and in the indexer setter.
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", @"147", false, false, true, false); 
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", @"148", false, false, true, false); 
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", @"97", false, false, true, false); 
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", @"151", false, false, true, false); 
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", @"152", false, false, true, false); 
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", @"150", false, false, true, false); 
			// CallHistory and Time use a shorter AttributeInfo overload with different trailing
			// arguments from every entry above, and no codec.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", @"", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", @"", false, true);
		}

        /// <summary>
        /// Builds an event that carries only a timestamp. Every other getter falls back to the lazy
        /// parser or to the NullValues default until values are added.
        /// </summary>
        public EventMessageWaitingOffData(TimeStamp time) : this()
        {
            properties["Time"] = time;
		}
	
		#region Properties implementation
		/// <summary>
		/// Typed getters read the dictionary and fall back to NullValues.GetDefault for the
		/// declared type when the key is absent, and setters overwrite the entry. For example, a
		/// new instance from the parameterless constructor returns the string default here until
		/// AccessNumber is set.
		/// </summary>
		public override string AccessNumber
		{ 
			get
			{ 
				// The key is tested with Contains rather than by checking the value for null, so a
				// stored null comes back as null instead of being replaced by the default.
				if (properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				}
				// GetDefault returns object for any requested type, so the result is cast back to
				// the property's type.
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["AccessNumber"] = value;
			}
		}

		public override int AddressInfoStatus
		{ 
			get
			{ 
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int)properties["AddressInfoStatus"];
				}
				// For value types the default is unboxed with (int), so this branch depends on
				// NullValues returning a boxed int when asked for typeof(int).
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				// Storing boxes the int, and reading unboxes it with the same type, so this key
				// must only ever hold an int.
				properties["AddressInfoStatus"] = value;
			}
		}

		public override AddressInfoType AddressInfoType
		{ 
			get
			{ 
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)properties["AddressInfoType"];
				}
				return (AddressInfoType) NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
			{ 
				properties["AddressInfoType"] = value;
			}
		}

		public override AddressType AddressType
		{ 
			get
			{ 
				if (properties.Contains("AddressType"))
				{
					return (AddressType)properties["AddressType"];
				}
				return (AddressType) NullValues.GetDefault(typeof(AddressType));
			}
			set
			{ 
				properties["AddressType"] = value;
			}
		}

		public override string AgentID
		{ 
			get
			{ 
				// Strings are stored and returned as the same reference, with no trimming, length
				// limit or format check on this key.
				if (properties.Contains("AgentID"))
				{
					return (string)properties["AgentID"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["AgentID"] = value;
			}
		}

		public override AgentWorkMode AgentWorkMode
		{ 
			get
			{ 
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				}
				return (AgentWorkMode) NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{ 
				properties["AgentWorkMode"] = value;
			}
		}

		public override string ANI
		{ 
			get
			{ 
				if (properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ANI"] = value;
			}
		}

		public override string ApplicationName
		{ 
			get
			{ 
				if (properties.Contains("ApplicationName"))
				{
					return (string)properties["ApplicationName"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// CallID is an int, unlike the long NetworkCallID. Code copying one of them into the other
		/// must convert explicitly, or the unboxing cast in the target getter throws.
		/// </summary>
		public override int CallID
		{ 
			get
			{ 
				if (properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["CallID"] = value;
			}
		}

		public override CallInfoType CallInfoType
		{ 
			get
			{ 
				if (properties.Contains("CallInfoType"))
				{
					return (CallInfoType)properties["CallInfoType"];
				}
				return (CallInfoType) NullValues.GetDefault(typeof(CallInfoType));
			}
			set
			{ 
				properties["CallInfoType"] = value;
			}
		}

		public override int CallState
		{ 
			get
			{ 
				if (properties.Contains("CallState"))
				{
					return (int)properties["CallState"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["CallState"] = value;
			}
		}

		public override CallType CallType
		{ 
			get
			{ 
				if (properties.Contains("CallType"))
				{
					return (CallType)properties["CallType"];
				}
				return (CallType) NullValues.GetDefault(typeof(CallType));
			}
			set
			{ 
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// A codec-backed attribute. On a received event its value may still be raw inside the lazy
		/// parser, so the getter decodes it the first time it is read.
		/// </summary>
		public override EventMask Capabilities
		{ 
			get
			{ 
				// Parsing happens only when the raw attribute exists and nothing is stored yet.
				// Once a value is in properties, whether from parsing, a constructor or the
				// setter, that value wins and the raw data is ignored.
				if( LazyParser.HasAttribute("Capabilities") && ! properties.Contains("Capabilities"))
				{
					// Parse is expected to store the decoded value under the same key. The
					// following Contains check picks it up; if nothing was stored, the NullValues
					// default is returned instead.
					LazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				}
				return (EventMask) NullValues.GetDefault(typeof(EventMask));
			}
			set
			{ 
				// Setting a value before the first read means the raw Capabilities data is never
				// decoded for this instance.
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Cause is a plain enum read with no lazy decoding. Its value is present only if a
		/// constructor, the setter or the indexer stored it.
		/// </summary>
		public override Cause Cause
		{ 
			get
			{ 
				if (properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				}
				return (Cause) NullValues.GetDefault(typeof(Cause));
			}
			set
			{ 
				properties["Cause"] = value;
			}
		}

		public override int ClientID
		{ 
			get
			{ 
				if (properties.Contains("ClientID"))
				{
					return (int)properties["ClientID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["ClientID"] = value;
			}
		}

		public override string CollectedDigits
		{ 
			get
			{ 
				if (properties.Contains("CollectedDigits"))
				{
					return (string)properties["CollectedDigits"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Uses the same decode-on-first-read pattern as Capabilities, with the ConnectionIdCodec
		/// registered for this key.
		/// </summary>
		public override ConnectionId ConnID
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("ConnID") && ! properties.Contains("ConnID"))
				{
					LazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{ 
				properties["ConnID"] = value;
			}
		}

		public override string CustomerID
		{ 
			get
			{ 
				if (properties.Contains("CustomerID"))
				{
					return (string)properties["CustomerID"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["CustomerID"] = value;
			}
		}

		public override string DNIS
		{ 
			get
			{ 
				if (properties.Contains("DNIS"))
				{
					return (string)properties["DNIS"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// ErrorCode and ErrorMessage are independent keys, so either one can be present without
		/// the other and must be checked separately.
		/// </summary>
		public override int ErrorCode
		{ 
			get
			{ 
				if (properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["ErrorCode"] = value;
			}
		}

		public override string ErrorMessage
		{ 
			get
			{ 
				if (properties.Contains("ErrorMessage"))
				{
					return (string)properties["ErrorMessage"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Lazy like the other KeyValueCollection attributes. The stored collection itself is
		/// returned, so changes a caller makes to it are seen by later reads of Extensions.
		/// </summary>
		public override KeyValueCollection Extensions
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("Extensions") && ! properties.Contains("Extensions"))
				{
					LazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{ 
				properties["Extensions"] = value;
			}
		}

		public override int FileHandle
		{ 
			get
			{ 
				if (properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Decoded lazily with ConnectionIdCodec. Reading it has no effect on ConnID or the other
		/// connection keys, each of which parses only itself.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("FirstTransferConnID") && ! properties.Contains("FirstTransferConnID"))
				{
					LazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{ 
				properties["FirstTransferConnID"] = value;
			}
		}

		public override ForwardMode ForwardMode
		{ 
			get
			{ 
				if (properties.Contains("ForwardMode"))
				{
					return (ForwardMode)properties["ForwardMode"];
				}
				return (ForwardMode) NullValues.GetDefault(typeof(ForwardMode));
			}
			set
			{ 
				properties["ForwardMode"] = value;
			}
		}

		public override string HomeLocation
		{ 
			get
			{ 
				if (properties.Contains("HomeLocation"))
				{
					return (string)properties["HomeLocation"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["HomeLocation"] = value;
			}
		}

		public override int LastCollectedDigit
		{ 
			get
			{ 
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int)properties["LastCollectedDigit"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Same lazy ConnectionId pattern as FirstTransferConnID, keyed separately.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("LastTransferConnID") && ! properties.Contains("LastTransferConnID"))
				{
					LazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{ 
				properties["LastTransferConnID"] = value;
			}
		}

		public override string Location
		{ 
			get
			{ 
				if (properties.Contains("Location"))
				{
					return (string)properties["Location"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["Location"] = value;
			}
		}

		/// <summary>
		/// A non-codec enum attribute, so the getter never calls the lazy parser even when this
		/// attribute exists in raw form; only the indexer getter would parse it on request.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{ 
			get
			{ 
				if (properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)properties["LocationInfoType"];
				}
				return (LocationInfoType) NullValues.GetDefault(typeof(LocationInfoType));
			}
			set
			{ 
				properties["LocationInfoType"] = value;
			}
		}

		public override MakeCallType MakeCallType
		{ 
			get
			{ 
				if (properties.Contains("MakeCallType"))
				{
					return (MakeCallType)properties["MakeCallType"];
				}
				return (MakeCallType) NullValues.GetDefault(typeof(MakeCallType));
			}
			set
			{ 
				properties["MakeCallType"] = value;
			}
		}

		public override MonitorNextCallType MonitorNextCallType
		{ 
			get
			{ 
				if (properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				}
				return (MonitorNextCallType) NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{ 
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Stored and read as long. A boxed int written under this key through Properties would
		/// make this cast throw, even for a small value such as 5.
		/// </summary>
		public override long NetworkCallID
		{ 
			get
			{ 
				if (properties.Contains("NetworkCallID"))
				{
					return (long)properties["NetworkCallID"];
				}
				return (long) NullValues.GetDefault(typeof(long));
			}
			set
			{ 
				properties["NetworkCallID"] = value;
			}
		}

		public override NetworkCallState NetworkCallState
		{ 
			get
			{ 
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)properties["NetworkCallState"];
				}
				return (NetworkCallState) NullValues.GetDefault(typeof(NetworkCallState));
			}
			set
			{ 
				properties["NetworkCallState"] = value;
			}
		}

		public override string NetworkDestDN
		{ 
			get
			{ 
				if (properties.Contains("NetworkDestDN"))
				{
					return (string)properties["NetworkDestDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["NetworkDestDN"] = value;
			}
		}

		public override NetworkDestState NetworkDestState
		{ 
			get
			{ 
				if (properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)properties["NetworkDestState"];
				}
				return (NetworkDestState) NullValues.GetDefault(typeof(NetworkDestState));
			}
			set
			{ 
				properties["NetworkDestState"] = value;
			}
		}

		public override int NetworkNodeID
		{ 
			get
			{ 
				if (properties.Contains("NetworkNodeID"))
				{
					return (int)properties["NetworkNodeID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["NetworkNodeID"] = value;
			}
		}

		public override string NetworkOrigDN
		{ 
			get
			{ 
				if (properties.Contains("NetworkOrigDN"))
				{
					return (string)properties["NetworkOrigDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["NetworkOrigDN"] = value;
			}
		}

		public override NetworkPartyRole NetworkPartyRole
		{ 
			get
			{ 
				if (properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				}
				return (NetworkPartyRole) NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set
			{ 
				properties["NetworkPartyRole"] = value;
			}
		}

		public override string OtherDN
		{ 
			get
			{ 
				if (properties.Contains("OtherDN"))
				{
					return (string)properties["OtherDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["OtherDN"] = value;
			}
		}

		public override DNRole OtherDNRole
		{ 
			get
			{ 
				if (properties.Contains("OtherDNRole"))
				{
					return (DNRole)properties["OtherDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof(DNRole));
			}
			set
			{ 
				properties["OtherDNRole"] = value;
			}
		}

		public override string OtherQueue
		{ 
			get
			{ 
				if (properties.Contains("OtherQueue"))
				{
					return (string)properties["OtherQueue"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["OtherQueue"] = value;
			}
		}

		public override int OtherTrunk
		{ 
			get
			{ 
				if (properties.Contains("OtherTrunk"))
				{
					return (int)properties["OtherTrunk"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["OtherTrunk"] = value;
			}
		}

		public override string Place
		{ 
			get
			{ 
				if (properties.Contains("Place"))
				{
					return (string)properties["Place"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// PreviousConnID follows the same lazy ConnectionId decoding; a null set here is kept and
		/// blocks parsing.
		/// </summary>
		public override ConnectionId PreviousConnID
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("PreviousConnID") && ! properties.Contains("PreviousConnID"))
				{
					LazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{ 
				properties["PreviousConnID"] = value;
			}
		}

		public override int PrivateMsgID
		{ 
			get
			{ 
				if (properties.Contains("PrivateMsgID"))
				{
					return (int)properties["PrivateMsgID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Reasons is a KeyValueCollection decoded lazily with KeyValueCodec, like Extensions and
		/// UserData.
		/// </summary>
		public override KeyValueCollection Reasons
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("Reasons") && ! properties.Contains("Reasons"))
				{
					LazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{ 
				properties["Reasons"] = value;
			}
		}

		public override string RemoteDN
		{ 
			get
			{ 
				if (properties.Contains("RemoteDN"))
				{
					return (string)properties["RemoteDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Backs IReferenceable: RetrieveReference tests whether this key is present, and
		/// UpdateReference writes through this setter. Before any set this getter returns the int
		/// default, which it cannot tell apart from a stored value; Contains("ReferenceID") or
		/// RetrieveReference can.
		/// </summary>
		public override int ReferenceID
		{ 
			get
			{ 
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed as ServerRole, the same enum as the ServerRole property below, matching its
		/// attrsInfo entry; the two are still separate keys.
		/// </summary>
		public override ServerRole RegistrationCode
		{ 
			get
			{ 
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole)properties["RegistrationCode"];
				}
				return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{ 
				properties["RegistrationCode"] = value;
			}
		}

		public override RouteType RouteType
		{ 
			get
			{ 
				if (properties.Contains("RouteType"))
				{
					return (RouteType)properties["RouteType"];
				}
				return (RouteType) NullValues.GetDefault(typeof(RouteType));
			}
			set
			{ 
				properties["RouteType"] = value;
			}
		}

		public override ServerRole ServerRole
		{ 
			get
			{ 
				if (properties.Contains("ServerRole"))
				{
					return (ServerRole)properties["ServerRole"];
				}
				return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{ 
				properties["ServerRole"] = value;
			}
		}

		public override string ServerVersion
		{ 
			get
			{ 
				if (properties.Contains("ServerVersion"))
				{
					return (string)properties["ServerVersion"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ServerVersion"] = value;
			}
		}

		public override string ServerXCapabilities
		{ 
			get
			{ 
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string)properties["ServerXCapabilities"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ServerXCapabilities"] = value;
			}
		}

		public override int SessionID
		{ 
			get
			{ 
				if (properties.Contains("SessionID"))
				{
					return (int)properties["SessionID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["SessionID"] = value;
			}
		}

		public override string ThirdPartyDN
		{ 
			get
			{ 
				if (properties.Contains("ThirdPartyDN"))
				{
					return (string)properties["ThirdPartyDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ThirdPartyDN"] = value;
			}
		}

		public override DNRole ThirdPartyDNRole
		{ 
			get
			{ 
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)properties["ThirdPartyDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof(DNRole));
			}
			set
			{ 
				properties["ThirdPartyDNRole"] = value;
			}
		}

		public override string ThirdPartyQueue
		{ 
			get
			{ 
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (string)properties["ThirdPartyQueue"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ThirdPartyQueue"] = value;
			}
		}

		public override int ThirdPartyTrunk
		{ 
			get
			{ 
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (int)properties["ThirdPartyTrunk"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["ThirdPartyTrunk"] = value;
			}
		}

		public override string ThisDN
		{ 
			get
			{ 
				if (properties.Contains("ThisDN"))
				{
					return (string)properties["ThisDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ThisDN"] = value;
			}
		}

		public override DNRole ThisDNRole
		{ 
			get
			{ 
				if (properties.Contains("ThisDNRole"))
				{
					return (DNRole)properties["ThisDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof(DNRole));
			}
			set
			{ 
				properties["ThisDNRole"] = value;
			}
		}

		public override string ThisQueue
		{ 
			get
			{ 
				if (properties.Contains("ThisQueue"))
				{
					return (string)properties["ThisQueue"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["ThisQueue"] = value;
			}
		}

		public override int ThisTrunk
		{ 
			get
			{ 
				if (properties.Contains("ThisTrunk"))
				{
					return (int)properties["ThisTrunk"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// When absent, this returns the NullValues int default, so an unset timeout cannot be told
		/// apart from a stored default through this getter alone; Properties.Contains("Timeout")
		/// can.
		/// </summary>
		public override int Timeout
		{ 
			get
			{ 
				if (properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// TransferConnID parses lazily with ConnectionIdCodec, the same way as the other
		/// connection identifiers.
		/// </summary>
		public override ConnectionId TransferConnID
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("TransferConnID") && ! properties.Contains("TransferConnID"))
				{
					LazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return (ConnectionId)properties["TransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{ 
				properties["TransferConnID"] = value;
			}
		}

		public override int TransferredNetworkCallID
		{ 
			get
			{ 
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int)properties["TransferredNetworkCallID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["TransferredNetworkCallID"] = value;
			}
		}

		public override int TransferredNetworkNodeID
		{ 
			get
			{ 
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)properties["TransferredNetworkNodeID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// TreatmentParameters is decoded lazily with KeyValueCodec, while its companion
		/// TreatmentType is a plain enum with no lazy step.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{ 
			get
			{ 
				if( LazyParser.HasAttribute("TreatmentParameters") && ! properties.Contains("TreatmentParameters"))
				{
					LazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{ 
				properties["TreatmentParameters"] = value;
			}
		}

		public override TreatmentType TreatmentType
		{ 
			get
			{ 
				if (properties.Contains("TreatmentType"))
				{
					return (TreatmentType)properties["TreatmentType"];
				}
				return (TreatmentType) NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{ 
				properties["TreatmentType"] = value;
			}
		}

		public override KeyValueCollection UserData
		{ 
			get
			{ 
				// Until the first read, Contains("UserData") is already true through the lazy
				// parser, even though properties has no entry yet.
				if( LazyParser.HasAttribute("UserData") && ! properties.Contains("UserData"))
				{
					LazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{ 
				properties["UserData"] = value;
			}
		}

		public override int UserEvent
		{ 
			get
			{ 
				if (properties.Contains("UserEvent"))
				{
					return (int)properties["UserEvent"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["UserEvent"] = value;
			}
		}

		public override int XReferenceID
		{ 
			get
			{ 
				if (properties.Contains("XReferenceID"))
				{
					return (int)properties["XReferenceID"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{ 
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// The UUID strings are stored with no format check; any string, including an empty one, is
		/// kept as given.
		/// </summary>
		public override string CallUuid
		{ 
			get
			{ 
				if (properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["CallUuid"] = value;
			}
		}

		public override string NewCallUuid
		{ 
			get
			{ 
				if (properties.Contains("NewCallUuid"))
				{
					return (string)properties["NewCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["NewCallUuid"] = value;
			}
		}

		public override string OriginalCallUuid
		{ 
			get
			{ 
				if (properties.Contains("OriginalCallUuid"))
				{
					return (string)properties["OriginalCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["OriginalCallUuid"] = value;
			}
		}

		public override string PartyUuid
		{ 
			get
			{ 
				if (properties.Contains("PartyUuid"))
				{
					return (string)properties["PartyUuid"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["PartyUuid"] = value;
			}
		}

		public override string RefCallUuid
		{ 
			get
			{ 
				if (properties.Contains("RefCallUuid"))
				{
					return (string)properties["RefCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["RefCallUuid"] = value;
			}
		}

		public override Reliability Reliability
		{ 
			get
			{ 
				if (properties.Contains("Reliability"))
				{
					return (Reliability)properties["Reliability"];
				}
				return (Reliability) NullValues.GetDefault(typeof(Reliability));
			}
			set
			{ 
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// A long, matching its attrsInfo entry. Writing an int here through Properties would make
		/// this unboxing cast throw.
		/// </summary>
		public override long ServerStartTime
		{ 
			get
			{ 
				if (properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				}
				return (long) NullValues.GetDefault(typeof(long));
			}
			set
			{ 
				properties["ServerStartTime"] = value;
			}
		}

		public override long EventSequenceNumber
		{ 
			get
			{ 
				if (properties.Contains("EventSequenceNumber"))
				{
					return (long)properties["EventSequenceNumber"];
				}
				return (long) NullValues.GetDefault(typeof(long));
			}
			set
			{ 
				properties["EventSequenceNumber"] = value;
			}
		}

		public override MediaType MediaType
		{ 
			get
			{ 
				if (properties.Contains("MediaType"))
				{
					return (MediaType)properties["MediaType"];
				}
				return (MediaType) NullValues.GetDefault(typeof(MediaType));
			}
			set
			{ 
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// Shares the CallType enum with CallType and PropagatedCallType but uses its own key, so
		/// setting one leaves the other two unchanged.
		/// </summary>
		public override CallType LocalCallType
		{ 
			get
			{ 
				if (properties.Contains("LocalCallType"))
				{
					return (CallType)properties["LocalCallType"];
				}
				return (CallType) NullValues.GetDefault(typeof(CallType));
			}
			set
			{ 
				properties["LocalCallType"] = value;
			}
		}

		public override CallType PropagatedCallType
		{ 
			get
			{ 
				if (properties.Contains("PropagatedCallType"))
				{
					return (CallType)properties["PropagatedCallType"];
				}
				return (CallType) NullValues.GetDefault(typeof(CallType));
			}
			set
			{ 
				properties["PropagatedCallType"] = value;
			}
		}

		public override string SubscriptionID
		{ 
			get
			{ 
				if (properties.Contains("SubscriptionID"))
				{
					return (string)properties["SubscriptionID"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{ 
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// This getter does not consult the lazy parser, so the value is absent unless a
		/// constructor or this setter supplied it.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{ 
			get
			{ 
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)properties["CallHistory"];
				}
				return (CallHistoryInfo) NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set
			{ 
				properties["CallHistory"] = value;
			}
		}
		/// <summary>
		/// Set by both non-default constructors. As with CallHistory, this getter never consults
		/// the lazy parser.
		/// </summary>
		public override TimeStamp Time
		{ 
			get
			{ 
				if (properties.Contains("Time"))
				{
					return (TimeStamp)properties["Time"];
				}
				return (TimeStamp) NullValues.GetDefault(typeof(TimeStamp));
			}
			set
			{ 
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it skip the typed casts in
		/// the setters and the indexer. A value of the wrong boxed type stored this way fails only
		/// later, when a typed getter unboxes it.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties; 
			}
		}

        /// <summary>
        /// Instance accessor over the static table, so every instance returns the same Hashtable.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }
		#endregion
	
		#region IEndpointSupport Members

		/// <summary>
		/// Explicit implementation. Reads go to the Endpoint member, and writes go straight to
		/// end_point; both are declared outside this class.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		#endregion

        #region IProtocolDescriptionSupport Members

        /// <summary>
        /// Stores pd in protocolDescr, declared outside this class, with no check, so a null is
        /// stored as given.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        #endregion

        #region IProtocolIdSupport Members

        /// <summary>
        /// Overwrites protId with the given value on each call, with no range check.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        private IList packagers; 

        public IList CustomPackagers
        {
            get
            {
                return packagers; 
            }
        }

        #endregion

        #region IReferenceable Members

        /// <summary>
        /// Returns the boxed ReferenceID when the key is stored and null otherwise, so callers can
        /// tell "never set" apart from a stored 0. For example, after UpdateReference(7) this
        /// returns 7, and on a fresh instance it returns null. The lazy parser is not consulted
        /// here.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }
            return ReferenceID;
        }

        /// <summary>
        /// A null reference is ignored and leaves any existing ReferenceID in place. Anything else
        /// must be a boxed int, or the cast throws InvalidCastException. For example,
        /// UpdateReference(42) stores 42, and RetrieveReference then returns 42.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            ReferenceID = (int)reference;
        }

        #endregion	

		#region IAttributesContainer Members
		/// <summary>
		/// Untyped access by attribute name. Reading prefers the stored value, then tries the lazy
		/// parser, and returns null for a name that neither holds, because HybridDictionary yields
		/// null for missing keys.
		/// </summary>
		public override object this[string name]
		{ 
			get
			{
				if (properties.Contains(name)) return properties[name];
				// Unlike the typed getters, this path parses any name the parser reports, not only
				// the codec-backed ones.
				if (LazyParser.HasAttribute(name))
				{
					LazyParser.Parse(name);
				}
				// If Parse stored nothing, this returns null rather than a NullValues default; use
				// the typed properties when defaults are needed.
				return properties[name];
			}
			// Matches the name against each known attribute in turn and casts the value to that
			// attribute's type before storing it. A wrong type fails here with
			// InvalidCastException, and a null for a value-typed attribute fails with
			// NullReferenceException. A name matched by no branch returns without storing
			// anything.
			set
			{ 
				// String.Compare without options is case-sensitive, so "accessnumber" matches no
				// branch and is dropped without error.
				if(String.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "AddressInfoStatus") == 0)
				{
					// Unboxing needs the exact boxed type, so a boxed long or short passed for
					// AddressInfoStatus throws even when the number would fit in an int.
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
					return;
				}
				if(String.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
					return;
				}
				if(String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
					return;
				}
				if(String.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
					return;
				}
				if(String.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				if(String.Compare(name, "Capabilities") == 0)
				{
					// A Capabilities value set here is stored directly, so any raw Capabilities
					// data still held by the lazy parser is no longer read by the getter.
					properties[name] = (EventMask)value;
					return;
				}
				if(String.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value;
					return;
				}
				if(String.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(String.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
					return;
				}
				if(String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(String.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
					return;
				}
				if(String.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
					return;
				}
				if(String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
					return;
				}
				if(String.Compare(name, "NetworkCallID") == 0)
				{
					// NetworkCallID needs a boxed long. Passing the int literal 5 throws, while 5L
					// is stored.
					properties[name] = (long)value;
					return;
				}
				if(String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
					return;
				}
				if(String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
					return;
				}
				if(String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
					return;
				}
				if(String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				// ReferenceID is accepted here, so the indexer is another way, besides the
				// property and UpdateReference, to set the value RetrieveReference returns.
				if(String.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if(String.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
					return;
				}
				if(String.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if(String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(String.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
					return;
				}
				if(String.Compare(name, "UserData") == 0)
				{
					// Stores the given collection reference itself. A null is allowed because
					// KeyValueCollection is a reference type, and the UserData getter then returns
					// null without parsing.
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(String.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
					return;
				}
				if(String.Compare(name, "ServerStartTime") == 0)
				{
					// ServerStartTime, like EventSequenceNumber below, must be passed as a boxed
					// long.
					properties[name] = (long)value;
					return;
				}
				if(String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value;
					return;
				}
				if(String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
					return;
				}
				if(String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				if(String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				// The last recognised name; after it the setter simply ends. A new attribute needs
				// its own branch here, as well as an attrsInfo entry and a typed property, to be
				// settable by name.
				if(String.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when the value is stored or still raw in the lazy parser, so it can report an
		/// attribute whose getter has not run yet. For example, on a received event whose UserData
		/// has not been read, properties lacks the key but this still returns true.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || LazyParser.HasAttribute(name));
		}
		#endregion
	
		#region ToString override
		/// <summary>
		/// Formats the event through ToStringHelper as an IMessage, passing hide and truncate
		/// through unchanged, so their effect is defined there.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
		#endregion 
		
	}
}
