/*
 * Groups related interactions into one bundle and keeps derived state in step with them: a main
 * interaction, a merged list of parties across all interactions, and four aggregated capability
 * flags. Initialize hooks the interactions already present and then subscribes to the Interactions
 * collection; after that, InteractionsBundle_CollectionChanged handles additions, removals and
 * resets, hooking each interaction's PropertyChanged and party collection. AddParties merges equal
 * parties (by CompareTo) into one BundleParty and watches parties of unknown type until they
 * become Customer or Agent. The collection handlers marshal onto the WPF dispatcher before
 * touching Parties. Release undoes the subscriptions, clears all state and drops the bundle id
 * from the id translator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// This class represents a logical group of related interactions (e.g. a voice call on a hold set, implemented with two separate
    /// objects in the OMS data model).
    /// </summary>
    internal class InteractionsBundle : IInteractionsBundle, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private string bundleId;
        private string parentBundleId;
        private string caseId;
        private IInteraction mainInteraction;

        private bool isItPossibleToMarkDone;
        private bool isItPossibleToConsult;
        private bool isItPossibleToReschedule;
        private bool isEmailActionInProgress;

        /// <summary>
        /// Kept so that Release can unsubscribe from the same collection that Initialize subscribed
        /// to.
        /// </summary>
        private INotifyCollectionChanged notifyCollectionChangedInteractions;
        /// <summary>
        /// Maps interaction parties whose type was Unknown when their BundleParty was created to
        /// that BundleParty, so a later type change can be copied onto it. Each key has
        /// interactionParty_PropertyChanged attached until it leaves the map.
        /// </summary>
        private IDictionary<IInteractionParty, IBundleParty> unknownParties;

        /// <summary>
        /// Interactions added before Initialize are hooked only when Initialize runs; ones added
        /// later go through the collection-changed handler.
        /// </summary>
        public InteractionsBundle(IFormattedBundle formattedBundle, IUnityContainer container)
        {
            this.container = container;
            Interactions = new ObservableCollection<IInteraction>();
            this.FormattedObject = formattedBundle;
            UserData = new ObservableDictionary<string, object>();
            Parties = new ObservableCollection<BundleParty>();
            unknownParties = new Dictionary<IInteractionParty, IBundleParty>();
        }

        public bool IsInitialized { get; protected set; }

        #region INTERFACE Methods       
        public virtual void Initialize()
        {
            // The flags are computed from the current interactions before any subscription, so the
            // bundle starts with correct values even if no event follows.
            UpdateAllBundleIsItPossible();
            // Existing interactions are processed before the collection handler is attached,
            // because CollectionChanged reports only later changes and would never replay them.
            AddInteraction(new ArrayList(Interactions.ToArray()));

            notifyCollectionChangedInteractions = Interactions as INotifyCollectionChanged;
            if (notifyCollectionChangedInteractions != null)
            {
                notifyCollectionChangedInteractions.CollectionChanged += InteractionsBundle_CollectionChanged;
            }

            if (!IsInitialized)
            {
                IsInitialized = true;
            }
        }

        public virtual void Release()
        {
            // Detaching the collection handler first means the Clear below triggers no Reset
            // handling on this bundle.
            if (notifyCollectionChangedInteractions != null)
            {
                notifyCollectionChangedInteractions.CollectionChanged -= InteractionsBundle_CollectionChanged;
            }

            try
            {
                // Locking the collection's SyncRoot keeps this loop and the Clear from
                // interleaving with other code that locks the same root.
                lock (((ICollection)Interactions).SyncRoot)
                {
                    foreach (IInteraction interaction in Interactions)
                    {
                        interaction.PropertyChanged -= InteractionsBundle_PropertyChanged;
                        if (interaction.InteractionParties != null)
                        {
                            ((INotifyCollectionChanged)interaction.InteractionParties).CollectionChanged -= InteractionParties_CollectionChanged;
                        }
                    }
                    Interactions.Clear();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("InteractionsBundle.Release Exception " + ex.Message + "\n" + ex.StackTrace);
            }

            // Cleared through the property before FormattedObject.Release, so the main
            // interaction's formatted object is removed from the bundle's before the bundle's
            // object is released.
            MainInteraction = null;

            if (FormattedObject != null)
            {
                FormattedObject.Release();
            }

            // Each tracked unknown party still has interactionParty_PropertyChanged attached, so
            // it is detached before the map is cleared.
            foreach (IInteractionParty interactionParty in unknownParties.Keys)
            {
                interactionParty.PropertyChanged -= interactionParty_PropertyChanged;
            }

            unknownParties.Clear();

            ClearParties();
            UserData.Clear();

            container.Resolve<IdTranslator>().RemoveReferenceBundleId(BundleId);
        }

        public IFormattedObject FormattedObject { get; protected set; }

        public string BundleId
        {
            get { return bundleId; }
            set
            {
                if (bundleId != value)
                {
                    bundleId = value;
                    // The formatted object's id mirrors the bundle id. This relies on
                    // FormattedObject being non-null, which the constructor ensures.
                    FormattedObject.Id = bundleId;
                    OnPropertyChanged("BundleId");
                }
            }
        }

        public string ParentBundleId
        {
            get { return parentBundleId; }
            set
            {
                if (parentBundleId != value)
                {
                    parentBundleId = value;
                    OnPropertyChanged("ParentBundleId");
                }
            }
        }		

        public string CaseId
        {
            get { return caseId; }
            set
            {
                if (caseId != value)
                {
                    caseId = value;
                    OnPropertyChanged("CaseId");
                }
            }
        }

        /// <summary>
        /// Resolves IIdTranslator on each call and maps the internal bundle id to its external
        /// form.
        /// </summary>
        public string GetExternalBundleId()
        {
            var idTranslator = container.Resolve<IIdTranslator>();
            return idTranslator.TranslateInternalToExternalBundleId(BundleId);
        }

        public string GetExternalCaseId()
        {
            var idTranslator = container.Resolve<IIdTranslator>();
            return idTranslator.TranslateInternalToExternalCaseId(CaseId);
        }

        public IInteraction MainInteraction
        {
            get { return mainInteraction; }
            // Swapping the main interaction moves formatted objects: the old one's formatted
            // object is detached from the bundle's and the new one's is attached. The bundle's
            // formatting then uses the new interaction's contextual config manager. Assigning the
            // current value does nothing.
            set
            {
                if (mainInteraction != value)
                {
                    if (mainInteraction != null)
                    {
                        FormattedObject.RemoveFormattedObject(mainInteraction.FormattedObject);
                    }

                    mainInteraction = value;
                    if (mainInteraction != null)
                    {
                        FormattedObject.ConfigManager = mainInteraction.ContextualConfigManager;
                        FormattedObject.AddFormattedObject(mainInteraction.FormattedObject);
                    }
                    OnPropertyChanged("MainInteraction");
                }
            }
        }
        
        /// <summary>
        /// An observable list created in the constructor; Initialize relies on it raising
        /// INotifyCollectionChanged so that later changes are tracked.
        /// </summary>
        public IList<IInteraction> Interactions { get; private set; }

        /// <summary>
        /// One BundleParty per distinct participant across all interactions. AddParties builds it,
        /// and it is pruned when interactions or interaction parties go away.
        /// </summary>
        public IList<BundleParty> Parties { get; private set; }

        public IDictionary<string, object> UserData { get; private set; }

        #region IsItPossibleTasks

        public virtual bool IsItPossibleToMarkDone
        {
            get { return isItPossibleToMarkDone; }
            set 
            {
                if (isItPossibleToMarkDone != value)
                {
                    isItPossibleToMarkDone = value;
                    OnPropertyChanged("IsItPossibleToMarkDone");
                }
            }
        }

        public virtual bool IsItPossibleToConsult
        {
            get { return isItPossibleToConsult; }
            set
            {
                if (isItPossibleToConsult != value)
                {
                    isItPossibleToConsult = value;
                    OnPropertyChanged("IsItPossibleToConsult");
                }
            }
        }

        public virtual bool IsItPossibleToReschedule
        {
            get { return isItPossibleToReschedule; }
            set
            {
                if (isItPossibleToReschedule != value)
                {
                    isItPossibleToReschedule = value;
                    OnPropertyChanged("IsItPossibleToReschedule");
                }
            }
        }

        public virtual bool IsEmailActionInProgress
        {
            get { return isEmailActionInProgress; }
            set
            {
                if (isEmailActionInProgress != value)
                {
                    isEmailActionInProgress = value;
                    OnPropertyChanged("IsEmailActionInProgress");
                }
            }
        }

        #endregion
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
       
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("Bundle: {0}", BundleId);
        }

        #region Private Methods

        private delegate void ClearPartiesDelegate();

        /// <summary>
        /// Does nothing when no WPF application exists. Called off the UI thread, it re-invokes
        /// itself synchronously on the dispatcher at Send priority, so the loop below runs on the
        /// dispatcher thread whenever one exists.
        /// </summary>
        private void ClearParties()
        {
            if (Application.Current == null) return;

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new ClearPartiesDelegate(ClearParties));
                return;
            }

            // Each party's lists and formatted object are emptied before Parties is cleared, so
            // anything still holding a BundleParty sees it empty.
            foreach (var party in Parties)
            {
                party.RelatedInteractionParties.Clear();
                party.Interactions.Clear();
                party.FormattedObject = null;
            }
            Parties.Clear();
        }

        /// <summary>
        /// Handles changes to the collection of interactions.
        /// </summary>
        private void InteractionsBundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Synchronize UI Thread Execution
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // A synchronous Invoke replays the same event on the UI thread while the caller
                // waits, and the early return keeps the event from being handled twice.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionsBundle_CollectionChanged), sender, e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // New interactions get their property and party subscriptions, and their
                    // parties are merged into Parties.
                    AddInteraction(new ArrayList(e.NewItems));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // All removed interactions stop driving the flags before party cleanup begins;
                    // the flags are recomputed once after the switch.
                    foreach (IInteraction interaction in e.OldItems)
                    {
                        interaction.PropertyChanged -= InteractionsBundle_PropertyChanged;
                    }

                    foreach (IInteraction interaction in e.OldItems)
                    {
                        if (interaction.InteractionParties != null)
                        {
                            ((INotifyCollectionChanged)interaction.InteractionParties).CollectionChanged -= InteractionParties_CollectionChanged;
                        }

                        // Locate interaction parties that belong to the removed interaction (should be BundleParty now)
                        List<BundleParty> partiesToRemove = new List<BundleParty>();
                        // For each bundle party that holds the removed interaction, the
                        // interaction is removed and its interaction parties (matched by
                        // InteractionId) are collected. They are removed after the scan, so
                        // RelatedInteractionParties is not changed while it is being enumerated.
                        foreach (BundleParty party in Parties)
                        {
                            bool needReassignFormattedObject = false;
                            List<IInteractionParty> interactionPartiesToRemove = new List<IInteractionParty>();
                            if (party.Interactions.Contains(interaction))
                            {
                                party.Interactions.Remove(interaction);
                                if (party.RelatedInteractionParties != null)
                                {
                                    foreach (IInteractionParty interactionParty in party.RelatedInteractionParties)
                                    {
                                        if (interactionParty.RelatedInteraction != null && interactionParty.RelatedInteraction.InteractionId == interaction.InteractionId)
                                        {
                                            interactionPartiesToRemove.Add(interactionParty);
                                        }
                                    }
                                }
                            }

                            // Any party left with no interactions is queued, even one that never
                            // held the removed interaction.
                            if (party.Interactions.Count == 0)
                            {
                                partiesToRemove.Add(party);
                            }

                            foreach (IInteractionParty interactionParty in interactionPartiesToRemove)
                            {
                                if (party.RelatedInteractionParties != null)
                                {
                                    party.RelatedInteractionParties.Remove(interactionParty);
                                    // If the party was displayed through a removed interaction
                                    // party's formatted object, it switches to the first remaining
                                    // related party's object; with none remaining, it keeps the
                                    // old one. For example, a party shared by interactions A and B
                                    // and formatted from A's party shows B's party's formatted
                                    // object once A is removed.
                                    if (party.FormattedObject == interactionParty.FormattedObject)
                                    {
                                        needReassignFormattedObject = true;
                                    }
                                }
                            }

                            if (needReassignFormattedObject && party.RelatedInteractionParties.Count > 0)
                            {
                                party.FormattedObject = party.RelatedInteractionParties[0].FormattedObject;
                            }
                            interactionPartiesToRemove.Clear();
                            interactionPartiesToRemove = null;
                        }

                        // Emptied parties are released and removed outside the scan over Parties,
                        // since Parties cannot change while it is being enumerated.
                        foreach (BundleParty party in partiesToRemove)
                        {
                            party.Release();
                            Parties.Remove(party);
                        }
                        partiesToRemove.Clear();
                        partiesToRemove = null;

                        // The main interaction is cleared through the property, so its formatted
                        // object is detached from the bundle's and the change is notified; the
                        // block after the switch then picks a new main interaction, if any.
                        if (mainInteraction != null && interaction.InteractionId == mainInteraction.InteractionId)
                        {
                            MainInteraction = null;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset detaches property handlers from whatever Interactions holds now and
                    // from every interaction a bundle party still references, then empties all
                    // parties without releasing them.
                    foreach (IInteraction interaction in Interactions)
                    {
                        interaction.PropertyChanged -= InteractionsBundle_PropertyChanged;
                    }
                    // Cleared through the property, so its formatted object leaves the bundle's
                    // and the block after the switch can pick a new main interaction.
                    if (mainInteraction != null)
                    {
                        mainInteraction.PropertyChanged -= InteractionsBundle_PropertyChanged;
                        MainInteraction = null;
                    }


                    foreach (BundleParty party in Parties)
                    {
                        foreach (IInteraction interaction in party.Interactions)
                        {
                            interaction.PropertyChanged -= InteractionsBundle_PropertyChanged;
                            ((INotifyCollectionChanged)interaction.InteractionParties).CollectionChanged -=
                                InteractionParties_CollectionChanged;
                        }
                        party.Interactions.Clear();
                        party.RelatedInteractionParties.Clear();
                    }
                    Parties.Clear();
                    break;
            }

            // Runs only when there is no main interaction. The first interaction in list order
            // whose ParentInteraction is null becomes main; for example, in the order [child,
            // parent] the parent is picked. If every interaction has a parent, none is chosen.
            if ((mainInteraction == null) && (Interactions != null) && (Interactions.Count > 0))
            {
                foreach (IInteraction interaction in Interactions)
                {
                    // Main interaction means that parent is null
                    if (interaction.ParentInteraction == null)
                    {
                        MainInteraction = interaction;
                        break;
                    }
                }
            }
            // All four flags are recomputed after any collection change, since both adds and
            // removals can flip each aggregate.
            UpdateAllBundleIsItPossible();
        }

        /// <summary>
        /// Handles changes to interactions in the bundle collection.
        /// </summary>
        private void InteractionsBundle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the aggregate matching the changed interaction property is recomputed; other
            // property names are ignored.
            if (e.PropertyName == "IsItPossibleToMarkDone")
            {
                UpdateIsItPossibleToMarkDone();
            }

            if (e.PropertyName == "IsItPossibleToConsult")
            {
                UpdateIsItPossibleToConsult();
            }

            if (e.PropertyName == "IsItPossibleToReschedule")
            {
                UpdateIsItPossibleToReschedule();
            }

            if (e.PropertyName == "IsEmailActionInProgress")
            {
                UpdateIsEmailActionInProgress();
            }
        }

        protected void UpdateAllBundleIsItPossible()
        {
            UpdateIsItPossibleToMarkDone();
            UpdateIsItPossibleToConsult();
            UpdateIsItPossibleToReschedule();
            UpdateIsEmailActionInProgress();
        }

        /// <summary>
        /// True only if every interaction allows marking done, so one refusing interaction makes
        /// the bundle refuse; an empty bundle yields true.
        /// </summary>
        private void UpdateIsItPossibleToMarkDone()
        {
            bool isItPossibleToMarkDone = true;
            foreach (IInteraction interaction in this.Interactions)
            {
                if (!interaction.IsItPossibleToMarkDone)
                {
                    isItPossibleToMarkDone = false;
                    break;
                }
            }
            IsItPossibleToMarkDone = isItPossibleToMarkDone;
        }

        /// <summary>
        /// True if any interaction allows consulting; an empty bundle yields false.
        /// </summary>
        private void UpdateIsItPossibleToConsult()
        {
            bool isItPossibleToConsult = false;
            foreach (IInteraction interaction in this.Interactions)
            {
                if (interaction.IsItPossibleToConsult)
                {
                    isItPossibleToConsult = true;
                    break;
                }
            }
            IsItPossibleToConsult = isItPossibleToConsult;
        }

        /// <summary>
        /// Same all-must-allow rule as mark-done: true for an empty bundle, false as soon as one
        /// interaction refuses.
        /// </summary>
        private void UpdateIsItPossibleToReschedule()
        {
            bool isItPossibleToReschedule = true;
            foreach (IInteraction interaction in this.Interactions)
            {
                if (!interaction.IsItPossibleToReschedule)
                {
                    isItPossibleToReschedule = false;
                    break;
                }
            }
            IsItPossibleToReschedule = isItPossibleToReschedule;
        }

        /// <summary>
        /// In progress when any interaction reports it; false for an empty bundle.
        /// </summary>
        private void UpdateIsEmailActionInProgress()
        {
            bool isEmailActionInProgress = false;
            foreach (IInteraction interaction in this.Interactions)
            {
                if (interaction.IsEmailActionInProgress)
                {
                    isEmailActionInProgress = true;
                    break;
                }
            }
            IsEmailActionInProgress = isEmailActionInProgress;
        }

        /// <summary>
        /// Equality means CompareTo returns zero, so two distinct party objects for the same
        /// participant count as the same party.
        /// </summary>
        private bool IsSameParty(IInteractionParty interactionParty, IList<IInteractionParty> canditateInteractionParty)
        {
            foreach (IInteractionParty candidateParty in canditateInteractionParty)
            {
                if (interactionParty.CompareTo(candidateParty) == 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Parties present now are merged directly, and later changes to an interaction's party
        /// list arrive through InteractionParties_CollectionChanged.
        /// </summary>
        private void AddInteraction(IList interactions)
        {
            foreach (IInteraction interaction in interactions)
            {
                interaction.PropertyChanged += InteractionsBundle_PropertyChanged;
                if (interaction.InteractionParties != null)
                {
                    AddParties(interaction.InteractionParties);

                    ((INotifyCollectionChanged)interaction.InteractionParties).CollectionChanged += InteractionParties_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Matches each interaction party to the first BundleParty that already holds an equal
        /// related party, and otherwise creates one named and formatted after it. For example, the
        /// same customer seen on two interactions becomes one BundleParty holding both interactions
        /// and both interaction parties.
        /// </summary>
        private void AddParties(IEnumerable interactionParties)
        {
            if (interactionParties == null) return;

            foreach (IInteractionParty interactionParty in interactionParties)
            {
                bool isNewBundleParty = false;
                BundleParty bundleParty = null;
                foreach (BundleParty candidateParty in Parties)
                {
                    if (IsSameParty(interactionParty, candidateParty.RelatedInteractionParties))
                    {
                        bundleParty = candidateParty;
                        break;
                    }
                }

                if (bundleParty == null)
                {
                    isNewBundleParty = true;
                    bundleParty = new BundleParty();
                    bundleParty.Name = interactionParty.Name;
                    bundleParty.FormattedObject = interactionParty.FormattedObject;
                }

                // The Contains checks keep repeated adds of the same interaction or party from
                // creating duplicate entries.
                if (!bundleParty.Interactions.Contains(interactionParty.RelatedInteraction))
                {
                    bundleParty.Interactions.Add(interactionParty.RelatedInteraction);
                }

                if (!bundleParty.RelatedInteractionParties.Contains(interactionParty))
                {
                    bundleParty.RelatedInteractionParties.Add(interactionParty);
                }

                // The type is set and unknown-type tracking starts only for a newly created
                // BundleParty, so a party merged into an existing one is not tracked even if its
                // type is Unknown.
                if (isNewBundleParty)
                {
                    bundleParty.PartyType = interactionParty.InteractionPartyType;

                    if (interactionParty.InteractionPartyType == InteractionPartyType.Unknown)
                    {
                        interactionParty.PropertyChanged += interactionParty_PropertyChanged;
                        // The watch lets interactionParty_PropertyChanged copy the real type onto
                        // the BundleParty once it becomes known.
                        unknownParties.Add(interactionParty, bundleParty);
                    }

                    Parties.Add(bundleParty);
                }
            }
        }

        /// <summary>
        /// Updates the bundle party when the type of an unknown interaction party changes.
        /// </summary>
        private void interactionParty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Applies only to tracked parties. The new type is always copied to the BundleParty,
            // but tracking ends only when the type becomes Customer or Agent; any other type keeps
            // the watch in place.
            if (e.PropertyName == "InteractionPartyType")
            {
                var interactionParty = sender as IInteractionParty;
                if (interactionParty != null)
                {
                    if (unknownParties.ContainsKey(interactionParty))
                    {
                        unknownParties[interactionParty].PartyType = interactionParty.InteractionPartyType;
                        if (interactionParty.InteractionPartyType == InteractionPartyType.Customer
                            || 
                            interactionParty.InteractionPartyType == InteractionPartyType.Agent)
                        {
                            // For an Agent, a formatted object that is not an IFormattedCfgAgent
                            // is replaced by the interaction party's own object, and the old one
                            // is released.
                            if (interactionParty.InteractionPartyType == InteractionPartyType.Agent)
                            {
                                IFormattedObject formatAttrib = unknownParties[interactionParty].FormattedObject;
                                if (!(formatAttrib is IFormattedCfgAgent))
                                {
                                    unknownParties[interactionParty].FormattedObject = interactionParty.FormattedObject;
                                    formatAttrib.Release();
                                }
                            }

                            interactionParty.PropertyChanged -= interactionParty_PropertyChanged;
                            unknownParties.Remove(interactionParty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles changes to interaction parties in the collection.
        /// </summary>
        private void InteractionParties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Synchronize UI Thread Execution
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // As in the interactions handler, the event is replayed synchronously on the UI
                // thread and the off-thread call returns.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionParties_CollectionChanged), sender, e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddParties(e.NewItems);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (IInteractionParty interactionParty in e.OldItems)
                    {
                        // Iterates over a copy so that an emptied BundleParty can be removed from
                        // Parties inside the loop. Only the first matching BundleParty changes for
                        // each removed party.
                        foreach (BundleParty bundleParty in new List<BundleParty>(Parties))
                        {
                            if (IsSameParty(interactionParty, bundleParty.RelatedInteractionParties))
                            {
                                bundleParty.Interactions.Remove(interactionParty.RelatedInteraction);
                                if (bundleParty.RelatedInteractionParties.Contains(interactionParty))
                                {
                                    bundleParty.RelatedInteractionParties.Remove(interactionParty);
                                }
                                // A BundleParty stays as long as any interaction still references
                                // it.
                                if (bundleParty.Interactions.Count == 0)
                                {
                                    Parties.Remove(bundleParty);
                                }
                                break;
                            }
                        }
                    }
                    break;
						
				// A reset on any one interaction's party collection clears every BundleParty in
				// the bundle, not just that interaction's.
				case NotifyCollectionChangedAction.Reset:
                    foreach (BundleParty party in Parties)
                    {
                        party.Interactions.Clear();
                        party.RelatedInteractionParties.Clear();
                    }
                    Parties.Clear();
                    break;
            }
        }

        #endregion

    }
}
