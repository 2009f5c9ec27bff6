using System.ComponentModel;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Define an interface which represents the state of a Agent
    /// </summary>
    public interface IMyAgentState : IState, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the place.
        /// </summary>
        /// <value>The place.</value>
        IPlace Place { get; set; }

        /// <summary>
        /// Whether a log on can be requested for the place now; both flags are read-only and
        /// derived by the implementation.
        /// </summary>
        bool IsPossibleToLogOn { get; }
        bool IsPossibleToLogOff { get; }
    }
}
