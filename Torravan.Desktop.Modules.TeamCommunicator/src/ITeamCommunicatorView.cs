/*
 * Contract for the Team Communicator view, which adds only its bound view model on top of IView.
 */
using Torravan.Desktop.Infrastructure;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface ITeamCommunicatorView : IView
    {
        ITeamCommunicatorViewModel Model { get; set; }
    }
}
