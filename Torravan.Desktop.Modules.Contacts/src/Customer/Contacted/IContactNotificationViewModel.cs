using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts.Customer.Contacted
{
    /// <summary>
    /// Contact notification view model.
    /// </summary>
    public interface IContactNotificationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Indicates if the bundle is the customer's one.
        /// </summary>
        bool IsCustomerParty { get; }

        /// <summary>
        /// [Initialize] Initialize ribbon for a bundle.
        /// </summary>
        /// <param name="party">Party of the Bundle.</param>
        void Initialize(IBundleParty party);

        /// <summary>
        /// [Release] Release everything.
        /// </summary>
        void Release();

        /// <summary>
        /// Interaction UCS count.
        /// </summary>
        int InteractionUCSCount { get; }

        /// <summary>
        /// Time frame (days).
        /// </summary>
        int TimeFrame { get; }

        /// <summary>
        /// Summary.
        /// </summary>
        ObservableCollection<ISummaryContactNotification> Summary { get; }

        /// <summary>
        /// Max elements.
        /// </summary>
        int MaxElements { get; }

        /// <summary>
        /// More elements.
        /// </summary>
        int MoreElements { get; }
    }
}
