using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;

namespace Torravan.Enterprise.Agent
{
  /// <summary>
  /// The state of an agent on a channel.
  /// </summary>
  public enum AgentStateType
  {
    Unknown,
    LoggedOff,
    LoggedOn,
    Ready,
    NotReady,
    AfterCallWork,
    OutOfService,
    // The states of the agent on a media of an interaction server.
    LoginSucceeded,
    Available,
    LogoutEnded,
    Unreachable
  }

  /// <summary>
  /// An agent: an identity logged in on devices, with its state on a channel.
  /// </summary>
  public interface IAgent : IIdentity
  {
    AgentStateType State(IClientChannel channel);
    bool DndState(IClientChannel channel);
    /// <summary>The agent's state on the media the device names (on an interaction server).</summary>
    AgentStateType State(IDevice media);
    bool DndState(IDevice media);
    /// <summary>The reason of the agent's state on the media.</summary>
    string ReasonState(IDevice media);
    string ForwardNumber(IClientChannel channel);
    string LastUpdateQueue(IClientChannel channel);
  }
}
