using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    /// <summary>
    /// View for the pull preview toaster content. It exposes its view model through Model so the
    /// interaction, chain and record shown in the toaster can be set from outside.
    /// </summary>
    public interface IToasterPullPreviewContentView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IToasterPullPreviewContentViewModel Model { get; set; }
    }

    /// <summary>
    /// View model behind the pull preview toaster. It pairs one pull preview interaction with its
    /// outbound chain and record. Accept and reject are plain WPF ICommand members, unlike the
    /// IChainOfCommand members on the preview toolbar.
    /// </summary>
    public interface IToasterPullPreviewContentViewModel
    {
        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteractionPullPreview Interaction { get; set; }

        /// <summary>
        /// Gets or sets the outbound chain.
        /// </summary>
        /// <value>The outbound chain.</value>
        IChainRecord OutboundChain { get; set; }

        /// <summary>
        /// Gets or sets the outbound record.
        /// </summary>
        /// <value>The outbound record.</value>
        IRecord OutboundRecord { get; set; }

        /// <summary>
        /// Gets the accept interaction command.
        /// </summary>
        /// <value>The accept interaction command.</value>
        ICommand AcceptInteractionCommand { get; }

        /// <summary>
        /// Gets the reject interaction command.
        /// </summary>
        /// <value>The reject interaction command.</value>
        ICommand RejectInteractionCommand { get; }
    }
}
