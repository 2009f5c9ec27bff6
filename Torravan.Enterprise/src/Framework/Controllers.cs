using System.Collections.Generic;
using Torravan.Enterprise.Framework.StateMachine;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Framework.Controller
{
  /// <summary>
  /// A state machine driven by event names: each known event moves it to its state; an unknown
  /// event leaves it where it is.
  /// </summary>
  public abstract class StateController : IController
  {
    private sealed class State : IStateMachineState
    {
      public State(string name) { StateName = name; }
      public string StateName { get; private set; }
      public override string ToString() { return StateName; }
    }

    private readonly Dictionary<string, string> transitions;
    private IStateMachineState state;

    protected StateController(string initialState, Dictionary<string, string> transitions)
    {
      this.transitions = transitions;
      state = new State(initialState);
    }

    IStateMachineState IController.State { get { return state; } }

    public ControllerResponse HandleEvent(string eventName)
    {
      string next;
      if (eventName == null || !transitions.TryGetValue(eventName, out next)) return ControllerResponse.NotHandled;
      lock (transitions) state = new State(next);
      return ControllerResponse.Handled;
    }
  }

  /// <summary>
  /// The state of an agent on a device (names of AgentStateType).
  /// </summary>
  public class AgentController : StateController
  {
    public AgentController() : base("LoggedOff", new Dictionary<string, string>
    {
      { "EvtLoggedIn", "LoggedOn" }, { "EvtLoggedOut", "LoggedOff" }, { "EvtReady", "Ready" },
      { "EvtNotready", "NotReady" }, { "EvtAfterCallWork", "AfterCallWork" }, { "EvtOutOfService", "OutOfService" }
    }) { }
  }

  /// <summary>
  /// The state of a device on its switch (names of DeviceStateType).
  /// </summary>
  public class DNController : StateController
  {
    public DNController() : base("Unknown", new Dictionary<string, string>
    {
      { "EvtRegister", "Registered" }, { "EvtUnregister", "NotRegistered" }, { "EvtOutOfService", "OutOfService" }
    }) { }
  }
}
