/*
 * Mouse-over detail view for a voice interaction, whose model carries only the interaction, typed
 * as the general IInteraction rather than IInteractionVoice.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceMouseOverDetailView
{
    public interface IInteractionVoiceMouseOverDetailView : IView
    {
        IInteractionVoiceMouseOverDetailViewModel Model { get; set; }
    }

    public interface IInteractionVoiceMouseOverDetailViewModel
    {
        IInteraction Interaction { get; set; }
    }
}
