using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
  /// <summary>
  /// Event sent when an error has occurred; applies to any type of request that failed .
  /// </summary>
  [System.Serializable]
  public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
  {
    /// <summary>
    /// Wire name of this message; Name always returns it, so renaming it changes what peers see.
    /// </summary>
    public const string MessageName = "EventError";
    /// <summary>
    /// Numeric message id within this protocol; it must stay distinct from other messages such as
    /// EventCampaignUnregistered (26).
    /// </summary>
    public const int MessageId = 27;
    /// <summary>
    /// Null until the stack assigns an endpoint; Endpoint returns this field as is.
    /// </summary>
    protected Endpoint end_point = null;
    /// <summary>
    /// Zero until a subclass sets it; ProtocolId reports it directly.
    /// </summary>
    protected int protId = 0;
    /// <summary>
    /// Any value which can be used by the user attributes to associate this error message  .
    /// Specified by the user at the time that the registration is requested .
    /// </summary>
    public abstract int ReferenceId
    {
      get;
      set;
    }

    /// <summary>
    /// Any value which can be used by the user attributes to associate this error message  .
    /// Specified by the user at the time that the registration is requested .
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
    /// Name-based access to the same attributes the typed properties expose.
    /// </summary>
    public abstract object this[string name]
    {
       get;
       set;
    }

    public abstract bool Contains(string name);

    /// <summary>
    /// Defaults to the protocol's shared description; a subclass may swap it per instance.
    /// </summary>
    protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;
    /// <summary>
    /// Internal constructor; instances come from the Create factories.
    /// </summary>
    internal EventError()
    {
    }

    /// <summary>
    /// Creates an empty message; every getter returns a default until a value is set.
    /// </summary>
    public static EventError Create()
    {
      return new EventErrorData();
    }

    /// <summary>
    /// ReferenceId is not a parameter and stays unset here.
    /// </summary>
    public static EventError Create(int requestId, int campaignId, int groupId, Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode dialMode, int optimizeGoal, Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus groupCampaignStatus, Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId)
    {
      return new EventErrorData(requestId, campaignId, groupId, dialMode, optimizeGoal, groupCampaignStatus, optimizeBy, requestProperties, errorMessage, errorCode, scheduleScriptId);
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
    /// Both flags true: hidden values shown in clear and strings truncated.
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
