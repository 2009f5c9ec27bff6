using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// A text message of the interaction server: its numbers and text are its user data.
  /// </summary>
  [Serializable]
  public class SmsInteraction : OpenMediaInteraction, ISMSInteraction
  {
    public SmsInteraction(IEnumerable<IDevice> devices) : base(devices) { }

    /// <summary>
    /// An accepted text message is Suspended (the state its desktop reads as live); the agent's own leaves it (sent, stopped or
    /// deleted) as NotReady, an inbound one it handled as any open media interaction does (marked done: Completed).
    /// </summary>
    protected override IDictionary<string, InteractionStateType> AcknowledgedStates { get { return IdType.Direction == MediaDirectionType.In ? Handled : Acknowledged; } }
    private static readonly Dictionary<string, InteractionStateType> Acknowledged = new Dictionary<string, InteractionStateType>
    {
      { "RequestAccept", InteractionStateType.Connected }, { "RequestStopProcessing", InteractionStateType.NotReady }, { "RequestPlaceInQueue", InteractionStateType.NotReady }
    };
    private static readonly Dictionary<string, InteractionStateType> Handled = new Dictionary<string, InteractionStateType>(OpenMediaInteraction.Acknowledged) { ["RequestAccept"] = InteractionStateType.Suspended };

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
