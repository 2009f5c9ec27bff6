using Torravan.Enterprise.Model.Channel;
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
    OutOfService
  }

  /// <summary>
  /// An agent: an identity logged in on devices, with its state on a channel.
  /// </summary>
  public interface IAgent : IIdentity
  {
    AgentStateType State(IClientChannel channel);
    bool DndState(IClientChannel channel);
    string ForwardNumber(IClientChannel channel);
    string LastUpdateQueue(IClientChannel channel);
  }
}
