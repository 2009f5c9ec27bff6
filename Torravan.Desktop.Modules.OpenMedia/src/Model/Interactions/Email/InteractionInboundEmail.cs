/*
 * Models an inbound email interaction and keeps a set of change-notifying flags that say which
 * reply, forward and related actions are currently allowed. UpdatePossible computes those flags
 * from the interaction state, whether the UCS connection is open, task option switches, and the
 * IsForwarding and IsRestoring flags, and setting IsForwarding runs it again. Update applies an
 * incoming envelope: it reads and removes silent-workflow contexts stored under the envelope's
 * correlator data, loads the email content and refreshes the flags. For interactions that have
 * finished, it also registers a deferred close as a "PostAction" context keyed by InteractionId.
 * The reply and in-line forward builders choose the sender address, contact name, options and
 * target workbin, then pass them to EmailUtils.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using System;
    using System.Collections.Generic;
    using Infrastructure.Commands;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Desktop.Infrastructure.Configuration;
    using Torravan.Desktop.Modules.Core.Configurations;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.Utils.Context;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Interaction;
    using Torravan.Enterprise.Model.ServiceModel;
    using Microsoft.Practices.Unity;
    using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

    internal class InteractionInboundEmail : InteractionEmail, IInteractionInboundEmail
    {
        /// <summary>
        /// Backing fields for the IsItPossibleTo properties; they stay false until UpdatePossible
        /// or FullContentLoadedUpdate sets them.
        /// </summary>
        private bool isItPossibleToReplyEmail = false;
        private bool isItPossibleToReplyAllEmail = false;
        private bool isItPossibleToInLineForward = false;
        private bool isItPossibleToForward = false;
        private bool isItPossibleToCompleteForward = false;
        private bool isItPossibleToCancelForward = false;

        /// <summary>
        /// When true, UpdatePossible allows Complete Forward and Cancel Forward and blocks reply,
        /// forward, transfer and mark done.
        /// </summary>
        private bool isForwarding = false;
        /// <summary>
        /// Set by Update from the "SelectedDispositionCodeValueName" context, and only when that
        /// value is non-empty.
        /// </summary>
        private string dispositionCodeToSet = null;

        /// <summary> Initializes a new instance of the InteractionInboundEmail class. 
        /// </summary>
        public InteractionInboundEmail(IUnityContainer container, ILogger log, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager, IConfigAttachedDataManager configAttachedDataManager)
         : base (container, log, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // Replaces the logger set by the base constructor with a child logger, so later
            // messages from this class go through the child.
            this.log = log.CreateChildLogger("InteractionInboundEmail");
            this.log.Debug("InteractionInboundEmail()");
        }

        public virtual bool  IsItPossibleToReplyEmail
	    {
		    get { return isItPossibleToReplyEmail; }
            set
            {
                // Notifies only on a real change, so repeated UpdatePossible runs that give the
                // same result raise no PropertyChanged events.
                if (isItPossibleToReplyEmail != value)
                {
                    isItPossibleToReplyEmail = value;
                    OnPropertyChanged("IsItPossibleToReplyEmail");
                }
            }
	    }

        public virtual bool  IsItPossibleToReplyAllEmail
	    {
		    get { return isItPossibleToReplyAllEmail; }
            set
            {
                if (isItPossibleToReplyAllEmail != value)
                {
                    isItPossibleToReplyAllEmail = value; 
                    OnPropertyChanged("IsItPossibleToReplyAllEmail");
                }
            }
	    }

        public virtual bool  IsItPossibleToInLineForward
	    {
		    get { return isItPossibleToInLineForward; }
            set
            {
                if (isItPossibleToInLineForward != value)
                {
                    isItPossibleToInLineForward = value; 
                    OnPropertyChanged("IsItPossibleToInLineForward");
                }
            }
	    }

        public virtual bool  IsItPossibleToForward
	    {
		    get { return isItPossibleToForward; }
            set
            {
                if (isItPossibleToForward != value)
                {
                    isItPossibleToForward = value; 
                    OnPropertyChanged("IsItPossibleToForward");
                }
            }
	    }

        public virtual bool  IsItPossibleToCompleteForward
	    {
		    get { return isItPossibleToCompleteForward; }
            set
            {
                if (isItPossibleToCompleteForward != value)
                {
                    isItPossibleToCompleteForward = value; 
                    OnPropertyChanged("IsItPossibleToCompleteForward");
                }
            }
	    }

        public virtual bool  IsItPossibleToCancelForward
	    {
		    get { return isItPossibleToCancelForward; }
            set
            {
                if (isItPossibleToCancelForward != value)
                {
                    isItPossibleToCancelForward = value; 
                    OnPropertyChanged("IsItPossibleToCancelForward");
                }
            }
	    }

        public virtual bool  IsForwarding 
	    {
		    get { return isForwarding; }
            set
            {
                // Flags are recomputed before the notifications, so a listener reacting to
                // IsForwarding already sees the updated permissions; a change is also raised for
                // State so bindings on State are read again.
                if (value != isForwarding)
                {
                    isForwarding = value;
                    UpdatePossible();
                    OnPropertyChanged("IsForwarding");
                    OnPropertyChanged("State");
                }
            }
	    }

        public virtual string DispositionCodeToSet
        {
            get
            {
                return dispositionCodeToSet;
            }
            set
            {
                if (dispositionCodeToSet != value)
                {
                    dispositionCodeToSet = value;
                    OnPropertyChanged("DispositionCodeToSet");
                }
            }
        }

        /// <summary>
        /// Returns false at this level; being virtual, a derived type can report a different
        /// origin.
        /// </summary>
        public virtual bool IsCreatedFromResendAction()
        {
            return false;
        }

        public virtual bool IsCreatedFromInLineForwardAction()
        {
            return false;
        }

        /// <summary>
        /// Adds the To and Cc counts and treats a null array as zero; Bcc is not counted. For
        /// example, To with 1 address and Cc with 2 gives 3, while To with 1 and a null Cc gives 1.
        /// </summary>
        public int GetVisibleRecipientsLength()
        {
            int visibleRecipientsLength = 0;
            if (EntrepriseEmailInteractionCurrent.To != null)
            {
                visibleRecipientsLength += EntrepriseEmailInteractionCurrent.To.Length;
            }
            if (EntrepriseEmailInteractionCurrent.Cc != null)
            {
                visibleRecipientsLength += EntrepriseEmailInteractionCurrent.Cc.Length;
            }
            return visibleRecipientsLength;
        }


        /// <summary>
        /// Recomputes only the Reply All flag, which depends on the recipient count; unlike
        /// UpdatePossible, it does not exclude the restoring case.
        /// </summary>
        public override void FullContentLoadedUpdate()
        {
            InteractionStateType interactionState = State;
            // These are the same five states that UpdatePossible accepts; any other state, such as
            // Completed, turns Reply All off.
            bool isPossibleCfInteractionState = (interactionState == InteractionStateType.Initiating ||
                                                     interactionState == InteractionStateType.InitiatingUCS ||
                                                     interactionState == InteractionStateType.PendingPlacement ||
                                                     interactionState == InteractionStateType.PendingReceive ||
                                                     interactionState == InteractionStateType.Queued);
            UdpateIsItPossibleToReplyAll(isPossibleCfInteractionState);
        }

        /// <summary>
        /// Gets the InteractionType.
        /// </summary>
        public override string Type
        {
            get { return "InteractionInboundEmail"; }
        }

        public override void UpdatePossible()
        {
            // The base flags are set first, so values assigned below override the base values,
            // such as IsItPossibleToInsertStandardResponse.
            base.UpdatePossible();
            bool isPossibleCfInteractionState = (State == InteractionStateType.Initiating ||
                                                     State == InteractionStateType.InitiatingUCS ||
                                                     State == InteractionStateType.PendingPlacement ||
                                                     State == InteractionStateType.PendingReceive ||
                                                     State == InteractionStateType.Queued);
            // Read once and reused, so every flag in this pass is based on the same connection
            // status.
            bool isUcsMediaConnectionOpened = IsUcsConnectionOpened();
            // Each action needs an accepted state, an open UCS connection, its own task option, no
            // forward in progress and no restore in progress.
            IsItPossibleToOneStepTransfer = ((isPossibleCfInteractionState) &&
                                              (isUcsMediaConnectionOpened) &&
                                              (openMediaOptions.Task["InteractionWorkspace.Email.canOneStepTransfer"]) &&
                                              (!IsForwarding) &&
                                              (!IsRestoring));

            IsItPossibleToInLineForward = ((isPossibleCfInteractionState) &&
                                              (isUcsMediaConnectionOpened) &&
                                              (openMediaOptions.Task["InteractionWorkspace.Email.canInLineForwardToExtResource"]) &&
                                              (!IsForwarding) &&
                                              (!IsRestoring));
            
            IsItPossibleToForward = ((isPossibleCfInteractionState) &&
                                              (isUcsMediaConnectionOpened) &&
                                              (openMediaOptions.Task["InteractionWorkspace.Email.canForwardToExtResource"]) &&
                                              (!IsForwarding) &&
                                              (!IsRestoring));
            
            // Uses the same option as Forward but needs IsForwarding to be true, so Forward and
            // Complete Forward are never both allowed.
            IsItPossibleToCompleteForward = ((isPossibleCfInteractionState) &&
                                              (isUcsMediaConnectionOpened) &&
                                              (openMediaOptions.Task["InteractionWorkspace.Email.canForwardToExtResource"]) &&
                                              (IsForwarding) &&
                                              (!IsRestoring));

            // Needs no UCS connection and no task option, so a forward that is in progress can
            // still be cancelled while the connection is closed.
            IsItPossibleToCancelForward = ((isPossibleCfInteractionState) &&
                                              (IsForwarding) &&
                                              (!IsRestoring));

            IsItPossibleToReplyEmail = ((isPossibleCfInteractionState) &&
                                              (isUcsMediaConnectionOpened) &&
                                              (openMediaOptions.Task["InteractionWorkspace.Email.canReply"]) &&
                                              (!IsForwarding) &&
                                              (!IsRestoring));

            // Only the state and restoring checks are passed in; the recipient count, connection,
            // canReplyAll option and forwarding checks are applied inside the helper.
            UdpateIsItPossibleToReplyAll(((isPossibleCfInteractionState) &&
                                              (!IsRestoring)));

            // Does not depend on the interaction state, only on the connection, the option and the
            // two in-progress flags.
            IsItPossibleToMarkDone = ((isUcsMediaConnectionOpened) &&
                                               (openMediaOptions.Task["InteractionWorkspace.Email.canMarkDone"]) &&
                                              (!IsForwarding) &&
                                              (!IsRestoring));

            // Forced off for inbound email, whatever the base class computed.
            IsItPossibleToInsertStandardResponse = false;
        }


        /// <summary>
        /// Updates the specified tsp.
        /// </summary>
        /// <param name="tsp">The TSP.</param>
        public override void Update(IEnvelope<IInteraction> tsp)
        {
            // The base update runs first so that EntrepriseInteractionCurrent and State reflect
            // this envelope before anything below reads them.
            base.Update(tsp);
            
            if (EntrepriseInteractionCurrent != null)
            {
                InteractionStateType state = State;

                // CorrelatorData SilentWorkflow if any
                if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
                {    
                    // Silent-workflow data is stored in the context manager under the envelope's
                    // correlator data; with no correlator, this whole block is skipped.
                    IContextManager contextManager = container.Resolve<IContextManager>();
                    SilentWorkflowEmailContext silentWorkflowEmailContext = contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext") as SilentWorkflowEmailContext;
                    // SilentWorkflowEmail StopProcessing
                    if ((silentWorkflowEmailContext != null) && (silentWorkflowEmailContext.Command == SilentWorkflowEmailCommand.StopProcessing))
                    {
                        // Display mandatory DispositionCode set warning message after open
                        log.Debug("[.Email.SilentWorkflow.] OpenedToSetMandatoryDispositionCode = true... to then display the warning message when email view will be opened ");
                        OpenedToSetMandatoryDispositionCode = true;
                    }
                    // The context is removed once it has been read, so it affects only the first
                    // envelope that carries this correlator.
                    if (silentWorkflowEmailContext != null)
                    {
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");
                    }
                    
                    log.Debug("[.Email.SilentWorkflow.] Av No Disposition...    IsDispositionCodeCreated = "+IsDispositionCodeCreated);
                    log.Debug("[.Email.SilentWorkflow.] Av No Disposition...             DispositionCode = "+DispositionCode);
                    if (DispositionCode != null && DispositionCode.SelectedDispositionCodeValue != null && DispositionCode.SelectedDispositionCodeValue.Name != null)
                    {
                        log.Debug("[.Email.SilentWorkflow.] Av No Disposition... SelectedDispositionCode = " + DispositionCode.SelectedDispositionCodeValue.Name);
                    }
                    
                        // A disposition name stored under the same correlator is copied into
                        // DispositionCodeToSet, but only when it is non-empty.
                        string selectedDispositionCodeValueName = contextManager.GetContext(tsp.Header.CorrelatorData, "SelectedDispositionCodeValueName") as string;
                        if (string.IsNullOrEmpty(selectedDispositionCodeValueName))
                        {
                            log.Debug("[.Email.SilentWorkflow.] No Disposition Code to copy in Inbound email ");
                        }
                        else
                        {
                            log.Debug("[.Email.SilentWorkflow.] Disposition Code to copy in Inbound email = " + selectedDispositionCodeValueName);
                            DispositionCodeToSet = selectedDispositionCodeValueName;
                        }
                        // The entry is removed when it is non-null, which includes an empty string
                        // that was not copied.
                        if (selectedDispositionCodeValueName != null)
                        {
                            contextManager.RemoveContext(tsp.Header.CorrelatorData, "SelectedDispositionCodeValueName");
                        }
                }


                // Content is loaded and the flags are recomputed after the base update, so both
                // use the new state.
                LoadEmailContent();
                
                UpdatePossible();

                // Auto-close handling is skipped when UserData is null or when it carries an
                // "InteractionOpenMediaWorkflowCommand" key.
                if ((UserData != null) && ((!UserData.ContainsKey("InteractionOpenMediaWorkflowCommand"))))
                {
                    if (IsChildInteraction)
                    {
                        // Auto close if the queue on which the inbound has been render OK
                        switch(EntrepriseInteractionCurrent.State)
                        {    
                            // For a child interaction, the pending and queued states leave it
                            // open; Completed, Stopped and Aborted fall through to register a
                            // close.
                            case InteractionStateType.Initiating: break;
                            case InteractionStateType.InitiatingUCS: break;
                            case InteractionStateType.PendingPlacement: break;
                            case InteractionStateType.PendingReceive: break;
                            case InteractionStateType.Queued: break;
                            case InteractionStateType.Completed: 
                            case InteractionStateType.Stopped: 
                            case InteractionStateType.Aborted:
                                // The close is not run here; it is stored as a "PostAction"
                                // context under InteractionId for later execution.
                                IContextManager contextManager = container.Resolve<IContextManager>();
                                Action t = () => { interactionManager.CloseInteraction(InteractionId); };
                                contextManager.AddContext(InteractionId, "PostAction", t);
                                break;

                        } 
                    }
                    else if (EntrepriseInteractionCurrent != null)
                    {
                        // For a non-child interaction, only Stopped registers a deferred action;
                        // every other state leaves the interaction as it is.
                        switch (EntrepriseInteractionCurrent.State)
                        {
                            // Included the "especially" case where the interaction stopped without any pull because an inbound has been received ("email.PullInboundWhenStop" = true in annex)
                            case InteractionStateType.Stopped:
                                IContextManager contextManager = container.Resolve<IContextManager>();
                                Action t = delegate
                                               {
                                                   // The action resolves the "InteractionEmailClose"
                                                   // chain when it runs and does nothing if no chain
                                                   // has that name.
                                                   var commandManager = container.Resolve<ICommandManager>();
                                                   var command = commandManager.GetChainOfCommandByName("InteractionEmailClose");
                                                   if (command != null)
                                                   {
                                                       command.Execute(new Dictionary<string, object> { { "CommandParameter", this }, { "BackgroundChainExecution", "true" }});
                                                   }
                                               };
                                contextManager.AddContext(InteractionId, "PostAction", t);   
                                break;
                        }
                    }
                }
            }

            // Runs for every envelope, even when there is no current interaction, and passes the
            // correlator data as received, which may be null or empty.
            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
        }

        /// <summary>
        /// Reply All needs more than one visible recipient. For example, To with 1 and Cc with 1
        /// gives 2, so it depends on the other checks; a single To with no Cc gives 1 and forces
        /// false.
        /// </summary>
        protected void UdpateIsItPossibleToReplyAll(bool isPossibleCfInteractionState)
        {
            bool isUcsMediaConnectionOpened = IsUcsConnectionOpened();

            int visibleRecipientsLength = GetVisibleRecipientsLength();

            if (visibleRecipientsLength > 1)
            {
                IsItPossibleToReplyAllEmail = ((isPossibleCfInteractionState) &&
                                                  (isUcsMediaConnectionOpened) &&
                                                  (openMediaOptions.Task["InteractionWorkspace.Email.canReplyAll"]) &&
                                                  (!IsForwarding));
            }
            else
            {
                IsItPossibleToReplyAllEmail = false;
            }
        }

        public ReplyEmailContext GetReplyEmailContext(Dictionary<string, object> signatureParametersToInsert)
        {
            // The sender address is chosen from the mailbox and the original To and Cc lists.
            string defaultFromAddress = GetDefaultFromAddress(EntrepriseEmailInteractionCurrent.Mailbox, EntrepriseEmailInteractionCurrent.To, EntrepriseEmailInteractionCurrent.Cc);
            string defaultContactDisplayName = EntrepriseEmailInteractionCurrent.From; 
            // The sender's personal name is preferred over the From address when it is non-empty;
            // the chosen value feeds the quote header.
            if (!string.IsNullOrEmpty(EntrepriseEmailInteractionCurrent.FromPersonal))
            {
                defaultContactDisplayName = EntrepriseEmailInteractionCurrent.FromPersonal;
                log.Debug("GetReplyEmailContext... defaultContactDisplayName cf inbound FromPersonal used for reply header = " + defaultContactDisplayName);
            }
            else
            {
                log.Debug("GetReplyEmailContext... defaultContactDisplayName cf inbound From used for reply header = " + defaultContactDisplayName);
            }
            string defaultQuoteHeaderContactName = GetQuoteHeaderContactReplaceValue(defaultContactDisplayName);

            // The application default is read only for the log; the value that is used comes from
            // a new instance built from ContextualConfigManager.
            OpenMediaOptions openMediaOptionsTmp = OpenMediaOptions.Default;
            log.Debug("[.Email.EmailIncludeOriginalTextInReply.] GetReplyEmailContext... DEFAULT EmailIncludeOriginalTextInReply from application = " + openMediaOptionsTmp.EmailIncludeOriginalTextInReply);
            openMediaOptionsTmp = OpenMediaOptions.CreateNewInstance(this.ContextualConfigManager);
            log.Debug("[.Email.EmailIncludeOriginalTextInReply.] GetReplyEmailContext... OVERRIDE EmailIncludeOriginalTextInReply from interaction = " + openMediaOptionsTmp.EmailIncludeOriginalTextInReply);

            bool addQuotationHeader = openMediaOptionsTmp.EmailIncludeOriginalTextInReply;

            // The target is the workbin the email came from, unless the application option moves
            // replied inbound email to the in-progress email workbin.
            string workbinToMove = this.FromWorkbinId;
            if (OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
            {
                workbinToMove = WorkbinsOptions.Default.GetInProgressWorkbinId("email");
            }


            return EmailUtils.GetReplyEmailContext(EntrepriseEmailInteractionCurrent, workbinToMove, defaultFromAddress, defaultQuoteHeaderContactName,
                                                   signatureParametersToInsert, log, addQuotationHeader, false, openMediaOptions.EmailReplyPrefix);
        }

        /// <summary>
        /// Uses the same sender and contact logic as the reply builder, but always targets the
        /// in-progress email workbin and reads no per-interaction quoting option.
        /// </summary>
        public ReplyEmailContext GetInLineForwardEmailContext(Dictionary<string, object> signatureParametersToInsert)
        {
            string defaultFromAddress = GetDefaultFromAddress(EntrepriseEmailInteractionCurrent.Mailbox, EntrepriseEmailInteractionCurrent.To, EntrepriseEmailInteractionCurrent.Cc);
            string defaultContactDisplayName = EntrepriseEmailInteractionCurrent.From;
            if (!string.IsNullOrEmpty(EntrepriseEmailInteractionCurrent.FromPersonal))
            {
                defaultContactDisplayName = EntrepriseEmailInteractionCurrent.FromPersonal;
                log.Debug("GetInLineForwardEmailContext... defaultContactDisplayName cf inbound FromPersonal used for reply header = " + defaultContactDisplayName);
            }
            else
            {
                log.Debug("GetInLineForwardEmailContext... defaultContactDisplayName cf inbound From used for reply header = " + defaultContactDisplayName);
            }
            string defaultQuoteHeaderContactName = GetQuoteHeaderContactReplaceValue(defaultContactDisplayName);


            // The in-line forward prefix is used here, where the reply builder uses the reply
            // prefix.
            return EmailUtils.GetInLineForwardEmailContext(EntrepriseEmailInteractionCurrent, WorkbinsOptions.Default.GetInProgressWorkbinId("email"), defaultFromAddress, defaultQuoteHeaderContactName,
                                                   signatureParametersToInsert, false, log, true, openMediaOptions.EmailInLineForwardPrefix);
        }
    }
}
