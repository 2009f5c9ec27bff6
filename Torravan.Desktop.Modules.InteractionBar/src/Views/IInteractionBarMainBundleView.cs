using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Contract for the main bundle view, which takes an orientation and its main bundle party.
    /// </summary>
    public interface IInteractionBarMainBundleView : IView
    {
        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the main bundle party.
        /// </summary>
        BundleParty MainBundleParty { get; set; }
    }
}
