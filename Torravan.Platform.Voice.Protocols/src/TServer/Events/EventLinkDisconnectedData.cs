/*
 * Holds the attributes of one link-disconnected event as a case-sensitive name-to-value
 * dictionary, with a typed overriding property for each attribute, a string indexer and a static
 * table giving each attribute's type, wire name, code and flags. Every typed getter reads the
 * properties dictionary and falls back to NullValues.GetDefault for its type when the key is
 * absent. The ten attributes whose table entries use a codec are decoded on demand through the
 * CodecLazyParser built in the parameterless constructor, which the other constructors chain to.
 * Setters and the indexer write straight into the dictionary, and a stored value hides any
 * undecoded data for that key.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	///  This event is sent by the server to inform its clients
	///  that there is no more connection to another server.
	/// </summary>
	[Serializable]
	sealed class EventLinkDisconnectedData : EventLinkDisconnected, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static table shared by every instance, keyed by the same names the properties dictionary
		/// uses; each value records the .NET type, the wire attribute name, a code string and
		/// flags. The static constructor fills it once. The AttrsInfo property returns this same
		/// object, so a change made through it is seen by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Created in the parameterless constructor and readonly, so every constructor must chain
		/// to this(); otherwise the codec getters, the indexer getter and Contains would
		/// dereference null. HasAttribute reports a name still held undecoded, and Parse decodes
		/// one such name.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private System.Collections.ArrayList packagers;

		/// <summary>
		/// Returns the parser object itself, the same one the codec getters, the indexer getter and
		/// Contains consult, not a copy.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		/// <summary>
		/// Backing store for every attribute value, compared case-sensitively by name. A key exists
		/// only after a constructor, setter, indexer set or parse has written it, which is how
		/// getters tell an unset attribute from a stored default. HybridDictionary keeps few
		/// entries in a list and switches to a hash table as the count grows.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Runs once, before the type is first used, and fills attrsInfo. Keys here must match the
		/// property keys letter for letter, because the default Hashtable key comparison is
		/// case-sensitive and a mismatched key makes that attribute look undefined.
		/// </summary>
		static EventLinkDisconnectedData()
		{
			// Each entry passes the .NET type, the wire attribute name, a code string and four
			// flags. Entries built with plain AttributeInfo have typed getters that read
			// properties directly, with no lazy parse step.
			attrsInfo["AccessNumber"]               = new AttributeInfo(typeof(String	                ), "AttributeAccessNumber"               ,"90", false, false, true , false);
			attrsInfo["AddressInfoStatus"]          = new AttributeInfo(typeof(System.Int32            ), "AttributeAddressInfoStatus"          ,"57", false, false, true , false);
			attrsInfo["AddressInfoType"]            = new AttributeInfo(typeof(AddressInfoType          ), "AttributeAddressInfoType"            ,"56", false, false, true , false);
			attrsInfo["AddressType"]                = new AttributeInfo(typeof(AddressType              ), "AttributeAddressType"                ,"47", false, false, true , false);
			attrsInfo["AgentID"]                    = new AttributeInfo(typeof(String	                ), "AttributeAgentID"                    ,"14", false, false, true , false);
			attrsInfo["AgentWorkMode"]              = new AttributeInfo(typeof(AgentWorkMode            ), "AttributeAgentWorkMode"              ,"16", false, false, true , false);
			attrsInfo["ANI"]                        = new AttributeInfo(typeof(String	                ), "AttributeANI"                        ,"19", false, false, true , false);
			attrsInfo["ApplicationName"]            = new AttributeInfo(typeof(String	                ), "AttributeApplicationName"            ,"64", false, false, true , false);
			// CallID, CallState and most other numeric attributes are Int32; a value boxed as
			// another numeric type under these keys fails the unboxing cast in the getter.
			attrsInfo["CallID"]                     = new AttributeInfo(typeof(System.Int32            ), "AttributeCallID"                     ,"3", false, false, true , false);
			attrsInfo["CallInfoType"]               = new AttributeInfo(typeof(CallInfoType             ), "AttributeCallInfoType"               ,"74", false, false, true , false);
			attrsInfo["CallState"]                  = new AttributeInfo(typeof(System.Int32            ), "AttributeCallState"                  ,"13", false, false, true , false);
			attrsInfo["CallType"]                   = new AttributeInfo(typeof(CallType                 ), "AttributeCallType"                   ,"54", false, false, true , false);
			// CodecAttributeInfo entries name the codec for their attribute, and exactly these
			// entries have getters that call lazyParser.Parse before reading properties.
			// Capabilities is held as an EventMask through EventMaskCodec.
			attrsInfo["Capabilities"]               = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities"               ,"63", false, false, true , false);
			attrsInfo["Cause"]                      = new AttributeInfo(typeof(Cause                    ), "AttributeCause"                      ,"114", false, false, true , false);
			attrsInfo["ClientID"]                   = new AttributeInfo(typeof(System.Int32            ), "AttributeClientID"                   ,"102", false, false, true , false);
			attrsInfo["CollectedDigits"]            = new AttributeInfo(typeof(String	                ), "AttributeCollectedDigits"            ,"43", false, false, true , false);
			// ConnID and the other ConnectionId attributes share ConnectionIdCodec, so their
			// getters decode them lazily in the same way as Capabilities.
			attrsInfo["ConnID"]                     = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID"                     ,"9", false, false, true , false);
			attrsInfo["CustomerID"]                 = new AttributeInfo(typeof(String	                ), "AttributeCustomerID"                 ,"76", false, false, true , false);
			attrsInfo["DNIS"]                       = new AttributeInfo(typeof(String	                ), "AttributeDNIS"                       ,"18", false, false, true , false);
			attrsInfo["ErrorCode"]                  = new AttributeInfo(typeof(System.Int32            ), "AttributeErrorCode"                  ,"46", false, false, true , false);
			attrsInfo["ErrorMessage"]               = new AttributeInfo(typeof(String	                ), "AttributeErrorMessage"               ,"1", false, false, true , false);
			// Extensions, Reasons, TreatmentParameters and UserData all use KeyValueCodec and are
			// held as KeyValueCollection objects once decoded or set.
			attrsInfo["Extensions"]                 = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions"                 ,"53", false, false, true , false);
            attrsInfo["FileHandle"]                 = new AttributeInfo(typeof(System.Int32            ), "AttributeFileHandle"                 ,"34", false, false, true , false);
			attrsInfo["FirstTransferConnID"]        = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID"        ,"106", false, false, true , false);
			attrsInfo["ForwardMode"]                = new AttributeInfo(typeof(ForwardMode              ), "AttributeForwardMode"                ,"67", false, false, true , false);
			attrsInfo["HomeLocation"]               = new AttributeInfo(typeof(String	                ), "AttributeHomeLocation"               ,"75", false, false, true , false);
			attrsInfo["LastCollectedDigit"]         = new AttributeInfo(typeof(System.Int32            ), "AttributeLastCollectedDigit"         ,"44", false, false, true , false);
			attrsInfo["LastTransferConnID"]         = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID"         ,"107", false, false, true , false);
			attrsInfo["Location"]                   = new AttributeInfo(typeof(String	                ), "AttributeLocation"                   ,"69", false, false, true , false);
			attrsInfo["LocationInfoType"]           = new AttributeInfo(typeof(LocationInfoType         ), "AttributeLocationInfoType"           ,"98", false, false, true , false);
			attrsInfo["MakeCallType"]               = new AttributeInfo(typeof(MakeCallType             ), "AttributeMakeCallType"               ,"73", false, false, true , false);
			attrsInfo["MonitorNextCallType"]        = new AttributeInfo(typeof(MonitorNextCallType      ), "AttributeMonitorNextCallType"        ,"101", false, false, true , false);
			// NetworkCallID is Int64, while TransferredNetworkCallID further down is Int32, so the
			// two need values boxed at different widths.
			attrsInfo["NetworkCallID"]              = new AttributeInfo(typeof(System.Int64            ), "AttributeNetworkCallID"              ,"5", false, false, true , false);
			attrsInfo["NetworkCallState"]           = new AttributeInfo(typeof(NetworkCallState         ), "AttributeNetworkCallState"           ,"136", false, false, true , false);
			attrsInfo["NetworkDestDN"]              = new AttributeInfo(typeof(String	                ), "AttributeNetworkDestDN"              ,"140", false, false, true , false);
			attrsInfo["NetworkDestState"]           = new AttributeInfo(typeof(NetworkDestState         ), "AttributeNetworkDestState"           ,"137", false, false, true , false);
			attrsInfo["NetworkNodeID"]              = new AttributeInfo(typeof(System.Int32            ), "AttributeNetworkNodeID"              ,"6", false, false, true , false);
			attrsInfo["NetworkOrigDN"]              = new AttributeInfo(typeof(String	                ), "AttributeNetworkOrigDN"              ,"139", false, false, true , false);
			attrsInfo["NetworkPartyRole"]           = new AttributeInfo(typeof(NetworkPartyRole         ), "AttributeNetworkPartyRole"           ,"138", false, false, true , false);
			attrsInfo["OtherDN"]                    = new AttributeInfo(typeof(String	                ), "AttributeOtherDN"                    ,"24", false, false, true , false);
			attrsInfo["OtherDNRole"]                = new AttributeInfo(typeof(DNRole                   ), "AttributeOtherDNRole"                ,"27", false, false, true , false);
			attrsInfo["OtherQueue"]                 = new AttributeInfo(typeof(String	                ), "AttributeOtherQueue"                 ,"25", false, false, true , false);
			attrsInfo["OtherTrunk"]                 = new AttributeInfo(typeof(System.Int32            ), "AttributeOtherTrunk"                 ,"26", false, false, true , false);
			attrsInfo["Place"]                      = new AttributeInfo(typeof(String	                ), "AttributePlace"                      ,"92", false, false, true , false);
			attrsInfo["PreviousConnID"]             = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID"             ,"10", false, false, true , false);
			attrsInfo["PrivateMsgID"]               = new AttributeInfo(typeof(System.Int32            ), "AttributePrivateMsgID"               ,"105", false, false, true , false);
			attrsInfo["Reasons"]                    = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons"                    ,"17", false, false, true , false);
			attrsInfo["RemoteDN"]                   = new AttributeInfo(typeof(String	                ), "AttributeRemoteDN"                   ,"72", false, false, true , false);
			attrsInfo["ReferenceID"]                = new AttributeInfo(typeof(System.Int32            ), "AttributeReferenceID"                ,"2", false, false, true , false);
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole entry, so both
			// getters cast their stored value to ServerRole, though the keys are kept apart.
			attrsInfo["RegistrationCode"]           = new AttributeInfo(typeof(ServerRole               ), "AttributeRegistrationCode"           ,"95", false, false, true , false);
			attrsInfo["RouteType"]                  = new AttributeInfo(typeof(RouteType                ), "AttributeRouteType"                  ,"60", false, false, true , false);
			attrsInfo["ServerRole"]                 = new AttributeInfo(typeof(ServerRole               ), "AttributeServerRole"                 ,"62", false, false, true , false);
			attrsInfo["ServerVersion"]              = new AttributeInfo(typeof(String	                ), "AttributeServerVersion"              ,"61", false, false, true , false);
            attrsInfo["ServerXCapabilities"]        = new AttributeInfo(typeof(String                   ), "AttributeServerXCapabilities"        ,"135", false, false, true , false);
			attrsInfo["SessionID"]                  = new AttributeInfo(typeof(System.Int32            ), "AttributeSessionID"                  ,"108", false, false, true , false);
			attrsInfo["ThirdPartyDN"]               = new AttributeInfo(typeof(String	                ), "AttributeThirdPartyDN"               ,"28", false, false, true , false);
			attrsInfo["ThirdPartyDNRole"]           = new AttributeInfo(typeof(DNRole                   ), "AttributeThirdPartyDNRole"           ,"31", false, false, true , false);
			attrsInfo["ThirdPartyQueue"]            = new AttributeInfo(typeof(String	                ), "AttributeThirdPartyQueue"            ,"29", false, false, true , false);
			attrsInfo["ThirdPartyTrunk"]            = new AttributeInfo(typeof(System.Int32            ), "AttributeThirdPartyTrunk"            ,"30", false, false, true , false);
			attrsInfo["ThisDN"]                     = new AttributeInfo(typeof(String	                ), "AttributeThisDN"                     ,"20", false, false, true , false);
			attrsInfo["ThisDNRole"]                 = new AttributeInfo(typeof(DNRole                   ), "AttributeThisDNRole"                 ,"23", false, false, true , false);
			attrsInfo["ThisQueue"]                  = new AttributeInfo(typeof(String	                ), "AttributeThisQueue"                  ,"21", false, false, true , false);
			attrsInfo["ThisTrunk"]                  = new AttributeInfo(typeof(System.Int32            ), "AttributeThisTrunk"                  ,"22", false, false, true , false);
			attrsInfo["Timeout"]                    = new AttributeInfo(typeof(System.Int32            ), "AttributeTimeout"                    ,"42", false, false, true , false);
			attrsInfo["TransferConnID"]             = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID"             ,"11", false, false, true , false);
			attrsInfo["TransferredNetworkCallID"]   = new AttributeInfo(typeof(System.Int32            ), "AttributeTransferredNetworkCallID"   ,"7", false, false, true , false);
			attrsInfo["TransferredNetworkNodeID"]   = new AttributeInfo(typeof(System.Int32            ), "AttributeTransferredNetworkNodeID"   ,"8", false, false, true , false);
			attrsInfo["TreatmentParameters"]        = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters"        ,"84", false, false, true , false);
			attrsInfo["TreatmentType"]              = new AttributeInfo(typeof(TreatmentType            ), "AttributeTreatmentType"              ,"83", false, false, true , false);
			attrsInfo["UserData"]                   = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData"                   ,"51", false, false, true , false);
			attrsInfo["UserEvent"]                  = new AttributeInfo(typeof(System.Int32            ), "AttributeUserEvent"                  ,"58", false, false, true , false);
			attrsInfo["XReferenceID"]               = new AttributeInfo(typeof(System.Int32            ), "AttributeXReferenceID"               ,"91", false, false, true , false);
			// The UUID attributes are plain strings; nothing in this code checks their format or
			// length.
			attrsInfo["CallUuid"]                   = new AttributeInfo(typeof(String	                ), "AttributeCallUuid"                   ,"141", false, false, true , false);
			attrsInfo["NewCallUuid"]                = new AttributeInfo(typeof(String	                ), "AttributeNewCallUuid"                ,"142", false, false, true , false);
			attrsInfo["OriginalCallUuid"]           = new AttributeInfo(typeof(String	                ), "AttributeOriginalCallUuid"           ,"143", false, false, true , false);
			attrsInfo["PartyUuid"]                  = new AttributeInfo(typeof(String	                ), "AttributePartyUuid"                  ,"145", false, false, true , false);
			attrsInfo["RefCallUuid"]                = new AttributeInfo(typeof(String	                ), "AttributeRefCallUuid"                ,"144", false, false, true , false);
			attrsInfo["Reliability"]                = new AttributeInfo(typeof(Reliability              ), "AttributeReliability"                ,"119", false, false, true , false);
			// ServerStartTime and EventSequenceNumber are Int64 and must be stored boxed as long
			// for their getters to unbox them.
			attrsInfo["ServerStartTime"]            = new AttributeInfo(typeof(System.Int64            ), "AttributeServerStartTime"            ,"147", false, false, true , false);
			attrsInfo["EventSequenceNumber"]        = new AttributeInfo(typeof(System.Int64            ), "AttributeEventSequenceNumber"        ,"148", false, false, true , false);
			attrsInfo["MediaType"]                  = new AttributeInfo(typeof(MediaType                ), "AttributeMediaType"                  ,"97", false, false, true , false);
			// LocalCallType and PropagatedCallType reuse the CallType enum of the CallType entry
			// but are separate keys with their own codes.
			attrsInfo["LocalCallType"]              = new AttributeInfo(typeof(CallType                 ), "AttributeLocalCallType"              ,"151", false, false, true , false);
			attrsInfo["PropagatedCallType"]         = new AttributeInfo(typeof(CallType                 ), "AttributePropagatedCallType"         ,"152", false, false, true , false);
			attrsInfo["SubscriptionID"]             = new AttributeInfo(typeof(String	                ), "AttributeSubscriptionID"             ,"150", false, false, true , false);
			// CallHistory and Time use a shorter AttributeInfo overload with an empty code string
			// and a different flag sequence, and their wire names lack the Attribute prefix the
			// other entries carry.
			attrsInfo["CallHistory"]                = new AttributeInfo(typeof(CallHistoryInfo          ), "CallHistory"                         ,"", false, true );
			attrsInfo["Time"]                       = new AttributeInfo(typeof(TimeStamp                ), "Time"                                ,"", false, true );
        }

		/// <summary>
		/// Turns a raw enum integer into its descriptive text by passing both arguments unchanged
		/// to TServerEnumDescription.GetDescription; nothing here checks that val is a defined
		/// member of enumType.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Builds an empty event: properties starts empty, so every typed getter returns its type's
		/// NullValues default until a value is set or parsed. Only this constructor creates
		/// lazyParser, which is why the others chain to it.
		/// </summary>
		public EventLinkDisconnectedData()
		{
            // The parser receives this instance, and it exists before any attribute is read, since
            // every codec getter touches it.
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to this() for the parser, then writes every parameter under its key, so
		/// afterwards Contains is true for all of these names even where null or zero was passed,
		/// and getters return those values instead of NullValues defaults. ReferenceID is not a
		/// parameter, so it stays absent and RetrieveReference returns null until something sets
		/// it.
		/// </summary>
		public EventLinkDisconnectedData(String accessNumber, System.Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, System.Int32 callID, CallInfoType callInfoType, System.Int32 callState, CallType callType, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, System.Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, System.Int32 errorCode, String errorMessage, KeyValueCollection extensions, System.Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, System.Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, System.Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, System.Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, System.Int32 otherTrunk, String place, ConnectionId previousConnID, System.Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, System.Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, System.Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, System.Int32 thisTrunk, System.Int32 timeout, ConnectionId transferConnID, System.Int32 transferredNetworkCallID, System.Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, System.Int32 userEvent, System.Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, System.Int64 serverStartTime, System.Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time):this()
		{
			// Each key written here must be spelled exactly like its attrsInfo key and property
			// key; a different spelling would create a separate entry that no getter reads.
			properties["AccessNumber"]              = accessNumber              ;
			properties["AddressInfoStatus"]         = addressInfoStatus         ;
			properties["AddressInfoType"]           = addressInfoType           ;
			properties["AddressType"]               = addressType               ;
			properties["AgentID"]                   = agentID                   ;
			properties["AgentWorkMode"]             = agentWorkMode             ;
			properties["ANI"]                       = aNI                       ;
			properties["ApplicationName"]           = applicationName           ;
			properties["CallID"]                    = callID                    ;
			properties["CallInfoType"]              = callInfoType              ;
			properties["CallState"]                 = callState                 ;
			properties["CallType"]                  = callType                  ;
			// Storing the codec attributes directly means their getters find the key already
			// present and never call the lazy parser for them.
			properties["Capabilities"]              = capabilities              ;
			properties["Cause"]                     = cause                     ;
			properties["ClientID"]                  = clientID                  ;
			properties["CollectedDigits"]           = collectedDigits           ;
			properties["ConnID"]                    = connID                    ;
			properties["CustomerID"]                = customerID                ;
			properties["DNIS"]                      = dNIS                      ;
			properties["ErrorCode"]                 = errorCode                 ;
			properties["ErrorMessage"]              = errorMessage              ;
			properties["Extensions"]                = extensions                ;
			properties["FileHandle"]                = fileHandle                ;
			properties["FirstTransferConnID"]       = firstTransferConnID       ;
			properties["ForwardMode"]               = forwardMode               ;
			properties["HomeLocation"]              = homeLocation              ;
			properties["LastCollectedDigit"]        = lastCollectedDigit        ;
			properties["LastTransferConnID"]        = lastTransferConnID        ;
			properties["Location"]                  = location                  ;
			properties["LocationInfoType"]          = locationInfoType          ;
			properties["MakeCallType"]              = makeCallType              ;
			properties["MonitorNextCallType"]       = monitorNextCallType       ;
			properties["NetworkCallID"]             = networkCallID             ;
			properties["NetworkCallState"]          = networkCallState          ;
			properties["NetworkDestDN"]             = networkDestDN             ;
			properties["NetworkDestState"]          = networkDestState          ;
			properties["NetworkNodeID"]             = networkNodeID             ;
			properties["NetworkOrigDN"]             = networkOrigDN             ;
			properties["NetworkPartyRole"]          = networkPartyRole          ;
			properties["OtherDN"]                   = otherDN                   ;
			properties["OtherDNRole"]               = otherDNRole               ;
			properties["OtherQueue"]                = otherQueue                ;
			properties["OtherTrunk"]                = otherTrunk                ;
			properties["Place"]                     = place                     ;
			properties["PreviousConnID"]            = previousConnID            ;
			properties["PrivateMsgID"]              = privateMsgID              ;
			properties["Reasons"]                   = reasons                   ;
			properties["RemoteDN"]                  = remoteDN                  ;
			properties["RegistrationCode"]          = registrationCode          ;
			properties["RouteType"]                 = routeType                 ;
			properties["ServerRole"]                = serverRole                ;
			properties["ServerVersion"]             = serverVersion             ;
			properties["ServerXCapabilities"]       = serverXCapabilities       ;
			properties["SessionID"]                 = sessionID                 ;
			properties["ThirdPartyDN"]              = thirdPartyDN              ;
			properties["ThirdPartyDNRole"]          = thirdPartyDNRole          ;
			properties["ThirdPartyQueue"]           = thirdPartyQueue           ;
			properties["ThirdPartyTrunk"]           = thirdPartyTrunk           ;
			properties["ThisDN"]                    = thisDN                    ;
			properties["ThisDNRole"]                = thisDNRole                ;
			properties["ThisQueue"]                 = thisQueue                 ;
			properties["ThisTrunk"]                 = thisTrunk                 ;
			properties["Timeout"]                   = timeout                   ;
			properties["TransferConnID"]            = transferConnID            ;
			properties["TransferredNetworkCallID"]  = transferredNetworkCallID  ;
			properties["TransferredNetworkNodeID"]  = transferredNetworkNodeID  ;
			properties["TreatmentParameters"]       = treatmentParameters       ;
			properties["TreatmentType"]             = treatmentType             ;
			properties["UserData"]                  = userData                  ;
			properties["UserEvent"]                 = userEvent                 ;
			properties["XReferenceID"]              = xReferenceID              ;
			properties["CallUuid"]                  = callUuid                  ;
			properties["NewCallUuid"]               = newCallUuid               ;
			properties["OriginalCallUuid"]          = originalCallUuid          ;
			properties["PartyUuid"]                 = partyUuid                 ;
			properties["RefCallUuid"]               = refCallUuid               ;
			properties["Reliability"]               = reliability               ;
			properties["ServerStartTime"]           = serverStartTime           ;
			properties["EventSequenceNumber"]       = eventSequenceNumber       ;
			properties["MediaType"]                 = mediaType                 ;
			properties["LocalCallType"]             = localCallType             ;
			properties["PropagatedCallType"]        = propagatedCallType        ;
			properties["SubscriptionID"]            = subscriptionID            ;
			// CallHistory and Time can be given here or through their typed setters, but not
			// through the indexer setter, which has no branch for them.
			properties["CallHistory"]               = callHistory               ;
			properties["Time"]                      = time                      ;
		}

		/// <summary>
		/// Stores only Time, so every other typed getter returns its default, and Contains is false
		/// for other names unless the parser reports them.
		/// </summary>
		public EventLinkDisconnectedData(TimeStamp time):this()
		{
			properties["Time"]                      = time                      ;
		}

		/// <summary>
		/// Presence of the key, not its value, picks the branch: a missing key yields the
		/// NullValues default for String, while a key stored with null yields null.
		/// </summary>
		public override System.String AccessNumber
		{
			get
			{
    			// The cast unboxes or converts whatever object was last stored; a value of another
    			// type placed through the Properties dictionary would throw InvalidCastException
    			// here.
    			if(properties.Contains("AccessNumber"))
	    			return (System.String)properties["AccessNumber"];

			    // Reached only when the key was never written; the default comes from NullValues
			    // for the declared type, not from the language default.
			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				// Stores or replaces the value with no validation; setting null still creates the
				// key, so Contains becomes true.
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Unboxed as Int32; the long constructor, this setter and the indexer setter all store it
		/// as a boxed int.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get
			{
    			if(properties.Contains("AddressInfoStatus"))
	    			return (System.Int32)properties["AddressInfoStatus"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Enum attributes hold the boxed enum value; the fallback result of
		/// NullValues.GetDefault(typeof(AddressInfoType)) is cast to the same enum.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
    			if(properties.Contains("AddressInfoType"))
	    			return (AddressInfoType)properties["AddressInfoType"];

			    return(AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
			{
				properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Setting AddressType replaces any earlier value in place; no check is made against the
		/// enum's defined members.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
    			if(properties.Contains("AddressType"))
	    			return (AddressType)properties["AddressType"];

			    return(AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set
			{
				properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// The getter and setter use the literal key AgentID; the indexer uses the name it is
		/// given, so both routes reach the same entry only when the caller's spelling and case
		/// match.
		/// </summary>
		public override System.String AgentID
		{
			get
			{
    			if(properties.Contains("AgentID"))
	    			return (System.String)properties["AgentID"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Returns whatever object was last stored under the key, whether it came from a
		/// constructor, this setter, the indexer or the Properties dictionary.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
    			if(properties.Contains("AgentWorkMode"))
	    			return (AgentWorkMode)properties["AgentWorkMode"];

			    return(AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// The string is stored as given, with no trimming or length check.
		/// </summary>
		public override System.String ANI
		{
			get
			{
    			if(properties.Contains("ANI"))
	    			return (System.String)properties["ANI"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Read through this property, an unset ApplicationName gives the NullValues default; read
		/// through the indexer, it gives null, because the indexer getter has no default fallback.
		/// </summary>
		public override System.String ApplicationName
		{
			get
			{
    			if(properties.Contains("ApplicationName"))
	    			return (System.String)properties["ApplicationName"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// This getter reads properties only, with no lazy parse step, unlike the ConnectionId and
		/// KeyValueCollection attributes.
		/// </summary>
		public override System.Int32 CallID
		{
			get
			{
    			if(properties.Contains("CallID"))
	    			return (System.Int32)properties["CallID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Plain enum attribute read straight from properties; the default is applied only when the
		/// key is absent.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
    			if(properties.Contains("CallInfoType"))
	    			return (CallInfoType)properties["CallInfoType"];

			    return(CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Held as an Int32 rather than an enum, so any integer is accepted and returned unchanged.
		/// </summary>
		public override System.Int32 CallState
		{
			get
			{
    			if(properties.Contains("CallState"))
	    			return (System.Int32)properties["CallState"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Shares its enum with LocalCallType and PropagatedCallType but uses its own key, so
		/// setting one leaves the others untouched.
		/// </summary>
		public override CallType CallType
		{
			get
			{
    			if(properties.Contains("CallType"))
	    			return (CallType)properties["CallType"];

			    return(CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Example: when the parser still holds Capabilities, the first read finds no key, calls
		/// Parse with that name and returns what it stored; later reads find the key and skip
		/// parsing.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities
		{
			get
			{
                // Parsing is skipped when a value is already stored, so a value set before the
                // first read wins over the undecoded one; the read below depends on Parse leaving
                // its result in properties.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                    lazyParser.Parse("Capabilities");

    			// If parsing stored nothing, the key is still absent and the NullValues default
    			// for EventMask is returned.
    			if(properties.Contains("Capabilities"))
	    			return (Torravan.Platform.Voice.Protocols.TServer.EventMask)properties["Capabilities"];

			    return(Torravan.Platform.Voice.Protocols.TServer.EventMask)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask));
			}
			set
			{
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Plain enum attribute despite its fully qualified type name; no lazy parsing takes place.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause
		{
			get
			{
    			if(properties.Contains("Cause"))
	    			return (Torravan.Platform.Voice.Protocols.TServer.Cause)properties["Cause"];

			    return(Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause));
			}
			set
			{
				properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read directly; an unset value and a stored value equal to the default
		/// look the same to the caller.
		/// </summary>
		public override System.Int32 ClientID
		{
			get
			{
    			if(properties.Contains("ClientID"))
	    			return (System.Int32)properties["ClientID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// Digits are kept as a string, so leading zeros survive; LastCollectedDigit is a separate
		/// Int32 key.
		/// </summary>
		public override System.String CollectedDigits
		{
			get
			{
    			if(properties.Contains("CollectedDigits"))
	    			return (System.String)properties["CollectedDigits"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// ConnectionId decoded lazily as Capabilities is; setting it stores the object directly
		/// and stops any later parse of this key.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");

    			if(properties.Contains("ConnID"))
	    			return (ConnectionId)properties["ConnID"];

			    return(ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// String attribute with no lazy step; a stored null is returned as null.
		/// </summary>
		public override System.String CustomerID
		{
			get
			{
    			if(properties.Contains("CustomerID"))
	    			return (System.String)properties["CustomerID"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties, with the NullValues String default when
		/// unset.
		/// </summary>
		public override System.String DNIS
		{
			get
			{
    			if(properties.Contains("DNIS"))
	    			return (System.String)properties["DNIS"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// An unset value gives the Int32 default from NullValues, which a reader cannot tell apart
		/// from a stored equal value; Contains reports whether the key is present.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			get
			{
    			if(properties.Contains("ErrorCode"))
	    			return (System.Int32)properties["ErrorCode"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Stored text is returned unchanged; nothing here ties it to ErrorCode.
		/// </summary>
		public override System.String ErrorMessage
		{
			get
			{
    			if(properties.Contains("ErrorMessage"))
	    			return (System.String)properties["ErrorMessage"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded KeyValueCollection; the getter hands back the stored collection object
		/// itself, so changes made to it show up in later reads and in Properties.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");

    			if(properties.Contains("Extensions"))
	    			return (KeyValueCollection)properties["Extensions"];

			    return(KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read straight from properties, with no lazy step.
		/// </summary>
		public override System.Int32 FileHandle
		{
			get
			{
    			if(properties.Contains("FileHandle"))
	    			return (System.Int32)properties["FileHandle"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Decoded lazily on first read like ConnID, under its own key, so parsing it does not
		/// touch ConnID or the other transfer ids.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                    lazyParser.Parse("FirstTransferConnID");

    			if(properties.Contains("FirstTransferConnID"))
	    			return (ConnectionId)properties["FirstTransferConnID"];

			    return(ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Enum attribute; the stored boxed value must be a ForwardMode for the cast to succeed.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
    			if(properties.Contains("ForwardMode"))
	    			return (ForwardMode)properties["ForwardMode"];

			    return(ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// String attribute; Location is a separate key, so the two never share a value.
		/// </summary>
		public override System.String HomeLocation
		{
			get
			{
    			if(properties.Contains("HomeLocation"))
	    			return (System.String)properties["HomeLocation"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute, kept apart from the CollectedDigits string.
		/// </summary>
		public override System.Int32 LastCollectedDigit
		{
			get
			{
    			if(properties.Contains("LastCollectedDigit"))
	    			return (System.Int32)properties["LastCollectedDigit"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId; reading it may run Parse once when the parser still holds
		/// it and no value is stored.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                    lazyParser.Parse("LastTransferConnID");

    			if(properties.Contains("LastTransferConnID"))
	    			return (ConnectionId)properties["LastTransferConnID"];

			    return(ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Plain string read from properties, with the String default when unset.
		/// </summary>
		public override System.String Location
		{
			get
			{
    			if(properties.Contains("Location"))
	    			return (System.String)properties["Location"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["Location"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with a plain read and NullValues fallback.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
    			if(properties.Contains("LocationInfoType"))
	    			return (LocationInfoType)properties["LocationInfoType"];

			    return(LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Enum attribute; setting it stores the boxed value without range checking.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
    			if(properties.Contains("MakeCallType"))
	    			return (MakeCallType)properties["MakeCallType"];

			    return(MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set
			{
				properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read straight from properties.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
    			if(properties.Contains("MonitorNextCallType"))
	    			return (MonitorNextCallType)properties["MonitorNextCallType"];

			    return(MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Int64: the stored value must be a boxed long; a boxed int placed under this key through
		/// Properties would make this getter throw InvalidCastException.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get
			{
    			if(properties.Contains("NetworkCallID"))
	    			return (System.Int64)properties["NetworkCallID"];

			    return(System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with the same read-or-default pattern as the other network attributes.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
    			if(properties.Contains("NetworkCallState"))
	    			return (NetworkCallState)properties["NetworkCallState"];

			    return(NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// String attribute with no lazy step.
		/// </summary>
		public override System.String NetworkDestDN
		{
			get
			{
    			if(properties.Contains("NetworkDestDN"))
	    			return (System.String)properties["NetworkDestDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read from properties; default from NullValues when unset.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
    			if(properties.Contains("NetworkDestState"))
	    			return (NetworkDestState)properties["NetworkDestState"];

			    return(NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// Int32, unlike the Int64 NetworkCallID, so values for the two keys are boxed at different
		/// widths.
		/// </summary>
		public override System.Int32 NetworkNodeID
		{
			get
			{
    			if(properties.Contains("NetworkNodeID"))
	    			return (System.Int32)properties["NetworkNodeID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties.
		/// </summary>
		public override System.String NetworkOrigDN
		{
			get
			{
    			if(properties.Contains("NetworkOrigDN"))
	    			return (System.String)properties["NetworkOrigDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Enum attribute; stored only when set or passed to the long constructor.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
    			if(properties.Contains("NetworkPartyRole"))
	    			return (NetworkPartyRole)properties["NetworkPartyRole"];

			    return(NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// One of the Other group of DN, role, queue and trunk attributes, each stored under its
		/// own key with no link between them.
		/// </summary>
		public override System.String OtherDN
		{
			get
			{
    			if(properties.Contains("OtherDN"))
	    			return (System.String)properties["OtherDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Uses the DNRole enum, shared with ThisDNRole and ThirdPartyDNRole but stored separately.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
    			if(properties.Contains("OtherDNRole"))
	    			return (DNRole)properties["OtherDNRole"];

			    return(DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// String attribute read from properties.
		/// </summary>
		public override System.String OtherQueue
		{
			get
			{
    			if(properties.Contains("OtherQueue"))
	    			return (System.String)properties["OtherQueue"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read from properties.
		/// </summary>
		public override System.Int32 OtherTrunk
		{
			get
			{
    			if(properties.Contains("OtherTrunk"))
	    			return (System.Int32)properties["OtherTrunk"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Plain string with no lazy step.
		/// </summary>
		public override System.String Place
		{
			get
			{
    			if(properties.Contains("Place"))
	    			return (System.String)properties["Place"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId; a value already stored, even null, stops parsing for this
		/// key.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                    lazyParser.Parse("PreviousConnID");

    			if(properties.Contains("PreviousConnID"))
	    			return (ConnectionId)properties["PreviousConnID"];

			    return(ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read straight from properties.
		/// </summary>
		public override System.Int32 PrivateMsgID
		{
			get
			{
    			if(properties.Contains("PrivateMsgID"))
	    			return (System.Int32)properties["PrivateMsgID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// KeyValueCollection decoded lazily through KeyValueCodec; the returned object is the
		/// stored one, not a copy.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");

    			if(properties.Contains("Reasons"))
	    			return (KeyValueCollection)properties["Reasons"];

			    return(KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// String attribute read from properties.
		/// </summary>
		public override System.String RemoteDN
		{
			get
			{
    			if(properties.Contains("RemoteDN"))
	    			return (System.String)properties["RemoteDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Also read by RetrieveReference and written by UpdateReference, so it carries the
		/// reference used through IReferenceable; the long constructor does not fill it.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get
			{
    			if(properties.Contains("ReferenceID"))
	    			return (System.Int32)properties["ReferenceID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed ServerRole although named as a code; it is stored apart from the ServerRole key.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
    			if(properties.Contains("RegistrationCode"))
	    			return (ServerRole)properties["RegistrationCode"];

			    return(ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read from properties with NullValues fallback.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
    			if(properties.Contains("RouteType"))
	    			return (RouteType)properties["RouteType"];

			    return(RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set
			{
				properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Same enum as RegistrationCode, but its own key.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
    			if(properties.Contains("ServerRole"))
	    			return (ServerRole)properties["ServerRole"];

			    return(ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Version text kept as a string, stored and returned unchanged.
		/// </summary>
		public override System.String ServerVersion
		{
			get
			{
    			if(properties.Contains("ServerVersion"))
	    			return (System.String)properties["ServerVersion"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// String attribute, distinct from the EventMask-typed Capabilities, and never lazily
		/// parsed.
		/// </summary>
		public override System.String ServerXCapabilities
		{
			get
			{
    			if(properties.Contains("ServerXCapabilities"))
	    			return (System.String)properties["ServerXCapabilities"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read straight from properties.
		/// </summary>
		public override System.Int32 SessionID
		{
			get
			{
    			if(properties.Contains("SessionID"))
	    			return (System.Int32)properties["SessionID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// One of the ThirdParty group; each of its four attributes uses its own key and default.
		/// </summary>
		public override System.String ThirdPartyDN
		{
			get
			{
    			if(properties.Contains("ThirdPartyDN"))
	    			return (System.String)properties["ThirdPartyDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// DNRole enum read from properties.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
    			if(properties.Contains("ThirdPartyDNRole"))
	    			return (DNRole)properties["ThirdPartyDNRole"];

			    return(DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// String attribute read from properties.
		/// </summary>
		public override System.String ThirdPartyQueue
		{
			get
			{
    			if(properties.Contains("ThirdPartyQueue"))
	    			return (System.String)properties["ThirdPartyQueue"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read from properties.
		/// </summary>
		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
    			if(properties.Contains("ThirdPartyTrunk"))
	    			return (System.Int32)properties["ThirdPartyTrunk"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// One of the This group of DN, role, queue and trunk attributes, stored independently of
		/// the Other and ThirdParty groups.
		/// </summary>
		public override System.String ThisDN
		{
			get
			{
    			if(properties.Contains("ThisDN"))
	    			return (System.String)properties["ThisDN"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// DNRole enum read from properties.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
    			if(properties.Contains("ThisDNRole"))
	    			return (DNRole)properties["ThisDNRole"];

			    return(DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// String attribute read from properties.
		/// </summary>
		public override System.String ThisQueue
		{
			get
			{
    			if(properties.Contains("ThisQueue"))
	    			return (System.String)properties["ThisQueue"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read from properties.
		/// </summary>
		public override System.Int32 ThisTrunk
		{
			get
			{
    			if(properties.Contains("ThisTrunk"))
	    			return (System.Int32)properties["ThisTrunk"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Int32 with no unit or range enforced here; stored and returned as given.
		/// </summary>
		public override System.Int32 Timeout
		{
			get
			{
    			if(properties.Contains("Timeout"))
	    			return (System.Int32)properties["Timeout"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId, handled like the other transfer ids.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                    lazyParser.Parse("TransferConnID");

    			if(properties.Contains("TransferConnID"))
	    			return (ConnectionId)properties["TransferConnID"];

			    return(ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Int32, although NetworkCallID is Int64; a boxed long under this key would fail the
		/// unboxing cast.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
    			if(properties.Contains("TransferredNetworkCallID"))
	    			return (System.Int32)properties["TransferredNetworkCallID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read straight from properties.
		/// </summary>
		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
    			if(properties.Contains("TransferredNetworkNodeID"))
	    			return (System.Int32)properties["TransferredNetworkNodeID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// KeyValueCollection decoded on first read when the parser still holds it; TreatmentType
		/// is a separate plain enum key.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                    lazyParser.Parse("TreatmentParameters");

    			if(properties.Contains("TreatmentParameters"))
	    			return (KeyValueCollection)properties["TreatmentParameters"];

			    return(KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with no lazy step.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
    			if(properties.Contains("TreatmentType"))
	    			return (TreatmentType)properties["TreatmentType"];

			    return(TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// KeyValueCollection decoded lazily; once read or set, later reads return the same stored
		/// object.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                    lazyParser.Parse("UserData");

    			if(properties.Contains("UserData"))
	    			return (KeyValueCollection)properties["UserData"];

			    return(KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Int32 attribute read from properties.
		/// </summary>
		public override System.Int32 UserEvent
		{
			get
			{
    			if(properties.Contains("UserEvent"))
	    			return (System.Int32)properties["UserEvent"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Int32 kept apart from ReferenceID; RetrieveReference and UpdateReference use only
		/// ReferenceID.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			get
			{
    			if(properties.Contains("XReferenceID"))
	    			return (System.Int32)properties["XReferenceID"];

			    return(System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// String attribute; the UUID keys are independent and none is derived from another.
		/// </summary>
		public override System.String CallUuid
		{
			get
			{
    			if(properties.Contains("CallUuid"))
	    			return (System.String)properties["CallUuid"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties.
		/// </summary>
		public override System.String NewCallUuid
		{
			get
			{
    			if(properties.Contains("NewCallUuid"))
	    			return (System.String)properties["NewCallUuid"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties.
		/// </summary>
		public override System.String OriginalCallUuid
		{
			get
			{
    			if(properties.Contains("OriginalCallUuid"))
	    			return (System.String)properties["OriginalCallUuid"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties.
		/// </summary>
		public override System.String PartyUuid
		{
			get
			{
    			if(properties.Contains("PartyUuid"))
	    			return (System.String)properties["PartyUuid"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// String attribute read straight from properties.
		/// </summary>
		public override System.String RefCallUuid
		{
			get
			{
    			if(properties.Contains("RefCallUuid"))
	    			return (System.String)properties["RefCallUuid"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read from properties with NullValues fallback.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
    			if(properties.Contains("Reliability"))
	    			return (Reliability)properties["Reliability"];

			    return(Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Int64 attribute; must be stored as a boxed long.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			get
			{
    			if(properties.Contains("ServerStartTime"))
	    			return (System.Int64)properties["ServerStartTime"];

			    return(System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Int64 attribute; this class only stores it and does not check ordering between events.
		/// </summary>
		public override System.Int64 EventSequenceNumber
		{
			get
			{
    			if(properties.Contains("EventSequenceNumber"))
	    			return (System.Int64)properties["EventSequenceNumber"];

			    return(System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read from properties.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
    			if(properties.Contains("MediaType"))
	    			return (MediaType)properties["MediaType"];

			    return(MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// CallType enum under its own key, independent of CallType and PropagatedCallType.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
    			if(properties.Contains("LocalCallType"))
	    			return (CallType)properties["LocalCallType"];

			    return(CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// CallType enum under its own key.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get
			{
    			if(properties.Contains("PropagatedCallType"))
	    			return (CallType)properties["PropagatedCallType"];

			    return(CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// String attribute read from properties.
		/// </summary>
		public override System.String SubscriptionID
		{
			get
			{
    			if(properties.Contains("SubscriptionID"))
	    			return (System.String)properties["SubscriptionID"];

			    return(System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Settable through this property or the long constructor only, since the indexer setter
		/// has no branch for CallHistory.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
    			if(properties.Contains("CallHistory"))
	    			return (CallHistoryInfo)properties["CallHistory"];

			    return(CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// TimeStamp stored by reference; the one value the short constructor fills, and like
		/// CallHistory not settable through the indexer.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
    			if(properties.Contains("Time"))
	    			return (TimeStamp)properties["Time"];

			    return(TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// The set of protocol attributes for this object
		/// </summary>
		public System.Collections.IDictionary Properties    { get { return properties;}
		}

		/// <summary>
		/// Information about attributes defined for this object
		/// </summary>
		public System.Collections.IDictionary AttrsInfo    { get { return attrsInfo;}
		}

		/// <summary>
		/// Explicit interface implementation: reading goes through the base class Endpoint
		/// property, while writing assigns the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }


		/// <summary>
		/// Stores the descriptor in the inherited protocolDescr field with no null check; a later
		/// call replaces it.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
            protocolDescr = pd;
		}

		/// <summary>
		/// Writes the inherited protId field, replacing any earlier id, with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

        public System.Collections.IList CustomPackagers
		{
			get
			{
                return packagers;
			}
		}

        /// <summary>
        /// Returns null when ReferenceID was never stored, so callers can tell no reference from a
        /// stored value; otherwise returns the value boxed as an int, which UpdateReference accepts
        /// back.
        /// </summary>
        public object RetrieveReference() 
        {
            if(!properties.Contains("ReferenceID"))
                return null;

            // Goes through the typed getter, which reads the key just checked, so no default is
            // ever returned here.
            return ReferenceID;
        }

        /// <summary>
        /// Ignores null and leaves any existing ReferenceID in place; any other object is unboxed
        /// as Int32, so a boxed long or a string throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if(reference == null)
                return;

            ReferenceID = (System.Int32)reference;
        }

		/// <summary>
		/// Name-based access to the same dictionary the typed properties use. Reads return the raw
		/// stored object with no NullValues default applied; writes store only names that have a
		/// branch below.
		/// </summary>
		public override System.Object this[String name]
		{
			get
			{
                // A stored value, even null, is returned at once, so undecoded data never
                // overrides it.
                if(properties.Contains(name))
                    return properties[name];
                // Unlike the typed getters, this asks the parser about any name, not only the
                // codec attributes.
                if(lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
 				// Gives null for a name that is neither stored nor produced by the parse, because
 				// the dictionary indexer returns null for a missing key.
 				return properties[name];
			}
			// Each branch uses string.Compare, which is case-sensitive, and casts value to the
			// attribute's type before storing, so a wrong type throws InvalidCastException and
			// null for an Int32, Int64 or enum attribute throws NullReferenceException; string
			// attributes accept null. Names with no branch, CallHistory and Time among them, are
			// ignored and nothing is stored.
			set
			{
				// Example: setting the name AccessNumber to some text matches here, stores it and
				// returns; the name accessNumber matches no branch and is dropped.
				if(string.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
					return;
				}
				if(string.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
					return;
				}
				if(string.Compare(name, "AgentID") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
					return;
				}
				if(string.Compare(name, "ANI") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "CallID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
					return;
				}
				if(string.Compare(name, "CallState") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				// Setting Capabilities here stores it directly, so the typed getter will not parse
				// it afterwards.
				if(string.Compare(name, "Capabilities") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.EventMask)value;
					return;
				}
				if(string.Compare(name, "Cause") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause)value;
					return;
				}
				if(string.Compare(name, "ClientID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				// As with the other ConnectionId keys, a value stored here takes precedence over
				// any undecoded ConnID.
				if(string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(string.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "DNIS") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(string.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
					return;
				}
				if(string.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(string.Compare(name, "Location") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
					return;
				}
				if(string.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
					return;
				}
				if(string.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
					return;
				}
				// NetworkCallID must arrive boxed as long; a boxed int fails this unboxing cast.
				if(string.Compare(name, "NetworkCallID") == 0)
				{
					properties[name] = (System.Int64)value;
					return;
				}
				if(string.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
					return;
				}
				if(string.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
					return;
				}
				if(string.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
					return;
				}
				if(string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(string.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "Place") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(string.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				// A ReferenceID set here is what RetrieveReference returns later.
				if(string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if(string.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
					return;
				}
				if(string.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if(string.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "SessionID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(string.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
					return;
				}
				if(string.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "Timeout") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if(string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
					return;
				}
				// Stores the given collection object itself, so later changes to it show through
				// the UserData getter.
				if(string.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if(string.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if(string.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
					return;
				}
				if(string.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (System.Int64)value;
					return;
				}
				if(string.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (System.Int64)value;
					return;
				}
				if(string.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
					return;
				}
				if(string.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				if(string.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				// Branches are tested in order, so a name is compared against every earlier branch
				// first; when none matches, the setter ends here without storing.
				if(string.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when the value is stored or the parser still holds it undecoded; it triggers no
		/// parse, so Contains can be true while Properties lacks the key.
		/// </summary>
		public override bool Contains(String name)
		{
			return properties.Contains(name)|| (lazyParser.HasAttribute(name));
		}

        /// <summary>
        /// Delegates all formatting to ToStringHelper, passing this instance and both flags through
        /// unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
	}
}
#pragma warning restore 1591
