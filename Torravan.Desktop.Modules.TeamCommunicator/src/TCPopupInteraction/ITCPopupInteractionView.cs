/*
 * Declares the interaction popup view, visible only inside its assembly, which exposes a team
 * communicator view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction
{
    interface ITCPopupInteractionView : IView
    {
        ITeamCommunicatorViewModel Model { get; set; }
    }
}
