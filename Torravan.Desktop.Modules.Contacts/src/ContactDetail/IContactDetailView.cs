/*
 * Detail view contract combining IView, IMin and PropertyChanged notification. It holds an
 * IContactDetailViewModel in Model and declares the same CreateDetailDocument signature as
 * IContactDetailContentView without inheriting from it.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IContactDetailView : IView, IMin, INotifyPropertyChanged
    {
        IContactDetailViewModel Model
        {
            get;
            set;
        }
        void CreateDetailDocument(IIWInteractionContent interactionContent);
    }
}
