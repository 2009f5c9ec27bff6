/*
 * Models an outbound email that the agent is composing, built on the shared email interaction
 * base. Update takes each envelope from the enterprise layer and reads the per-correlator contexts
 * left by the action that created the email: the created-by marker, the reply, signature and
 * silent-workflow contexts. It records which correlator id still has contexts to consume, and then
 * refreshes the action flags through UpdatePossible. UpdatePossible turns interaction state, the
 * connection check, task permissions and the QA review flag into observable IsItPossibleTo
 * properties. ApplyEmailContext later consumes and removes the saved contexts and copies reply
 * data onto the email. UpdateEnterpriseEmailInteractionCurrent writes the edited fields back onto
 * the email.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Practices.Unity;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.ServiceModel;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

using Torravan.Desktop.WPFCommon;

using Tomers.WPF.Localization;

using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    ///  Implementation of Outbound Email Interaction class, contains the device interaction properties (From, To, etc)
    /// </summary>
    class InteractionOutboundEmail : InteractionEmail, IInteractionOutboundEmail
    {
        #region Attributes

        /// <summary>
        /// Action-availability flags, all recomputed together by UpdatePossible and exposed through
        /// the notifying properties below.
        /// </summary>
        private bool isItPossibleToSendEmail;
        private bool isItPossibleToInterimSendEmail;
        private bool isItPossibleToSaveEmail;
        private bool isItPossibleToAddEmailAttachments;
        private bool isItPossibleToDeleteEmail;
        private bool isItPossibleToChangeFormat;
        /// <summary>
        /// Correlator id whose saved contexts ApplyEmailContext still has to consume. Update sets
        /// it when a reply or signature context exists, and ApplyEmailContext replaces it with
        /// SAVE_NEEDED after removing contexts.
        /// </summary>
        private string contextIdToApplyToCreatedEmail;
        /// <summary>
        /// Workbin of the parent inbound email, copied from ReplyEmailContext.InboundFromWorkbinId
        /// only when that value is non-empty.
        /// </summary>
        private string parentInboundWorkbinId;

        // resend
        private string createdFromResendAction;

        // inLineforward
        private string createdFromInLineForwardAction;

        // QA Review
        private string qaReviewStatus;
        /// <summary>
        /// Enabled QA review disposition codes, mapping name to display name. It stays null until
        /// InitializeQAReviewDispositionsList finds values, and Release clears and drops it.
        /// </summary>
        private IDictionary<string, string> qAReviewDispositionsList;
        /// <summary>
        /// While the email is under QA review with dispositions loaded, this flag takes over the
        /// value of the plain send flag.
        /// </summary>
        private bool isItPossibleToApplyQAReviewDispositionAndToSendEmail;

        /// <summary>
        /// Copied from the reply context in ApplyEmailContext. No code in this class reads it.
        /// </summary>
        private bool doNotConfirmDeleteEmailWhenParentInboundNotAvailable;

        /// <summary>
        /// One-shot guards. Once a guard is set, the matching init method returns at once, so the
        /// created-from origin is decided at most once per instance.
        /// </summary>
        private bool initCreatedFromResend;
        private bool initCreatedFromInLineForward;

        #endregion

        #region Constructors and Release method

        /// <summary>
        /// Constructor of the outbound email interaction
        /// </summary>
        /// <param name="container">The unit container</param>
        /// <param name="entrepriseService">Set this Enterprise service provider (IEnterpriseServiceProvider)</param>
        public InteractionOutboundEmail(IUnityContainer container, ILogger log, IInteractionManager interactionManager,
            IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager,
            IConfigAttachedDataManager configAttachedDataManager)
            : base(container, log, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // Replaces the log field with a child logger named after this class before the first
            // entry is written.
            this.log = log.CreateChildLogger("InteractionOutboundEmail");
            this.log.Debug("InteractionOutboundEmail()");
        } // InteractionOutboundEmail


        /// <summary>
        /// IInteraction interface implementation : Releases resources associated to the interaction
        /// </summary>
        public override void Release()
        {
            // Base resources are released first; the disposition list is then emptied and set to
            // null. The null check turns a second Release into a no-op for the list.
            base.Release();

            if (QAReviewDispositionsList != null)
            {
                QAReviewDispositionsList.Clear();
                QAReviewDispositionsList = null;
            }
        } // Release
        #endregion

        #region Public properties

        /// <summary>
        /// To indicate if for the current interaction it is possible to send an email with "send" action
        /// (will for instance be false if an interaction is not currently held by the current user)
        /// You shall call the method EmailInteractionEntityUpdate on each modification of the property to update the bindings status;
        /// </summary>
        public virtual bool IsItPossibleToSendEmail
        {
            get { return isItPossibleToSendEmail; }
            set
            {
                // Compares before assigning so PropertyChanged fires only on a real change.
                // UpdatePossible reassigns every flag on each run, and this pattern, repeated in
                // the setters below, keeps unchanged flags from notifying bindings.
                if (isItPossibleToSendEmail != value)
                {
                    isItPossibleToSendEmail = value;
                    OnPropertyChanged("IsItPossibleToSendEmail");
                }
            }
        } // IsItPossibleToSendEmail

        /// <summary>
        /// To indicate if for the current interaction it is possible to send an email with "interim send" action
        /// </summary>
        public virtual bool IsItPossibleToInterimSendEmail
        {
            get { return isItPossibleToInterimSendEmail; }
            set
            {
                if (isItPossibleToInterimSendEmail != value)
                {
                    isItPossibleToInterimSendEmail = value;
                    OnPropertyChanged("IsItPossibleToInterimSendEmail");
                }
            }
        } // IsItPossibleToInterimSendEmail

        /// <summary>
        /// To indicate if for the current interaction it is possible to save an email with "save" action
        /// (will for instance be false if an interaction is not currently held by the current user)
        /// You shall call the method EmailInteractionEntityUpdate on each modification of the property to update the bindings status;
        /// </summary>
        public virtual bool IsItPossibleToSaveEmail
        {
            get { return isItPossibleToSaveEmail; }
            set
            {
                if (isItPossibleToSaveEmail != value)
                {
                    isItPossibleToSaveEmail = value;
                    OnPropertyChanged("IsItPossibleToSaveEmail");
                }
            }
        } // IsItPossibleToSaveEmail

        /// <summary>
        /// To indicate if for the current interaction it is possible to Add Email Attachments
        /// (will for instance be false if an interaction is not currently held by the current user)
        /// You shall call the method EmailInteractionEntityUpdate on each modification of the property to update the bindings status;
        /// </summary>
        public virtual bool IsItPossibleToAddEmailAttachments
        {
            get { return isItPossibleToAddEmailAttachments; }
            set
            {
                if (isItPossibleToAddEmailAttachments != value)
                {
                    isItPossibleToAddEmailAttachments = value;
                    OnPropertyChanged("IsItPossibleToAddEmailAttachments");
                }
            }
        } // IsItPossibleToAddEmailAttachment

        /// <summary>
        /// To indicate if for the current interaction it is possible to delete an email with "delete" action
        /// (will for instance be false if an interaction is not currently held by the current user)
        /// You shall call the method EmailInteractionEntityUpdate on each modification of the property to update the bindings status;
        /// </summary>
        public virtual bool IsItPossibleToDeleteEmail
        {
            get { return isItPossibleToDeleteEmail; }
            set
            {
                if (isItPossibleToDeleteEmail != value)
                {
                    isItPossibleToDeleteEmail = value;
                    OnPropertyChanged("IsItPossibleToDeleteEmail");
                }
            }
        } // IsItPossibleToDeleteEmail

        /// <summary>
        /// To indicate if for the current interaction it is possible to change email format with "change format" action
        /// (will for instance be false if an interaction is not currently held by the current user)
        /// You shall call the method EmailInteractionEntityUpdate on each modification of the property to update the bindings status;
        /// </summary>
        public virtual bool IsItPossibleToChangeFormat
        {
            get { return isItPossibleToChangeFormat; }
            set
            {
                if (isItPossibleToChangeFormat != value)
                {
                    isItPossibleToChangeFormat = value;
                    OnPropertyChanged("IsItPossibleToChangeFormat");
                }
            }
        } // IsItPossibleToChangeFormat

        /// <summary>
        /// The context id to apply to the newly created email. It may be used after the creation event (on TinteractionUpdate, in Update())
        /// </summary>
        public virtual string ContextIdToApplyToCreatedEmail
        {
            get { return contextIdToApplyToCreatedEmail; }
            set
            {
                if (contextIdToApplyToCreatedEmail != value)
                {
                    contextIdToApplyToCreatedEmail = value;
                    OnPropertyChanged("ContextIdToApplyToCreatedEmail");
                }
            }
        } // ContextIdToApplyToCreatedEmail

        /// <summary>
        /// Set by ApplyReplyEmailContext; it notifies bindings on change like the flags above.
        /// </summary>
        public virtual string ParentInboundWorkbinId
        {
            get { return parentInboundWorkbinId; }
            set
            {
                if (parentInboundWorkbinId != value)
                {
                    parentInboundWorkbinId = value;
                    OnPropertyChanged("ParentInboundWorkbinId");
                }
            }
        } // ParentInboundWorkbinId

        //
        // Resend
        //
        /// <summary>
        /// Created by : Resend or it's a new email ("") - Resend specs v2
        /// </summary>
        public virtual string CreatedFromResendAction
        {
            // Holds an interaction id rather than a flag; IsCreatedFromResendAction compares it
            // with the current id.
            get { return createdFromResendAction; }
            set
            {
                if (createdFromResendAction != value)
                {
                    createdFromResendAction = value;
                    OnPropertyChanged("CreatedFromResendAction");
                }
            }
        } // CreatedFromResendAction

        /// <summary>
        /// Returns true only when the stored resend marker equals the current interaction id. An
        /// empty marker or a missing current interaction gives false. For example, a marker of A1
        /// with current id A1 gives true, while current id B2 gives false.
        /// </summary>
        public virtual bool IsCreatedFromResendAction()
        {
            if (!string.IsNullOrEmpty(createdFromResendAction) && EntrepriseInteractionCurrent != null)
            {
                if (createdFromResendAction == EntrepriseInteractionCurrent.Id)
                {
                    return true;
                }
            }
            return false;
        } // IsCreatedFromResendAction

        //
        // InLineForward
        //
        /// <summary>
        /// Created by : InLineForward or it's a new email ("") - InLineforward specs v2
        /// </summary>
        public virtual string CreatedFromInLineForwardAction
        {
            get { return createdFromInLineForwardAction; }
            set
            {
                if (createdFromInLineForwardAction != value)
                {
                    createdFromInLineForwardAction = value;
                    OnPropertyChanged("CreatedFromInLineForwardAction");
                }
            }
        } // CreatedFromInLineForwardAction

        /// <summary>
        /// Same rule as IsCreatedFromResendAction, applied to the in-line forward marker.
        /// </summary>
        public virtual bool IsCreatedFromInLineForwardAction()
        {
            if (!string.IsNullOrEmpty(createdFromInLineForwardAction) && EntrepriseInteractionCurrent != null)
            {
                if(createdFromInLineForwardAction == EntrepriseInteractionCurrent.Id)
                {
                    return true;
                }
            }
            return false;
        } // IsCreatedFromInLineForwardAction

        //
        // QA Review
        //
        public virtual bool IsToBeQAReviewed()
        {
            // Only the exact value 1, read from the QAReviewFlag attached data, counts. Null,
            // empty or any other value means no review.
            if (!string.IsNullOrEmpty(qaReviewStatus) && qaReviewStatus == "1")
            {
                return true;
            }
            return false;
        } // IsToBeQAReviewed


        /// <summary>
        /// Name of the business attribute holding the disposition codes, taken from the open media
        /// options. An empty name makes InitializeQAReviewDispositionsList skip the configuration
        /// lookup entirely.
        /// </summary>
        public string GetQAReviewDispositionsListBusinessAttributeName()
        {
            return this.openMediaOptions.EmailQAReviewDispositionsBusinessAttribute;
        } // GetQAReviewDispositionsListBusinessAttributeName

        /// <summary>
        /// QA Review Disposition Key=Name / value = Display Name
        /// </summary>
        public virtual IDictionary<string, string> QAReviewDispositionsList
        {
            // The setter raises no change notification. InitializeQAReviewDispositionsList raises
            // QAReviewActions itself after refilling the list.
            get { return qAReviewDispositionsList; }
            set 
            {
                qAReviewDispositionsList = value;
            }
        } // QAReviewDispositionsList

        public virtual bool IsItPossibleToApplyQAReviewDispositionAndToSendEmail
        {
            get { return isItPossibleToApplyQAReviewDispositionAndToSendEmail; }
            set
            {
                if (isItPossibleToApplyQAReviewDispositionAndToSendEmail != value)
                {
                    isItPossibleToApplyQAReviewDispositionAndToSendEmail = value;
                    OnPropertyChanged("IsItPossibleToApplyQAReviewDispositionAndToSendEmail");
                }
            }
        } // IsItPossibleToApplyQAReviewDispositionAndToSendEmail

        public virtual bool DoNotConfirmDeleteEmailWhenParentInboundNotAvailable
        {
            get { return doNotConfirmDeleteEmailWhenParentInboundNotAvailable; }
            set
            {
                if (doNotConfirmDeleteEmailWhenParentInboundNotAvailable != value)
                {
                    doNotConfirmDeleteEmailWhenParentInboundNotAvailable = value;
                    OnPropertyChanged("NeedConfirmDeleteEmailWhenParentInboundNotAvailable");
                }
            }
        } // DoNotConfirmDeleteEmailWhenParentInboundNotAvailable

        public override void FullContentLoadedUpdate()
        {
            //Do Nothing the content from the database is not used in the email composition
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fixed type tag for this interaction kind.
        /// </summary>
        public override String Type
        {
            get
            {
                return "InteractionOutboundEmail";
            }
        }

        /// <summary>
        /// Runs the base computation first and then overrides the email-specific flags. Each flag
        /// requires the interaction to be held, selected, completed, done or in wrap-up,
        /// IsUcsConnectionOpened to be true, the matching task permission and no restore in
        /// progress. For example, with state Held, connection open, canSend and canSave granted,
        /// not restoring and no QA review, send and save become true while one-step transfer and
        /// mark done stay false.
        /// </summary>
        public override void UpdatePossible()
        {
            // Reads EntrepriseInteractionCurrent.Id, so this method expects a current interaction
            // to be set.
            log.Debug("[.InLineForward.] UpdatePossible(interactionId : " + EntrepriseInteractionCurrent.Id + ")... CreatedFromInLineForwardAction = " + CreatedFromInLineForwardAction);

            base.UpdatePossible();

            // State:
            bool isInteractionStateHeldSelectedDone = (State == InteractionStateType.Held
                || State == InteractionStateType.Selected
                || State == InteractionStateType.Completed
                || State == InteractionStateType.Done
                || State == InteractionStateType.Wrapup);

            // Agent
            bool isAgentReady = IsUcsConnectionOpened();

            //
            // Specific from InteractionEmail.UpdatePossible()
            //
            IsItPossibleToOneStepTransfer = false;

            // at least one send action shall be done
            bool isItPossibleToSendEmail = (isInteractionStateHeldSelectedDone
                                        && isAgentReady != false
                                        && this.openMediaOptions.Task["InteractionWorkspace.Email.canSend"]
                                        && !IsRestoring);

            // track special case v2
            bool isItPossibleToInterimSendEmail = false;
            // Interim send is only offered on replies with subtype OutboundReply that did not come
            // from a resend or in-line forward. It also needs the same state, connection and
            // restore conditions plus the canInterimSend task; on other subtypes it stays false.
            if (EntrepriseEmailInteractionCurrent.IdType != null
                && EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundReply"
                && !IsCreatedFromResendAction() && !IsCreatedFromInLineForwardAction())
            {
                isItPossibleToInterimSendEmail = (isInteractionStateHeldSelectedDone
                                            && isAgentReady != false
                                            && this.openMediaOptions.Task["InteractionWorkspace.Email.canInterimSend"]
                                            && !IsRestoring);
            }

            //QA Review
            if (IsToBeQAReviewed())
            {
                //if dispositions codes are available
                if (QAReviewDispositionsList != null && QAReviewDispositionsList.Count > 0)
                {
                    // With dispositions available, the plain send is hidden and its computed value
                    // moves to the apply-disposition-and-send action, so the reviewer has to pick
                    // a code. For example, all send conditions met and three codes loaded gives
                    // the apply flag true and send false.
                    IsItPossibleToApplyQAReviewDispositionAndToSendEmail = isItPossibleToSendEmail;
                    IsItPossibleToSendEmail = false;
                }
                else //no Disposition code available
                {
                    // With the review flag set but no enabled codes, the review falls back to the
                    // plain send.
                    IsItPossibleToApplyQAReviewDispositionAndToSendEmail = false;
                    IsItPossibleToSendEmail = isItPossibleToSendEmail;
                }

                IsItPossibleToInterimSendEmail = false;//no Interim Send in QAReview mode
            }
            else //Outbound usage
            {
                // Outside review the disposition action is always off, and both send flags take
                // the values computed above.
                IsItPossibleToApplyQAReviewDispositionAndToSendEmail = false;
                IsItPossibleToSendEmail = isItPossibleToSendEmail;
                IsItPossibleToInterimSendEmail = isItPossibleToInterimSendEmail;
            }

            // isItPossibleToSaveEmail
            IsItPossibleToSaveEmail = (isInteractionStateHeldSelectedDone && isAgentReady != false
                && this.openMediaOptions.Task["InteractionWorkspace.Email.canSave"]
                && !IsRestoring);

            // IsItPossibleToAddEmailAttachments
            IsItPossibleToAddEmailAttachments = (isInteractionStateHeldSelectedDone && isAgentReady != false
                && this.openMediaOptions.Task["InteractionWorkspace.Email.canAddAttachments"]
                && !IsRestoring);

            if (this.UserData != null)
            {
                // sets IsItPossibleToAddEmailAttachments in UserData so it can be binded to a trigger in xaml
                // since InteractionIMCommon.IsItPossibleToAddEmailAttachments is not observable (insvm = false)
                if (IsItPossibleToAddEmailAttachments)
                {
                    this.UserData["IsItPossibleToAddEmailAttachments"] = Boolean.TrueString;
                }
                else
                {
                    this.UserData["IsItPossibleToAddEmailAttachments"] = Boolean.FalseString;
                }
            }

            // isItPossibleToDeleteEmail
            IsItPossibleToDeleteEmail = (isInteractionStateHeldSelectedDone && isAgentReady != false
                && this.openMediaOptions.Task["InteractionWorkspace.Email.canDelete"]
                && !IsRestoring);

            // Format change depends on the subtype: OutboundNew uses the new-email task, and any
            // other subtype uses the reply-email task. Without IdType it is off. Unlike the other
            // flags, it ignores state, connection and restore.
            if (entrepriseInteraction.IdType != null)
            {
                if (entrepriseInteraction.IdType.Subtype.Equals("OutboundNew"))
                {
                    IsItPossibleToChangeFormat = this.openMediaOptions.Task["InteractionWorkspace.Email.canChangeFormatNewEmail"];
                }
                else
                {
                    IsItPossibleToChangeFormat = this.openMediaOptions.Task["InteractionWorkspace.Email.canChangeFormatReplyEmail"];
                }
            }
            else
            {
                IsItPossibleToChangeFormat = false;
            }

            // Mark done is never offered on an outbound email, and standard responses depend only
            // on the connection check.
            IsItPossibleToMarkDone = false;
            IsItPossibleToInsertStandardResponse = isAgentReady;
        }  // UpdatePossible

        /// <summary>
        /// IInteraction interface implementation : Update the IInteractioninterface implementation given the
        /// latest available entity from the enterprise platform SDK.
        /// </summary>
        /// <param name="tsp"></param>
        public override void Update(IEnvelope<IInteraction> tsp)
        {
            // An envelope missing its header or body is logged and dropped before base.Update, so
            // none of the state below changes for it.
            if (tsp == null)
            {
                log.WarnFormat("InteractionOutboundEmail.Update - tsp is null {0}", this);
                return;
            }

            if (tsp.Header == null)
            {
                log.WarnFormat("InteractionOutboundEmail.Update - tsp.Header is null {0}", this);
                return;
            }

            if (tsp.Body == null)
            {
                log.WarnFormat("InteractionOutboundEmail.Update - tsp.Body is null {0}", this);
                return;
            }

            // Base processing comes first, and the checks below read EntrepriseInteractionCurrent
            // after it.
            base.Update(tsp);

            // For created email specific case
            if (EntrepriseInteractionCurrent != null)
            {
                // Stays null unless an EmailCreated marker exists for the correlator. Further down
                // it decides whether the email content is loaded or simply marked as loaded.
                string createdEmail = null;
                if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData)) // Created EMail
                {
                    // Contexts are keyed by correlator id plus a name, so each lookup below only
                    // sees what was stored under this envelope's correlator.
                    IContextManager contextManager = container.Resolve<IContextManager>();
                    createdEmail = contextManager.GetContext(tsp.Header.CorrelatorData, "EmailCreated") as string;
                    // Only the ReSend and InLineForward markers set an origin. Any other non-null
                    // marker value still counts as a created email and skips content loading
                    // below.
                    if (createdEmail != null)
                    {
                        // if it is a resend
                        if (createdEmail == "ReSend")
                        {
                            // then this email is created by ReSend action
                            initEmailCreatedFromResendAction(true);
                        }
                        else if (createdEmail == "InLineForward")
                        {
                            // then this email is created by InLineForward action
                            initEmailCreatedFromInLineForwardAction(true);
                        }
                    }

                    // The reply context is read but left in the context manager. ApplyEmailContext
                    // consumes and removes it later, through ContextIdToApplyToCreatedEmail.
                    ReplyEmailContext replyContext =
                    contextManager.GetContext(tsp.Header.CorrelatorData, "ReplyEmailContext") as ReplyEmailContext;
                    if (replyContext != null)
                    {
                        log.Debug("[.Email.Sign.] Update : save CorrelatorData id and keep ReplyEmailContext in ContextManager");
                        this.ContextIdToApplyToCreatedEmail = tsp.Header.CorrelatorData;

                        if (replyContext.DoNotThread)
                        {
                            //remove the parentId and the ThreadId for the interaction
                            OpenMediaInteraction openMediaInteraction = EntrepriseInteractionCurrent as OpenMediaInteraction;
                            // Only an OpenMediaInteraction has parent and thread ids to clear
                            // here; other interaction types are left as they are.
                            if (openMediaInteraction != null)
                            {
                                openMediaInteraction.ParentID = null;
                                openMediaInteraction.ThreadID = null;
                            }
                        }
                    }
                    else if (createdEmail != null)// the context is not found and createdEmail is not null => remove it
                    {
                        // ApplyEmailContext uses the marker only together with a reply context, so
                        // without one the marker is dropped here. The local createdEmail still
                        // keeps its value for the content decision below.
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "EmailCreated");
                    }

                    Dictionary<String, Object> signatureParametersContext =
                    contextManager.GetContext(tsp.Header.CorrelatorData, "SignatureParametersContext") as Dictionary<String, Object>;
                    // A reply context or a signature context is each enough to record the
                    // correlator for ApplyEmailContext; both write the same id.
                    if (signatureParametersContext != null)
                    {
                        log.Debug("[.Email.Sign.] Update : save CorrelatorData id and keep SignatureParametersContext in ContextManager");
                        this.ContextIdToApplyToCreatedEmail = tsp.Header.CorrelatorData;
                    }

                    // Silent workflow 
                    SilentWorkflowEmailContext silentWorkflowEmailContext =
                        contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext") as SilentWorkflowEmailContext;
                    // A silent-workflow request to stop the inbound mail is acted on only when the
                    // request succeeded (header state Success). The inbound mail is pulled from the in-progress email
                    // workbin by id, and the pull carries a new context with the command changed
                    // to StopProcessing. That way the stop happens after the pull, and the
                    // disposition and attached data are passed along.
                    if (silentWorkflowEmailContext != null
                        && tsp.Header.State == MessageResponseState.Success
                        && silentWorkflowEmailContext.Command == SilentWorkflowEmailCommand.InboundStopProcessing)
                    {
                        if(string.IsNullOrEmpty(silentWorkflowEmailContext.DispositionCodeToSet))
                        {
                            log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... SilentPullStopProcessing : pull corresponding inbound email (if any) before stopping it (No DispositionCode to set)");
                        }
                        else
                        {
                            log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... SilentPullStopProcessing : pull corresponding inbound email (if any) before stopping it (DispositionCode = " + silentWorkflowEmailContext.DispositionCodeToSet + ")");
                        }


                        // The pull chain receives the in-progress email workbin id and option
                        // name, the inbound email id as CommandParameter, and the follow-up
                        // context built below.
                        Dictionary<String, Object> commandParameters = new Dictionary<String, Object>();

                        commandParameters.Add("WorkbinId",
                                              WorkbinsOptions.Default.GetInProgressWorkbinId(
                                                    "email"));

                        commandParameters.Add("WorkbinOptionName",
                                              WorkbinsOptions.Default.GetInProgressWorkbinOptionName(
                                                    "email"));

                        commandParameters.Add("CommandParameter",
                                              silentWorkflowEmailContext.EmailId);

                        SilentWorkflowEmailContext silentWorkflowEmailStopProcessingContext = new SilentWorkflowEmailContext()
                        {
                            EmailId = silentWorkflowEmailContext.EmailId,
                            Command = SilentWorkflowEmailCommand.StopProcessing,
                            DispositionCode = silentWorkflowEmailContext.DispositionCode,
                            DispositionCodeToSet = silentWorkflowEmailContext.DispositionCodeToSet,
                            AttachedDataInformation = silentWorkflowEmailContext.AttachedDataInformation

                        };

                        commandParameters.Add("SilentWorkflowEmailContext", silentWorkflowEmailStopProcessingContext);

                        ICommandManager commandManager = container.Resolve<ICommandManager>();

                        IChainOfCommand pullChainOfCommand = commandManager.GetChainOfCommandByName("InteractionEmailPullFromWorkbinById");

                        // Runs asynchronously, and the callback only ends the call, so Update
                        // continues at once without waiting for the pull or checking its outcome.
                        pullChainOfCommand.BeginExecute(commandParameters, ar => pullChainOfCommand.EndExecute(ar), null);
                    }
                    // The silent-workflow context is removed whatever its command or the response
                    // state was, so each one is acted on at most once.
                    if (silentWorkflowEmailContext != null)
                    {
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");
                    }
                }

                //resend : fix #71332
                initEmailCreatedFromResendAction(false);

                // V2 
                initEmailCreatedFromInLineForwardAction(false);

                // QA Review initialisations : should be done once
                InitializeQAReview();

                // There is no need to load content for emails that have just been created by the application
                if (string.IsNullOrEmpty(createdEmail))
                {
                    // Notify an update of the text content.
                    LoadEmailContent();
                }
                else if (!IsFullContentLoaded.Equals(StateContentLoading.FullContentLoaded))
                {
                    // Created emails skip the database load. Their content state is set to fully
                    // loaded once, so they are never left marked as loading.
                    log.Debug("[.Email.] Update... email created (" + createdEmail + ")... DO NOT call LoadEmailContent and set FullContentLoaded !");
                    IsFullContentLoaded = StateContentLoading.FullContentLoaded;
                }

                // Flags are recomputed on every envelope, after the origin markers, QA review
                // state and content state above are settled, because UpdatePossible reads all of
                // them. The two init calls with false just before this return at once if an
                // earlier call with true already set their guard.
                this.UpdatePossible();

                // In case of Child (Consult) Interactions, CloseInteraction() is done 
                // upone stopping the Consultation.
                // as of interactions auto-refresh SCXML Commands
                // fix ::  CHatcheckMessage event when routing child email interaction-->
                // Close window after interaction is stopped #887619 -->

                if (IsChildInteraction)
                {
                    // For a child interaction that is queued again, completed overtime or being
                    // routed, a PostAction that closes it through the interaction manager is
                    // stored under its interaction id. The action is not run here.
                    switch (EntrepriseInteractionCurrent.State)
                    {
                        case InteractionStateType.Queued:
                        case InteractionStateType.CompletedOvertime:
                        case InteractionStateType.BeingRouted:
                            {
                                IContextManager contextManager = container.Resolve<IContextManager>();

                                Action postAction = () => { this.interactionManager.CloseInteraction(this.InteractionId); };

                                contextManager.AddContext(this.InteractionId, "PostAction", postAction);

                                break;
                            }
                    }
                }
                else
                {
                    // For a top-level email, only the Queued state registers a PostAction. That
                    // action runs the InteractionEmailClose chain in the background, with this
                    // interaction as parameter.
                    switch (EntrepriseInteractionCurrent.State)
                    {
                        case InteractionStateType.Queued:
                            {
                                IContextManager contextManager = container.Resolve<IContextManager>();

                                Action postAction = () =>
                                {
                                    ICommandManager commandManager = container.Resolve<ICommandManager>();
                                    IChainOfCommand closeInteractioncommand = commandManager.GetChainOfCommandByName("InteractionEmailClose");

                                    // If the close chain cannot be found, the stored action does
                                    // nothing when run.
                                    if (closeInteractioncommand != null)
                                    {
                                        closeInteractioncommand.Execute(new Dictionary<string, object>()
                                                                                {
                                                                                    {"CommandParameter", this}  ,
                                                                                    {"BackgroundChainExecution", "true"}
                                                                                });

                                    }
                                };

                                contextManager.AddContext(this.InteractionId, "PostAction", postAction);
                                break;
                            }// Queued - Interaction disconnected by CIC
                    }
                }

            }

            // Runs for every envelope that passed the null checks, even when there is no current
            // interaction.
            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
        } // Update

        /// <summary>
        /// Analyse the interaction user data to see if we are in the case of a resend action
        /// And init this.CreatedFromResendAction 
        /// </summary>
        protected void initEmailCreatedFromResendAction(bool justCreated)
        {
            // The guard is set before any check, so the first call decides the origin for good.
            // After Update calls this with true, its later call with false returns here. A failed
            // attached-data read is not retried either.
            if (initCreatedFromResend)
            {
                return;
            }
            initCreatedFromResend = true;

            // A just-created email takes its own id as its marker. Without a current interaction,
            // the call falls through to the attached-data check instead.
            if(justCreated && EntrepriseInteractionCurrent != null)
            {
                this.CreatedFromResendAction = this.EntrepriseInteractionCurrent.Id;
                log.Debug("[.Resend.] initEmailCreatedFromResendAction(interactionId : " + this.EntrepriseInteractionCurrent.Id + ")... justCreated... this.CreatedFromResendAction = " + this.CreatedFromResendAction);
                return;
            }

            // added for #71332
            try
            {
                // Otherwise the origin comes from attached data, and it only counts when that data
                // holds this interaction's own id. A value that names another interaction is
                // ignored.
                string iwEmailCreatedFromResendAction = this.GetAttachedData("IW_EmailCreatedFromResendAction") as string;
                log.Debug("[.Resend.] initEmailCreatedFromResendAction...  GetAttachedData(InteractionUserData.IWEmailCreatedFromResendAction) = " + iwEmailCreatedFromResendAction);

                if (iwEmailCreatedFromResendAction != null)
                {
                    if (EntrepriseInteractionCurrent != null && iwEmailCreatedFromResendAction == EntrepriseInteractionCurrent.Id)
                    {
                        this.CreatedFromResendAction = this.EntrepriseInteractionCurrent.Id;
                        log.Debug("[.Resend.] initEmailCreatedFromResendAction(interactionId : " + this.EntrepriseInteractionCurrent.Id + ")...  this is an email created from resend action! ");
                    }
                    else
                    {
                        // this is not for me ! 
                        log.Debug("[.Resend.] initEmailCreatedFromResendAction...   AttachedData != interactionId ==> this is not an email created from resend action! ");
                    }
                }
                else
                {
                    log.Debug("[.Resend.] initEmailCreatedFromResendAction...  IWEmailCreatedFromResendAction not found in AttachedData ==> this is not an email created from resend action! ");
                }
            }
            catch (Exception e)
            {
                log.Error("initEmailCreatedFromResendAction, Exception " + this, e);
            }
        } // initEmailCreatedFromResendAction

        /// <summary>
        /// Same one-shot logic as the resend variant, but reading the
        /// IW_EmailCreatedFromInLineForwardAction attached data key and setting
        /// CreatedFromInLineForwardAction.
        /// </summary>
        protected void initEmailCreatedFromInLineForwardAction(bool justCreated)
        {
            if (initCreatedFromInLineForward)
            {
                return;
            }
            initCreatedFromInLineForward = true;

            if (justCreated && EntrepriseInteractionCurrent != null)
            {
                this.CreatedFromInLineForwardAction = this.EntrepriseInteractionCurrent.Id;
                log.Debug("[.InLineForward.] initEmailCreatedFromInLineForwardAction(interactionId : " + EntrepriseInteractionCurrent.Id + ")... justCreated is true set this.CreatedFromInLineForwardAction = " + this.CreatedFromInLineForwardAction + " and Return !!");
                return;
            }

            try
            {
                string iwEmailCreatedFromInLineForwardAction = this.GetAttachedData("IW_EmailCreatedFromInLineForwardAction") as string;
                log.Debug("[.InLineForward.] initEmailCreatedFromInLineForwardAction...  GetAttachedData(InteractionUserData.IWEmailCreatedFromInLineForwardAction) = " + iwEmailCreatedFromInLineForwardAction);
                if (iwEmailCreatedFromInLineForwardAction != null)
                {
                    if (EntrepriseInteractionCurrent != null && iwEmailCreatedFromInLineForwardAction == EntrepriseInteractionCurrent.Id)
                    {
                        this.CreatedFromInLineForwardAction = this.EntrepriseInteractionCurrent.Id;
                        log.Debug("[.InLineForward.] initEmailCreatedFromInLineForwardAction(interactionId : " + EntrepriseInteractionCurrent.Id + ")...  this is an email created from InLineForward action! ");
                       }
                    else
                    {
                        // this is not for me ! 
                        log.Debug("[.InLineForward.] initEmailCreatedFromInLineForwardAction...   AttachedData != interactionId ==> this is not an email created from InLineForward action! ");
                    }
                }
                else
                {
                    log.Debug("[.InLineForward.] initEmailCreatedFromInLineForwardAction...  IWEmailCreatedFromInLineForwardAction not found in AttachedData ==> this is not an email created from InLineForward action! ");
                }
            }
            catch (Exception e)
            {
                log.Error("initEmailCreatedFromInLineForwardAction, Exception " + this, e);
            }
        } // initEmailCreatedFromInLineForwardAction

        /// <summary>
        /// The review flag is re-read from QAReviewFlag attached data on every Update until a
        /// non-empty value is found. After that the method returns at once, so dispositions and the
        /// monitoring flags are set up only once; a non-empty value other than 1 also stops further
        /// reads.
        /// </summary>
        protected void InitializeQAReview()
        {
            if (!String.IsNullOrEmpty(qaReviewStatus))
            {
                return;
            }

            try
            {
                qaReviewStatus = this.GetAttachedData("QAReviewFlag") as String;
                if (IsToBeQAReviewed())
                {
                    // for the QA Review Disposition Codes list
                    InitializeQAReviewDispositionsList();

                    // Force silent monitoring status
                    // Update the UI via the UserData and to send the information to other peers
                    this.IsSilentMonitoring = true;
                    this.IsMonitoredByMe = true;
                }
            }
            catch (Exception e)
            {
                log.Error("InitializeQAReviewStatus, Exception " + this, e);
            }
        } // InitializeQAReview

        /// <summary>
        /// Loads disposition codes in the working tenant: first the configuration enumerator named
        /// by the business attribute, then all of its values. Errors are logged and not rethrown.
        /// </summary>
        protected void InitializeQAReviewDispositionsList()
        {
            try
            {
                string businessAttributeName = GetQAReviewDispositionsListBusinessAttributeName();
                if (!string.IsNullOrEmpty(businessAttributeName))
                {
                    IConfigurationService configurationService = container.Resolve<IConfigurationService>();

                    var enumeratorQuery = new CfgEnumeratorQuery();
                    enumeratorQuery.TenantDbid = configurationService.WorkingTenant;
                    enumeratorQuery.Name = businessAttributeName;
                    CfgEnumerator enumerator = configurationService.RetrieveObject<CfgEnumerator>(enumeratorQuery);
                    // A missing enumerator, or one without values, is logged as an error and
                    // leaves any existing list as it was.
                    if (enumerator != null)
                    {
                        var ceqeuryLang = new CfgEnumeratorValueQuery();
                        ceqeuryLang.EnumeratorDbid = enumerator.DBID;
                        ceqeuryLang.TenantDbid = configurationService.WorkingTenant;

                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        }

                        var disposition = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(ceqeuryLang);

                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                        }

                        if (disposition.Count > 0)
                        {
                            // Dispositions are available
                            if (QAReviewDispositionsList == null)
                            {
                                QAReviewDispositionsList = new Dictionary<string, string>();
                            }
                            else
                            {
                                // An existing list is cleared in place rather than replaced, so
                                // holders of the same dictionary see the refill.
                                QAReviewDispositionsList.Clear(); 
                            }
                           
                            foreach (var dispo in disposition)
                            {
                                // Only enabled values are kept, so the list can end up empty even
                                // when the attribute has values; UpdatePossible then falls back to
                                // plain send. A duplicate name makes Add throw, and the general
                                // catch logs it, keeping the values added so far.
                                if (dispo.State == CfgObjectState.CFGEnabled)
                                {
                                    QAReviewDispositionsList.Add(dispo.Name, dispo.DisplayName);
                                }
                            }
                            
                            // Raised under the name QAReviewActions once the refill is done.
                            OnPropertyChanged("QAReviewActions");
                        }
                        else
                        {
                            log.Error("QA Review: The Business Attribute :'" + businessAttributeName + "' is Empty");
                        }
                    }
                    else
                    {
                        log.Error("QA Review: Cannot find the Business Attribute :'" + businessAttributeName + "'");
                    }
                }
            }
            catch (ProtocolException e)
            {
                // Configuration protocol errors are logged as warnings and other errors as errors.
                // Neither is rethrown, so a failed load leaves the review without dispositions.
                log.WarnFormat("InitializeQAReviewActions: Connection Config Server Exception: {0}", e.Message);
            }
            catch (Exception e)
            {
                log.Error("InitializeQAReviewActions: Exception ", e);
            }
        }

        /// <summary>
        /// Consumes the contexts saved under ContextIdToApplyToCreatedEmail and returns null when
        /// no id is recorded. Otherwise the result holds originalEmailText, signature, attachments,
        /// attachmentsDataSourceType and referenceId, and every entry except originalEmailText may
        /// be null.
        /// </summary>
        public Dictionary<String, Object> ApplyEmailContext()
        {
            log.Debug("[.Email.Sign.] ApplyNewEmailContext... ");
            Dictionary<string, object> context = new Dictionary<string, object>();
            Dictionary<string, object> signatureParametersContext = null;

            // no context exists for the created email so exit
            if (string.IsNullOrEmpty(ContextIdToApplyToCreatedEmail))
            {
                log.Debug("[.Email.Sign.] ApplyNewEmailContext... no context id");
                return null;
            }

            IContextManager contextManager = container.Resolve<IContextManager>();
            string contextKeyToRemove = null;

            ReplyEmailContext replyContext =
                    contextManager.GetContext(ContextIdToApplyToCreatedEmail, "ReplyEmailContext") as ReplyEmailContext;

            // The EmailCreated marker is read before it is removed, so ApplyReplyEmailContext can
            // treat ReSend specially.
            string createdEmail = contextManager.GetContext(ContextIdToApplyToCreatedEmail, "EmailCreated") as string;

            string needConfirmDeleteEmailWhenParentInboundNotAvailableStringKeyName = null;

            if (replyContext != null)
            {
                log.Debug("[.Email.Sign.] ApplyNewEmailContext... ReplyEmailContext found");

                this.ApplyReplyEmailContext(replyContext, createdEmail);
                // A reply context brings its own signature parameters. A separate
                // SignatureParametersContext found below replaces them.
                signatureParametersContext = replyContext.SignatureParametersToInsert;
                contextKeyToRemove = "ReplyEmailContext";

                // QAReview#52755 e-mails fails when you try to Reply to Them
                DoNotConfirmDeleteEmailWhenParentInboundNotAvailable = replyContext.DoNotConfirmDeleteEmailWhenParentInboundNotAvailable;

                // referenceId in the result comes only from the reply context; without one it is
                // null.
                needConfirmDeleteEmailWhenParentInboundNotAvailableStringKeyName = replyContext.ReferenceId;
            }

            // contextKeyToRemove keeps its last value across the three removal steps, so a key
            // found in an earlier step is removed again by a later step that found nothing new.
            if (!string.IsNullOrEmpty(contextKeyToRemove))
            {
                contextManager.RemoveContext(ContextIdToApplyToCreatedEmail, contextKeyToRemove);
            }
            
            // !! remove the created email used flag !!
            if(createdEmail != null)
            {
                contextManager.RemoveContext(ContextIdToApplyToCreatedEmail, "EmailCreated");
            }

            Dictionary<string, object> signatureContext =
                contextManager.GetContext(ContextIdToApplyToCreatedEmail, "SignatureParametersContext") as Dictionary<string, object>;
            if (signatureContext != null)
            {
                log.Debug("[.Email.Sign.] ApplyNewEmailContext... SignatureParametersContext found");
                signatureParametersContext = signatureContext;
                contextKeyToRemove = "SignatureParametersContext";
            }

            if (!string.IsNullOrEmpty(contextKeyToRemove))
            {
                contextManager.RemoveContext(ContextIdToApplyToCreatedEmail, contextKeyToRemove);
            }

            // email attachments
            ICollection<Torravan.Enterprise.Model.Contact.IAttachment> emailAttachments =
                contextManager.GetContext(ContextIdToApplyToCreatedEmail, "AttachmentsContext") as ICollection<Torravan.Enterprise.Model.Contact.IAttachment>;

            // TFS:#22791++
            string attachmentsDataSourceType =
                contextManager.GetContext(ContextIdToApplyToCreatedEmail, "AttachmentsDataSourceTypeContext") as String;
            // TFS:#22791--

            if (emailAttachments != null)
            {
                log.Debug("[.Email.Sign.] ApplyNewEmailContext... AttachmentsContext found");
                contextKeyToRemove = "AttachmentsContext";
            }

            if (!string.IsNullOrEmpty(contextKeyToRemove))
            {
                contextManager.RemoveContext(ContextIdToApplyToCreatedEmail, contextKeyToRemove);
                // The id becomes SAVE_NEEDED whenever contextKeyToRemove holds a name. That
                // happens when any of the reply, signature or attachments contexts was found, not
                // only attachments.
                ContextIdToApplyToCreatedEmail = "SAVE_NEEDED";
            }

            //#80387++
            Dictionary<string, object> originalEmailTextContext = new Dictionary<string, object>();
            // originalEmailText always holds IncludeOriginalTextInReply as the string true or
            // false. The original message and structured texts are added, when non-empty, only if
            // the reply context excludes the original. For example, excluding with
            // OriginalMessageText set and OriginalStructuredText empty gives MessageText plus
            // false.
            if (replyContext != null)
            {
                if (!replyContext.IncludeOriginalTextInReply)
                {
                    if (!string.IsNullOrEmpty(replyContext.OriginalMessageText))
                    {
                        originalEmailTextContext.Add("MessageText", replyContext.OriginalMessageText);
                    }
                    if (!string.IsNullOrEmpty(replyContext.OriginalStructuredText))
                    {
                        originalEmailTextContext.Add("StructuredText", replyContext.OriginalStructuredText);
                    }
                    originalEmailTextContext.Add("IncludeOriginalTextInReply", "false");
                    context.Add("originalEmailText", originalEmailTextContext);
                }
                else
                {
                    originalEmailTextContext.Add("IncludeOriginalTextInReply", "true");
                    context.Add("originalEmailText", originalEmailTextContext);
                }
            }
            else
            {
                originalEmailTextContext.Add("IncludeOriginalTextInReply", "true");
                context.Add("originalEmailText", originalEmailTextContext);
            }
            //#80387--
            context.Add("signature", signatureParametersContext);
            context.Add("attachments", emailAttachments);
            context.Add("attachmentsDataSourceType", attachmentsDataSourceType);
            context.Add("referenceId", needConfirmDeleteEmailWhenParentInboundNotAvailableStringKeyName); // QAReview#52755 e-mails fails when you try to Reply to Them

            return context;
        } // ApplyEmailContext

        /// <summary>
        /// Replaces the quote header contact tag in the four reply texts with a contact string. It
        /// returns early when all four texts are empty or no contact string can be built.
        /// </summary>
        public void ReplaceReplyEmailContextContactFieldCode(ReplyEmailContext replyContext)
        {
            log.Debug("[.Email.] ReplaceReplyEmailContextContactFieldCode... ");

            if (string.IsNullOrEmpty(replyContext.MessageText)
                && string.IsNullOrEmpty(replyContext.StructuredText)
                && string.IsNullOrEmpty(replyContext.OriginalMessageText)
                && string.IsNullOrEmpty(replyContext.OriginalStructuredText))
            {
                log.Debug("[.Email.] ReplaceReplyEmailContextContactFieldCode... returns because MessageText and StructuredText are null or empty in ReplyEmailContext");
                return;
            }

            // The contact string is derived from the reply context's default contact display name.
            string contactStr = GetQuoteHeaderContactReplaceValue(replyContext.DefaultContactDisplayName);
            log.Debug("[.Email.] ReplaceReplyEmailContextContactFieldCode... call GetQuoteHeaderContactReplaceValue to get contactStr = " + contactStr);

            if (String.IsNullOrEmpty(contactStr))
            {
                log.Debug("[.Email.] ReplaceReplyEmailContextContactFieldCode... contactStr is null or empty do not replace <contact>");
                return;
            }

            log.Debug("[.Email.] ReplaceReplyEmailContextContactFieldCode... use " + contactStr + " to fill in EmailQuoteHeader");

            if (!string.IsNullOrEmpty(replyContext.MessageText))
            {
                // Before substitution, each backslash followed by a dollar sign in the contact
                // string becomes three backslashes and a dollar sign. Plain text is searched for
                // the raw tag.
                replyContext.MessageText = replyContext.MessageText.Replace(EmailUtils.QUOTE_HEADER_CONTACT, contactStr.Replace("\\$", "\\\\\\$"));
            }

            if (!string.IsNullOrEmpty(replyContext.StructuredText))
            {
                // Structured text is searched for the tag as converted by EmailUtils.TextToHtml,
                // rather than for the raw tag used in plain text.
                replyContext.StructuredText = replyContext.StructuredText.Replace(EmailUtils.TextToHtml(EmailUtils.QUOTE_HEADER_CONTACT, false),
                                                                                  contactStr.Replace("\\$", "\\\\\\$"));
               
            }
            if (!string.IsNullOrEmpty(replyContext.OriginalMessageText))
            {
                replyContext.OriginalMessageText = replyContext.OriginalMessageText.Replace(EmailUtils.QUOTE_HEADER_CONTACT, contactStr.Replace("\\$", "\\\\\\$"));
            }

            if (!string.IsNullOrEmpty(replyContext.OriginalStructuredText))
            {
                replyContext.OriginalStructuredText = replyContext.OriginalStructuredText.Replace(EmailUtils.TextToHtml(EmailUtils.QUOTE_HEADER_CONTACT, false),
                                                                                  contactStr.Replace("\\$", "\\\\\\$"));

            }
        } // ReplaceReplyEmailContextContactFieldCode

        /// <summary>
        /// Copies reply data onto the current email in place, and a null context does nothing.
        /// Fields are overwritten only by non-null values, except From, which is always assigned.
        /// </summary>
        public void ApplyReplyEmailContext(ReplyEmailContext replyContext, string createdEmail)
        {
            if (replyContext == null)
            {
                return;
            }

            if (log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ReplyEmailContext... Set Outbound Email content");
                sb.AppendLine("                       This: " + this);
                sb.AppendLine("                       From: " + replyContext.From);
                sb.AppendLine("                    Subject: " + replyContext.Subject);
                sb.AppendLine("                MessageText: " + EmailUtils.ExtractOfText(replyContext.MessageText));
                sb.AppendLine("             StructuredText: " + replyContext.StructuredText);
                sb.AppendLine("     StructuredTextMimeType: " + replyContext.StructuredTextMimeType);
                sb.AppendLine("  DefaultContactDisplayName: " + replyContext.DefaultContactDisplayName);
                sb.AppendLine("   DefaultPartyDisplayName: " + replyContext.DefaultPartyDisplayName);
                sb.AppendLine("          ReplaceContactTag: " + replyContext.ReplaceContactTag);
                sb.AppendLine("       InboundFromWorkbinId: " + replyContext.InboundFromWorkbinId);
                sb.AppendLine(" IncludeOriginalTextInReply: " + replyContext.IncludeOriginalTextInReply);
                sb.AppendLine("        OriginalMessageText: " + EmailUtils.ExtractOfText(replyContext.OriginalMessageText));
                sb.AppendLine("     OriginalStructuredText: " + replyContext.OriginalStructuredText);
                log.Debug(sb.ToString());
            }

            if (!string.IsNullOrEmpty(replyContext.InboundFromWorkbinId))
            {
                ParentInboundWorkbinId = replyContext.InboundFromWorkbinId;
            }

            // Tag replacement runs before the texts are copied, so the email receives the replaced
            // versions.
            if (replyContext.ReplaceContactTag)
            {
                ReplaceReplyEmailContextContactFieldCode(replyContext);
            }

            // For a ReSend, a pre-filled From that is not among the FromAddresses values is
            // discarded so the default rule below applies. For example, a From that is not listed
            // becomes null, and GetDefaultFromAddress is then called with the inbound mailbox, To
            // and Cc.
            if (createdEmail == "ReSend" && replyContext.From != null && FromAddresses != null &&
                !FromAddresses.ContainsValue(replyContext.From))
            {
                log.Debug("The pre-filled From value set in the ReSend email is not valid: " + replyContext.From);
                replyContext.From = null;
            }

            if (replyContext.From == null)
            {
                EntrepriseEmailInteractionCurrent.From = GetDefaultFromAddress(replyContext.InboundMailBox,
                                                                                            replyContext.InboundTo,
                                                                                            replyContext.InboundCc);
            }
            else
            {
                EntrepriseEmailInteractionCurrent.From = replyContext.From;
            }

            if (replyContext.Subject != null)
            {
                EntrepriseEmailInteractionCurrent.Subject = replyContext.Subject;
            }

            // Only a ReSend copies the inbound Cc list; any other email keeps the Cc it already
            // has.
            if (!string.IsNullOrEmpty(createdEmail) && createdEmail == "ReSend" && replyContext.InboundCc != null)
            {
                EntrepriseEmailInteractionCurrent.Cc = replyContext.InboundCc;
            }

            if (replyContext.MessageText != null)
            {
                EntrepriseEmailInteractionCurrent.MessageText = replyContext.MessageText;
            }

            if (replyContext.StructuredText != null)
            {
                EntrepriseEmailInteractionCurrent.StructuredText = replyContext.StructuredText;
            }

            if (replyContext.StructuredTextMimeType != null)
            {
                EntrepriseEmailInteractionCurrent.StructuredTextMimeType = replyContext.StructuredTextMimeType;
            }
        } // ApplyReplyEmailContext

        /// <summary>
        /// Writes the edited compose fields onto the current email, and returns false when a To, Cc
        /// or Bcc string cannot be turned into recipients. Fields are written in the order From,
        /// To, Cc, Bcc, then subject and texts, so on a false result the fields before the failing
        /// list already hold their new values.
        /// </summary>
        public bool UpdateEnterpriseEmailInteractionCurrent(string from, string to,
                                                               string cc, string bcc, string subject, 
                                                               string text, string structuredText)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("[.Email.] UpdateEnterpriseEmailInteractionCurrent");
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :             This = " + this);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :             From = " + from);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :               To = " + to);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :               Cc = " + cc);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :              Bcc = " + bcc);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :          Subject = " + subject);
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :             text = " + EmailUtils.ExtractOfText(text));
                sb.AppendLine("[.Email.] UpdateEnterpriseEmailInteractionCurrent :   structuredText = " + structuredText);
                log.Debug(sb.ToString());
            }

            EntrepriseEmailInteractionCurrent.From = from;
          
            // Each header label is translated for the current culture, with an English default,
            // and passed to StringToRecipientArray along with its list.
            string headerString = "";
            string[] toArray = null;
            int toCount = 0;
            if (!string.IsNullOrEmpty(to))
            {
                headerString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.To", "Text", "To:", typeof(string)) as string;
                toArray = StringToRecipientArray(to, headerString);
                // A null array means the list could not be converted, so the method stops at once.
                if (toArray == null)
                {
                    return false;
                }
                toCount += toArray.Length;
                EntrepriseEmailInteractionCurrent.To = toArray;
            }
            else
            {
                // An empty input clears the list only when the list is non-empty, so a list that
                // is already null or empty is left untouched.
                if (EntrepriseEmailInteractionCurrent.To != null && EntrepriseEmailInteractionCurrent.To.Length != 0)
                {
                    EntrepriseEmailInteractionCurrent.To = null;
                }
            }
 
            // sets I.UserData.NoToReceipient for xaml trigger to control the bindings of the To control (when there is no To recipient, create forward interation is not possible)
                if (this.UserData != null)
                {
                    // NoToRecipient is stored as a boolean, and toCount is zero whenever the To
                    // string is empty.
                    if (toCount == 0)
                    {
                        this.UserData["NoToRecipient"] = true;
                    }
                    else
                    {
                        this.UserData["NoToRecipient"] = false;
                    }
                }

            if (!string.IsNullOrEmpty(cc))
            {
                headerString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.Cc", "Text", "Cc:", typeof(string)) as string;
                toArray = StringToRecipientArray(cc, headerString);
                if (toArray == null)
                {
                    return false;
                }
                EntrepriseEmailInteractionCurrent.Cc = toArray;
            }
            else
            {
                if (EntrepriseEmailInteractionCurrent.Cc != null && EntrepriseEmailInteractionCurrent.Cc.Length != 0)
                {
                    EntrepriseEmailInteractionCurrent.Cc = null;
                }
            }

            if (!string.IsNullOrEmpty(bcc))
            {
                headerString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.Bcc", "Text", "Bcc:", typeof(string)) as string;
                toArray = StringToRecipientArray(bcc, headerString);
                if (toArray == null)
                {
                    return false;
                }
                EntrepriseEmailInteractionCurrent.Bcc = toArray;
            }
            else
            {
                if (EntrepriseEmailInteractionCurrent.Bcc != null && EntrepriseEmailInteractionCurrent.Bcc.Length != 0)
                {
                    EntrepriseEmailInteractionCurrent.Bcc = null;
                }
            }
            // Subject and texts are assigned as given, including null or empty values, unlike
            // ApplyReplyEmailContext, which skips nulls.
            EntrepriseEmailInteractionCurrent.Subject = subject;
            EntrepriseEmailInteractionCurrent.MessageText = text;
            EntrepriseEmailInteractionCurrent.StructuredText = structuredText;

            // StructuredTextMimeType is fixed to 'text/html; charset=utf-8' when StructuredText is sent 
            // otherwise we send an empty string to indicate that the StructuredText is not available
            if (string.IsNullOrEmpty(structuredText))
            {
                EntrepriseEmailInteractionCurrent.StructuredTextMimeType = "";
            }
            else
            {
                EntrepriseEmailInteractionCurrent.StructuredTextMimeType = "text/html; charset=utf-8";
            }
            log.Debug("[.Email.] UpdateEnterpriseEmailInteractionCurrent :   StructuredTextMimeType = " + EntrepriseEmailInteractionCurrent.StructuredTextMimeType);

            log.Debug("[.Email.] UpdateEnterpriseEmailInteractionCurrent :   mimeMessageType = " + EntrepriseEmailInteractionCurrent.MimeMessageType);

            return true;
        } // UpdateEnterpriseEmailInteractionCurrent

        #endregion
    } // InteractionOutboundEmail
} // Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
