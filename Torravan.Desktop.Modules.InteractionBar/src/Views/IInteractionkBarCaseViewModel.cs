using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// View model behind a case view, holding its case, main interaction and frame colour.
    /// </summary>
    public interface IInteractionkBarCaseViewModel
    {
        /// <summary>
        /// Gets or sets the case.
        /// </summary>
        /// <value>The case.</value>
        ICase Case { get; set; }

        /// <summary>
        /// Gets the color of the frame.
        /// </summary>
        /// <value>The color of the frame.</value>
        SolidColorBrush FrameColor { get; }

        /// <summary>
        /// Gets or sets the main interaction.
        /// </summary>
        /// <value>The main interaction.</value>
        IInteraction MainInteraction { get; set; }

        /// <summary>
        /// Forces to close case.
        /// </summary>
        void ForceToCloseCase();
    }
}
