using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Contract for a consultation bundle view, which records whether it comes first so its layout
    /// can reflect its position.
    /// </summary>
    public interface IInteractionBarConsultationBundleView : IView
    {
        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the main bundle party.
        /// </summary>
        BundleParty MainBundleParty { get; set; }

        /// <summary>
        /// Get or set if the bundle is the first one or not.
        /// </summary>
        bool IsFirstBundle { get; set; }
    }
}
