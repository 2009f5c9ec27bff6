using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// A text message of the interaction server: its numbers and text are its user data.
  /// </summary>
  [Serializable]
  public class SmsInteraction : OpenMediaInteraction, ISMSInteraction
  {
    public SmsInteraction(IEnumerable<IDevice> devices) : base(devices) { }

    /// <summary>An accepted text message is Suspended (the state its desktop reads as live); it leaves the agent (sent, stopped or deleted) as NotReady.</summary>
    protected override IDictionary<string, InteractionStateType> AcknowledgedStates { get { return Acknowledged; } }
    private static readonly Dictionary<string, InteractionStateType> Acknowledged = new Dictionary<string, InteractionStateType>
    {
      { "RequestAccept", InteractionStateType.Suspended }, { "RequestStopProcessing", InteractionStateType.NotReady }, { "RequestPlaceInQueue", InteractionStateType.NotReady }
    };

    public string From { get { return AttachedDataInformation["_smsSrcNumber"] as string; } set { AttachedDataInformation["_smsSrcNumber"] = value ?? ""; } }
    public string To { get { return AttachedDataInformation["_smsDestNumber"] as string; } set { AttachedDataInformation["_smsDestNumber"] = value ?? ""; } }
    public string Transcript { get { return AttachedDataInformation["_smsText"] as string; } set { AttachedDataInformation["_smsText"] = value ?? ""; } }

    public EncodingType Encoding
    {
      get { EncodingType type; return Enum.TryParse(AttachedDataInformation["_smsEncoding"] as string, out type) ? type : EncodingType.None; }
      set { AttachedDataInformation["_smsEncoding"] = value.ToString(); }
    }
  }
}
