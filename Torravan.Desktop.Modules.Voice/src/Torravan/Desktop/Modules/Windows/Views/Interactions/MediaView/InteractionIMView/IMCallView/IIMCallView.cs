/*
 * IM call view contract. The view holds a view model, and the model wraps one IInteractionIM,
 * exposing its state, messages and a close command. Text is sent through SendMessage.
 * IMCallViewType tells the model whether it serves the full interaction view or the mouse-over
 * detail.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;
using System.Windows.Input;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView
{
    public interface IIMCallView : IView
    {
        IIMCallViewModel Model { get; set; }
    }

    public interface IIMCallViewModel
    {
        IInteractionIM Interaction { get; set; }
        String InteractionState { get; }
        Boolean IsItPossibleToClose { get; }

        /// <summary>
        /// Load is marked Obsolete; Initialize, which receives the interaction, is the other entry
        /// point and pairs with Unload.
        /// </summary>
        [Obsolete]
        void Load();
        void Initialize(IInteractionIM interaction);
        void Unload();

        ObservableCollection<Message.IIMMessage> Messages { get; }

        void SendMessage(String message);

        ICommand CloseInteractionCommand { get; }

        /// <summary>
        /// Write-only: the model is told its view type but does not expose it.
        /// </summary>
        IMCallViewType IMCallViewType { set; }
    }

    public enum IMCallViewType
    {
        Unknown,
        InteractionView,
        MouseOverDetailView
    }

}
