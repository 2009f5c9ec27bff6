using System;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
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
    /// <summary>Online when the server says the customer's chat is (before the agent joins it) or the session the agent joined is alive.</summary>
    public override bool IsOnline { get { return SessionAlive || base.IsOnline; } }
    public bool IsConnected { get { return IsOnline && UserId != null; } }
    public DateTime SessionStartDate { get; set; }
    /// <summary>The transcript's events new to the last event (the chat service gives each session information's own).</summary>
    public ICollection<IChatEvent> Transcript { get; set; } = new SafeICollection<IChatEvent>();

    /// <summary>Accepted, a chat is held by the agent (its join follows; when the join fails it is marked done so); an SMS session as other open media.</summary>
    protected override IDictionary<string, InteractionStateType> AcknowledgedStates { get { return MediaType == "smssession" ? base.AcknowledgedStates : ChatAcknowledged; } }
    private static readonly Dictionary<string, InteractionStateType> ChatAcknowledged = new Dictionary<string, InteractionStateType>(Acknowledged) { ["RequestAccept"] = InteractionStateType.Held };

    /// <summary>
    /// Takes an event; the chat server's answer to the agent's join leaves the interaction held by
    /// the agent (while it chats, and after it leaves until it is marked done), an SMS session
    /// suspended (the state its desktop reads as live); an event brings no
    /// transcript events but those the chat service takes from it after.
    /// </summary>
    public override void Handle(IEnvelope<IRequest> obj)
    {
      base.Handle(obj);
      var context = obj != null && obj.Header != null ? obj.Header.CurrentContext : null;
      Transcript = new SafeICollection<IChatEvent>();
      if (context != null && context.msg != null && context.msg.Name == "EventSessionInfo" && context.RawRequest != null
          && context.RawRequest.Name == "RequestJoin") State = MediaType == "smssession" ? InteractionStateType.Suspended : InteractionStateType.Held;
    }
  }
}
