/*
 * Toast contract for an interaction. It tracks an auto-answer countdown as a flag plus remaining
 * time. It offers accept and decline commands for normal and preview interactions and a reject
 * command for IM. AcceptInteractionIM and AcceptedInteractionIM are separate methods.
 */
using System;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Windows.Toaster
{
    public interface IToasterVoiceContentView : IView
    {
        IToasterVoiceContentViewModel Model { get; set; }
    }

    public interface IToasterVoiceContentViewModel
    {
        IInteraction Interaction { get; set; }
        Boolean IsAwaitingAutoAnswerTimer { get; set; }
        TimeSpan AutoAnswerTimeLeft { get; set; }

        ICommand AcceptInteractionCommand { get; }
        ICommand DeclineInteractionCommand { get; }
        ICommand AcceptPreviewInteractionCommand { get; }
        ICommand DeclinePreviewInteractionCommand { get; }
        ICommand RejectInteractionIMCommand { get; }

        void AcceptInteractionIM();
        void AcceptedInteractionIM();
    }
  
}
