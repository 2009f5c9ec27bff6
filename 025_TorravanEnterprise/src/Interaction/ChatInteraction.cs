using System;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// A chat interaction: the interaction server's interaction, and the session the agent
  /// joined on the chat server (the agent's user id there and the session's transcript).
  /// </summary>
  [Serializable]
  public class ChatInteraction : OpenMediaInteraction, IChatInteraction
  {
    public ChatInteraction(IEnumerable<IDevice> devices) : base(devices) { }

    public string UserId { get; set; }
    /// <summary>Whether the chat server's session is alive.</summary>
    public bool SessionAlive { get; set; }
    public override bool IsOnline { get { return SessionAlive; } }
    public bool IsConnected { get { return IsOnline && UserId != null; } }
    public DateTime SessionStartDate { get; set; }
    public ICollection<IChatEvent> Transcript { get; } = new SafeICollection<IChatEvent>();
  }
}
