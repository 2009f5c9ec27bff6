using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
  /// <summary>
  /// Event sent when an unregister method has been received
  /// </summary>
  [System.Serializable]
  public abstract class EventCampaignUnregistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
  {
    /// <summary>
    /// Wire name of this message; Name always returns it, and the codec and listeners may match on
    /// it, so renaming it changes what peers see.
    /// </summary>
    public const string MessageName = "EventCampaignUnregistered";
    /// <summary>
    /// Numeric message id within this protocol; Id always returns it, and it must stay unique among
    /// the protocol's messages (EventError uses 27).
    /// </summary>
    public const int MessageId = 26;
    /// <summary>
    /// Stays null until a subclass or the stack sets it; Endpoint returns whatever is stored here.
    /// </summary>
    protected Endpoint end_point = null;
    /// <summary>
    /// Zero until a subclass assigns it; ProtocolId reports this field unchanged.
    /// </summary>
    protected int protId = 0;
    /// <summary>
    /// Any value which can be used by the user attributes to associate this unregistration  .
    /// Specified by the user at the time that the unregistration is requested .
    /// </summary>
    public abstract int ReferenceId
    {
      get;
      set;
    }

    /// <summary>
    /// Any value which can be used by the user attributes to associate this unregistration  .
    /// Specified by the user at the time that the unregistration is requested .
    /// </summary>
    public abstract int RequestId
    {
      get;
      set;
    }

    /// <summary>
    /// Campaign identifier .
    /// </summary>
    public abstract int CampaignId
    {
      get;
      set;
    }

    /// <summary>
    /// Group identifier .
    /// </summary>
    public abstract int GroupId
    {
      get;
      set;
    }

    /// <summary>
    /// Dial mode .
    /// </summary>
    public abstract Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode DialMode
    {
      get;
      set;
    }

    /// <summary>
    /// Optimization goal .
    /// </summary>
    public abstract int OptimizeGoal
    {
      get;
      set;
    }

    /// <summary>
    /// Status of updated protocol record for the campaign group .
    /// </summary>
    public abstract Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus GroupCampaignStatus
    {
      get;
      set;
    }

    /// <summary>
    /// Optimization type .
    /// </summary>
    public abstract Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod OptimizeBy
    {
      get;
      set;
    }

    /// <summary>
    /// A key-value protocol .
    /// </summary>
    public abstract KeyValueCollection RequestProperties
    {
      get;
      set;
    }

    /// <summary>
    /// An error message .
    /// </summary>
    public abstract string ErrorMessage
    {
      get;
      set;
    }

    /// <summary>
    /// Contains error code. A value of 0 indicates no error .
    /// </summary>
    public abstract int ErrorCode
    {
      get;
      set;
    }

    /// <summary>
    /// Identifier of the schedule script .
    /// </summary>
    public abstract int ScheduleScriptId
    {
      get;
      set;
    }

    /// <summary>
    /// Name-based access to the same attributes the typed properties expose, so the caller decides
    /// the value's type at runtime.
    /// </summary>
    public abstract object this[string name]
    {
       get;
       set;
    }

    public abstract bool Contains(string name);

    /// <summary>
    /// Every instance starts with the protocol's shared description; subclasses may replace it per
    /// instance.
    /// </summary>
    protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;
    /// <summary>
    /// Internal constructor, so instances come from the Create factories and not from outside the
    /// assembly.
    /// </summary>
    internal EventCampaignUnregistered()
    {
    }

    /// <summary>
    /// Returns an empty data object; its getters fall back to defaults until values are set.
    /// </summary>
    public static EventCampaignUnregistered Create()
    {
      return new EventCampaignUnregisteredData();
    }

    /// <summary>
    /// ReferenceId is not a parameter here, so it stays unset until a caller or the stack assigns
    /// it.
    /// </summary>
    public static EventCampaignUnregistered Create(int requestId, int campaignId, int groupId, Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode dialMode, int optimizeGoal, Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus groupCampaignStatus, Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId)
    {
      return new EventCampaignUnregisteredData(requestId, campaignId, groupId, dialMode, optimizeGoal, groupCampaignStatus, optimizeBy, requestProperties, errorMessage, errorCode, scheduleScriptId);
    }

    public string Name
    {
      get
      {
        return MessageName;
      }
    }

    public int Id
    {
      get
      {
        return MessageId;
      }
    }

    /// <summary>
    /// Calls the two-flag overload with both flags true, so hidden values print in clear text and
    /// strings are truncated.
    /// </summary>
    public override string ToString()
    {
      return ToString(true, true);
    }

    /// <summary>
    /// Returns text representation of the message.
    /// </summary>
    /// <param name="hide"> If true,  hidden attribute values are shown in clear text,
    /// otherwise they are replaced by asterisks.</param>
    /// <param name="truncate">If true, String attribute is truncated to fit a single line</param>
    public abstract string ToString(bool hide, bool truncate);

    
    public virtual Endpoint Endpoint 
    {
      get
      {
        return end_point;
      }
    }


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
  }
}
