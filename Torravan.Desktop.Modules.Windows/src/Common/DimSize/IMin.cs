/*
 * Exposes a settable MinSize on an object that raises change notifications.
 */
using System.ComponentModel;
namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface IMin : INotifyPropertyChanged
    {
        MSize MinSize { get; set; }
    }
}
