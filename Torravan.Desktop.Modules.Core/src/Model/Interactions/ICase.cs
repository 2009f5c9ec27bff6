using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// This interface is representing a notion of Case
    /// A case is collection of InteractionsBundle
    /// </summary>
    public interface ICase : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        /// <value>The case id.</value>
        string CaseId { get; set; }

        /// <summary>
        /// Gets the case id external representation.
        /// </summary>
        /// <returns></returns>
        string GetExternalCaseId();

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <value>The interactions.</value>
        IList<IInteraction> Interactions { get; }

        /// <summary>
        /// Gets or sets the main interaction.
        /// </summary>
        /// <value>The main interaction.</value>
        IInteraction MainInteraction { get; set; }

        /// <summary>
        /// Gets or sets the main interactions bundle.
        /// </summary>
        /// <value>The main interactions bundle.</value>
        IInteractionsBundle MainInteractionsBundle { get; set; }

        /// <summary>
        /// Gets the consultation interactions bundles.
        /// </summary>
        /// <value>The consultation interactions bundles.</value>
        IList<IInteractionsBundle> ConsultationInteractionsBundles { get; }

        /// <summary>
        /// Gets the user data.
        /// </summary>
        /// <value>The user data.</value>
        IDictionary<string, object> UserData { get; }

        /// <summary>
        /// Gets the formatted object.
        /// </summary>
        /// <value>The formatted object.</value>
        IFormattedObject FormattedObject { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Gets the automation id.
        /// </summary>
        /// <value>The automation id.</value>
        string AutomationId { get; }
    }
}
