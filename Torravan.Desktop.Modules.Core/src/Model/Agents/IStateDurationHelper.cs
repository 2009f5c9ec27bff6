using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Defines the interface that a manager implements to follow interaction behavior and notify the status duration manager
    /// for the calculation of the duration of a given state
    /// </summary>
    public interface IStateDurationHelper
    {
        /// <summary>
        /// Initializes the specified interaction manager.
        /// </summary>
        /// <param name="interactionManager">The interaction manager.</param>
        void Initialize(IInteractionManager interactionManager);

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Occurs when [a relevant active interaction event ready].
        /// </summary>
        event EventHandler<ActiveInteractionEventArgs> ActiveInteractionEvent;
    }
}
