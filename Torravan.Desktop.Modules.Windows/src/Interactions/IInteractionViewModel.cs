/*
 * Interaction view model exposing the agent, a settable interaction, a WPF ICommand for closing,
 * and Load and Unload calls.
 */
using System.Windows.Input;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionViewModel
    {
        IAgent Agent { get; }
        IInteraction Interaction { get; set; }
        ICommand CloseInteractionCommand { get; }

        void Load();
        void Unload();
    }
}
