#region

using Torravan.Desktop.Modules.Voice.Model.Interactions;

#endregion

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// Interface for IUserControl (that is part of an interaction) that handles IInteractionVoice
    /// </summary>
    public interface ISIPInteraction
    {
        /// <summary>
        /// Lets a control inside an interaction view hand over the voice interaction it shows.
        /// </summary>
        IInteractionVoice InteractionVoice { get; }
    }
}
