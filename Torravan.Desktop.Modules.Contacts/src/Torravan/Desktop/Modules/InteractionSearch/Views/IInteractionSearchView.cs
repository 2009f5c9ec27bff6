/*
 * Declares the interaction search view: a view that also implements IMin and change notification,
 * bound to its model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    public interface IInteractionSearchView : IView, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// InteractionSearch view model.
        /// </summary>
        IInteractionSearchViewModel Model { get; set; }
    }
}
