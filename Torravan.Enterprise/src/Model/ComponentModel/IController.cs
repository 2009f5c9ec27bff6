using Torravan.Enterprise.Framework.StateMachine;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Wraps a state machine: HandleEvent feeds it an event by name and State exposes the resulting
	/// state.
	/// </summary>
	public interface IController
	{
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		IStateMachineState State { get; }

		/// <summary>
		/// Sends an event to the underlying controller
		/// </summary>
		/// <param name="eventName">Name of the event</param>
		ControllerResponse HandleEvent(string eventName);

	}
}
