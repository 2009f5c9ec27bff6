/*
 * Declares the inbound email container view, an IView with minimum-size support and change
 * notification that holds its model.
 */
using Torravan.Desktop.Infrastructure;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InboundEmailContainerView
{
    public interface IInboundEmailContainerView : IView, IMin, INotifyPropertyChanged
    {
        IInboundEmailContainerViewModel Model { get; set; }
    }
}
