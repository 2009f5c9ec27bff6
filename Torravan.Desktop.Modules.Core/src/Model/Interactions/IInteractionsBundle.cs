using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines a bundle of interactions.
    /// </summary>
    public interface IInteractionsBundle
    {
        /// <summary>
        /// Gets or sets the bundle id.
        /// </summary>
        string BundleId { get; set; }

        /// <summary>
        /// Gets the bundle id external representation.
        /// </summary>
        /// <returns></returns>
        string GetExternalBundleId();

        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        string CaseId { get; set; }

        /// <summary>
        /// Gets the case id external representation.
        /// </summary>
        /// <returns></returns>
        string GetExternalCaseId();

        /// <summary>
        /// Gets or sets the parent bundle id.
        /// </summary>
        string ParentBundleId { get; set; }

        /// <summary>
        /// Gets or sets the main interaction.
        /// </summary>
        IInteraction MainInteraction { get; set; }

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        IList<IInteraction> Interactions { get; }

        /// <summary>
        /// Gets the parties.
        /// </summary>
        IList<BundleParty> Parties { get; }

        /// <summary>
        /// Gets the user data.
        /// </summary>
        IDictionary<string, object> UserData { get; }

        /// <summary>
        /// Gets the formatted object.
        /// </summary>
        IFormattedObject FormattedObject { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to mark done.
        /// </summary>
        bool IsItPossibleToMarkDone { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to consult.
        /// </summary>
        bool IsItPossibleToConsult { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to reschedule.
        /// </summary>
        bool IsItPossibleToReschedule { get; }

        /// <summary>
        /// Gets a value indicating whether an e-mail action is in progress.
        /// </summary>
        bool IsEmailActionInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();
    }
}
