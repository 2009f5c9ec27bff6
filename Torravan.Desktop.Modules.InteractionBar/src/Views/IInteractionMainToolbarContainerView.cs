/*
 * Declares the main toolbar container view contract, which combines IView, IMin and property
 * change notification with a settable view model.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    public interface IInteractionMainToolbarContainerView : IView, IMin, INotifyPropertyChanged
    {
        ///<summary>
        /// Gets or sets the model.
        ///</summary>
        IInteractionMainToolbarContainerViewModel Model { get; set; }
    }
}
