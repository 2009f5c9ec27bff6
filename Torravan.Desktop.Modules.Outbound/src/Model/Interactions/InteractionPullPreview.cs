using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using PushLib = Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.DisplayFormat;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Outbound.Model.Agents;
using Torravan.Enterprise.Commons;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Interaction Preview Pull class
    /// 
    /// 
    /// 
    /// </summary>
    internal class InteractionPullPreview : Interaction, IInteractionPullPreview
    {
        // The manager of this object
        readonly IInteractionManager interactionManager;

        // The main voice interaction
        IInteractionVoice voiceInteraction;

        // The Agent
        IAgent agent;

        // is call made
        bool isCallMade = false;

        // is decline made (in case of call is not made)
        bool isDeclineMade = false;

        // displayname/ANI manager
        readonly IFormattedParty initialFormattedParty = null;

        // can call the outbound record or not ?
        bool isItPossibleToCallRecord = false;

        // can decline the outbound record or not ?
        bool isItPossibleToDeclineRecord = false;

        // can get next the preview record or not ?
        bool isItPossibleToGetNextRecord = false;

        // can mark done the outbound record ?
        bool isItPossibleToMarkDone = false;

        // can call or not the alternative chained records ?
        bool isItPossibleToDialAlternativeChainedRecord = false;

        // can dial new number
        bool isItPossibleToDialNewNumber = false;

        // can reject
        bool isItPossibleToRejectRecord = false;

        // can cancel
        bool isItPossibleToCancelRecord = false;

        // concrete outbound record
        PushLib.IRecord outboundRecord = null;

        // the interactions bundle
        IInteractionsBundle bundle = null;

        // record reject asked or not ?
        bool isRecordRejected = false;

        // record cancel asked or not ?
        bool isRecordCancelled = false;

        // record reschedule asked or not ?
        bool isRecordRescheduled = false;

        // record reschedule in progress or not ?
        bool isRecordRescheduleInProgress = false;

        // add new phone number in progress or not ?
        bool isAddNewPhoneNumberInProgress = false;

        // Outboud campaign configuration
        int autoDialTimerDuration = -1;
        int autoDialTimeLeft = -1;

        // Parties
        IList<IInteractionParty> interactionParties = new ObservableCollection<IInteractionParty>();

        // CaseData backup when the Scehduled call is the main interaction => Case ContextInfo is not filled with Media Attributes
        bool caseDataOriginInitializedForScheduledCall = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">IUnityContainer</param>
        public InteractionPullPreview(IUnityContainer container, IInteractionManager interactionManager, Enterprise.Model.ServiceModel.IEnterpriseServiceProvider entrepriseService, Core.Model.Agents.IAgent agent, IConfigManager configManager, Torravan.Platform.Commons.Logging.ILogger log, IConfigAttachedDataManager configAttachedDataManager) : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            this.log = log.CreateChildLogger("InteractionPullPreview");

            this.log.Debug("InteractionPullPreview()");

            this.agent = agent;

            this.interactionManager = interactionManager;

            // Format module
            IFormattedInteractionPullPreview formattedObject = container.Resolve<Model.DisplayFormat.IFormattedInteractionPullPreview>();
            formattedObject.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedObject;
            FormattedObject.Id = InteractionId;

            // Format main customer phone number/ANI
            initialFormattedParty = container.Resolve<IFormattedParty>();           
            FormattedInteractionPullPreview.MainPartyFormattedObject = initialFormattedParty;
        }

        /// <summary>
        /// Returns "InteractionPullPreview" string
        /// </summary>
        public override string Type
        {
            get { return "InteractionPullPreview"; }
        }

        /// <summary>
        /// Initialization, register and load
        /// </summary>
        public override void Initialize()
        {
            // Initialize once
            if (IsInitialized)
            {
                return;
            }

            if (agent != null)
            {
                // The handler is detached in Release; a subscription left on the longer-lived
                // agent would keep this preview alive and updating after release.
                agent.MediaCapacityChangedEvent += new EventHandler(agent_MediaCapacityChanged);
            }

            // Call not made
            isCallMade = false;

            // Decline not made
            isDeclineMade = false;

            // Update possibilities about make call or record declining
            UpdatePossibles(isCallMade, isDeclineMade);

            IsItPossibleToConsult = false;

            IsInitialized = true;

            IsIdle = false;

            // Create and add dummy party
            OutboundDummyParty outboundDummyParty = new OutboundDummyParty();
            outboundDummyParty.Visibility = Enterprise.Model.ComponentModel.Visibility.Incoming;
            outboundDummyParty.Name = "DummyParty";
            
            var formattedPartyForDummy = container.Resolve<IFormattedParty>();            
            formattedPartyForDummy.RelatedInteraction = this;
            // The dummy party shows the first chained record's phone number, or an empty name when
            // there is no chain or it has no records.
            if (OutboundChainRecord != null && OutboundChainRecord.Records != null && OutboundChainRecord.Records.Count > 0)
            {
                IEnumerator<Enterprise.Model.Interaction.IRecord> enumerator = OutboundChainRecord.Records.GetEnumerator();
                enumerator.MoveNext();
                formattedPartyForDummy.DisplayName = enumerator.Current.PhoneNumber;
            }
            else
            {
                formattedPartyForDummy.DisplayName = "";
            }
            outboundDummyParty.FormattedObject = formattedPartyForDummy;
            outboundDummyParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
            outboundDummyParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
            outboundDummyParty.RelatedInteraction = this;
            outboundDummyParty.InteractionPartyType = InteractionPartyType.Customer;
            // The dummy party is what makes the preview show as a customer party before dialling;
            // it is removed once a call is detected.
            InteractionParties.Add(outboundDummyParty);

            // Read from the timed preview auto-dial option each time the interaction is
            // initialized; -1 remains only until this runs.
            AutoDialTimerDuration = OutboundOptions.Default.OutboundTimedPreviewAutoDial;
            OnRefreshAttachedData();
        }

        /// <summary>
        /// Releasing
        /// </summary>
        public override void Release()
        {

            // Clearing the bundle through the property unhooks the CollectionChanged handler so
            // the bundle no longer reaches this object.
            Bundle = null;

            if (agent != null)
            {
                agent.MediaCapacityChangedEvent -= new EventHandler(agent_MediaCapacityChanged);
            }

            if (initialFormattedParty != null)
            {
                initialFormattedParty.Release();
            }

            voiceInteraction = null;
            if (FormattedInteractionPullPreview.MainPartyFormattedObject != null)
            {
                FormattedInteractionPullPreview.MainPartyFormattedObject.Release();
            }

            base.Release();
        }

        /// <summary>
        /// Interaction parties collection
        /// </summary>
        public override IList<IInteractionParty> InteractionParties
        {
            get
            {
                return interactionParties;
            }
            protected set
            {
            } // no-op
        }

        /// <summary>
        /// Creates the disposition code
        /// </summary>
        public override bool CreateDispositionCode()
        {
            return false;
        }

        /// <summary>
        /// Evaulate the party
        /// 
        /// </summary>
        /// <param name="party">The party</param>
        /// <returns>Display name of the party</returns>
        public override IFormattedObject EvaluateParty(PushLib.IParty party)
        {
            // An unknown or unidentified party gets a formatter with no display name; only an
            // identified party gets its name.
            if ((party == null) || !party.IsIdentified)
            {
                IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
                formattedParty.RelatedInteraction = this;
                return (IFormattedObject)formattedParty;
            }
            else
            {
                IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
                formattedParty.RelatedInteraction = this;
                formattedParty.DisplayName = party.Name;
                return (IFormattedObject)formattedParty;
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="tsp"></param>
        public override void Update(Enterprise.Model.Envelope.IEnvelope<Enterprise.Model.Interaction.IInteraction> tsp)
        {
        }

        /// <summary>
        /// Set the  attached data
        /// 
        /// applied to outbound record case
        /// </summary>
        /// <returns> operation result </returns>
        public override bool SetAttachedData(Torravan.Platform.Commons.Collections.KeyValueCollection attacheddata)
        {
            log.Debug("SetAttachedData");

            // Keys are copied one by one into the existing record user data, adding new keys and
            // overwriting existing ones; the call fails when the record, its user data or the
            // input is null.
            if ((OutboundChainRecord != null) && (OutboundChainRecord.UserData != null) && (attacheddata != null))
            {
                foreach (string key in attacheddata.AllKeys)
                {
                    OutboundChainRecord.UserData[key] = attacheddata[key];
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the  attached key-value data
        /// 
        /// applied to outbound record case
        /// </summary>
        /// <returns> operation result </returns>
        public override bool SetAttachedData(string key, object value)
        {
            log.Debug("SetAttachedData");

            // Unlike the collection overload, this only replaces an existing key and returns false
            // for a key the record does not already have.
            if ((OutboundChainRecord != null) && (OutboundChainRecord.UserData != null) && OutboundChainRecord.UserData.ContainsKey(key))
            {
                OutboundChainRecord.UserData[key] = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the  attached data
        /// 
        /// applied to outbound record case
        /// </summary>
        /// <returns> operation result </returns>
        public override object GetAttachedData(string key)
        {
            log.Debug("GetAttachedData");

            if ((OutboundChainRecord != null) && (OutboundChainRecord.UserData != null) && OutboundChainRecord.UserData.ContainsKey(key))
            {
                return OutboundChainRecord.UserData[key];
            }
            return null;
        }

        /// <summary>
        /// Get all the  attached data
        /// 
        /// applied to outbound record case
        /// </summary>
        /// <returns></returns>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection GetAllAttachedData()
        {
            log.Debug("GetAllAttachedData");

            if (OutboundChainRecord != null)
            {
                // This is the record's own collection rather than a copy, so changes made by the
                // caller reach the record directly.
                return OutboundChainRecord.UserData;
            }
            return null;
        }

        /// <summary>
        /// Remove the attached data
        /// 
        /// applied to outbound record case
        /// </summary>
        /// <returns></returns>
        public override bool RemoveAttachedData(string key)
        {
            log.Debug("RemoveAttachedData");

            if ((OutboundChainRecord != null) && (OutboundChainRecord.UserData != null) && OutboundChainRecord.UserData.ContainsKey(key))
            {
                OutboundChainRecord.UserData.Remove(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a casted formatted interaction object
        /// </summary>
        IFormattedInteractionPullPreview FormattedInteractionPullPreview
        {
            get
            {
                return FormattedObject as IFormattedInteractionPullPreview;
            }
        }

        /// <summary>
        /// Initialize main party with a new phone number
        /// 
        /// </summary>
        public void InitFormattedInteractionPullPreviewMainParty(string phoneNumber)
        {
            log.Debug("[.outbound.reschedule.party.] InitFormattedInteractionPullPreviewMainParty with " + phoneNumber);

            // If there is already a formatted party with the desired phone number => return immediately
            if ((FormattedInteractionPullPreview.MainPartyFormattedObject != null) && (FormattedInteractionPullPreview.MainPartyFormattedObject is IFormattedParty) && ((FormattedInteractionPullPreview.MainPartyFormattedObject as IFormattedParty).DisplayName == phoneNumber))
            {
                log.Debug("[.outbound.reschedule.party.] InitFormattedInteractionPullPreviewMainParty... FormattedInteractionPullPreview.MainPartyFormattedObject.DisplayName is already " + phoneNumber + " RETURN !!");
                return;
            }

            var newMainPartyFormattedObject = container.Resolve<IFormattedParty>();
            newMainPartyFormattedObject.RelatedInteraction = this;
            newMainPartyFormattedObject.DisplayName = phoneNumber;
            newMainPartyFormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
            newMainPartyFormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

            // The previous main party formatter is released before it is replaced, since each main
            // party formatter is owned by this interaction.
            if (FormattedInteractionPullPreview.MainPartyFormattedObject != null)
            {
                FormattedInteractionPullPreview.MainPartyFormattedObject.Release();
            }
            FormattedInteractionPullPreview.MainPartyFormattedObject = newMainPartyFormattedObject;

            // Made visible
            if ((InteractionParties != null) && (InteractionParties.Count > 0) && (InteractionParties[0] is OutboundDummyParty))
            {
                if ((InteractionParties[0] as OutboundDummyParty).FormattedObject != null)
                {
                    (InteractionParties[0] as OutboundDummyParty).FormattedObject.Release();
                }
                (InteractionParties[0] as OutboundDummyParty).FormattedObject = FormattedInteractionPullPreview.MainPartyFormattedObject;
            }
        }


        /// <summary>
        /// Gets the interaction user data
        /// </summary>
        public override IFormattedObject FormattedObject
        {
            get;
            protected set;
        }

        /// <summary>
        /// Auto dial timer duration
        /// 
        /// </summary>
        public int AutoDialTimerDuration
        {
            get
            {
                return autoDialTimerDuration;
            }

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
        /// Left time duration
        /// 
        /// </summary>
        public int AutoDialTimeLeft
        {
            get
            {
                return autoDialTimeLeft;
            }

            set
            {
                if (autoDialTimeLeft != value)
                {
                    autoDialTimeLeft = value;
                    OnPropertyChanged("AutoDialTimeLeft");
                    // State depends on the time left, so bindings to State are refreshed as well.
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Is it possible to call the outbound record ?
        /// 
        /// </summary>
        public bool IsItPossibleToCallRecord
        {
            get
            {
                return isItPossibleToCallRecord;
            }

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

        /// <summary>
        /// Is it possible to decline the outbound record ?
        /// 
        /// </summary>
        public bool IsItPossibleToDeclineRecord
        {
            get
            {
                return isItPossibleToDeclineRecord;
            }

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
        /// Is it possible to get next the outbound record ?
        /// 
        /// </summary>
        public bool IsItPossibleToGetNextRecord
        {
            get
            {
                return isItPossibleToGetNextRecord;
            }

            set
            {
                if (value != isItPossibleToGetNextRecord)
                {
                    isItPossibleToGetNextRecord = value;
                    OnPropertyChanged("IsItPossibleToGetNextRecord");
                }
            }
        }

        /// <summary>
        /// Is it possible to mark done the interaction ?
        /// 
        /// </summary>
        public override bool IsItPossibleToMarkDone
        {
            get
            {
                return isItPossibleToMarkDone;
            }

            set
            {
                if (value != isItPossibleToMarkDone)
                {
                    isItPossibleToMarkDone = value;
                    OnPropertyChanged("IsItPossibleToMarkDone");
                }
            }
        }

        /// <summary>
        /// Is it possible to call or not the alternative chained records ?
        /// 
        /// </summary>
        public bool IsItPossibleToDialAlternativeChainedRecord
        {
            get
            {
                return isItPossibleToDialAlternativeChainedRecord;
            }

            set
            {
                if (value != isItPossibleToDialAlternativeChainedRecord)
                {
                    isItPossibleToDialAlternativeChainedRecord = value;
                    OnPropertyChanged("IsItPossibleToDialAlternativeChainedRecord");
                }
            }
        }

        /// <summary>
        /// Is it possible to dial on new number ?
        /// 
        /// </summary>
        public bool IsItPossibleToDialNewNumber
        {
            get
            {
                return isItPossibleToDialNewNumber;
            }

            set
            {
                if (value != isItPossibleToDialNewNumber)
                {
                    isItPossibleToDialNewNumber = value;
                    OnPropertyChanged("IsItPossibleToDialNewNumber");
                }
            }
        }


        /// <summary>
        /// Is it possible to reject the record ?
        /// </summary>
        public bool IsItPossibleToRejectRecord
        {
            get
            {
                return isItPossibleToRejectRecord;
            }

            set
            {
                if (value != isItPossibleToRejectRecord)
                {
                    isItPossibleToRejectRecord = value;
                    OnPropertyChanged("IsItPossibleToRejectRecord");
                }
            }
        }

        /// <summary>
        /// Is it possible to cancel the record ?
        /// </summary>
        public bool IsItPossibleToCancelRecord
        {
            get
            {
                return isItPossibleToCancelRecord;
            }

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
        /// Related Outbound Record
        /// 
        /// </summary>
        public PushLib.IRecord OutboundRecord
        {
            get
            {
                return outboundRecord;
            }

            set
            {
                if (value != outboundRecord)
                {
                    outboundRecord = value;
                    // A null record or an empty phone number leaves the main party display
                    // unchanged.
                    if (outboundRecord != null && !string.IsNullOrEmpty(outboundRecord.PhoneNumber))
                    {
                        InitFormattedInteractionPullPreviewMainParty(outboundRecord.PhoneNumber);
                    }
                    OnPropertyChanged("OutboundRecord");
                }
            }
        }

        /// <summary>
        /// Is the disposition type displayed ?
        /// 
        /// </summary>
        public override bool IsDispositionTypeDisplayed(string dispositionType)
        {
            // The outbound disposition type is never shown for a preview; every other type is
            // decided by the base class.
            if ( dispositionType == "OutboundDisposition" )
            {
                return false;
            }

            return base.IsDispositionTypeDisplayed(dispositionType);
        }

        /// <summary>
        /// The bundle
        /// </summary>
        public IInteractionsBundle Bundle
        {
            get
            {
                return bundle;
            }
            set
            {
                if (bundle != value)
                {
                    // The handler is moved from the old bundle to the new one so at most one
                    // bundle notifies this interaction.
                    if (bundle != null)
                    {
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= this.Bundle_CollectionChanged;
                    }

                    bundle = value;

                    if (bundle != null)
                    {
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged += this.Bundle_CollectionChanged;
                    }

                }
            }

        }

        /// <summary>
        /// Is it record rejected ?
        /// 
        /// </summary>
        public bool IsRecordRejected
        {
            get
            {
                return isRecordRejected;
            }

            set
            {
                if (isRecordRejected != value)
                {
                    isRecordRejected = value;
                    OnPropertyChanged("IsRecordRejected");
                }
            }
        }

        /// <summary>
        /// Is it record cancelled ?
        /// 
        /// </summary>
        public bool IsRecordCancelled
        {
            get
            {
                return isRecordCancelled;
            }

            set
            {
                if (isRecordCancelled != value)
                {
                    isRecordCancelled = value;
                    OnPropertyChanged("IsRecordCancelled");
                }
            }
        }

        /// <summary>
        /// Is it record rescheduled ?
        /// 
        /// </summary>
        public bool IsRecordRescheduled
        {
            get
            {
                return isRecordRescheduled;
            }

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
        /// Is it record reschduled in progress ?
        /// 
        /// </summary>
        public bool IsRecordRescheduleInProgress
        {
            get
            {
                return isRecordRescheduleInProgress;
            }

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
        /// Is it add new phone number in progress ?
        /// 
        /// </summary>
        public bool IsAddNewPhoneNumberInProgress
        {
            get
            {
                return isAddNewPhoneNumberInProgress;
            }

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
        /// Story 24541: Scheduled Callback: Enrich Case with media Data
        /// </summary>
        public bool CaseDataOriginInitializedForScheduledCall
        {
            get
            {
                return caseDataOriginInitializedForScheduledCall;
            }

            set
            {
                if (caseDataOriginInitializedForScheduledCall != value)
                {
                    caseDataOriginInitializedForScheduledCall = value;
                    OnPropertyChanged("CaseDataOriginInitializedForScheduledCall");
                }
            }
        }

        public bool IsCallInProgress()
        {
            return isCallMade;
        }

        /// <summary>
        /// Update possibilities about make call and decline the record
        /// 
        /// </summary>
        private void UpdatePossibles(bool callMade, bool declineMade)
        {
            // This value is overwritten to false in the decline branch, so after a decline
            // rescheduling on a new number is never offered whatever the option says.
            IsItPossibleToRescheduleOnNewNumber = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleOnNewNumber"];            

            // Order of precedence: call made beats decline, decline beats rescheduled, and only an
            // untouched record gets its actions from the options and voice capacity.
            if (callMade)
            {
                IsItPossibleToDialNewNumber = IsItPossibleToDialAlternativeChainedRecord = IsItPossibleToCallRecord = IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = false;
                IsIdle = IsItPossibleToMarkDone = true;
                IsItPossibleToReschedule = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"];
            }
            else if (declineMade)
            {
                IsItPossibleToCallRecord = false;
                IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = false;
                IsItPossibleToReschedule = false;
                IsItPossibleToRescheduleOnNewNumber = false;
                IsIdle = IsItPossibleToMarkDone = true;
            }
            else
            {
                IsItPossibleToReschedule = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"] && OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleBeforeCall"];
                // Update specifics
                if (IsRecordRescheduled)
                {
                    IsItPossibleToDialNewNumber = IsItPossibleToDialAlternativeChainedRecord = IsItPossibleToCallRecord = IsItPossibleToCancelRecord = IsItPossibleToRejectRecord = IsItPossibleToDeclineRecord = false;
                    IsIdle = IsItPossibleToMarkDone = true;
                }
                else
                {
                    if (agent != null)
                    {
                        // Calling needs both the canMakeCall option and free voice capacity; with
                        // no agent the flag keeps its previous value, which is false after
                        // construction.
                        IsItPossibleToCallRecord = OutboundOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] && agent.HasMediaCapacity("voice");
                    }
                    IsItPossibleToRejectRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRejectRecord"];
                    IsItPossibleToCancelRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canCancelRecord"];
                    // Decline is offered when either reject or cancel is allowed, e.g. reject
                    // false and cancel true gives decline true.
                    IsItPossibleToDeclineRecord = IsItPossibleToRejectRecord || IsItPossibleToCancelRecord;
                    IsIdle = IsItPossibleToMarkDone = false;
                    IsItPossibleToDialAlternativeChainedRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canDialAlternativeChainedRecord"];
                    IsItPossibleToDialNewNumber = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canDialOnNewNumber"];
                }
            }

            // Update commons
            IsItPossibleToMarkDoNotCall = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"];
            IsItPossibleToSetCallResult = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"];
            // Getting the next record is withheld once the interaction is rescheduled, even when
            // the option allows it.
            IsItPossibleToGetNextRecord = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canGetNextRecord"] && !IsRescheduled;

            // Remove pull preview in the interactions bundle if call is preview
            if (isCallMade )
            {                
                // The parties are copied first because removing from InteractionParties while
                // iterating it would invalidate the enumerator.
                List<IInteractionParty> currentParties = new List<IInteractionParty>(InteractionParties);
                foreach (IInteractionParty party in currentParties)
                {
                    if (party is OutboundDummyParty )
                    {
                        IsHidden = true;

                        InteractionParties.Remove(party);
                        party.Release();
                    }
                }
            }

        }

        /// <summary>
        /// Update possibilities after record decline
        /// 
        /// </summary>
        public void UpdatePossiblesAfterDecline()
        {
            // The decline stays recorded so later capacity changes keep the declined state.
            isDeclineMade = true;

            UpdatePossibles(false, true);
        }


        public void UpdatePossiblesAfterRescheduledChanged()
        {
            UpdatePossibles(isCallMade, false);
        }

        void Bundle_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only fill the main interaction if the handling call is chained (not an additional channel)
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Bundle changes can arrive off the UI thread; the handler re-enters itself
                // synchronously on the dispatcher at Send priority so all party and flag updates,
                // and the PropertyChanged events they raise, happen on the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Bundle_CollectionChanged), sender, e);
            }
            else
            {                
                if (bundle != null && bundle.Interactions != null)
                {
                    if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                    {
                        // When the preview itself leaves the bundle, the reschedule toolbar view
                        // model is handed to every voice interaction that carries an outbound
                        // chain record, so rescheduling stays available after the preview is gone.
                        // Only the first removed preview is handled.
                        foreach (IInteraction removedUIData in e.OldItems)
                        {
                            if (removedUIData is IInteractionPullPreview)
                            {
                                foreach (IInteraction interaction in bundle.Interactions)
                                {
                                    if (interaction is IInteractionVoice)
                                    {
                                        IInteractionVoice voice = interaction as IInteractionVoice;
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

                    // A second interaction in the bundle is taken as the dialled call: with two or
                    // more entries the first voice interaction found becomes the main interaction
                    // of the bundle and of its case, and the rest of the loop is skipped.
                    if (bundle.Interactions.Count >= 2)
                    {
                        foreach (IInteraction interaction in bundle.Interactions)
                        {
                            if (interaction is IInteractionVoice)
                            {
                                voiceInteraction = interaction as IInteractionVoice;

                                if (voiceInteraction == null)
                                {
                                    break;
                                }

                                // If voice interaction, copy view models from preview

                                if (UserData != null && voiceInteraction.UserData != null)
                                {
                                    if (UserData.ContainsKey("OutboundDispositionViewModel"))
                                    {
                                        // The same view model objects are placed in the voice
                                        // interaction's user data, so the disposition and record
                                        // views keep their state when the call takes over.
                                        voiceInteraction.UserData["OutboundDispositionViewModel"] = UserData["OutboundDispositionViewModel"];
                                    }
                                    if (UserData.ContainsKey("OutboundRecordViewModel"))
                                    {
                                        voiceInteraction.UserData["OutboundRecordViewModel"] = UserData["OutboundRecordViewModel"];
                                    }
                                }


                                // Register call made
                                isCallMade = true;
                                
                                // Recomputing with callMade true clears every pre-dial action,
                                // enables mark done, and removes the dummy party and sets
                                // IsHidden, so the preview disappears from the bundle once the
                                // voice call exists.
                                UpdatePossibles(isCallMade, false);                               

                                // If there is a case related to the bundle, affect the main voice interaction to the Case
                                if (!string.IsNullOrEmpty(bundle.CaseId))
                                {
                                    // With a case id but no matching case, only the bundle's main
                                    // interaction is updated.
                                    ICase selrebexCase = interactionManager.GetCaseById(bundle.CaseId);

                                    if (selrebexCase != null)
                                    {
                                        selrebexCase.MainInteraction = voiceInteraction;
                                    }

                                }

                                bundle.MainInteraction = voiceInteraction;

                                // Exit loop watching interactions
                                break;
                            }
                        }
                    }
                }

                
            }
            
         

        }


        /// <summary>
        /// Agent media capacity change handler
        /// </summary>
        /// <param name="sender">The source</param>
        /// <param name="e">The event paramers</param>
        void agent_MediaCapacityChanged(object sender, EventArgs e)
        {
            // Voice capacity feeds IsItPossibleToCallRecord, so every capacity change recomputes
            // all flags with the current call and decline state.
            UpdatePossibles(isCallMade, isDeclineMade);
        }

        private class OutboundDummyParty : InteractionParty
        {
            public OutboundDummyParty()
                : base()
            {
            }
        }
    }
}
