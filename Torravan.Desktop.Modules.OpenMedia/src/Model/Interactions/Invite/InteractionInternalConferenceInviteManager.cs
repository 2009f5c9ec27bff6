/*
 * Tracks internal conference invites on the desktop, keyed by enterprise interaction id, both
 * those this side sent (transmitter) and those it received (receiver). PublishedTransmitter and
 * PublishedReceiver resolve an IItemInvite, store it in Context and arm a one-shot timer whose
 * callback on the item handles expiry. Error moves an item into an error state and re-arms its
 * timer with an error handler. StopInProgress runs the item's end or expiration command, and
 * StoppedInvite removes the item and disposes its timer. Extended actions registered by
 * SetExtendedAction wait until the matching transmitter is published, and a separate list records
 * auto-answered ids; each collection is locked through its own SyncRoot.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.Events;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.Utils.Context;
    using Torravan.Platform.Commons.Logging;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;

    internal class InteractionInternalConferenceInviteManager : IInteractionInternalConferenceInviteManager
    {
        #region Fields & Constructor
        /// <summary>
        /// Live invites keyed by EsdkId. An entry stays here through its expiration, stop and error
        /// states until StoppedInvite removes it.
        /// </summary>
        private IDictionary<string, IItemInvite> Context;
        /// <summary>
        /// Extended actions registered before their transmitter invite is published, keyed by
        /// EsdkId. PublishedTransmitter moves an entry onto the item and deletes it here.
        /// </summary>
        private IDictionary<string, IExtendedAction> ContextExtendAction;
        /// <summary>
        /// Set of EsdkIds flagged as auto-answered. The Contains checks keep each id in it at most
        /// once.
        /// </summary>
        private IList IsAutoAnswer;
        private ILogger log;
        private IUnityContainer container;
        private IInteractionManager interactionManager;
        private IEventAggregator eventAggregator;
        private ICommandManager commandManager;
        public InteractionInternalConferenceInviteManager(IUnityContainer container, ILogger log, IInteractionManager interactionManager, IEventAggregator eventAggregator, ICommandManager commandManager)
        {
            this.container = container;
            // A child logger gives this class its own log category; every debug call below is
            // guarded by IsDebugEnabled.
            this.log = log.CreateChildLogger("InteractionInternalConferenceInviteManager");
            this.interactionManager = interactionManager;
            this.eventAggregator = eventAggregator;
            this.commandManager = commandManager;
            Context = new Dictionary<string, IItemInvite>();
            ContextExtendAction = new Dictionary<string, IExtendedAction>();
            IsAutoAnswer = new ArrayList();
        }

        #endregion

        #region Public Methods
        public void AddIsAutoAnswerInteraction(string esdkId)
        {
            lock (IsAutoAnswer.SyncRoot)
            {
                // Adding an id twice is a no-op, so a later single Remove fully clears the flag.
                if (!IsAutoAnswer.Contains(esdkId))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Add AutoAnswer of interaction {0}", esdkId);
                    }
                    IsAutoAnswer.Add(esdkId);
                }
            }
        }
        public void RemoveIsAutoAnswerInteraction(string esdkId)
        {
            lock (IsAutoAnswer.SyncRoot)
            {
                if (IsAutoAnswer.Contains(esdkId))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Remove AutoAnswer of interaction {0}", esdkId);
                    }
                    IsAutoAnswer.Remove(esdkId);
                }
            }
        }
        /// <summary>
        /// Returns true only while the id is in the list; null or unknown ids give false.
        /// </summary>
        public bool IsAutoAnswerInteraction(string esdkId)
        {
            lock (IsAutoAnswer.SyncRoot)
            {
                if (IsAutoAnswer.Contains(esdkId))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("interaction {0} is AutoAnwser", esdkId);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Registers an invite this desktop sent. The owner interaction id and case id come from
        /// attached data and stay null when those keys are missing or not strings.
        /// </summary>
        public void PublishedTransmitter(IInteractionInternalConferenceInvite interactionInternalConferenceInvite)
        {
            if (interactionInternalConferenceInvite != null)
            {
                string caseId = interactionInternalConferenceInvite.GetAttachedData("IW_CaseUid") as string;
                // The whole registration runs under the Context lock, so Error, StoppedInvite and
                // AbortInvites never see a half-built item.
                lock (((ICollection)Context).SyncRoot)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("PublishedTransmitter {0}", interactionInternalConferenceInvite);
                    }
                    // Each invite gets a fresh item from the container. The item receives its
                    // collaborators, including this manager, by injection.
                    IItemInvite itemInvite = container.Resolve<IItemInvite>();
                    itemInvite.EsdkId = interactionInternalConferenceInvite.EntrepriseInteractionCurrent.Id;
                    itemInvite.OwnerInteractionId = interactionInternalConferenceInvite.GetAttachedData("InternalConferenceInviteOwnerInteractionId") as string;
                    itemInvite.MediaType = interactionInternalConferenceInvite.MediaType;
                    itemInvite.State = ItemInviteState.Expiration;
                    itemInvite.ExpirationTimer = new Timer(new TimerCallback(itemInvite.HandleTransmitterExpiration));
                    // The option is in seconds and is converted to milliseconds; with
                    // Timeout.Infinite as the period the timer fires only once. For example, a
                    // timeout of 30 gives a single HandleTransmitterExpiration callback after
                    // 30000 ms.
                    itemInvite.ExpirationTimer.Change(OpenMediaOptions.Default.IntercommunicationConferenceInviteTimeout(itemInvite.MediaType) * 1000, Timeout.Infinite);
                    itemInvite.Type = ItemInviteType.Transmitter;
                    // Stores the item before its extended action is looked up. An earlier entry
                    // with the same EsdkId is replaced.
                    Context[itemInvite.EsdkId] = itemInvite;
                    itemInvite.CaseId = caseId;
                    // The ContextExtendAction lock is taken while the Context lock is held;
                    // SetExtendedAction takes only this inner lock, so the two locks are always
                    // acquired in the same order.
                    lock (((ICollection)ContextExtendAction).SyncRoot)
                    {
                        if (ContextExtendAction.ContainsKey(itemInvite.EsdkId))
                        {
                            itemInvite.ExtendedAction = ContextExtendAction[itemInvite.EsdkId];
                            ContextExtendAction.Remove(itemInvite.EsdkId);
                        }
                    }

                    // The begin command runs only if an extended action was registered before this
                    // call and names a BeginCommand.
                    if (itemInvite.ExtendedAction != null && !string.IsNullOrEmpty(itemInvite.ExtendedAction.BeginCommand))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("PublishedTransmitter BeginExecute command {0} {1}", itemInvite.ExtendedAction.EndCommand, itemInvite);
                        }
                        IChainOfCommand command = commandManager.GetChainOfCommandByName(itemInvite.ExtendedAction.BeginCommand);
                        if (command != null)
                        {
                            // Runs asynchronously; the callback only completes the call, so its
                            // result and any failure are not checked here.
                            command.BeginExecute(itemInvite.ExtendedAction.Parameters, ar => command.EndExecute(ar), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before PublishedTransmitter for the same id, or the action stays queued
        /// until a later publish with that id. A null action is ignored, and a second call replaces
        /// the first.
        /// </summary>
        public void SetExtendedAction(string esdkId, IExtendedAction extendedAction)
        {
            if (extendedAction != null)
            {
                lock (((ICollection)ContextExtendAction).SyncRoot)
                {
                    ContextExtendAction[esdkId] = extendedAction;
                }
            }
        }

        /// <summary>
        /// Final step for an invite. It marks the item Stopped, drops it from Context and cancels
        /// and disposes its timer so no callback fires afterwards. Unknown or empty ids do nothing.
        /// </summary>
        public void StoppedInvite(string esdkId)
        {
            IItemInvite itemInvite = null;
            if (!string.IsNullOrEmpty(esdkId))
            {
                lock (((ICollection)Context).SyncRoot)
                {
                    if (Context.ContainsKey(esdkId))
                    {
                        itemInvite = Context[esdkId];
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Stopped {0}", itemInvite);
                        }
                        itemInvite.State = ItemInviteState.Stopped;
                        Context.Remove(esdkId);
                        // The timer is stopped before it is disposed and then cleared, so later
                        // code that checks for null treats the item as having no pending callback.
                        if (itemInvite.ExpirationTimer != null)
                        {
                            itemInvite.ExpirationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            itemInvite.ExpirationTimer.Dispose();
                            itemInvite.ExpirationTimer = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the id is not tracked; otherwise it runs the item's stop logic under
        /// the Context lock and returns true.
        /// </summary>
        public bool StopInProgress(string esdkId)
        {
            IItemInvite itemInvite;
            lock (((ICollection)Context).SyncRoot)
            {
                if (Context.ContainsKey(esdkId))
                {
                    itemInvite = Context[esdkId];
                    StopInProgress(itemInvite);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes no lock itself. The string overload and AbortInvites call it while holding the
        /// Context lock, while the item's expiration handler calls it directly.
        /// </summary>
        public void StopInProgress(IItemInvite itemInvite)
        {
            itemInvite.State = ItemInviteState.StopInProgress;
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("StopInProgress {0}", itemInvite);
            }
            if (itemInvite.ExtendedAction != null)
            {
                // IsExpired is set by the item's transmitter expiration handler just before it
                // calls here, so an expired invite runs ExpirationCommand and any other stop runs
                // EndCommand.
                if (itemInvite.IsExpired)
                {
                    if (!string.IsNullOrEmpty(itemInvite.ExtendedAction.ExpirationCommand))
                    {
                        IChainOfCommand command = commandManager.GetChainOfCommandByName(itemInvite.ExtendedAction.ExpirationCommand);
                        if (command != null)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("StopInProgress BeginExecute command {0} {1}", itemInvite.ExtendedAction.EndCommand, itemInvite);
                            }
                            command.BeginExecute(itemInvite.ExtendedAction.Parameters, ar => command.EndExecute(ar), null);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(itemInvite.ExtendedAction.EndCommand))
                    {
                        IChainOfCommand command = commandManager.GetChainOfCommandByName(itemInvite.ExtendedAction.EndCommand);
                        if (command != null)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("StopInProgress BeginExecute command {0} {1}", itemInvite.ExtendedAction.EndCommand, itemInvite);
                            }
                            command.BeginExecute(itemInvite.ExtendedAction.Parameters, ar => command.EndExecute(ar), null);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Registers an invite this desktop received. No owner, case id or extended action is set,
        /// so AbortInvites and the command steps in StopInProgress and Error never act on
        /// receivers.
        /// </summary>
        public void PublishedReceiver(IInteractionInternalConferenceInvite interactionInternalConferenceInvite)
        {
            if (interactionInternalConferenceInvite != null)
                lock (((ICollection)Context).SyncRoot)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("PublishedReceiver {0}", interactionInternalConferenceInvite);
                    }
                    IItemInvite itemInvite = container.Resolve<IItemInvite>();
                    itemInvite.EsdkId = interactionInternalConferenceInvite.EntrepriseInteractionCurrent.Id;
                    itemInvite.State = ItemInviteState.Expiration;
                    itemInvite.MediaType = interactionInternalConferenceInvite.MediaType;
                    itemInvite.ExpirationTimer = new Timer(new TimerCallback(itemInvite.HandleReceiverExpiration));
                    // Uses the accept timeout instead of the invite timeout, in seconds turned
                    // into milliseconds; the timer fires once, into HandleReceiverExpiration.
                    itemInvite.ExpirationTimer.Change(OpenMediaOptions.Default.IntercommunicationConferenceAcceptTimeout(itemInvite.MediaType) * 1000, Timeout.Infinite);
                    itemInvite.Type = ItemInviteType.Receiver;

                    // Stores the item only after its timer is armed.
                    Context[itemInvite.EsdkId] = itemInvite;
                }
        }

        /// <summary>
        /// Moves a tracked invite into the Error state. Repeated calls for the same id are ignored
        /// once the state is Error, and the entry stays in Context until StoppedInvite removes it.
        /// </summary>
        public void Error(string esdkId)
        {
            IItemInvite itemInvite;
            if (!string.IsNullOrEmpty(esdkId))
                lock (((ICollection)Context).SyncRoot)
                {
                    itemInvite = null;
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("ErrorInvite {0}", esdkId);
                    }
                    if (Context.ContainsKey(esdkId))
                    {
                        itemInvite = Context[esdkId];

                        if (itemInvite.State != ItemInviteState.Error)
                        {
                            // The pending expiration timer is cancelled first so that an expiry
                            // callback cannot run as well as the error handler.
                            if (itemInvite.ExpirationTimer != null)
                            {
                                itemInvite.ExpirationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                itemInvite.ExpirationTimer.Dispose();
                                itemInvite.ExpirationTimer = null;
                            }
                            // When a stop is already in progress, the error command and the alerts
                            // below are skipped; only the state change and error timer still
                            // happen.
                            if (itemInvite.State != ItemInviteState.StopInProgress && itemInvite.ExtendedAction != null && !string.IsNullOrEmpty(itemInvite.ExtendedAction.ErrorCommand))
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Error BeginExecute command {0} {1}", itemInvite.ExtendedAction.EndCommand, itemInvite);
                                }
                                IChainOfCommand command = commandManager.GetChainOfCommandByName(itemInvite.ExtendedAction.ErrorCommand);
                                if (command != null)
                                {
                                    command.BeginExecute(itemInvite.ExtendedAction.Parameters, ar => command.EndExecute(ar), null);
                                }
                            }
                            if (itemInvite.Type == ItemInviteType.Transmitter)
                            {
                                // A transmitter alert goes to its case only when a case id is
                                // known; without one, no alert is published.
                                if (itemInvite.State != ItemInviteState.StopInProgress && !string.IsNullOrEmpty(itemInvite.CaseId))
                                {
                                    this.eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(itemInvite.CaseId)
                                    {
                                        Id = "Warning.Conference.Invite.Failed",
                                        Target = "Text"
                                    });
                                }
                                itemInvite.State = ItemInviteState.Error;
                                itemInvite.ExpirationTimer = new Timer(new TimerCallback(itemInvite.HandleTransmitterError));
                                // A due time of 0 fires HandleTransmitterError at once, and the
                                // period repeats it every defense timeout (in seconds, here
                                // converted to ms). The handler stops the timer on its first run,
                                // so with a timeout of 10 it runs once now, not again after 10000
                                // ms.
                                itemInvite.ExpirationTimer.Change(0, OpenMediaOptions.Default.IntercommunicationConferenceDefenseTimeout(itemInvite.MediaType) * 1000);
                            }
                            else
                            {
                                if (itemInvite.Type == ItemInviteType.Receiver)
                                {
                                    // The receiver alert goes to the public section because
                                    // receiver items carry no case id.
                                    if (itemInvite.State != ItemInviteState.StopInProgress)
                                    {
                                        this.eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection.Public)
                                        {
                                            Id = "Warning.Conference.Accept.Failed",
                                            Target = "Text"
                                        });
                                    }
                                    itemInvite.State = ItemInviteState.Error;
                                    itemInvite.ExpirationTimer = new Timer(new TimerCallback(itemInvite.HandleReceiverError));
                                    // HandleReceiverError does not stop its timer, so it runs now
                                    // and then again every defense timeout until StoppedInvite
                                    // disposes the timer.
                                    itemInvite.ExpirationTimer.Change(0, OpenMediaOptions.Default.IntercommunicationConferenceDefenseTimeout(itemInvite.MediaType) * 1000);
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Aborts every transmitter invite whose owner interaction matches. Empty ids do nothing.
        /// </summary>
        public void AbortInvites(string ownerInteractionId)
        {
            if (!string.IsNullOrEmpty(ownerInteractionId))
            {
                IList<IItemInvite> itemInvitesToAbort = new List<IItemInvite>();
                lock (((ICollection)Context).SyncRoot)
                {
                    foreach (IItemInvite itemInvite in Context.Values)
                    {
                        // IsAborted keeps an invite from being aborted twice. It is set even when
                        // the item has no timer, but only items with a timer are collected for the
                        // steps below.
                        if (!itemInvite.IsAborted && itemInvite.OwnerInteractionId == ownerInteractionId)
                        {
                            itemInvite.IsAborted = true;
                            if (itemInvite.ExpirationTimer != null)
                            {
                                itemInvite.ExpirationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                itemInvite.ExpirationTimer.Dispose();
                                itemInvite.ExpirationTimer = null;
                                itemInvitesToAbort.Add(itemInvite);
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Abort invite '{0}'", itemInvite);
                                }
                            }
                        }
                    }
                    // The stop and error steps run after the scan of Context.Values is done, so
                    // the dictionary is not being enumerated while they run; the Context lock is
                    // still held.
                    foreach (IItemInvite itemInvite in itemInvitesToAbort)
                    {
                        StopInProgress(itemInvite);
                        itemInvite.State = ItemInviteState.Error;
                        // The transmitter error handler is used for every aborted item, and it is
                        // fired at once just as in Error.
                        itemInvite.ExpirationTimer = new Timer(new TimerCallback(itemInvite.HandleTransmitterError));
                        itemInvite.ExpirationTimer.Change(0, OpenMediaOptions.Default.IntercommunicationConferenceDefenseTimeout(itemInvite.MediaType) * 1000);
                    }
                }
            }
        }
        #endregion
    }
}
