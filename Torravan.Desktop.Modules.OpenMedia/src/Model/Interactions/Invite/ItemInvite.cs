/*
 * Per-invite state and timer callbacks for internal conference invites. The invite manager
 * resolves one ItemInvite for each sent or received invite, fills in its properties, and arms
 * ExpirationTimer with one of the four Handle methods. Each handler first asks the interaction
 * manager whether the interaction is on the desktop. If it is, the handler runs the
 * stop-processing chain of command; if not, the transmitter and receiver expiration handlers and
 * the transmitter error handler run the pull chain instead. Timer callbacks run on thread-pool
 * threads, so the handlers can run at the same time as calls on the manager.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.Events;
    using Torravan.Desktop.Modules.Core.Model.Alerts;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.Utils.Context;
    using Torravan.Platform.Commons.Logging;
    using Microsoft.Practices.Composite.Events;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Receives the invite manager by injection and calls back into it from
    /// HandleTransmitterExpiration.
    /// </summary>
    internal class ItemInvite : IItemInvite
    {
        #region Fields & Constructor
        private readonly ILogger log;
        private readonly IInteractionManager interactionManager;
        private readonly ICommandManager commandManager;
        private readonly IContextManager contextManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IErrorCodeManager errorCodeManager;
        private readonly IInteractionInternalConferenceInviteManager interactionInternalConferenceInviteManager;
        public ItemInvite(ILogger log,
            IInteractionManager interactionManager,
            ICommandManager commandManager,
            IEventAggregator eventAggregator,
            IErrorCodeManager errorCodeManager,
            IContextManager contextManager,
            IInteractionInternalConferenceInviteManager interactionInternalConferenceInviteManager)
        {
            this.log = log.CreateChildLogger("ItemInvite");
            this.commandManager = commandManager;
            this.interactionManager = interactionManager;
            this.eventAggregator = eventAggregator;
            this.errorCodeManager = errorCodeManager;
            this.contextManager = contextManager;
            this.interactionInternalConferenceInviteManager = interactionInternalConferenceInviteManager;
        }

        #endregion

        #region IInternalConferenceInvite Membres
        /// <summary>
        /// Created, re-armed and disposed by the manager. The handlers only stop it with Change and
        /// never dispose it.
        /// </summary>
        public Timer ExpirationTimer
        {
            set;
            get;
        }
        /// <summary>
        /// Enterprise interaction id; it is both the key in the manager's Context and the id used
        /// to find the interaction.
        /// </summary>
        public string EsdkId
        {
            set;
            get;
        }
        /// <summary>
        /// Set only for transmitter invites; used to choose where expiration errors are shown.
        /// </summary>
        public string CaseId
        {
            set;
            get;
        }
        /// <summary>
        /// Set only for transmitter invites; the manager's AbortInvites matches on it.
        /// </summary>
        public string OwnerInteractionId
        {
            set;
            get;
        }
        public string MediaType
        {
            set;
            get;
        }
        public ItemInviteState State
        {
            set;
            get;
        }
        public ItemInviteType Type
        {
            set;
            get;
        }
        public IExtendedAction ExtendedAction
        {
            set;
            get;
        }
        /// <summary>
        /// Set only by HandleTransmitterExpiration; it makes the manager's StopInProgress run the
        /// expiration command instead of the end command.
        /// </summary>
        public bool IsExpired
        {
            set;
            get;
        }
        /// <summary>
        /// Set by the manager's AbortInvites so an invite is aborted at most once.
        /// </summary>
        public bool IsAborted
        {
            set;
            get;
        }

        #endregion

        #region IItemInvite Membres
        /// <summary>
        /// One-shot timer callback for a sent invite that got no answer in time.
        /// </summary>
        public void HandleTransmitterExpiration(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("HandleTransmitterExpiration {0}", this);
            }
            // Stops the timer but does not dispose it, because disposing is left to the manager.
            if (ExpirationTimer != null)
            {
                ExpirationTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            // Must be set before StopInProgress is called below, so the manager picks the
            // expiration command.
            IsExpired = true;
            // A null result means the interaction is not on the desktop, which leads to the pull
            // branch.
            IInteraction internalConference = interactionManager.GetInteractionByEntrepriseId(EsdkId);
            if (internalConference != null)
            {
                IInteractionInternalConferenceInvite interactionInternalConferenceInvite = internalConference as IInteractionInternalConferenceInvite;
                if (interactionInternalConferenceInvite != null)
                {
                    // Puts the item into StopInProgress before the error is published, so a later
                    // Error call skips its own error command and alert.
                    interactionInternalConferenceInviteManager.StopInProgress(this);
                    // Without a case id the error is published to the public alert section.
                    string displayingCaseId = CaseId;
                    if(string.IsNullOrEmpty(displayingCaseId))
                    {
                        displayingCaseId = AlertSection.Public;
                    }
                    errorCodeManager.PublishError("Channel.OpenMediaInteractionErrorEvent", "1019", "", displayingCaseId);
                    
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("HandleTransmitterExpiration -> StopProcessing {0}", interactionInternalConferenceInvite);
                    }
                    // Stops the interaction that is on the desktop. The async call's outcome is
                    // not checked.
                    IChainOfCommand stopCommand = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteStopProcessing");
                    if (stopCommand != null)
                    {
                        var arguments = new Dictionary<string, object>
                        {
                            { "CommandParameter", interactionInternalConferenceInvite.EntrepriseOpenMediaInteractionCurrent },
                        };
                        stopCommand.BeginExecute(arguments, ar => stopCommand.EndExecute(ar), null);
                    }
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("HandleTransmitterExpiration -> Pull {0}", this);
                }
                // The interaction is not on the desktop, so it is pulled instead; the source and
                // owner let the pull command tell this came from a transmitter.
                IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInvitePull");
                if (command != null)
                {
                    IDictionary<string, object> parameters = new Dictionary<string, object>
                    {
                        { "CommandParameter", EsdkId },
                        { "Source", ItemInviteType.Transmitter.ToString() },
                        { "OwnerInteractionId" , OwnerInteractionId }
                    };
                    command.BeginExecute(parameters, ar => command.EndExecute(ar), null);
                }
            }
        }

        /// <summary>
        /// Called at once by the error timer that Error or AbortInvites arms for transmitters.
        /// </summary>
        public void HandleTransmitterError(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("HandleTransmitterError {0}", this);
            }
            IInteraction internalConference = interactionManager.GetInteractionByEntrepriseId(EsdkId);
            // Stopping the timer on the first run cancels the periodic repeat set by the manager,
            // so the handler runs once per arming.
            if (ExpirationTimer != null)
            {
                ExpirationTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            if (internalConference != null)
            {
                IInteractionInternalConferenceInvite interactionInternalConferenceInvite = internalConference as IInteractionInternalConferenceInvite;
                if (interactionInternalConferenceInvite != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Interaction {0} on Desktop", this);
                    }
                    IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteStopProcessing");
                    if (command != null)
                    {
                        // Registers a delete context and passes its correlator with the stop
                        // command, which distinguishes this stop from the one in the expiration
                        // path.
                        string correlatorData = contextManager.AddContext(null, "CommandSilentInternalConferenceInviteContext", new CommandInternalConferenceInviteContext
                        {
                            Command = CommandInternalConferenceInviteContextCommand.Delete,
                        });
                        var arguments = new Dictionary<string, object>
                        {
                            { "CommandParameter", interactionInternalConferenceInvite.EntrepriseOpenMediaInteractionCurrent },
                            { "CorrelatorData", correlatorData }
                        };
                        command.BeginExecute(arguments, ar => command.EndExecute(ar), null);
                    }
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Try to pull Interaction {0} on Desktop", this);
                }
                // Only the id is passed here, unlike the pull in HandleTransmitterExpiration.
                IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInvitePull");
                if (command != null)
                {
                    IDictionary<string, object> parameters = new Dictionary<string, object>
                    {
                        { "CommandParameter", EsdkId },
                    };
                    command.BeginExecute(parameters, ar => command.EndExecute(ar), null);
                }
            }
        }

        /// <summary>
        /// One-shot timer callback for a received invite that was not accepted within the accept
        /// timeout.
        /// </summary>
        public void HandleReceiverExpiration(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("HandleReceiverExpiration {0}", this);
            }
            // Same lookup and branching as the transmitter path, but without the case alert, error
            // code or manager call.
            IInteraction internalConference = interactionManager.GetInteractionByEntrepriseId(EsdkId);
            if (internalConference != null)
            {
                IInteractionInternalConferenceInvite interactionInternalConferenceInvite = internalConference as IInteractionInternalConferenceInvite;
                if (interactionInternalConferenceInvite != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("HandleTransmitterError -> StopProcessing {0}", interactionInternalConferenceInvite);
                    }
                    IChainOfCommand stopCommand = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteStopProcessing");
                    if (stopCommand != null)
                    {
                        var arguments = new Dictionary<string, object>
                        {
                            { "CommandParameter", interactionInternalConferenceInvite.EntrepriseOpenMediaInteractionCurrent },
                        };
                        stopCommand.BeginExecute(arguments, ar => stopCommand.EndExecute(ar), null);
                    }
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("HandleTransmitterError -> Pull {0}", this);
                }
                // Not on the desktop, so the received interaction is pulled by id.
                IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInvitePull");
                if (command != null)
                {
                    var arguments = new Dictionary<string, object>
                    {
                        { "CommandParameter", EsdkId },
                    };
                    command.BeginExecute(arguments, ar => command.EndExecute(ar), null);
                }
            }
        }

        /// <summary>
        /// Runs at once and then periodically while its timer is alive, since it does not stop the
        /// timer. It acts only when the interaction is on the desktop.
        /// </summary>
        public void HandleReceiverError(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("HandleReceiverError {0}", this);
            }
            // When the interaction is not found, this call does nothing.
            IInteraction internalConference = interactionManager.GetInteractionByEntrepriseId(EsdkId);
            if (internalConference != null)
            {
                IInteractionInternalConferenceInvite interactionInternalConferenceInvite = internalConference as IInteractionInternalConferenceInvite;
                if (interactionInternalConferenceInvite != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("HandleReceiverError -> StopProcessing {0}", interactionInternalConferenceInvite);
                    }
                    IChainOfCommand stopCommand = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteStopProcessing");
                    if (stopCommand != null)
                    {
                        var arguments = new Dictionary<string, object>
                        {
                            { "CommandParameter", interactionInternalConferenceInvite.EntrepriseOpenMediaInteractionCurrent },
                        };
                        stopCommand.BeginExecute(arguments, ar => stopCommand.EndExecute(ar), null);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Used by the debug logs; the owner is shown only for transmitters, because only they have
        /// one.
        /// </summary>
        public override string ToString()
        {
            if (Type == ItemInviteType.Transmitter)
            {
                return string.Format("EsdkId:'{0}' Type:'{1}' MediaType:'{2}' IsExpired:'{3}' IsAborted:'{4}'  Onwer:'{5}'",
                    EsdkId, Type, MediaType, IsExpired, IsAborted, OwnerInteractionId);
            }
            else
            {
                return string.Format("EsdkId:'{0}' Type:'{1}' MediaType:'{2}' IsExpired:'{3}' IsAborted:'{4}'",
                    EsdkId, Type, MediaType, IsExpired, IsAborted);
            }
        }
    }
}
