using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.MarkDonePullPreview
{
    /// <summary>
    ///  Interaction editing toolbar view interface
    /// </summary>
    public interface IDonePullPreviewToolbarView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IDonePullPreviewToolbarViewModel Model { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inside interaction window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is inside interaction window; otherwise, <c>false</c>.
        /// </value>
        bool IsInsideInteractionWindow { get; set; }
    }

    /// <summary>
    ///  Interaction preview toolbar view model interface
    /// </summary>
    public interface IDonePullPreviewToolbarViewModel : IButtonStyle
    {
        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteraction Interaction { get; set; }
    }
}
