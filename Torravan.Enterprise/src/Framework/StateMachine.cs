using System.Collections.Generic;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Framework.StateMachine
{
  /// <summary>
  /// A state of a controller's state machine.
  /// </summary>
  public interface IStateMachineState
  {
    string StateName { get; }
  }

  /// <summary>
  /// What a controller did with an event: moved to another state, or had no transition for it.
  /// </summary>
  public enum ControllerResponse
  {
    Handled,
    NotHandled
  }
}
