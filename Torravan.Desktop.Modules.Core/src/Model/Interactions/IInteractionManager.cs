using System;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines the manager of the interactions, cases and bundles.
    /// </summary>
    public interface IInteractionManager
    {
        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        ObservableCollection<IInteraction> Interactions { get; }

        /// <summary>
        /// Gets the cases.
        /// </summary>
        ObservableCollection<ICase> Cases { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="entrepriseService">The enterprise service provider.</param>
        void Initialize(IEnterpriseServiceProvider entrepriseService);

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Determines whether the specified interaction is the main interaction.
        /// </summary>
        bool IsMainInteraction(IInteraction interaction);

        /// <summary>
        /// Determines whether the specified interaction is the main interaction in the main bundle.
        /// </summary>
        bool IsMainInteractionInMainBundle(IInteraction interaction);

        /// <summary>
        /// Determines whether the specified interaction is next to the main interaction in the main bundle.
        /// </summary>
        bool IsInteractionNextMainInteractionInMainBundle(IInteraction interaction);

        /// <summary>
        /// Registers the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        void Register(Agents.IMedia media);

        /// <summary>
        /// Unregisters the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        void Unregister(Agents.IMedia media);

        /// <summary>
        /// Creates an interaction.
        /// </summary>
        /// <param name="interactionType">Type of the interaction.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(Torravan.Enterprise.Model.Interaction.IInteractionType interactionType, object context);

        /// <summary>
        /// Closes the interaction.
        /// </summary>
        /// <param name="interactionId">The interaction id.</param>
        void CloseInteraction(string interactionId);

        /// <summary>
        /// Closes the case.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        void CloseCase(string caseId);

        /// <summary>
        /// Gets the bundle by id.
        /// </summary>
        IInteractionsBundle GetBundleById(string bundleId);

        /// <summary>
        /// Gets the case by id.
        /// </summary>
        ICase GetCaseById(string caseId);

        /// <summary>
        /// Gets the interaction by id.
        /// </summary>
        IInteraction GetInteractionById(string interactionId);

        /// <summary>
        /// Gets the interaction by enterprise id.
        /// </summary>
        IInteraction GetInteractionByEntrepriseId(string entrepriseInteractionId);

        /// <summary>
        /// Occurs when an interaction is created.
        /// </summary>
        event EventHandler<EventArgs<IInteraction>> InteractionCreated;

        /// <summary>
        /// Occurs when an interaction event is received.
        /// </summary>
        event EventHandler<EventArgs<IInteraction>> InteractionEvent;

        /// <summary>
        /// Occurs when an interaction is closed.
        /// </summary>
        event EventHandler<EventArgs<IInteraction>> InteractionClosed;

        /// <summary>
        /// Occurs when a case is created.
        /// </summary>
        event EventHandler<EventArgs<ICase>> CaseCreated;

        /// <summary>
        /// Occurs when a case is closed.
        /// </summary>
        event EventHandler<EventArgs<ICase>> CaseClosed;

        /// <summary>
        /// Occurs when a bundle is created.
        /// </summary>
        event EventHandler<EventArgs<IInteractionsBundle>> BundleCreated;

        /// <summary>
        /// Occurs when a bundle is closed.
        /// </summary>
        event EventHandler<EventArgs<IInteractionsBundle>> BundleClosed;

        /// <summary>
        /// Registers an external channel.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="eventManager">The event manager.</param>
        void RegisterExternalChannel<T>(IClientChannel channel, IEventManager<T, IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> eventManager);

        /// <summary>
        /// Unregisters an external channel.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="eventManager">The event manager.</param>
        void UnregisterExternalChannel<T>(IClientChannel channel, IEventManager<T, IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> eventManager);
    }
}
