/*
 * Declares a holder that exposes every attachment item as an observable collection for WPF
 * binding.
 */
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    public interface IListAttachmentGraphic
    {        
        ObservableCollection<IAttachmentGraphic> AllAttachments { get; set; }
    }
}
