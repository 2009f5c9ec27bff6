using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// A party within a bundle, with the interactions it takes part in and the matching interaction
    /// parties; both collections are read-only references and are changed in place.
    /// </summary>
    public interface IBundleParty : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <value>The interactions.</value>
        ObservableCollection<IInteraction> Interactions { get; }

        /// <summary>
        /// Gets the related interaction parties.
        /// </summary>
        /// <value>The related interaction parties.</value>
        ObservableCollection<IInteractionParty> RelatedInteractionParties { get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the party.
        /// </summary>
        /// <value>The type of the party.</value>
        InteractionPartyType PartyType { get; set; }

        /// <summary>
        /// Gets the user data.
        /// </summary>
        /// <value>The user data.</value>
        IDictionary<string, object> UserData { get; }

        /// <summary>
        /// Gets or sets the formatted object.
        /// </summary>
        /// <value>The formatted object.</value>
        IFormattedObject FormattedObject { get; set; }
    }
}
