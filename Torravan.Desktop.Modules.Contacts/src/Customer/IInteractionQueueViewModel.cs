using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts.Customer
{
    /// <summary>
    /// Interaction queue view model
    /// </summary>
    public interface IInteractionQueueViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Indicates if the bundle is the customer's one.
        /// </summary>
        bool IsCustomerParty { get; }

        /// <summary>
        /// [Initialize] Initialize ribbon for a bundle.
        /// </summary>
        /// <param name="party">Party of the Bundle.</param>
        void Initialize(BundleParty party);

        /// <summary>
        /// [Release] Release everything.
        /// </summary>
        void Release();

        /// <summary>
        /// The Interaction UCS count.
        /// </summary>
        int InteractionUCSCount { get; }

        /// <summary>
        /// Gets summary of InteractionUCS.
        /// </summary>
        ObservableCollection<ISummaryByMediaType> Summary { get; }
    }
}
