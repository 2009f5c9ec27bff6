/*
 * Extends IContactDetailContentView with IMin and change notification, and holds an
 * IFormerContactDetailContentViewModel in Model. IView arrives both directly and through
 * IContactDetailContentView, but the interface still has a single set of IView members.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IFormerContactDetailContentView : IContactDetailContentView, IView, IMin, INotifyPropertyChanged
    {
        IFormerContactDetailContentViewModel Model
        {
            get;
            set;
        }
    }
}
