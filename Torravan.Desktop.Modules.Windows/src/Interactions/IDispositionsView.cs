/*
 * Dispositions view that pairs its view model with an IMin minimum size and change notification.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IDispositionsView : IView, IMin, INotifyPropertyChanged
    {
        IDispositionsViewModel Model { get; set; }
    }
}
