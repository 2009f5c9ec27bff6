/*
 * Toolbar for an IM interaction. The view also carries a flag for whether it sits inside the
 * interaction window. The model exposes release as a chain of commands but close as a plain
 * ICommand, and Load and Unload bracket its lifetime.
 */
using System;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMToolbarView
{
    public interface IInteractionIMToolbarView : IView
    {
        IInteractionIMToolbarViewModel Model { get; set; }

        Boolean IsInsideInteractionWindow { get; set; }
    }
    
    public interface IInteractionIMToolbarViewModel : IButtonStyle
    {
        IInteractionIM Interaction { get; set; }

        void Load();
        void Unload();

        IChainOfCommand ReleaseIMCommand { get; }

        ICommand CloseInteractionCommand { get; }
    }

}
