/*
 * Toolbar contract for a voice interaction. The view model holds the agent and the voice
 * interaction and exposes one chain of commands per call action, covering answer, release, hold,
 * transfer, conference, mute, listen, video and recording. It raises Update and reports whether
 * the custom region has visible elements. Load and Unload bracket its lifetime.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceToolbarView
{
    public interface IInteractionVoiceToolbarView : IView
    {
        IInteractionVoiceToolbarViewModel Model { get; set; }
    }

    public interface IInteractionVoiceToolbarViewModel : IButtonStyle
    {
        IAgent Agent { get; }
        IInteractionVoice Interaction { get; set; }

        /// <summary>
        /// Every action is an IChainOfCommand rather than a plain ICommand, close included, unlike
        /// the IM toolbar.
        /// </summary>
        IChainOfCommand AnswerCallCommand { get; }
        IChainOfCommand ReleaseCallCommand { get; }
        IChainOfCommand HoldCallCommand { get; }
        IChainOfCommand RetrieveCallCommand { get; }
        IChainOfCommand CompleteTransferCommand { get; }
        IChainOfCommand CompleteConferenceCommand { get; }
        IChainOfCommand AlternateCallCommand { get; }
        IChainOfCommand ReconnectCallCommand { get; }
        IChainOfCommand ResumeCommand { get; }
        IChainOfCommand SendDTMFCommand { get;  }
        IChainOfCommand InitTransferCommand { get;  }
        IChainOfCommand InitConferenceCommand { get;  }
        IChainOfCommand DeleteFromConferenceCommand { get;  }
        IChainOfCommand MuteOnCommand { get;  }
        IChainOfCommand MuteOffCommand { get;  }
        IChainOfCommand ListenDisconnectCommand { get; }
        IChainOfCommand ListenReconnectCommand { get; }
        IChainOfCommand AddVideoCommand { get; }
        IChainOfCommand RemoveVideoCommand { get; }
        IChainOfCommand CloseInteractionCommand { get; }

        /// <summary>
        /// Recording has separate commands for start, pause, resume and stop, plus a report of bad
        /// media quality.
        /// </summary>
        IChainOfCommand RecordCallCommand { get; } 
        IChainOfCommand PauseRecordCallCommand { get; }
        IChainOfCommand ResumeRecordCallCommand { get; } 
        IChainOfCommand StopRecordCallCommand { get; }
        IChainOfCommand ReportBadQualityOfMediaCommand { get; }

        void Load();
        void Unload();

        String InteractionState { get; }

        /// <summary>
        /// Plain EventHandler, so subscribers learn nothing about what changed and must re-read the
        /// model.
        /// </summary>
        event EventHandler Update;

        Boolean AreThereVisibleElementsInCustomRegion { get; set; }
    }
}
