using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines a party of an interaction.
    /// </summary>
    public interface IInteractionParty : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the related interaction.
        /// </summary>
        IInteraction RelatedInteraction { get; }

        /// <summary>
        /// Gets or sets the formatted object.
        /// </summary>
        IFormattedObject FormattedObject { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the associated agent.
        /// </summary>
        CfgPerson AssociatedAgent { get; set; }

        /// <summary>
        /// Compares this party to another one.
        /// </summary>
        /// <param name="otherParty">The other party.</param>
        /// <returns></returns>
        int CompareTo(IInteractionParty otherParty);

        /// <summary>
        /// Gets or sets the type of the interaction party.
        /// </summary>
        InteractionPartyType InteractionPartyType { get; set; }

        /// <summary>
        /// Gets the user data.
        /// </summary>
        IDictionary<string, object> UserData { get; }

        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        Torravan.Enterprise.Model.ComponentModel.Visibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this party is a supervisor.
        /// </summary>
        bool IsSupervisor { get; set; }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        string Location { get; set; }
    }
}
