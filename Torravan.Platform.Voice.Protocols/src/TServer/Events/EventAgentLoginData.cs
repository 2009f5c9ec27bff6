using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
  /// <summary>
  ///  Reports the result of an agent's attempt to log in by means of the Agent Login (TAgentLogin) request, as follows:
  /// 
  ///  For successful login, this event is sent to the Configuration Server that performed the authentication.
  /// 
  ///  For an unsuccessful attempt, this message is sent to the requesting client, which is specified in the notification message.
  /// </summary>
  [Serializable] internal sealed class EventAgentLoginData : EventAgentLogin, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
  {
    /// <summary>
    ///  Can contain TServer-specific information destined for a third-party server.
    /// </summary>
    public override string AccessNumber
    {
       get 
       {
          // Plain attributes are never lazily decoded; if the name was not stored, the getter
          // returns the type's null default.
          if (properties.Contains("AccessNumber"))
            return (System.String)properties["AccessNumber"];
          // NullValues supplies the default for an attribute that is absent, so an absent value
          // and one explicitly set to that default read the same.
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["AccessNumber"] = value;
        }
    }
    /// <summary>
    ///  Specifies whether the contents of ThirdPartyDN is obsolete upon receipt.
    /// </summary>
    public override int AddressInfoStatus
    {
       get 
       {
          if (properties.Contains("AddressInfoStatus"))
            return (System.Int32)properties["AddressInfoStatus"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["AddressInfoStatus"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: OtherDN, ThirdPartyDN ThisDN;;;]]
    ///  Defines the type of information in the contents of one or more Address Info fields. For example, for the Queue party the Address Info contains the queue number.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType
    {
       get 
       {
          if (properties.Contains("AddressInfoType"))
            return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)properties["AddressInfoType"];
          return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType));
        }
       set 
       {
          properties["AddressInfoType"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: OtherDN, ThirdPartyDN ThisDN;;;]]
    ///  Defines the type of the directory number, Dialable Number Plan (DNP) address or Universal Contact ID in one or more Address fields.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType
    {
       get 
       {
          if (properties.Contains("AddressType"))
            return (Torravan.Platform.Voice.Protocols.TServer.AddressType)properties["AddressType"];
          return (Torravan.Platform.Voice.Protocols.TServer.AddressType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType));
        }
       set 
       {
          properties["AddressType"] = value;
        }
    }
    /// <summary>
    ///  The agent's unique identifier, as defined in the TServer configuration
    /// </summary>
    public override string AgentID
    {
       get 
       {
          if (properties.Contains("AgentID"))
            return (System.String)properties["AgentID"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["AgentID"] = value;
        }
    }
    /// <summary>
    ///  The agent position's mode.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode
    {
       get 
       {
          if (properties.Contains("AgentWorkMode"))
            return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)properties["AgentWorkMode"];
          return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode));
        }
       set 
       {
          properties["AgentWorkMode"] = value;
        }
    }
    /// <summary>
    ///  Specifies DNIS information in a telephony network (number of the call originating device).
    /// </summary>
    public override string ANI
    {
       get 
       {
          if (properties.Contains("ANI"))
            return (System.String)properties["ANI"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ANI"] = value;
        }
    }
    /// <summary>
    ///  Contains the application name, determined by the server that sent the request.
    /// </summary>
    public override string ApplicationName
    {
       get 
       {
          if (properties.Contains("ApplicationName"))
            return (System.String)properties["ApplicationName"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ApplicationName"] = value;
        }
    }
    /// <summary>
    ///  Specifies the network identifier (Network CallID) that bears the information of the call received from the network. The format of the identifier depends on the switch and designates the origination switch/network connection point. See CallId.
    /// </summary>
    public override int CallID
    {
       get 
       {
          if (properties.Contains("CallID"))
            return (System.Int32)properties["CallID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["CallID"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;SvrStat;;TLib;;TServer;;HASvr]]
    ///  The information about a caller ID.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType
    {
       get 
       {
          if (properties.Contains("CallInfoType"))
            return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)properties["CallInfoType"];
          return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType));
        }
       set 
       {
          properties["CallInfoType"] = value;
        }
    }
    /// <summary>
    ///  Specifies the state of the call or party.
    /// </summary>
    public override int CallState
    {
       get 
       {
          if (properties.Contains("CallState"))
            return (System.Int32)properties["CallState"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["CallState"] = value;
        }
    }
    /// <summary>
    ///  The information about the internal or external call, which depends on the owner and next endpoint location.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.CallType CallType
    {
       get 
       {
          if (properties.Contains("CallType"))
            return (Torravan.Platform.Voice.Protocols.TServer.CallType)properties["CallType"];
          return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
        }
       set 
       {
          properties["CallType"] = value;
        }
    }
    /// <summary>
    ///  Specifies if a dynamic change to the notification events subscription is supported.
    /// </summary>
    public override EventMask Capabilities
    {
       get 
       {
          // Capabilities is decoded by a codec only on first read; the properties check keeps a
          // value set by a caller from being replaced by the wire value.
          if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                lazyParser.Parse("Capabilities");
          if (properties.Contains("Capabilities"))
            return (EventMask)properties["Capabilities"];
          return (EventMask)NullValues.GetDefault(typeof(EventMask));
        }
       set 
       {
          properties["Capabilities"] = value;
        }
    }
    /// <summary>
    ///  Specifies the reason for an action taken by a client. Indicates if the client made a mistake in a request.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause
    {
       get 
       {
          if (properties.Contains("Cause"))
            return (Torravan.Platform.Voice.Protocols.TServer.Cause)properties["Cause"];
          return (Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause));
        }
       set 
       {
          properties["Cause"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr]]
    ///  [[Deprecated]]
    ///  Specifies a TServer-specific identifier of registration data. The lower two bytes of this field represent a registry ID, which indicates a client-specific TServer registry to be used in processing of client requests. The upper two bytes of the field are reserved for TServer.Using one registry per client enables different clients to use the same notification method names (UserEvent names). Default value is 0.
    /// </summary>
    public override int ClientID
    {
       get 
       {
          if (properties.Contains("ClientID"))
            return (System.Int32)properties["ClientID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["ClientID"] = value;
        }
    }
    /// <summary>
    ///  Contains all digits entered by a caller. The DTMF digits can be collected digit by digit, or as a string with a termination character (#).
    /// </summary>
    public override string CollectedDigits
    {
       get 
       {
          if (properties.Contains("CollectedDigits"))
            return (System.String)properties["CollectedDigits"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["CollectedDigits"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;TServer;;HASvr]]
    ///  Contains the unique identifying information in the form of the Connection ID returned in the AttributeConnID attribute.
    /// </summary>
    public override ConnectionId ConnID
    {
       get 
       {
          // ConnID is decoded lazily on first read; later reads use the stored value and never
          // parse again.
          if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                lazyParser.Parse("ConnID");
          if (properties.Contains("ConnID"))
            return (ConnectionId)properties["ConnID"];
          return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
        }
       set 
       {
          properties["ConnID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the CustomerID in the Nortel Networks format.
    /// </summary>
    public override string CustomerID
    {
       get 
       {
          if (properties.Contains("CustomerID"))
            return (System.String)properties["CustomerID"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["CustomerID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the telephony network DNIS.
    /// </summary>
    public override string DNIS
    {
       get 
       {
          if (properties.Contains("DNIS"))
            return (System.String)properties["DNIS"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["DNIS"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr]]
    ///  Contains an error code, if any. If no error is reported, the value is 0.
    /// </summary>
    public override int ErrorCode
    {
       get 
       {
          if (properties.Contains("ErrorCode"))
            return (System.Int32)properties["ErrorCode"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["ErrorCode"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;HASvr]]
    ///  Contains message text that is attached to the error code. The size of a message is limited to 256 bytes.
    /// </summary>
    public override string ErrorMessage
    {
       get 
       {
          if (properties.Contains("ErrorMessage"))
            return (System.String)properties["ErrorMessage"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ErrorMessage"] = value;
        }
    }
    /// <summary>
    ///  Contains a list of key-value pairs specific to particular vendors and provides additional extension attributes in associated applications.
    /// </summary>
    public override KeyValueCollection Extensions
    {
       get 
       {
          // Extensions is decoded from wire data only when first read and only if no value was set
          // directly.
          if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                lazyParser.Parse("Extensions");
          if (properties.Contains("Extensions"))
            return (KeyValueCollection)properties["Extensions"];
          return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
       set 
       {
          properties["Extensions"] = value;
        }
    }
    /// <summary>
    ///  When the client sends a request that contains a value for FileHandle, the value of this attribute  must be the same as the value of the FileHandle attribute in the request.
    /// </summary>
    public override int FileHandle
    {
       get 
       {
          if (properties.Contains("FileHandle"))
            return (System.Int32)properties["FileHandle"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["FileHandle"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer;;HASvr]]
    ///  Contains the first connection involved in a transfer.
    /// </summary>
    public override ConnectionId FirstTransferConnID
    {
       get 
       {
          if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                lazyParser.Parse("FirstTransferConnID");
          if (properties.Contains("FirstTransferConnID"))
            return (ConnectionId)properties["FirstTransferConnID"];
          return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
        }
       set 
       {
          properties["FirstTransferConnID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the type of forwarding that currently is in effect.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
    {
       get 
       {
          if (properties.Contains("ForwardMode"))
            return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)properties["ForwardMode"];
          return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode));
        }
       set 
       {
          properties["ForwardMode"] = value;
        }
    }
    /// <summary>
    ///  Specifies the location of the agent's home site.
    /// </summary>
    public override string HomeLocation
    {
       get 
       {
          if (properties.Contains("HomeLocation"))
            return (System.String)properties["HomeLocation"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["HomeLocation"] = value;
        }
    }
    /// <summary>
    ///  The value of the DTMF digit. If a client specified the CollectedDigits, that include more than one digit, this parameter contains the last digit entered.
    /// </summary>
    public override int LastCollectedDigit
    {
       get 
       {
          if (properties.Contains("LastCollectedDigit"))
            return (System.Int32)properties["LastCollectedDigit"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["LastCollectedDigit"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer;;HASvr]]
    ///  Contains the last connection involved in a transfer.
    /// </summary>
    public override ConnectionId LastTransferConnID
    {
       get 
       {
          if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                lazyParser.Parse("LastTransferConnID");
          if (properties.Contains("LastTransferConnID"))
            return (ConnectionId)properties["LastTransferConnID"];
          return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
        }
       set 
       {
          properties["LastTransferConnID"] = value;
        }
    }
    /// <summary>
    ///  Specifies a TServer-level agent login location ID.
    /// </summary>
    public override string Location
    {
       get 
       {
          if (properties.Contains("Location"))
            return (System.String)properties["Location"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["Location"] = value;
        }
    }
    /// <summary>
    ///  Specifies the type of information in the LOCATION field of the agent status.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
    {
       get 
       {
          if (properties.Contains("LocationInfoType"))
            return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)properties["LocationInfoType"];
          return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));
        }
       set 
       {
          properties["LocationInfoType"] = value;
        }
    }
    /// <summary>
    ///  Specifies the type of call that was made by the request.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType
    {
       get 
       {
          if (properties.Contains("MakeCallType"))
            return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)properties["MakeCallType"];
          return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType));
        }
       set 
       {
          properties["MakeCallType"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr]]
    ///  This field specifies the type of requested Next Call device monitoring.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
    {
       get 
       {
          if (properties.Contains("MonitorNextCallType"))
            return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)properties["MonitorNextCallType"];
          return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));
        }
       set 
       {
          properties["MonitorNextCallType"] = value;
        }
    }
    /// <summary>
    ///  Specifies the network identifier (Network CallID) that bears the information of the call received from the network. The format of the identifier depends on the switch and designates the origination switch/network connection point. This attribute is used in connection with the NetworkNodeID attribute.
    /// </summary>
    public override long NetworkCallID
    {
       get 
       {
          if (properties.Contains("NetworkCallID"))
            return (System.Int64)properties["NetworkCallID"];
          return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
        }
       set 
       {
          properties["NetworkCallID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the state of the call on the network. Groups all possible responses into major categories.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState
    {
       get 
       {
          if (properties.Contains("NetworkCallState"))
            return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)properties["NetworkCallState"];
          return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState));
        }
       set 
       {
          properties["NetworkCallState"] = value;
        }
    }
    /// <summary>
    ///  Specifies the full set of address digits that are dialed in a call for routing from its origin to its destination. Out-dialing digits, dial translations, length check digits and network digits might be added depending on configured switch translations and routing plans.
    /// </summary>
    public override string NetworkDestDN
    {
       get 
       {
          if (properties.Contains("NetworkDestDN"))
            return (System.String)properties["NetworkDestDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["NetworkDestDN"] = value;
        }
    }
    /// <summary>
    ///  Specifies the current status of the destination of a call on the network.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState
    {
       get 
       {
          if (properties.Contains("NetworkDestState"))
            return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)properties["NetworkDestState"];
          return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState));
        }
       set 
       {
          properties["NetworkDestState"] = value;
        }
    }
    /// <summary>
    ///  Specifies the network identifier (Network CallID) that bears the information of the call received from the network. The format of the identifier depends on the switch and designates the origination switch/network connection point. This attribute is used in connection with the NetworkCallID attribute.
    /// </summary>
    public override int NetworkNodeID
    {
       get 
       {
          if (properties.Contains("NetworkNodeID"))
            return (System.Int32)properties["NetworkNodeID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["NetworkNodeID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the full set of address digits that are dialed in a call for routing from its origin to its destination. Out-dialing digits, dial translations, length check digits and network digits might be added depending on configured switch translations and routing plans.
    /// </summary>
    public override string NetworkOrigDN
    {
       get 
       {
          if (properties.Contains("NetworkOrigDN"))
            return (System.String)properties["NetworkOrigDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["NetworkOrigDN"] = value;
        }
    }
    /// <summary>
    ///  Specifies the network role of the party that initiates a call.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole
    {
       get 
       {
          if (properties.Contains("NetworkPartyRole"))
            return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)properties["NetworkPartyRole"];
          return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole));
        }
       set 
       {
          properties["NetworkPartyRole"] = value;
        }
    }
    /// <summary>
    ///  Specifies the dialed number, typically in a consultation operation.
    /// </summary>
    public override string OtherDN
    {
       get 
       {
          if (properties.Contains("OtherDN"))
            return (System.String)properties["OtherDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["OtherDN"] = value;
        }
    }
    /// <summary>
    ///  Specifies the type of routing point for the other party (destination).
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole
    {
       get 
       {
          if (properties.Contains("OtherDNRole"))
            return (Torravan.Platform.Voice.Protocols.TServer.DNRole)properties["OtherDNRole"];
          return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
        }
       set 
       {
          properties["OtherDNRole"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the targeted queue used with routing and treatment, typically in a consultation or transfer/conference operation.
    /// </summary>
    public override string OtherQueue
    {
       get 
       {
          if (properties.Contains("OtherQueue"))
            return (System.String)properties["OtherQueue"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["OtherQueue"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the external switch that is logically connected to the Other DN.
    /// </summary>
    public override int OtherTrunk
    {
       get 
       {
          if (properties.Contains("OtherTrunk"))
            return (System.Int32)properties["OtherTrunk"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["OtherTrunk"] = value;
        }
    }
    /// <summary>
    ///  Specifies a destination within the formal structure of the External Routing database.
    /// </summary>
    public override string Place
    {
       get 
       {
          if (properties.Contains("Place"))
            return (System.String)properties["Place"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["Place"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;HASvr;TLib;TServer]]
    ///  Contains the (unique within the connections created by that client) identifying information in the form of the ConnectionID returned in the AttributePreviousConnID attribute.
    /// </summary>
    public override ConnectionId PreviousConnID
    {
       get 
       {
          if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                lazyParser.Parse("PreviousConnID");
          if (properties.Contains("PreviousConnID"))
            return (ConnectionId)properties["PreviousConnID"];
          return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
        }
       set 
       {
          properties["PreviousConnID"] = value;
        }
    }
    /// <summary>
    ///  Contains an optional=true TServer-assigned identifier of the event. The identifier enables the client to relate an event to its associated request. Applies to events that are sent to one client.
    /// </summary>
    public override int PrivateMsgID
    {
       get 
       {
          if (properties.Contains("PrivateMsgID"))
            return (System.Int32)properties["PrivateMsgID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["PrivateMsgID"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;TServer;DataMart;MCR;HASvr]]
    ///  Contains a description of why or when the Voice Treatment Port was disconnected.
    /// </summary>
    public override KeyValueCollection Reasons
    {
       get 
       {
          if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                lazyParser.Parse("Reasons");
          if (properties.Contains("Reasons"))
            return (KeyValueCollection)properties["Reasons"];
          return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
       set 
       {
          properties["Reasons"] = value;
        }
    }
    /// <summary>
    ///  This is the Centrex/PBX DN for the calling party.
    /// </summary>
    public override string RemoteDN
    {
       get 
       {
          if (properties.Contains("RemoteDN"))
            return (System.String)properties["RemoteDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["RemoteDN"] = value;
        }
    }
    /// <summary>
    ///  Contains a TServer-assigned reference identifier of the call to which this action applies. The value of this field is unique for each call at a given switch.
    /// </summary>
    public override int ReferenceID
    {
       get 
       {
          if (properties.Contains("ReferenceID"))
            return (System.Int32)properties["ReferenceID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["ReferenceID"] = value;
        }
    }
    /// <summary>
    ///  Contains an optional=true TServer- and specific-client-dependent registration identifying information.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode
    {
       get 
       {
          if (properties.Contains("RegistrationCode"))
            return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)properties["RegistrationCode"];
          return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
        }
       set 
       {
          properties["RegistrationCode"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;;HASvr]]
    ///  Contains information about the server’s method of Routing.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType
    {
       get 
       {
          if (properties.Contains("RouteType"))
            return (Torravan.Platform.Voice.Protocols.TServer.RouteType)properties["RouteType"];
          return (Torravan.Platform.Voice.Protocols.TServer.RouteType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType));
        }
       set 
       {
          properties["RouteType"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;DataMart;MCR;HASvr]]
    ///  Contains a server’s or client’s role defined in the configuration.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole
    {
       get 
       {
          if (properties.Contains("ServerRole"))
            return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)properties["ServerRole"];
          return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
        }
       set 
       {
          properties["ServerRole"] = value;
        }
    }
    /// <summary>
    ///  Contains the server’s version (for example, 7.6.000.08), extracted from the Application.version property of the configuration.
    /// </summary>
    public override string ServerVersion
    {
       get 
       {
          if (properties.Contains("ServerVersion"))
            return (System.String)properties["ServerVersion"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ServerVersion"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;;HASvr]]
    ///  Specifies a set of supported capabilities in the form of a bit mask. The list of capabilities and corresponding values are provided in the Tserver Platform SDK 8.0 documentation.
    /// </summary>
    public override string ServerXCapabilities
    {
       get 
       {
          if (properties.Contains("ServerXCapabilities"))
            return (System.String)properties["ServerXCapabilities"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ServerXCapabilities"] = value;
        }
    }
    /// <summary>
    ///  SessionID can be used by Outbound Contact Server to identify itself to T-Server as the session initiator.
    /// </summary>
    public override int SessionID
    {
       get 
       {
          if (properties.Contains("SessionID"))
            return (System.Int32)properties["SessionID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["SessionID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the DN, typically in a consultation operation, if further manipulation is necessary in the Stat Server after a transfer.
    /// </summary>
    public override string ThirdPartyDN
    {
       get 
       {
          if (properties.Contains("ThirdPartyDN"))
            return (System.String)properties["ThirdPartyDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ThirdPartyDN"] = value;
        }
    }
    /// <summary>
    ///  Defines the type of Third Party DN.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole
    {
       get 
       {
          if (properties.Contains("ThirdPartyDNRole"))
            return (Torravan.Platform.Voice.Protocols.TServer.DNRole)properties["ThirdPartyDNRole"];
          return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
        }
       set 
       {
          properties["ThirdPartyDNRole"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the targeted queue used with routing and treatment, typically in a consultation or transfer/conference operation, if further manipulation is necessary in the Stat Server after a transfer.
    /// </summary>
    public override string ThirdPartyQueue
    {
       get 
       {
          if (properties.Contains("ThirdPartyQueue"))
            return (System.String)properties["ThirdPartyQueue"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ThirdPartyQueue"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the external switch that is logically connected to the Thisd DN.
    /// </summary>
    public override int ThirdPartyTrunk
    {
       get 
       {
          if (properties.Contains("ThirdPartyTrunk"))
            return (System.Int32)properties["ThirdPartyTrunk"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["ThirdPartyTrunk"] = value;
        }
    }
    /// <summary>
    ///  Defines the DN that reported the event or on which the request was made.
    /// </summary>
    public override string ThisDN
    {
       get 
       {
          if (properties.Contains("ThisDN"))
            return (System.String)properties["ThisDN"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ThisDN"] = value;
        }
    }
    /// <summary>
    ///  Type of routing point on which a message was sent.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole
    {
       get 
       {
          if (properties.Contains("ThisDNRole"))
            return (Torravan.Platform.Voice.Protocols.TServer.DNRole)properties["ThisDNRole"];
          return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
        }
       set 
       {
          properties["ThisDNRole"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the ACD queue serving the DN.
    /// </summary>
    public override string ThisQueue
    {
       get 
       {
          if (properties.Contains("ThisQueue"))
            return (System.String)properties["ThisQueue"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["ThisQueue"] = value;
        }
    }
    /// <summary>
    ///  Specifies the number of the external switch that is logically connected to the This DN.
    /// </summary>
    public override int ThisTrunk
    {
       get 
       {
          if (properties.Contains("ThisTrunk"))
            return (System.Int32)properties["ThisTrunk"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["ThisTrunk"] = value;
        }
    }
    /// <summary>
    ///  The timeout value used by the TAgentLogin request.
    /// </summary>
    public override int Timeout
    {
       get 
       {
          if (properties.Contains("Timeout"))
            return (System.Int32)properties["Timeout"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["Timeout"] = value;
        }
    }
    /// <summary>
    ///  Contains information about a second party in a telephone conversation.
    /// </summary>
    public override ConnectionId TransferConnID
    {
       get 
       {
          if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                lazyParser.Parse("TransferConnID");
          if (properties.Contains("TransferConnID"))
            return (ConnectionId)properties["TransferConnID"];
          return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
        }
       set 
       {
          properties["TransferConnID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the network identifier (Network CallID) that bears the information of a call from its last position. A value of 0 signifies that this parameter has no significance and should be ignored.
    /// </summary>
    public override int TransferredNetworkCallID
    {
       get 
       {
          if (properties.Contains("TransferredNetworkCallID"))
            return (System.Int32)properties["TransferredNetworkCallID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["TransferredNetworkCallID"] = value;
        }
    }
    /// <summary>
    ///  Specifies the identifier of the network node that serves the last party that remains in the call. This attribute is used in connection with the TransferredNetworkCallID attribute. A value of 0 signifies that network attributes have no significance and should be ignored.
    /// </summary>
    public override int TransferredNetworkNodeID
    {
       get 
       {
          if (properties.Contains("TransferredNetworkNodeID"))
            return (System.Int32)properties["TransferredNetworkNodeID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["TransferredNetworkNodeID"] = value;
        }
    }
    /// <summary>
    ///  Specifies additional parameters to be used by the treatment machine.
    /// </summary>
    public override KeyValueCollection TreatmentParameters
    {
       get 
       {
          // TreatmentParameters is decoded lazily like the other key-value attributes; a directly
          // set value, even null, blocks the decode.
          if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                lazyParser.Parse("TreatmentParameters");
          if (properties.Contains("TreatmentParameters"))
            return (KeyValueCollection)properties["TreatmentParameters"];
          return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
       set 
       {
          properties["TreatmentParameters"] = value;
        }
    }
    /// <summary>
    ///  Specifies the type of treatment to which you send the caller.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
    {
       get 
       {
          if (properties.Contains("TreatmentType"))
            return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)properties["TreatmentType"];
          return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType));
        }
       set 
       {
          properties["TreatmentType"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;TServer;;HASvr]]
    ///  [[Deprecated]]
    ///  Contains a list of key-value pairs that are passed without change to associated applications and provide additional extension attributes in voice treatment ports.
    /// </summary>
    public override KeyValueCollection UserData
    {
       get 
       {
          // UserData is decoded lazily on first read; setting it first means the wire value is
          // never read.
          if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                lazyParser.Parse("UserData");
          if (properties.Contains("UserData"))
            return (KeyValueCollection)properties["UserData"];
          return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
       set 
       {
          properties["UserData"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;TServer;;HASvr]]
    ///  [[Deprecated]]
    ///  Can contain user event specific information (User Event number and Notification name). This information is also passed without change to the voice treatment port information as associated user data.
    /// </summary>
    public override int UserEvent
    {
       get 
       {
          if (properties.Contains("UserEvent"))
            return (System.Int32)properties["UserEvent"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["UserEvent"] = value;
        }
    }
    /// <summary>
    ///  Contains a TServer- or client-assigned identifier of the reference identifier of the call. When present, a TServer client can use this to process events related to a call it sent previously. No special processing is performed by TServer.
    /// </summary>
    public override int XReferenceID
    {
       get 
       {
          if (properties.Contains("XReferenceID"))
            return (System.Int32)properties["XReferenceID"];
          return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
        }
       set 
       {
          properties["XReferenceID"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer]]
    ///  Contains a combination of SwitchID and ConnectionID associated with the call.
    /// </summary>
    public override string CallUuid
    {
       get 
       {
          if (properties.Contains("CallUuid"))
            return (System.String)properties["CallUuid"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["CallUuid"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer]]
    ///  For TransferInitiatedEvent, TransferredEvent, and TransferAbortedEvent events—contains a combination of SwitchID and ConnectionID associated with a new call created when the call is transferred.
    /// </summary>
    public override string NewCallUuid
    {
       get 
       {
          if (properties.Contains("NewCallUuid"))
            return (System.String)properties["NewCallUuid"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["NewCallUuid"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer]] 
    ///  For TransferredEvent and ConferencedEvent events—contains a combination of SwitchID and ConnectionID associated with the transferred or conference call that was transferred or conferenced to the current call.
    /// </summary>
    public override string OriginalCallUuid
    {
       get 
       {
          if (properties.Contains("OriginalCallUuid"))
            return (System.String)properties["OriginalCallUuid"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["OriginalCallUuid"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer]]
    ///  Contains the party UUID for this call.
    /// </summary>
    public override string PartyUuid
    {
       get 
       {
          if (properties.Contains("PartyUuid"))
            return (System.String)properties["PartyUuid"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["PartyUuid"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: TServer]]
    ///  Contains a unique combination of SwitchID and ConnectionID associated with the call. The value for this attribute is the same as the value of the AttributeCallUUID attribute.
    /// </summary>
    public override string RefCallUuid
    {
       get 
       {
          if (properties.Contains("RefCallUuid"))
            return (System.String)properties["RefCallUuid"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["RefCallUuid"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;;HASvr]]
    ///  [[Deprecated]]
    ///  Specifies the T-Server reliability of server connection. 
    /// Deprecated:  This attribute is deprecated because it has become part of TServerHAMode attribute in the response to the TStatus request.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability
    {
       get 
       {
          if (properties.Contains("Reliability"))
            return (Torravan.Platform.Voice.Protocols.TServer.Reliability)properties["Reliability"];
          return (Torravan.Platform.Voice.Protocols.TServer.Reliability)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability));
        }
       set 
       {
          properties["Reliability"] = value;
        }
    }
    /// <summary>
    ///  Indicates the server start time in milliseconds since Epoch.
    /// </summary>
    public override long ServerStartTime
    {
       get 
       {
          if (properties.Contains("ServerStartTime"))
            return (System.Int64)properties["ServerStartTime"];
          return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
        }
       set 
       {
          properties["ServerStartTime"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;DataMart;MCR;HASvr]]
    ///  Contains a sequence number of the current event within the stream of events. The number is zero-based and increments by 1 for each succeeding event within the same stream of event messages. The number restarts at zero for the first event after the TStartOfEvents.
    /// </summary>
    public override long EventSequenceNumber
    {
       get 
       {
          if (properties.Contains("EventSequenceNumber"))
            return (System.Int64)properties["EventSequenceNumber"];
          return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
        }
       set 
       {
          properties["EventSequenceNumber"] = value;
        }
    }
    /// <summary>
    ///  This field contains the type of media used in the reported interaction.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType
    {
       get 
       {
          if (properties.Contains("MediaType"))
            return (Torravan.Platform.Voice.Protocols.TServer.MediaType)properties["MediaType"];
          return (Torravan.Platform.Voice.Protocols.TServer.MediaType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType));
        }
       set 
       {
          properties["MediaType"] = value;
        }
    }
    /// <summary>
    ///  Specifies whether a server distinguishes internal and external calls, and the treatment it would provide for the call in which the server’s DN party was a participant from inception until the time of this event.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType
    {
       get 
       {
          if (properties.Contains("LocalCallType"))
            return (Torravan.Platform.Voice.Protocols.TServer.CallType)properties["LocalCallType"];
          return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
        }
       set 
       {
          properties["LocalCallType"] = value;
        }
    }
    /// <summary>
    ///  Specifies the CallType value of the original call, while the CallType attribute specifies the CallType value for the current call.
    /// </summary>
    public override Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType
    {
       get 
       {
          if (properties.Contains("PropagatedCallType"))
            return (Torravan.Platform.Voice.Protocols.TServer.CallType)properties["PropagatedCallType"];
          return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
        }
       set 
       {
          properties["PropagatedCallType"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr]]
    ///  Contains the ID of the subscription that was arranged. The value of this attribute is the same as the one in the TNotificationService.
    /// </summary>
    public override string SubscriptionID
    {
       get 
       {
          if (properties.Contains("SubscriptionID"))
            return (System.String)properties["SubscriptionID"];
          return (System.String)NullValues.GetDefault(typeof(System.String));
        }
       set 
       {
          properties["SubscriptionID"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr]]
    ///  [[Deprecated]]
    ///  Contains a set of facts that have taken place to this time in the "life" of the call associated with the party being monitored.  Specifying what facts have taken place is provided by flags that identify the types of facts, such as all of the parties that have handled the call, which parties were service dependents (DNs serviced by the agent’s DN, such as Emergency DN), or whether the call exists in a failure situation.
    /// Deprecated:  Not used.
    /// </summary>
    public override CallHistoryInfo CallHistory
    {
       get 
       {
          if (properties.Contains("CallHistory"))
            return (CallHistoryInfo)properties["CallHistory"];
          return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
        }
       set 
       {
          properties["CallHistory"] = value;
        }
    }
    /// <summary>
    ///  [[Applicable To: ConfSvr;;;;;DataMart;MCR;HASvr]]
    ///  Contains the date and time when the client connection protocol data was added by the server, normally when it sends a response configured by the message definition in the TD files. Applicable to any event (even to a response that can be defined as an event too). Also included in the ESP protocol.
    /// </summary>
    public override TimeStamp Time
    {
       get 
       {
          if (properties.Contains("Time"))
            return (TimeStamp)properties["Time"];
          return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
        }
       set 
       {
          properties["Time"] = value;
        }
    }

    /// <summary>
    /// Exposes the live backing dictionary, so writes through it skip the typed casts that the
    /// indexer and properties apply.
    /// </summary>
    public System.Collections.IDictionary Properties
    {
      get 
      {
        return properties;
      }
    }
    /// <summary>
    /// Maps each attribute name to its CLR type, wire attribute name and numeric tag; the tag
    /// strings must match the protocol, since they identify attributes on the wire.
    /// </summary>
    static readonly System.Collections.Hashtable attrsInfo;
    /// <summary>
    /// Built once per type; every instance shares this table through AttrsInfo, so it must not be
    /// changed after start-up.
    /// </summary>
    static EventAgentLoginData()
    {
      attrsInfo = new System.Collections.Hashtable();
      attrsInfo["AccessNumber"] = new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);
      attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
      attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
      attrsInfo["AddressType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), "AttributeAddressType", "47", false, false, true, false);
      attrsInfo["AgentID"] = new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false);
      attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
      attrsInfo["ANI"] = new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false);
      attrsInfo["ApplicationName"] = new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);
      attrsInfo["CallID"] = new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);
      attrsInfo["CallInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
      attrsInfo["CallState"] = new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);
      attrsInfo["CallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeCallType", "54", false, false, true, false);
      // Attributes built as CodecAttributeInfo are the ones whose getters decode lazily; adding a
      // codec here without the lazy check in the getter leaves the value unread.
      attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
      attrsInfo["Cause"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), "AttributeCause", "114", false, false, true, false);
      attrsInfo["ClientID"] = new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);
      attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);
      attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
      attrsInfo["CustomerID"] = new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);
      attrsInfo["DNIS"] = new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false);
      attrsInfo["ErrorCode"] = new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);
      attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);
      attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
      attrsInfo["FileHandle"] = new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);
      attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
      attrsInfo["ForwardMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
      attrsInfo["HomeLocation"] = new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);
      attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
      attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
      attrsInfo["Location"] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
      attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
      attrsInfo["MakeCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
      attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
      attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);
      attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
      attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);
      attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
      attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
      attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);
      attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
      attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
      attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
      attrsInfo["OtherQueue"] = new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);
      attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);
      attrsInfo["Place"] = new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false);
      attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
      attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);
      attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
      attrsInfo["RemoteDN"] = new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);
      attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
      attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
      attrsInfo["RouteType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), "AttributeRouteType", "60", false, false, true, false);
      attrsInfo["ServerRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeServerRole", "62", false, false, true, false);
      attrsInfo["ServerVersion"] = new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);
      attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);
      attrsInfo["SessionID"] = new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);
      attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);
      attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
      attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);
      attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
      attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
      attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThisDNRole", "23", false, false, true, false);
      attrsInfo["ThisQueue"] = new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
      attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);
      attrsInfo["Timeout"] = new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);
      attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
      attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
      attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
      attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
      attrsInfo["TreatmentType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
      attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
      attrsInfo["UserEvent"] = new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);
      attrsInfo["XReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);
      attrsInfo["CallUuid"] = new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);
      attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);
      attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);
      attrsInfo["PartyUuid"] = new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);
      attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);
      attrsInfo["Reliability"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), "AttributeReliability", "119", false, false, true, false);
      attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);
      attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
      attrsInfo["MediaType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), "AttributeMediaType", "97", false, false, true, false);
      attrsInfo["LocalCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeLocalCallType", "151", false, false, true, false);
      attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributePropagatedCallType", "152", false, false, true, false);
      attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);
      // CallHistory and Time carry an empty tag and a different flag set, so they describe local
      // data rather than tagged wire attributes.
      attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", string.Empty, false, true);
      attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", string.Empty, false, true);

    }
    public System.Collections.IDictionary AttrsInfo
    {
      get 
      {
        return attrsInfo;
      }
    }
    /// <summary>
    /// A HybridDictionary stays a small list for few entries and switches to a hashtable as the
    /// count grows, which suits events that carry only some attributes.
    /// </summary>
    private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
    private readonly CodecLazyParser lazyParser;
    /// <summary>
    /// The parser gets this object through IDataSupport so it can write decoded values into the
    /// same properties dictionary.
    /// </summary>
    public EventAgentLoginData()
    {
      lazyParser = new CodecLazyParser((IDataSupport)this);
    }
    /// <summary>
    /// Stores every argument, including nulls and zero defaults, so every attribute then counts as
    /// present and no lazy decode ever runs for this instance.
    /// </summary>
    public EventAgentLoginData(System.String accessNumber, System.Int32 addressInfoStatus, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType, System.String agentID, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode, System.String aNI, System.String applicationName, System.Int32 callID, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType, System.Int32 callState, Torravan.Platform.Voice.Protocols.TServer.CallType callType, EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, System.Int32 clientID, System.String collectedDigits, ConnectionId connID, System.String customerID, System.String dNIS, System.Int32 errorCode, System.String errorMessage, KeyValueCollection extensions, System.Int32 fileHandle, ConnectionId firstTransferConnID, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, System.String homeLocation, System.Int32 lastCollectedDigit, ConnectionId lastTransferConnID, System.String location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, System.Int64 networkCallID, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState, System.String networkDestDN, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState, System.Int32 networkNodeID, System.String networkOrigDN, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole, System.String otherDN, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole, System.String otherQueue, System.Int32 otherTrunk, System.String place, ConnectionId previousConnID, System.Int32 privateMsgID, KeyValueCollection reasons, System.String remoteDN, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole, System.String serverVersion, System.String serverXCapabilities, System.Int32 sessionID, System.String thirdPartyDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole, System.String thirdPartyQueue, System.Int32 thirdPartyTrunk, System.String thisDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole, System.String thisQueue, System.Int32 thisTrunk, System.Int32 timeout, ConnectionId transferConnID, System.Int32 transferredNetworkCallID, System.Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, KeyValueCollection userData, System.Int32 userEvent, System.Int32 xReferenceID, System.String callUuid, System.String newCallUuid, System.String originalCallUuid, System.String partyUuid, System.String refCallUuid, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability, System.Int64 serverStartTime, System.Int64 eventSequenceNumber, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType, System.String subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
    {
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
    /// Only Time is stored, so every other attribute reads as its null default unless set later.
    /// </summary>
    public EventAgentLoginData(TimeStamp time) : this()
    {
      properties["Time"] = time;
    }
    
    public CodecLazyParser LazyParser
    {
      get { return lazyParser;}
    }
    /// <summary>
    /// Indexer by attribute name: a read returns a stored value first, then tries to decode it from
    /// the wire data, and the setter casts the value to the attribute's declared type.
    /// </summary>
    public override object this[string name ]
    {
      get 
      { 
        // A stored value wins over the wire data, so a value set by a caller is never overwritten
        // by a later decode of the same name.
        if(properties.Contains(name))
          return properties[name];
        // Only names the parser reports as present are decoded; an unknown name falls through and
        // reads as null from the dictionary instead of throwing.
        if(lazyParser.HasAttribute(name))
          lazyParser.Parse(name);
        // Re-read after parsing because the parser stores the decoded value in the properties
        // dictionary rather than returning it.
        return properties[name]; 
      }
      set 
      {
        // Names are matched with an ordinal-style exact comparison, so a name differing only in
        // case matches no branch and the value is silently dropped.
        if(string.Compare(name, "AccessNumber") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "AddressInfoStatus") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "AddressInfoType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)value; return;}
        if(string.Compare(name, "AddressType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressType)value; return;}
        if(string.Compare(name, "AgentID") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "AgentWorkMode") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)value; return;}
        if(string.Compare(name, "ANI") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ApplicationName") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "CallID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "CallInfoType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)value; return;}
        if(string.Compare(name, "CallState") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "CallType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
        // Each cast throws InvalidCastException when the value's runtime type does not match, for
        // example an Int64 passed for an Int32 attribute, since unboxing needs the exact type.
        if(string.Compare(name, "Capabilities") == 0)
          { properties[name] = (EventMask)value; return;}
        if(string.Compare(name, "Cause") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause)value; return;}
        if(string.Compare(name, "ClientID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "CollectedDigits") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ConnID") == 0)
          { properties[name] = (ConnectionId)value; return;}
        if(string.Compare(name, "CustomerID") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "DNIS") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ErrorCode") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "ErrorMessage") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "Extensions") == 0)
          { properties[name] = (KeyValueCollection)value; return;}
        if(string.Compare(name, "FileHandle") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "FirstTransferConnID") == 0)
          { properties[name] = (ConnectionId)value; return;}
        if(string.Compare(name, "ForwardMode") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)value; return;}
        if(string.Compare(name, "HomeLocation") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "LastCollectedDigit") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "LastTransferConnID") == 0)
          { properties[name] = (ConnectionId)value; return;}
        if(string.Compare(name, "Location") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "LocationInfoType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)value; return;}
        if(string.Compare(name, "MakeCallType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)value; return;}
        if(string.Compare(name, "MonitorNextCallType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)value; return;}
        if(string.Compare(name, "NetworkCallID") == 0)
          { properties[name] = (System.Int64)value; return;}
        if(string.Compare(name, "NetworkCallState") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)value; return;}
        if(string.Compare(name, "NetworkDestDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "NetworkDestState") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)value; return;}
        if(string.Compare(name, "NetworkNodeID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "NetworkOrigDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "NetworkPartyRole") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)value; return;}
        if(string.Compare(name, "OtherDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "OtherDNRole") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
        if(string.Compare(name, "OtherQueue") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "OtherTrunk") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "Place") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "PreviousConnID") == 0)
          { properties[name] = (ConnectionId)value; return;}
        if(string.Compare(name, "PrivateMsgID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "Reasons") == 0)
          { properties[name] = (KeyValueCollection)value; return;}
        if(string.Compare(name, "RemoteDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ReferenceID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "RegistrationCode") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value; return;}
        if(string.Compare(name, "RouteType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.RouteType)value; return;}
        if(string.Compare(name, "ServerRole") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value; return;}
        if(string.Compare(name, "ServerVersion") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ServerXCapabilities") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "SessionID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "ThirdPartyDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ThirdPartyDNRole") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
        if(string.Compare(name, "ThirdPartyQueue") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ThirdPartyTrunk") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "ThisDN") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ThisDNRole") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
        if(string.Compare(name, "ThisQueue") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "ThisTrunk") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "Timeout") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "TransferConnID") == 0)
          { properties[name] = (ConnectionId)value; return;}
        if(string.Compare(name, "TransferredNetworkCallID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "TransferredNetworkNodeID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "TreatmentParameters") == 0)
          { properties[name] = (KeyValueCollection)value; return;}
        if(string.Compare(name, "TreatmentType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)value; return;}
        if(string.Compare(name, "UserData") == 0)
          { properties[name] = (KeyValueCollection)value; return;}
        if(string.Compare(name, "UserEvent") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "XReferenceID") == 0)
          { properties[name] = (System.Int32)value; return;}
        if(string.Compare(name, "CallUuid") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "NewCallUuid") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "OriginalCallUuid") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "PartyUuid") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "RefCallUuid") == 0)
          { properties[name] = (System.String)value; return;}
        if(string.Compare(name, "Reliability") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability)value; return;}
        if(string.Compare(name, "ServerStartTime") == 0)
          { properties[name] = (System.Int64)value; return;}
        if(string.Compare(name, "EventSequenceNumber") == 0)
          { properties[name] = (System.Int64)value; return;}
        if(string.Compare(name, "MediaType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType)value; return;}
        if(string.Compare(name, "LocalCallType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
        if(string.Compare(name, "PropagatedCallType") == 0)
          { properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
        // CallHistory and Time have no branch here, so setting them through the indexer has no
        // effect; use their typed properties instead.
        if(string.Compare(name, "SubscriptionID") == 0)
          { properties[name] = (System.String)value;}
      }
    }

    /// <summary>
    /// True when the attribute is either already stored or still undecoded in the wire data, so a
    /// caller sees it before any decode has happened.
    /// </summary>
    public override bool Contains(string name)
    {
      return properties.Contains(name) || lazyParser.HasAttribute(name);
    }

    public override string ToString(bool hide, bool truncate)
    {
      return ToStringHelper.ToString(this, hide, truncate);
    }

    public string GetEnumDescription(Type enumType, int val)
    {
       return TServerEnumDescription.GetDescription(enumType, val);    
    }

    /// <summary>
    /// Reading goes to the base class while writing sets the end_point field directly, so both are
    /// expected to refer to the same storage.
    /// </summary>
    Endpoint IEndpointSupport.Endpoint
    {
      get { return base.Endpoint; }
      set { end_point = value;}
    }

    public void SetProtocolDescription(ProtocolDescription pd)
    {
       protocolDescr = pd;
    }
 
    public void SetProtocolId(int prot_id)
    {
      protId = prot_id;
    }

    /// <summary>
    /// Returns null when no ReferenceID was stored, so callers can tell a missing reference from a
    /// stored zero, which the typed getter cannot.
    /// </summary>
    public object RetrieveReference()
    {
      if(!properties.Contains("ReferenceID"))
        return null;
      return ReferenceID;
    }
    /// <summary>
    /// A null reference leaves ReferenceID unchanged; any non-null value must be a boxed Int32 or
    /// the unboxing cast throws.
    /// </summary>
    public void UpdateReference(object reference)
    {
      if(reference == null)
        return ;
      ReferenceID = (int)reference;
    }

    ArrayList packagers;
    public System.Collections.IList CustomPackagers
    {
      get { return packagers; }
    }
   
  }
}
