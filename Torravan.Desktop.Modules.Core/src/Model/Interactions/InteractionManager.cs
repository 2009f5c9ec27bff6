using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using EnterpriseInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Keeps the interactions of the agent with their cases and bundles. Media extensions route the
    /// enterprise interaction events of each registered media here; the first interaction extension
    /// that accepts an unknown interaction creates it. An interaction stays until CloseInteraction.
    /// </summary>
    internal class InteractionManager : IInteractionManager
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly object syncRoot = new object();
        private readonly List<IInteractionsBundle> bundles = new List<IInteractionsBundle>();
        private readonly List<Agents.IMedia> medias = new List<Agents.IMedia>();
        private IEnterpriseServiceProvider entrepriseService;
        // The UI thread's (the manager is made there); none where no WPF runs (the tests).
        private readonly Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);

        public InteractionManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("InteractionManager");
            Interactions = new ObservableCollection<IInteraction>();
            Cases = new ObservableCollection<ICase>();
        }

        public bool IsInitialized { get; private set; }

        public ObservableCollection<IInteraction> Interactions { get; private set; }

        public ObservableCollection<ICase> Cases { get; private set; }

        public void Initialize(IEnterpriseServiceProvider entrepriseService)
        {
            this.entrepriseService = entrepriseService;
            IsInitialized = true;
        }

        public void Release()
        {
            foreach (IInteraction interaction in Interactions.ToList())
                CloseInteraction(interaction.InteractionId);
            IsInitialized = false;
        }

        public bool IsMainInteraction(IInteraction interaction)
        {
            ICase theCase = GetCaseById(interaction.CaseId);
            return theCase != null && theCase.MainInteraction == interaction;
        }

        public bool IsMainInteractionInMainBundle(IInteraction interaction)
        {
            ICase theCase = GetCaseById(interaction.CaseId);
            return theCase != null && theCase.MainInteractionsBundle != null
                && theCase.MainInteractionsBundle.MainInteraction == interaction;
        }

        /// <summary>
        /// True for the interaction that follows the main one in the main bundle of its case.
        /// </summary>
        public bool IsInteractionNextMainInteractionInMainBundle(IInteraction interaction)
        {
            ICase theCase = GetCaseById(interaction.CaseId);
            if (theCase == null || theCase.MainInteractionsBundle == null)
                return false;
            IList<IInteraction> list = theCase.MainInteractionsBundle.Interactions;
            int main = list.IndexOf(theCase.MainInteractionsBundle.MainInteraction);
            return main >= 0 && list.IndexOf(interaction) == main + 1;
        }

        /// <summary>
        /// Hands the media's events to the manager through its extensions, once per channel: the
        /// services deliver a channel's events to each handler registered on it, so a second media
        /// of the same channel (the open medias, a bundle's too, share the interaction server's)
        /// only joins the first one's registration.
        /// </summary>
        public void Register(Agents.IMedia media)
        {
            lock (syncRoot)
            {
                // By reference: a media's Equals compares its login information.
                if (medias.Any(m => ReferenceEquals(m, media)))
                    return;
                medias.Add(media);
                if (medias.Count(m => SameChannel(m, media)) > 1)
                    return;
            }
            foreach (IInteractionManagerMediaExtension extension in MediaExtensions(media))
                extension.Register(media, entrepriseService, OnEnterpriseInteractionEvent);
        }

        /// <summary>The registration of the media's channel goes with the last media of it.</summary>
        public void Unregister(Agents.IMedia media)
        {
            lock (syncRoot)
            {
                if (medias.RemoveAll(m => ReferenceEquals(m, media)) == 0 || medias.Any(m => SameChannel(m, media)))
                    return;
            }
            foreach (IInteractionManagerMediaExtension extension in MediaExtensions(media))
                extension.Unregister(media, entrepriseService, OnEnterpriseInteractionEvent);
        }

        private static bool SameChannel(Agents.IMedia one, Agents.IMedia other)
        {
            return one.Channel == other.Channel;
        }

        /// <summary>
        /// Creates an interaction that has no enterprise interaction yet (for example an
        /// outgoing one), through the first extension that handles the type.
        /// </summary>
        public IInteraction CreateInteraction(Torravan.Enterprise.Model.Interaction.IInteractionType interactionType, object context)
        {
            IInteraction interaction = null;
            foreach (IInteractionManagerInteractionExtension extension in container.ResolveAll<IInteractionManagerInteractionExtension>())
            {
                interaction = extension.CreateInteraction(interactionType, context);
                if (interaction != null)
                    break;
            }
            if (interaction != null)
                Add(interaction, Guid.NewGuid().ToString())();
            return interaction;
        }

        public void CloseInteraction(string interactionId)
        {
            if (OnUIThread(() => CloseInteraction(interactionId)))
                return;
            IInteraction interaction = GetInteractionById(interactionId);
            if (interaction == null)
                return;
            lock (syncRoot)
                Interactions.Remove(interaction);
            RaiseEvent(InteractionClosed, interaction);

            IInteractionsBundle bundle = GetBundleById(interaction.BundleId);
            if (bundle != null)
            {
                bundle.Interactions.Remove(interaction);
                if (bundle.Interactions.Count == 0)
                {
                    lock (syncRoot)
                        bundles.Remove(bundle);
                    RaiseEvent(BundleClosed, bundle);
                    bundle.Release();
                }
            }
            ICase theCase = GetCaseById(interaction.CaseId);
            if (theCase != null)
            {
                theCase.Interactions.Remove(interaction);
                if (theCase.Interactions.Count == 0)
                    CloseCase(theCase.CaseId);
            }
            interaction.Release();
        }

        public void CloseCase(string caseId)
        {
            if (OnUIThread(() => CloseCase(caseId)))
                return;
            ICase theCase = GetCaseById(caseId);
            if (theCase == null)
                return;
            foreach (IInteraction interaction in theCase.Interactions.ToList())
                CloseInteraction(interaction.InteractionId);
            lock (syncRoot)
            {
                if (!Cases.Remove(theCase))
                    return;
            }
            RaiseEvent(CaseClosed, theCase);
            theCase.Release();
        }

        public IInteractionsBundle GetBundleById(string bundleId)
        {
            lock (syncRoot)
                return bundles.FirstOrDefault(b => b.BundleId == bundleId);
        }

        public ICase GetCaseById(string caseId)
        {
            lock (syncRoot)
                return Cases.FirstOrDefault(c => c.CaseId == caseId);
        }

        public IInteraction GetInteractionById(string interactionId)
        {
            lock (syncRoot)
                return Interactions.FirstOrDefault(i => i.InteractionId == interactionId);
        }

        public IInteraction GetInteractionByEntrepriseId(string entrepriseInteractionId)
        {
            lock (syncRoot)
                return Interactions.FirstOrDefault(i => i.EntrepriseInteractions.Any(e => e.Id == entrepriseInteractionId));
        }

        public event EventHandler<EventArgs<IInteraction>> InteractionCreated;

        public event EventHandler<EventArgs<IInteraction>> InteractionEvent;

        public event EventHandler<EventArgs<IInteraction>> InteractionClosed;

        public event EventHandler<EventArgs<ICase>> CaseCreated;

        public event EventHandler<EventArgs<ICase>> CaseClosed;

        public event EventHandler<EventArgs<IInteractionsBundle>> BundleCreated;

        public event EventHandler<EventArgs<IInteractionsBundle>> BundleClosed;

        public void RegisterExternalChannel<T>(IClientChannel channel, IEventManager<T, IEnvelope<EnterpriseInteraction>> eventManager)
        {
            eventManager.RegisterEvents(channel, OnEnterpriseInteractionEvent);
        }

        public void UnregisterExternalChannel<T>(IClientChannel channel, IEventManager<T, IEnvelope<EnterpriseInteraction>> eventManager)
        {
            eventManager.UnRegisterEvents(channel, OnEnterpriseInteractionEvent);
        }

        /// <summary>
        /// One enterprise interaction event: the interaction it belongs to is found by enterprise
        /// id (or the correlator's created interaction), or created by the first extension that
        /// accepts it, then updated.
        /// </summary>
        private void OnEnterpriseInteractionEvent(IEnvelope<EnterpriseInteraction> envelope)
        {
            if (envelope == null || envelope.Body == null)
                return;
            IInteraction interaction = GetInteractionByEntrepriseId(envelope.Body.Id);
            // An interaction created before its request (an IM window, a preview record) is named
            // in the request's correlator context.
            if (interaction == null && envelope.Header != null && !string.IsNullOrEmpty(envelope.Header.CorrelatorData))
                interaction = GetInteractionById(container.Resolve<IContextManager>().GetContext(envelope.Header.CorrelatorData, "CreatedInteraction") as string);
            // A call the switch renamed by a party change is found under its former id (the event's
            // PreviousConnID) and goes on under the new one.
            var changed = envelope.Header != null && envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.msg : null;
            if (interaction == null && changed != null && changed.Name == "EventPartyChanged" && changed.Contains("PreviousConnID"))
            {
                string previous = Convert.ToString(changed["PreviousConnID"]);
                interaction = GetInteractionByEntrepriseId(previous);
                if (interaction != null)
                    foreach (EnterpriseInteraction former in interaction.EntrepriseInteractions.Where(e => e.Id == previous).ToList())
                        interaction.EntrepriseInteractions.Remove(former);
            }
            bool created = false;
            if (interaction == null)
            {
                // One the desktop no longer holds (closed before its last events came) is not made again by them, nor by
                // an update of it (a request's answer, a workbin's notification of it placed there): a new one comes Created.
                if (envelope.Body.State == InteractionStateType.Release || (envelope.Header != null && envelope.Header.CurrentContext != null
                    && (envelope.Header.CurrentContext.ContextState == ContextStateType.ToClose || envelope.Header.CurrentContext.ContextState == ContextStateType.Updated)))
                    return;
                foreach (IInteractionManagerInteractionExtension extension in container.ResolveAll<IInteractionManagerInteractionExtension>())
                {
                    interaction = extension.CreateInteraction(envelope);
                    if (interaction != null)
                        break;
                }
                if (interaction == null)
                {
                    log.DebugFormat("No extension for the interaction {0}", envelope.Body.Id);
                    return;
                }
                created = true;
            }
            if (!interaction.EntrepriseInteractions.Any(e => e.Id == envelope.Body.Id))
                interaction.EntrepriseInteractions.Add(envelope.Body);
            interaction.EntrepriseInteractionCurrent = envelope.Body;
            if (envelope.Header != null && envelope.Header.CurrentContext != null)
                interaction.EntrepriseLastInteractionEvent = envelope.Header.CurrentContext.msg;
            Action raiseCreated = created ? Add(interaction, envelope.Body.Id) : null;
            interaction.Update(envelope);
            // Its case's views are made once its first event is taken (a supervisor's call IsMonitoredByMe).
            if (raiseCreated != null) raiseCreated();
            // An action the interaction deferred while taking the event (a join, a close) runs now.
            IContextManager contexts = container.Resolve<IContextManager>();
            Action postAction;
            lock (syncRoot)
            {
                postAction = contexts.GetContext(interaction.InteractionId, "PostAction") as Action;
                if (postAction != null) contexts.RemoveContext(interaction.InteractionId, "PostAction");
            }
            if (postAction != null) postAction();
            // One the action closed has left the desktop: no views are made for it again.
            if (GetInteractionById(interaction.InteractionId) != interaction) return;
            interaction.OnInteractionEvent(envelope);
            RaiseEvent(InteractionEvent, interaction);
        }

        /// <summary>
        /// Files a new interaction in its case (the parent's for a child interaction) and in a
        /// bundle; a case's first bundle is its main one, later ones are consultations. Raises its
        /// InteractionCreated and returns the raising of its case's and bundle's created events.
        /// </summary>
        private Action Add(IInteraction interaction, string interactionId)
        {
            Action raiseCreated = null;
            if (OnUIThread(() => raiseCreated = Add(interaction, interactionId)))
                return raiseCreated;
            if (string.IsNullOrEmpty(interaction.InteractionId))
                interaction.InteractionId = interactionId;
            // The interaction finds its parent (a consultation's held call) as it initializes.
            interaction.Initialize();
            if (string.IsNullOrEmpty(interaction.CaseId) && interaction.ParentInteraction != null)
                interaction.CaseId = interaction.ParentInteraction.CaseId;
            // A call made for an interaction of the desktop (a preview record's) names its case and bundle in its data.
            IIdTranslator translator = container.Resolve<IIdTranslator>();
            if (string.IsNullOrEmpty(interaction.CaseId) && !string.IsNullOrEmpty(interaction.ExternalCaseId))
                interaction.CaseId = translator.TranslateExternalToInternalCaseId(interaction.ExternalCaseId);
            if (string.IsNullOrEmpty(interaction.BundleId) && !string.IsNullOrEmpty(interaction.ExternalBundleId))
                interaction.BundleId = translator.TranslateExternalToInternalBundleId(interaction.ExternalBundleId);

            ICase theCase = GetCaseById(interaction.CaseId);
            bool newCase = theCase == null;
            if (newCase)
            {
                theCase = container.Resolve<ICase>();
                theCase.CaseId = string.IsNullOrEmpty(interaction.CaseId) ? Guid.NewGuid().ToString() : interaction.CaseId;
                interaction.CaseId = theCase.CaseId;
            }
            theCase.Interactions.Add(interaction);

            IInteractionsBundle bundle = GetBundleById(interaction.BundleId);
            bool newBundle = bundle == null;
            if (newBundle)
            {
                bundle = container.Resolve<IInteractionsBundle>();
                bundle.BundleId = string.IsNullOrEmpty(interaction.BundleId) ? Guid.NewGuid().ToString() : interaction.BundleId;
                bundle.CaseId = theCase.CaseId;
                bundle.MainInteraction = interaction;
                interaction.BundleId = bundle.BundleId;
                if (theCase.MainInteractionsBundle == null)
                    theCase.MainInteractionsBundle = bundle;
                else
                    theCase.ConsultationInteractionsBundles.Add(bundle);
            }
            bundle.Interactions.Add(interaction);

            lock (syncRoot)
            {
                if (newCase)
                    Cases.Add(theCase);
                if (newBundle)
                    bundles.Add(bundle);
                Interactions.Add(interaction);
            }
            if (newCase)
            {
                // Once the case and its bundle are filed: the main interaction makes its disposition code only as the main one of its case's main bundle.
                theCase.MainInteraction = interaction;
                theCase.Initialize();
            }
            if (newBundle)
                bundle.Initialize();
            // Before its first event: its readers watch what that event sets (a call's ParentIWCallbackId).
            RaiseEvent(InteractionCreated, interaction);
            return () =>
            {
                if (newCase) RaiseEvent(CaseCreated, theCase);
                if (newBundle) RaiseEvent(BundleCreated, bundle);
            };
        }

        private IEnumerable<IInteractionManagerMediaExtension> MediaExtensions(Agents.IMedia media)
        {
            return container.ResolveAll<IInteractionManagerMediaExtension>().Where(e => e.Type == media.Type);
        }

        /// <summary>
        /// Runs the action on the UI thread when called on another (the events are raised there too): the views bind
        /// the interactions, bundles and cases it changes, which two threads must not change at once.
        /// </summary>
        private bool OnUIThread(Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
                return false;
            dispatcher.Invoke(DispatcherPriority.Send, action);
            return true;
        }

        /// <summary>On the UI thread, whose views its handlers make (it comes on the protocol's).</summary>
        private void RaiseEvent<T>(EventHandler<EventArgs<T>> handler, T value)
        {
            if (!OnUIThread(() => RaiseEvent(handler, value)) && handler != null)
                handler(this, new EventArgs<T>(value));
        }
    }
}
