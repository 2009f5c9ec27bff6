/*
 * Models an outbound push-preview record offered to the agent as an open-media interaction, and
 * tracks which record actions the agent may take before and after a call. Initialize subscribes to
 * the agent's media-capacity changes, computes the action flags through UpdatePossibles, and
 * builds the main party display from user or attached data. It also adds a placeholder customer
 * party. Update mirrors the enterprise state into State, IsPending and IsIdle, and can auto-accept
 * on presentation. Once a bundle with two or more interactions gains a voice interaction, the
 * bundle handler shares view models, marks the call as made and makes the voice interaction the
 * main one. Release detaches the event and the bundle before the base release.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.DisplayFormat;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Push-preview variant of the open-media interaction; most action flags here are plain
    /// properties that raise PropertyChanged only when the value actually changes, and some also
    /// raise "State" so bindings that depend on State refresh.
    /// </summary>
    class InteractionPushPreview : InteractionOpenMedia, IInteractionPushPreview
    {
        #region Fields

        /// <summary>
        /// Kept only to look up the case named by the bundle's CaseId when the voice interaction
        /// becomes the main one.
        /// </summary>
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Set by Bundle_CollectionChanged to the first voice interaction found in a bundle of two
        /// or more interactions.
        /// </summary>
        private IInteractionVoice voiceInteraction;
        /// <summary>
        /// Source of MediaCapacityChangedEvent and of the "voice" capacity check that gates
        /// IsItPossibleToCallRecord.
        /// </summary>
        private IAgent agent;
        /// <summary>
        /// Reset to false by Initialize and set to true once a voice interaction is found in the
        /// bundle; it selects the post-call branch of UpdatePossibles.
        /// </summary>
        private bool isCallMade;
        /// <summary>
        /// Set by UpdatePossiblesAfterDecline and passed back into UpdatePossibles on every
        /// media-capacity change, so the declined flag set is kept.
        /// </summary>
        private bool isDeclineMade;
        /// <summary>
        /// Backing fields for the IsItPossibleTo... properties; they are written only through their
        /// setters so change notifications are raised.
        /// </summary>
        private bool isItPossibleToGetNextRecord;
        private bool isItPossibleToCallRecord;
        private bool isItPossibleToDeclineRecord;
        private bool isItPossibleToMarkDone;
        private bool isItPossibleToDialAlternativeChainedRecord;
        private bool isItPossibleToDialNewNumber;
        private bool isItPossibleToRejectRecord;
        private bool isItPossibleToCancelRecord;

        private IRecord outboundRecord;
        private IInteractionsBundle bundle;

        private bool isRecordRejected;
        private bool isRecordCancelled;

        private bool isRecordRescheduled;
        private bool isRecordRescheduleInProgress;

        private bool isAddNewPhoneNumberInProgress;

        /// <summary>
        /// Both start at -1; the duration is replaced from OutboundTimedPreviewAutoDial when the
        /// interaction reaches PresentedIn.
        /// </summary>
        private int autoDialTimerDuration = -1;
        private int autoDialTimeLeft = -1;

        #endregion Fields

        /// <summary>
        /// Resolves the open-media service under the name "openmediaService" and wires the
        /// formatted object and an initial main party before Initialize runs.
        /// </summary>
        public InteractionPushPreview(IUnityContainer container, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager, ILogger log, IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            this.log = log.CreateChildLogger("InteractionPushPreview");
            this.log.Debug("InteractionPushPreview()");
            openMediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
            this.interactionManager = interactionManager;
            this.agent = agent;
            // The contextual config manager is set before the object becomes FormattedObject, and
            // the Id is copied from InteractionId right after.
            IFormattedInteractionPushPreview formattedObject = container.Resolve<IFormattedInteractionPushPreview>();
            formattedObject.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedObject;
            FormattedObject.Id = InteractionId;

            // Initial main party with no display name; Initialize and the OutboundRecord setter
            // release it and put a new one in its place.
            IFormattedParty formattedMainQueue = container.Resolve<IFormattedParty>();
            formattedMainQueue.RelatedInteraction = this;
            FormattedInteractionPushPreview.MainPartyFormattedObject = formattedMainQueue;
        }
        #region Properties
        /// <summary>
        /// Get the type of the interaction.
        /// </summary>
        public override string Type { get { return "InteractionPushPreview"; } }

        /// <summary>
        /// The setter moves the CollectionChanged subscription from the old bundle's Interactions
        /// to the new one. Assigning the same bundle again does nothing, so the handler is never
        /// added twice, and assigning null only detaches.
        /// </summary>
        public IInteractionsBundle Bundle
        {
            get
            {
                return this.bundle;
            }
            set
            {
                if (this.bundle != value)
                {
                    if (this.bundle != null)
                    {
                        ((INotifyCollectionChanged)this.bundle.Interactions).CollectionChanged -= Bundle_CollectionChanged;
                    }
                    this.bundle = value;
                    if (this.bundle != null)
                    {
                        ((INotifyCollectionChanged)this.bundle.Interactions).CollectionChanged += Bundle_CollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// As-cast view of FormattedObject; it is null if FormattedObject is of another type.
        /// </summary>
        private IFormattedInteractionPushPreview FormattedInteractionPushPreview
        {
            get { return FormattedObject as IFormattedInteractionPushPreview; }
        }
        /// <summary>
        /// Entreprise Implementation of the IOutboundPreviewInteraction.
        /// </summary>
        public IOutboundPreviewInteraction EntrepriseOutboundPushPreviewInteractionCurrent { get { return EntrepriseInteractionCurrent as IOutboundPreviewInteraction; } }
        public bool IsItPossibleToGetNextRecord
        {
            get { return isItPossibleToGetNextRecord; }
            set
            {
                if (value != isItPossibleToGetNextRecord)
                {
                    isItPossibleToGetNextRecord = value;
                    OnPropertyChanged("IsItPossibleToGetNextRecord");
                }
            }
        }
        public int AutoDialTimerDuration
        {
            get { return autoDialTimerDuration; }
            set
            {
                if (autoDialTimerDuration != value)
                {
                    autoDialTimerDuration = value;
                    OnPropertyChanged("AutoDialTimerDuration");
                }
            }
        }
        /// <summary>
        /// Also raises "State", so anything bound to State is re-evaluated as the countdown
        /// changes.
        /// </summary>
        public int AutoDialTimeLeft
        {
            get { return autoDialTimeLeft; }
            set
            {
                if (autoDialTimeLeft != value)
                {
                    autoDialTimeLeft = value;
                    OnPropertyChanged("AutoDialTimeLeft");
                    OnPropertyChanged("State");
                }
            }
        }
        public bool IsItPossibleToCallRecord
        {
            get { return isItPossibleToCallRecord; }
            set
            {
                if (value != isItPossibleToCallRecord)
                {
                    isItPossibleToCallRecord = value;
                    OnPropertyChanged("IsItPossibleToCallRecord");
                    OnPropertyChanged("State");
                }
            }
        }
        public bool IsItPossibleToDeclineRecord
        {
            get { return isItPossibleToDeclineRecord; }
            set
            {
                if (value != isItPossibleToDeclineRecord)
                {
                    isItPossibleToDeclineRecord = value;
                    OnPropertyChanged("IsItPossibleToDeclineRecord");
                }
            }
        }
        /// <summary>
        /// While IsRestoring is true the getter returns false whatever value is stored; the
        /// IsRestoring setter raises this property's change so bindings pick that up.
        /// </summary>
        public override bool IsItPossibleToMarkDone
        {
            get {
                if (IsRestoring)
                    return false;
                return isItPossibleToMarkDone; }
            set
            {
                if (value != isItPossibleToMarkDone)
                {
                    isItPossibleToMarkDone = value;
                    OnPropertyChanged("IsItPossibleToMarkDone");
                }
            }
        }
        public bool IsItPossibleToDialAlternativeChainedRecord
        {
            get { return isItPossibleToDialAlternativeChainedRecord; }
            set
            {
                if (value != isItPossibleToDialAlternativeChainedRecord)
                {
                    isItPossibleToDialAlternativeChainedRecord = value;
                    OnPropertyChanged("IsItPossibleToDialAlternativeChainedRecord");
                }
            }
        }
        public bool IsItPossibleToDialNewNumber
        {
            get { return isItPossibleToDialNewNumber; }
            set
            {
                if (value != isItPossibleToDialNewNumber)
                {
                    isItPossibleToDialNewNumber = value;
                    OnPropertyChanged("IsItPossibleToDialNewNumber");
                }
            }
        }
        public bool IsItPossibleToRejectRecord
        {
            get { return isItPossibleToRejectRecord; }
            set
            {
                if (value != isItPossibleToRejectRecord)
                {
                    isItPossibleToRejectRecord = value;
                    OnPropertyChanged("IsItPossibleToRejectRecord");
                }
            }
        }
        public bool IsItPossibleToCancelRecord
        {
            get { return isItPossibleToCancelRecord; }
            set
            {
                if (value != isItPossibleToCancelRecord)
                {
                    isItPossibleToCancelRecord = value;
                    OnPropertyChanged("IsItPossibleToCancelRecord");
                }
            }
        }     

        /// <summary>
        /// Every change raises "OutboundRecord", but the displayed party is rebuilt only for a
        /// non-null record with a non-empty PhoneNumber; a null record or one without a number
        /// leaves the current display in place.
        /// </summary>
        public IRecord OutboundRecord
        {
            get
            {
                return
                    outboundRecord;
            }
            set
            {
                if (value != outboundRecord)
                {
                    outboundRecord = value;
                    if (outboundRecord != null && !string.IsNullOrEmpty(outboundRecord.PhoneNumber))
                    {
                        // The new party shows the record's phone number with the customer-party
                        // format options, and the previous main party object is released before it
                        // is replaced.
                        IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
                        formattedParty.RelatedInteraction = this;
                        formattedParty.DisplayName = outboundRecord.PhoneNumber;
                        formattedParty.OptionId = CoreOptions.Default.FormatCustomerParty;
                        formattedParty.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
                        if (FormattedInteractionPushPreview.MainPartyFormattedObject != null)
                            FormattedInteractionPushPreview.MainPartyFormattedObject.Release();
                        FormattedInteractionPushPreview.MainPartyFormattedObject = formattedParty;

                        if (InteractionParties != null)
                        {
                            // Only the party at index 0 is checked, which is where Initialize's
                            // placeholder sits in a list that starts empty; the same formatted
                            // party instance then serves both the main party and the placeholder.
                            if (InteractionParties.Count > 0 && InteractionParties[0] is OutboundDummyParty)
                            {
                                if((InteractionParties[0] as OutboundDummyParty).FormattedObject != null)
                                    (InteractionParties[0] as OutboundDummyParty).FormattedObject.Release();
                                (InteractionParties[0] as OutboundDummyParty).FormattedObject = formattedParty;
                            }
                        }
                    }
                    OnPropertyChanged("OutboundRecord");
                }
            }
        }

        /// <summary>
        /// Hides the "OutboundDisposition" type on this interaction; every other type is decided by
        /// the base class.
        /// </summary>
        public override bool IsDispositionTypeDisplayed(string dispositionType)
        {
            if (dispositionType == "OutboundDisposition")
                return false;
            return base.IsDispositionTypeDisplayed(dispositionType);
        }
        public bool IsRecordRejected
        {
            get { return isRecordRejected; }
            set
            {
                if (isRecordRejected != value)
                {
                    isRecordRejected = value;
                    OnPropertyChanged("IsRecordRejected");
                }
            }
        }
        public bool IsRecordCancelled
        {
            get { return isRecordCancelled; }
            set
            {
                if (isRecordCancelled != value)
                {
                    isRecordCancelled = value;
                    OnPropertyChanged("IsRecordCancelled");
                }
            }
        }      

        public bool IsRecordRescheduled
        {
            get { return isRecordRescheduled; }
            set
            {
                if (isRecordRescheduled != value)
                {
                    isRecordRescheduled = value;
                    OnPropertyChanged("IsRecordRescheduled");
                }
            }
        }
        /// <summary>
        /// Raises "State" as well, since the state shown for the interaction depends on a
        /// reschedule being in progress.
        /// </summary>
        public bool IsRecordRescheduleInProgress
        {
            get { return isRecordRescheduleInProgress; }
            set
            {
                if (isRecordRescheduleInProgress != value)
                {
                    isRecordRescheduleInProgress = value;
                    OnPropertyChanged("IsRecordRescheduleInProgress");
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Raises "State" as well, like IsRecordRescheduleInProgress.
        /// </summary>
        public bool IsAddNewPhoneNumberInProgress
        {
            get { return isAddNewPhoneNumberInProgress; }
            set
            {
                if (isAddNewPhoneNumberInProgress != value)
                {
                    isAddNewPhoneNumberInProgress = value;
                    OnPropertyChanged("IsAddNewPhoneNumberInProgress");
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Returns true once a voice interaction has joined the bundle; it stays true until
        /// Initialize runs again on a fresh interaction.
        /// </summary>
        public bool IsCallInProgress()
        {
            return isCallMade;
        }
        /// <summary>
        /// Raises "IsItPossibleToMarkDone" too, because that getter returns false while restoring.
        /// </summary>
        public override bool IsRestoring
        {
            get
            {
                return isRestoring;
            }
            set
            {
                if (isRestoring != value)
                {
                    isRestoring = value;
                    OnPropertyChanged("IsRestoring");
                    OnPropertyChanged("IsItPossibleToMarkDone");

                }
            }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Initialize the interaction
        /// </summary>
        public override void Initialize()
        {
            // The guard keeps a second call from subscribing twice to the agent event or adding a
            // second placeholder party.
            if (IsInitialized)
                return;
            // listen MediaCapacityChanged
            if (agent != null)
                agent.MediaCapacityChangedEvent += agent_MediaCapacityChanged;

            // Computes the pre-call flag set (no call, no decline), then turns off consult, next
            // record and move-to-workbin for this interaction.
            isCallMade = false;
            isDeclineMade = false;
            UpdatePossibles(isCallMade, isDeclineMade);
            IsItPossibleToConsult = false;
            IsItPossibleToGetNextRecord = false;
            IsItPossibleToMoveToWorkbin = false;
            IsInitialized = true;

            // Set Main Party Display Name 
            IFormattedParty formattedObject = container.Resolve<IFormattedParty>();
            formattedObject.RelatedInteraction = this;
            String phoneNumber = "";
            // The phone number comes from the user data key "IW_Outbound_PhoneNumber" when that
            // key exists, and from attached data "GSW_PHONE" only when it does not. A non-string
            // value gives null through the as-cast, so the display name is then left unset.
            if (UserData != null && UserData.ContainsKey("IW_Outbound_PhoneNumber"))
            {
                phoneNumber = UserData["IW_Outbound_PhoneNumber"] as string;
            }
            else
            {
                KeyValueCollection attachedData = GetAllAttachedData();
                if (attachedData != null && attachedData.ContainsKey("GSW_PHONE"))
                {
                    phoneNumber = attachedData["GSW_PHONE"] as string;
                }
            }
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                formattedObject.DisplayName = phoneNumber;
            }
            // Releases the main party created in the constructor before it is replaced.
            if (FormattedInteractionPushPreview.MainPartyFormattedObject != null)
                FormattedInteractionPushPreview.MainPartyFormattedObject.Release();
            FormattedInteractionPushPreview.MainPartyFormattedObject = formattedObject;

            // Placeholder customer party, visible from the queue, so the party list shows the
            // customer before any call is placed; UpdatePossibles removes it once a call is made.
            OutboundDummyParty outboundDummyParty = new OutboundDummyParty();
            outboundDummyParty.Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility.VisibleFromQueue;
            outboundDummyParty.Name = "DummyParty";
            IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
            formattedParty.RelatedInteraction = this;
            // Uses its own formatted party instance, and the display name may be an empty string
            // when no number was found.
            formattedParty.DisplayName = phoneNumber;
            outboundDummyParty.FormattedObject = formattedParty;
            outboundDummyParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
            outboundDummyParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
            outboundDummyParty.RelatedInteraction = this;
            outboundDummyParty.InteractionPartyType = InteractionPartyType.Customer;
            // Added last, so in a fresh party list it sits at index 0, where the OutboundRecord
            // setter looks for it.
            InteractionParties.Add(outboundDummyParty);
        }

        /// <summary>
        /// Release this interaction.
        /// </summary>
        public override void Release()
        {
            // clear listener
            if (agent != null)
                agent.MediaCapacityChangedEvent -= agent_MediaCapacityChanged;

            // Releases the current main party; setting Bundle to null then detaches
            // Bundle_CollectionChanged through the setter before the base release runs.
            if (FormattedInteractionPushPreview.MainPartyFormattedObject != null)
                FormattedInteractionPushPreview.MainPartyFormattedObject.Release();
            Bundle = null;
            base.Release();
        }

        /// <summary>
        /// Disposition Code are not created on a push preview interaction.
        /// </summary>
        /// <returns>Allways Returns False.</returns>
        public override bool CreateDispositionCode()
        {
            return false;
        }

        #endregion Methods
        #region Methods

        /// <summary>
        /// Returns null for every party, so no formatted object is produced for parties here.
        /// </summary>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        /// <summary>
        /// Update the Interaction
        /// </summary>
        /// <param name="tsp">Object containing all the Updated Informations</param>
        public override void Update(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            // update values
            base.Update(tsp);
            // Runs after base.Update, so EntrepriseInteractionCurrent already reflects the
            // envelope.
            log.Debug("[." + this.Type + ".] Update()... " + this);
            if (EntrepriseInteractionCurrent != null)
            {
                State=EntrepriseInteractionCurrent.State;
                log.Debug("[." + this.Type + ".] Update()... " + this.InteractionId + " State = " + State);
                // Inactive clears IsPending and Active sets the pending flag; any other state
                // leaves pending as it was.
                if (this.EntrepriseInteractionCurrent.State == InteractionStateType.Inactive)
                {
                    IsPending = false;
                }
                else
                {
                    if (this.EntrepriseInteractionCurrent.State == InteractionStateType.Active)
                    {
                        isPending = true;
                    }
                }

                // maybe update the auto answer timer duration

                if (EntrepriseInteractionCurrent.State == InteractionStateType.PresentedIn)
                {
                    // Options are read from the contextual configuration and fall back to the
                    // defaults when none can be created.
                    OutboundOptions outboundOptions = OutboundOptions.CreateNewInstance(ContextualConfigManager);
                    if (outboundOptions == null)
                        outboundOptions = OutboundOptions.Default;
                    AutoDialTimerDuration = outboundOptions.OutboundTimedPreviewAutoDial;

                    // Auto-accept runs only if push-preview auto-answer is enabled, the
                    // "outbound.push-preview" auto-answer timer is zero or less, and the context
                    // reason includes UserRequest or the context state is Started. The
                    // "InteractionPushPreviewAccept" chain then runs asynchronously with this
                    // interaction as "CommandParameter"; if the chain is not registered, nothing
                    // happens.
                    if (outboundOptions.OutboundPushPreviewAutoAnswer && coreOptions.MediaTypeAutoAnswerTimer("outbound.push-preview") <= 0)
                        if((tsp.Header.CurrentContext.Reason & MediaInteractionReasonType.UserRequest) == MediaInteractionReasonType.UserRequest || tsp.Header.CurrentContext.ContextState == ContextStateType.Started)
                        {
                            // auto accept ...
                            IChainOfCommand acceptPushPreviewCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionPushPreviewAccept");
                            if (acceptPushPreviewCommand != null)
                                acceptPushPreviewCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } }, ar => acceptPushPreviewCommand.EndExecute(ar), null);
                        }
                }
                // These four states mark the interaction idle; other states leave IsIdle
                // unchanged.
                switch (EntrepriseInteractionCurrent.State)
                {
                    case InteractionStateType.Inactive:
                    case InteractionStateType.Release:
                    case InteractionStateType.Terminated:
                    case InteractionStateType.Active:
                        IsIdle = true;
                        break;
                }
                if (EntrepriseInteractionCurrent.Customer != null)
                {
                    string customerDisplayName = EntrepriseInteractionCurrent.Customer.DisplayName;

                }
            }
            // Runs even when there is no current enterprise interaction, so the case id and
            // correlator data are still passed on.
            FormattedInteractionPushPreview.CaseId = CaseId;
            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
        }
        /// <summary>
        /// Both duration timer overrides are empty, so no duration is tracked while previewing.
        /// </summary>
        protected override void StartDurationTimer()
        {
            // Do nothing, we don't want duration timer on preview.
        }
        protected override void StopDurationTimer()
        {
            // Do nothing, we don't want duration timer on preview.
        }

        #endregion Methods

        #region Method private

        /// <summary>
        /// Chooses one of three flag sets. After a call, every record action is off, reschedule
        /// follows canReschedule, and idle and mark-done are on. After a decline, call, cancel,
        /// reject, decline and both reschedule flags are off and mark-done is on. Otherwise the
        /// flags come from task permissions, unless the record is already rescheduled.
        /// </summary>
        private void UpdatePossibles(bool callMade, bool declineMade)
        {
            // Set from the task first; the decline branch later overrides it with false.
            IsItPossibleToRescheduleOnNewNumber = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleOnNewNumber"];

            if (callMade)
            {
                IsItPossibleToDialNewNumber = IsItPossibleToDialAlternativeChainedRecord = IsItPossibleToCallRecord = IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = IsItPossibleToGetNextRecord = false;
                IsItPossibleToReschedule = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"];
                IsIdle = IsItPossibleToMarkDone = true;
            }
            else
            {
                // The dial-new-number and alternative-chained flags are not touched here and keep
                // their earlier values.
                if (declineMade)
                {
                    IsItPossibleToCallRecord = false;
                    IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = false;
                    IsItPossibleToReschedule = IsItPossibleToRescheduleOnNewNumber = false;
                    IsItPossibleToMarkDone = true;
                }
                else
                {
                    // Before a call, rescheduling needs both canReschedule and
                    // canRescheduleBeforeCall.
                    IsItPossibleToReschedule = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"] && OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleBeforeCall"];

                    // A rescheduled record disables every record action and allows mark done, as
                    // the post-call branch does.
                    if (IsRecordRescheduled)
                    {
                        IsItPossibleToDialNewNumber = IsItPossibleToDialAlternativeChainedRecord = IsItPossibleToCallRecord = IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = false;
                        IsIdle = IsItPossibleToMarkDone = true;
                    }
                    else
                    {
                        // Calling needs the canMakeCall task and voice media capacity; with no
                        // agent the flag keeps its previous value.
                        if (agent != null)
                            IsItPossibleToCallRecord = OutboundOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] && agent.HasMediaCapacity("voice");
                        IsItPossibleToRejectRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRejectRecord"];
                        IsItPossibleToCancelRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canCancelRecord"];
                        // Decline is offered when either reject or cancel is allowed; for example
                        // reject true and cancel false gives decline true.
                        IsItPossibleToDeclineRecord = IsItPossibleToRejectRecord || IsItPossibleToCancelRecord;
                        IsIdle = IsItPossibleToMarkDone = false;
                        IsItPossibleToDialAlternativeChainedRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canDialAlternativeChainedRecord"];
                        IsItPossibleToDialNewNumber = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canDialOnNewNumber"];
                    }

                }
            }
            // These two flags follow their task permissions in every branch.
            IsItPossibleToMarkDoNotCall = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"];
            IsItPossibleToSetCallResult = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"];
            
            // Placeholder removal follows the isCallMade field, not the callMade argument.
            if (isCallMade)
            {
                // Iterates over a copy because removing from InteractionParties while enumerating
                // it would throw; each placeholder found is removed and released, and IsHidden is
                // set.
                List<IInteractionParty> formattedInteractionPartyOutboundDummyParty = new List<IInteractionParty>(InteractionParties);
                foreach (IInteractionParty interactionParty in formattedInteractionPartyOutboundDummyParty)
                {
                    if (interactionParty is OutboundDummyParty)
                    {
                        IsHidden = true;
                        InteractionParties.Remove(interactionParty);
                        interactionParty.Release();
                    }                
                }

            }
        }

        /// <summary>
        /// Records the decline and recomputes with no call; the flag stays set for later
        /// recomputations.
        /// </summary>
        public void UpdatePossiblesAfterDecline()
        {
            isDeclineMade = true;
            UpdatePossibles(false, isDeclineMade);
        }

        /// <summary>
        /// Passes false for decline, so the result comes from the call-made or pre-call branches
        /// even after an earlier decline.
        /// </summary>
        public void UpdatePossiblesAfterRescheduledChanged()
        {
            UpdatePossibles(isCallMade, false);
        }

        /// <summary>
        /// Marker type used only for the type checks that find the placeholder party.
        /// </summary>
        private class OutboundDummyParty : InteractionParty
        {
            public OutboundDummyParty()
            { }
        }
        #endregion Method private

        #region EventHandler

        /// <summary>
        /// Events from other threads are re-raised synchronously on the UI dispatcher at Send
        /// priority and the original call returns; without an application dispatcher the handler
        /// runs on the calling thread.
        /// </summary>
        private void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged), sender, e);
                return;
            }
            if (bundle != null && bundle.Interactions != null)
            {
                // When a push-preview interaction is removed from the bundle, this interaction's
                // "RescheduleToolbarViewModel" entry is copied into each voice interaction that
                // has an outbound chain record, then the scan stops.
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    foreach (IInteraction oldItem in e.OldItems)
                    {
                        if (oldItem is IInteractionPushPreview)
                        {
                            foreach (IInteraction bundledInteraction in bundle.Interactions)
                            {
                                if (bundledInteraction is IInteractionVoice)
                                {
                                    IInteractionVoice voice = bundledInteraction as IInteractionVoice;
                                    if (UserData != null && UserData.ContainsKey("RescheduleToolbarViewModel") && voice != null && voice.UserData != null && voice.HasOutboundChainRecord)
                                    {
                                        voice.UserData["RescheduleToolbarViewModel"] = UserData["RescheduleToolbarViewModel"];
                                    }
                                }
                            }

                            break;
                        }
                    }
                }

                // Runs on every change event, including removals. With two or more interactions,
                // the first voice interaction gets the disposition and record view models, the
                // call is marked as made, the flags are recomputed, and that voice interaction
                // becomes the main interaction of the bundle and of its case if one is found.
                if (bundle.Interactions.Count >= 2)
                {
                    foreach (IInteraction interaction in bundle.Interactions)
                    {
                        if (interaction is IInteractionVoice)
                        {
                            voiceInteraction = interaction as IInteractionVoice;
                            if (voiceInteraction == null)
                                break;
                            if (UserData != null && voiceInteraction.UserData != null)
                            {
                                if (UserData.ContainsKey("OutboundDispositionViewModel"))
                                {
                                    voiceInteraction.UserData["OutboundDispositionViewModel"] = UserData["OutboundDispositionViewModel"];
                                }
                                // share Outbound Record Viewmodel
                                if (UserData.ContainsKey("OutboundRecordViewModel"))
                                    voiceInteraction.UserData["OutboundRecordViewModel"] = UserData["OutboundRecordViewModel"];
                            }
                            isCallMade = true;
                            UpdatePossibles(isCallMade, false);

                            if (!string.IsNullOrEmpty(bundle.CaseId))
                            {
                                ICase cas = interactionManager.GetCaseById(bundle.CaseId);
                                if (cas != null)
                                    cas.MainInteraction = voiceInteraction;
                            }

                            bundle.MainInteraction = voiceInteraction;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes with the current call and decline state; for example, losing voice capacity
        /// before a call turns IsItPossibleToCallRecord off.
        /// </summary>
        void agent_MediaCapacityChanged(object sender, EventArgs e)
        {
            UpdatePossibles(isCallMade, isDeclineMade);
        }

        #endregion EventHandler
    }
}
