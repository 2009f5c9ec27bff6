using System;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Common state of an agent or a media; IMediaState and IMyAgentState both extend it, so a
    /// change here reaches both. It redeclares INotifyPropertyChanged, which the derived interfaces
    /// also list; one implementation satisfies all of them.
    /// </summary>
    public interface IState : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the state of the agent.
        /// </summary>
        /// <value>The state.</value>
        Status State { get; set; }

        /// <summary>
        /// Gets or sets the action code.
        /// </summary>
        /// <value>The action code.</value>
        string ActionCode { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets the duration in a given state.
        /// </summary>
        /// <value>The state duration.</value>
        TimeSpan StateDuration { get; }
    }
}
