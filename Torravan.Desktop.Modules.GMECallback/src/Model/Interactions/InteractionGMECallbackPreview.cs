/*
 * Models a callback preview interaction whose content comes from event user data.
 * Initialize(eventUserData) copies the event's key-value pairs into a local attached-data
 * collection, flattening the nested display-data and user-data lists, and reads one address per
 * action from the response-options list. UpdatePossibles then decides which actions are offered
 * from three things: whether each address is present, the module's task options and the agent's
 * voice capacity. It runs again when the options are read, when a decline is recorded, when a
 * reschedule changes and when the agent's media capacity changes. The parameterless Initialize
 * subscribes to the capacity event and adds a hidden placeholder customer party whose formatted
 * object becomes the display's main party. Release undoes that subscription and frees the
 * formatted objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Model.DisplayFormat;
using Torravan.Enterprise.Model.ServiceModel;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.GMECallback.Model.Interactions
{
    /// <summary>
    /// Base interaction GME CallBack Preview model for all interaction GME CallBack Preview
    /// </summary>
    class InteractionGMECallbackPreview : Core.Model.Interactions.Interaction, IInteractionGMECallbackPreview
    {
        #region GME fields


        /// <summary>
        /// userData subkey corresponding to the field to set as the call's DisplayData.
        /// </summary>
        private const string EVENT_USERDATA_GME_DISPLAY_DATA_KEY = "display-data";

        /// <summary>
        /// userData subkey corresponding to the field to set as the call's ResponseOptions.
        /// </summary>
        private const string EVENT_USERDATA_GME_RESPONSE_OPTIONS_KEY = "response-options";

        /// <summary>
        /// userData subkey corresponding to the field to set as the call's userData.
        /// </summary>
        private const string EVENT_USERDATA_GME_USER_DATA_KEY = "user-data";

        // User event GMECallback Preview property
        public const string GME_CALLBACK_ACCEPT_ACTION_KEY = "accept";
        /// <summary>
        /// Keys looked up in the response-options list, with the cancel action looked up under its
        /// key exactly as written. Each action entry is itself a nested list whose "url" entry
        /// holds the address stored for that action.
        /// </summary>
        public const string GME_CALLBACK_REJECT_ACTION_KEY = "reject";
        public const string GME_CALLBACK_CANCEL_ACTION_KEY = "xcancel";
        public const string GME_CALLBACK_RESCHEDULE_ACTION_KEY = "reschedule";
        public const string GME_CALLBACK_DONE_ACTION_KEY = "done";
        public const string GME_CALLBACK_URL_ACTION_KEY = "url";

        #endregion


        #region Members

        /// <summary>
        /// The agent may be null. In that case no capacity handler is subscribed and
        /// UpdatePossibles never offers calling the customer, because every branch then sets
        /// IsItPossibleToCallCustomer to false.
        /// </summary>
        private readonly IInteractionManager interactionManager;
        private IAgent agent;

        /// <summary>
        /// Formatted party resolved in the constructor and set as the display's first main party.
        /// It is held here so Release can detach it from this interaction and release it.
        /// </summary>
        private IFormattedParty initialFormattedParty;

        /// <summary>
        /// Backing list for InteractionParties. The property's setter discards assignments, so this
        /// one observable instance stays in place and observers see each add and removal.
        /// </summary>
        private IList<IInteractionParty> interactionParties = new ObservableCollection<IInteractionParty>();

        //Use to initialize attributes of interaction
        private KeyValueCollection attachedData;

        /// <summary>
        /// Stored flags passed back into UpdatePossibles on every recomputation. Once
        /// UpdatePossiblesAfterDecline sets isDeclineMade, it stays set, so later capacity changes
        /// and reschedules keep the declined state.
        /// </summary>
        private bool isCallMade;
        private bool isDeclineMade;
        private bool isItPossibleToMarkDone;
        /// <summary>
        /// Stored and change-notified through InvitationTimeout. Nothing in this class reads it.
        /// </summary>
        private int  invitationTimeout;
        private bool isItPossibleToCallCustomer;
        private bool isItPossibleToDeclineInvitation;
        private bool isItPossibleToRejectInvitation;
        private bool isItPossibleToCancelInvitation;
        private bool caseDataOriginInitializedForScheduledCall = false;


        #region GME Actions

        /// <summary>
        /// Addresses read from response-options. Null or empty means the action is not defined,
        /// which the Is...UrlDefined helpers test. They stay empty until a response-options list
        /// arrives.
        /// </summary>
        private string acceptUrl    = "";
        private string rejectUrl    = "";
        private string cancelUrl    = "";
        private string rescheduleUrl = "";
        private string doneUrl      = "";

        #endregion
        #endregion

        /// <summary>
        /// A constructor for initialization of InteractionGME Task
        /// </summary>
        public InteractionGMECallbackPreview(
            IUnityContainer container,
            IInteractionManager interactionManager,
            IEnterpriseServiceProvider entrepriseService,
            IAgent agent,
            IConfigManager configManager,
            ILogger log,
            IConfigAttachedDataManager configAttachedDataManager) : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // The child logger is created before the first debug line, so that line and every
            // later one log under this interaction's name.
            this.log = log.CreateChildLogger("InteractionGMECallbackPreview");
            this.log.Debug("InteractionGMECallbackPreview()");

            this.interactionManager = interactionManager;
            this.agent = agent;

            //--> Display Format
            IFormattedInteractionGMECallbackPreview formattedObject = container.Resolve<FormattedInteractionGMECallbackPreview>();
            // The display object gets the contextual config manager and the interaction id before
            // it is stored. The FormattedInteractionGMECallbackPreview property casts
            // FormattedObject, so it can only be used after this assignment.
            formattedObject.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedObject;
            FormattedObject.Id = InteractionId;

            // The first main party is resolved separately. Initialize and
            // InitFormattedInteractionGMECallbackPreviewMainParty later release whichever main
            // party is current and set a new one.
            initialFormattedParty = container.Resolve<IFormattedParty>();
            FormattedInteractionGMECallbackPreview.MainPartyFormattedObject = initialFormattedParty;

            // Starts empty so the get, remove and set overrides work before any event data
            // arrives. Entries are added only by Initialize(eventUserData), since SetAttachedData
            // only overwrites keys that already exist.
            attachedData = new KeyValueCollection();
            //<-- Display Format
        }

        #region Public methods

        /// <summary>
        /// Special initialization to add a Dummy party to the callback preview interaction
        /// </summary>
        public override void Initialize()
        {
            // Repeated calls do nothing, so the capacity handler is subscribed and the placeholder
            // party is added only once per interaction.
            if (IsInitialized == true)
            {
                return;
            }

            if (agent != null)
            {
                // Keeps the offered actions in step with the agent's voice capacity. Release
                // removes this same handler.
                agent.MediaCapacityChangedEvent += agent_MediaCapacityChanged;
            }

            IsItPossibleToConsult = false;
            IsItPossibleToGetNextRecord = false;
            base.IsInitialized = true;

            string partyName = "";

            // Hidden placeholder customer party that stands in the party list. UpdatePossibles
            // finds it by its CallbackDummyParty type when it removes it.
            var dummyParty = new CallbackDummyParty();
            dummyParty.Visibility = Visibility.Hidden;
            dummyParty.Name = "DummyParty";
            dummyParty.RelatedInteraction = this;
            dummyParty.InteractionPartyType = InteractionPartyType.Customer;

            // Its formatted object gets an empty display name plus the customer-party format
            // option and default format, and points back to this interaction.
            IFormattedParty dummyHubFormattedParty = container.Resolve<IFormattedParty>();

            (dummyHubFormattedParty).RelatedInteraction = this;
            dummyHubFormattedParty.DisplayName = partyName;
            dummyHubFormattedParty.OptionId = CoreOptions.Default.FormatCustomerParty;
            dummyHubFormattedParty.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

            dummyParty.FormattedObject = dummyHubFormattedParty;

            // Replace the current main party
            if (FormattedInteractionGMECallbackPreview.MainPartyFormattedObject != null)
            {
                // The main party set in the constructor is released before the placeholder's
                // formatted object takes its place.
                FormattedInteractionGMECallbackPreview.MainPartyFormattedObject.Release();
            }
            FormattedInteractionGMECallbackPreview.MainPartyFormattedObject = dummyParty.FormattedObject;

            // Goes through the property, which returns the backing observable list, so observers
            // see the placeholder being added.
            InteractionParties.Add(dummyParty);
        }

        /// <summary>
        /// Unsubscribes from capacity events, detaches and releases the initial formatted party,
        /// and releases the current main party. The base interaction is released last, after this
        /// class's own objects.
        /// </summary>
        public override void Release()
        {
            log.Debug("[.ML.] Release... ");

            if (agent != null)
            {
                agent.MediaCapacityChangedEvent -= agent_MediaCapacityChanged;
            }

            if (initialFormattedParty != null)
            {
                ((IFormattedPartyInformation)initialFormattedParty).RelatedInteraction = null;
                ((IFormattedObject)initialFormattedParty).Release();

                initialFormattedParty = null;
            }

            if (FormattedInteractionGMECallbackPreview.MainPartyFormattedObject != null)
                FormattedInteractionGMECallbackPreview.MainPartyFormattedObject.Release();

            // Release base interaction
            base.Release();
        }
        #endregion


        #region IInteraction Members

        #region Base info

        public override string Type
        {
            get
            {
                return "InteractionGMECallbackPreview";
            }
        }


        #endregion


        /// <summary>
        /// The empty setter means the base class cannot replace the list. Parties change only by
        /// adding to or removing from the returned instance.
        /// </summary>
        public override IList<IInteractionParty> InteractionParties
        {
            get { return interactionParties; }
            protected set { }
        }


        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        /// <summary>
        /// Gets or sets this interaction DisplayFormat
        /// </summary>
        public override IFormattedObject FormattedObject
        {
            get;
            protected set;
        }

        #region Attached Data

        /// <summary>
        /// Returns the live collection rather than a copy, so changes a caller makes show up in
        /// this interaction's attached data.
        /// </summary>
        public override KeyValueCollection GetAllAttachedData()
        {
            log.Debug("[.GMECallback.] GetAllAttachedData");
            return attachedData;
        }

        public override object GetAttachedData(string key)
        {
            log.Debug("[.GMECallback.] GetAttachedData");
            // Returns null both for an absent key and for a key stored with a null value, so
            // callers cannot tell the two apart.
            return attachedData != null && attachedData.ContainsKey(key) ? attachedData[key] : null;
        }

        public override bool RemoveAttachedData(string key)
        {
            log.Debug("[.GMECallback.] RemoveAttachedData");
            // Returns true only when the key existed and was removed. An absent key, or a null
            // collection, returns false.
            if (attachedData != null && attachedData.ContainsKey(key))
            {
                attachedData.Remove(key);
                return true;
            }
            return false;
        }

        public override bool SetAttachedData(string key, object value)
        {
            // Only overwrites existing keys. A key that is not present yet returns false and
            // nothing is added.
            if (attachedData != null && attachedData.ContainsKey(key))
            {
                attachedData[key] = value;
                return true;
            }

            return false;
        }

        public override bool SetAttachedData(KeyValueCollection attacheddata)
        {
            return false;
        }
        #endregion

        #region Inbound
        public override bool IsRestoring
        {
            get
            {
                return isRestoring;
            }

            set
            {
                // Also notifies IsItPossibleToMarkDone, so anything bound to it re-reads the value
                // whenever restoring changes, even though that value is not touched here.
                if (isRestoring != value)
                {
                    isRestoring = value;
                    OnPropertyChanged("IsRestoring");
                    OnPropertyChanged("IsItPossibleToMarkDone");
                }
            }
        }

        public override bool IsItPossibleToMarkDone
        {
            get
            {
                return isItPossibleToMarkDone;
            }

            set
            {
                // Notifies only on a real change. UpdatePossibles sets this flag on every run, and
                // repeated equal values raise nothing.
                if (value != isItPossibleToMarkDone)
                {
                    isItPossibleToMarkDone = value;
                    OnPropertyChanged("IsItPossibleToMarkDone");
                }
            }
        }
        #endregion


        public override bool IsDispositionTypeDisplayed(string dispositionType)
        {
            // The OutboundDisposition type is hidden for this interaction, and every other type is
            // left to the base class.
            if (dispositionType == "OutboundDisposition")
                return false;
            else
                return base.IsDispositionTypeDisplayed(dispositionType);
        }

        #endregion

        #region Notification GME properties

        public int InvitationTimeout
        {
            get
            {
                return invitationTimeout;
            }

            set
            {
                // Notification is raised only when the value differs from the stored one.
                if (invitationTimeout != value)
                {
                    invitationTimeout = value;
                    OnPropertyChanged("InvitationTimeout");
                }
            }
        }

        public bool IsItPossibleToCallCustomer
        {
            get
            {
                return isItPossibleToCallCustomer;
            }

            set
            {
                // Also notifies State whenever the call option flips, so anything showing the
                // interaction's state re-reads it.
                if (value != isItPossibleToCallCustomer)
                {
                    isItPossibleToCallCustomer = value;
                    OnPropertyChanged("IsItPossibleToCallCustomer");
                    OnPropertyChanged("State");
                }
            }
        }

        public bool IsItPossibleToDeclineInvitation
        {
            get
            {
                return isItPossibleToDeclineInvitation;
            }

            set
            {
                if (value != isItPossibleToDeclineInvitation)
                {
                    isItPossibleToDeclineInvitation = value;
                    OnPropertyChanged("IsItPossibleToDeclineInvitation");
                }
            }
        }

        public bool IsItPossibleToRejectInvitation
        {
            get
            {
                return isItPossibleToRejectInvitation;
            }

            set
            {
                if (value != isItPossibleToRejectInvitation)
                {
                    isItPossibleToRejectInvitation = value;
                    OnPropertyChanged("IsItPossibleToRejectInvitation");
                }
            }
        }

        public bool IsItPossibleToCancelInvitation
        {
            get
            {
                return isItPossibleToCancelInvitation;
            }

            set
            {
                if (value != isItPossibleToCancelInvitation)
                {
                    isItPossibleToCancelInvitation = value;
                    OnPropertyChanged("IsItPossibleToCancelInvitation");
                }
            }
        }

        public bool CaseDataOriginInitializedForScheduledCall
        {
            get
            {
                return caseDataOriginInitializedForScheduledCall;
            }

            set
            {
                // Notifies only when the value changes. Nothing in this class reads this flag.
                if ( caseDataOriginInitializedForScheduledCall != value)
                {
                    caseDataOriginInitializedForScheduledCall = value;
                    OnPropertyChanged("CaseDataOriginInitializedForScheduledCall");
                }
            }
        }

        #endregion

        #region GME attached data

        /// <summary>
        /// Copies event user data into attachedData and calls OnRefreshAttachedData once at the
        /// end, but not when eventUserData is null. For example, {display-data: {Name: n},
        /// response-options: {accept: {url: a}}, Origin: o} adds Name and Origin to attachedData
        /// and sets acceptUrl to a. The same key arriving from both nested lists or from the top
        /// level is added again, and the result then depends on KeyValueCollection.Add.
        /// </summary>
        public void Initialize(Platform.Commons.Collections.KeyValueCollection eventUserData)
        {
            if (eventUserData == null)
            {
                return;
            }
            // Nested display-data and user-data lists are flattened into the attached data
            foreach (String key in eventUserData.Keys)
            {
                // Entries of the display-data and user-data lists are stored under their own
                // subkeys, not under the list's key. If the value is not a list,
                // GetAsKeyValueCollection's null result makes the key contribute nothing.
                if (EVENT_USERDATA_GME_DISPLAY_DATA_KEY.Equals(key) || EVENT_USERDATA_GME_USER_DATA_KEY.Equals(key))
                {
                    Platform.Commons.Collections.KeyValueCollection userDataHasGMEUserData = eventUserData.GetAsKeyValueCollection(key);
                    if (userDataHasGMEUserData != null)
                    {
                        foreach (string subKey in userDataHasGMEUserData.Keys)
                        {
                            System.Object userDataObject = userDataHasGMEUserData[subKey];
                            // A nested list value is converted to the enterprise collection type
                            // before it is stored. The null check sends null subvalues to the else
                            // branch, where they are stored as null.
                            if (userDataObject != null && userDataObject is Platform.Commons.Collections.KeyValueCollection)
                            {
                                Platform.Commons.Collections.KeyValueCollection userDataObjectKeyValueCollection = userDataObject as Platform.Commons.Collections.KeyValueCollection;
                                if (userDataObjectKeyValueCollection != null)
                                {
                                    attachedData.Add(subKey, KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(userDataObjectKeyValueCollection));
                                }
                            }
                            else
                            {
                                attachedData.Add(subKey, userDataHasGMEUserData[subKey]);
                            }
                        }
                    }
                }
                else if (EVENT_USERDATA_GME_RESPONSE_OPTIONS_KEY.Equals(key))
                {
                    // Response options are not stored as attached data. They only set the action
                    // addresses and recompute the offered actions.
                    Platform.Commons.Collections.KeyValueCollection responseOptions = eventUserData.GetAsKeyValueCollection(key);
                    InitPossibleActions(responseOptions);
                }
                else
                {
                    System.Object userDataObject = eventUserData[key];
                    // Top-level keys follow the same rule as nested ones: list values are
                    // converted and anything else, including null, is stored as it is.
                    if (userDataObject != null && userDataObject is Platform.Commons.Collections.KeyValueCollection)
                    {
                        Platform.Commons.Collections.KeyValueCollection userDataObjectKeyValueCollection = userDataObject as Platform.Commons.Collections.KeyValueCollection;
                        if (userDataObjectKeyValueCollection != null)
                        {
                            attachedData.Add(key, KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(userDataObjectKeyValueCollection));
                        }
                    }
                    else
                    {
                        attachedData.Add(key, eventUserData[key]);
                    }
                }
            }

            log.Debug("[.GMECallback.] Initialize... calls OnRefreshAttachedData");

            // Runs after every key is processed, including when eventUserData has no keys at all.
            OnRefreshAttachedData();
        }

        /// <summary>
        /// A null list returns before any address is reset, so earlier addresses and offered
        /// actions stay as they were. Otherwise all five addresses are overwritten, with empty for
        /// missing ones, and UpdatePossibles runs with the stored flags.
        /// </summary>
        private void InitPossibleActions(Platform.Commons.Collections.KeyValueCollection responseOptions)
        {
            log.Debug("[.GMECallback.] InitPossibleActions...");
            if (responseOptions == null)
            {
                return;
            }

            acceptUrl = getActionUrl(GME_CALLBACK_ACCEPT_ACTION_KEY, responseOptions);
            log.Debug("[.GMECallback.] ... acceptUrl... : " + acceptUrl );

            rejectUrl = getActionUrl(GME_CALLBACK_REJECT_ACTION_KEY, responseOptions);
            log.Debug("[.GMECallback.] ... rejectUrl... : " + rejectUrl );

            cancelUrl = getActionUrl(GME_CALLBACK_CANCEL_ACTION_KEY, responseOptions);
            log.Debug("[.GMECallback.] ... cancelUrl... : " + cancelUrl );

            rescheduleUrl = getActionUrl(GME_CALLBACK_RESCHEDULE_ACTION_KEY, responseOptions);
            log.Debug("[.GMECallback.] ... rescheduleUrl... : " + rescheduleUrl );

            doneUrl = getActionUrl(GME_CALLBACK_DONE_ACTION_KEY, responseOptions);
            log.Debug("[.GMECallback.] ... doneUrl... : " + doneUrl );
            UpdatePossibles(isCallMade, isDeclineMade);

        }

        /// <summary>
        /// Returns the "url" entry of the named action's nested list. It returns empty when the
        /// list, the action, the nested list or its url entry is missing, and also when a lookup
        /// throws, in which case the exception is logged at debug level. For example, with {reject:
        /// {url: r}}, asking for reject returns r and asking for accept returns empty.
        /// </summary>
        private string getActionUrl(string actionKey, Platform.Commons.Collections.KeyValueCollection actionsKv)
        {
            if (actionsKv == null)
            {
                return "";
            }

            try
            {
                if (actionsKv.ContainsKey(actionKey))
                {
                    Platform.Commons.Collections.KeyValueCollection action = actionsKv.GetAsKeyValueCollection(actionKey);
                    if (action != null)
                    {
                        if (action.ContainsKey(GME_CALLBACK_URL_ACTION_KEY))
                         {
                             return action.GetAsString(GME_CALLBACK_URL_ACTION_KEY);
                         }
                     }
                }
            }
            catch(Exception ae)
            {
                log.Debug("[.GMECallback.] Exception during init of Action Url... " + ae);
            }

            return "";
        }

        private bool IsAcceptUrlDefined()
        {
            // Null and empty both count as undefined, so a url entry whose value is null leaves
            // the action unavailable.
            return (string.IsNullOrEmpty(acceptUrl) == false);
        }

        private bool IsRejectUrlDefined()
        {
            return (string.IsNullOrEmpty(rejectUrl) == false);
        }

        private bool IsCancelUrlDefined()
        {
            return  (string.IsNullOrEmpty(cancelUrl) == false);
        }

        private bool IsRescheduleUrlDefined()
        {
            return (string.IsNullOrEmpty(rescheduleUrl) == false);
        }

        private bool IsDoneUrlDefined()
        {
            return (string.IsNullOrEmpty(doneUrl) == false);
        }

        /// <summary>
        /// The getters return the stored addresses as they are, which is empty when the action was
        /// not defined or the options were never read.
        /// </summary>
        public string GetAcceptUrl()
        {
            return acceptUrl;
        }

        public string GetRejectUrl()
        {
            return rejectUrl;
        }

        public string GetCancelUrl()
        {
            return cancelUrl;
        }

        public string GetRescheduleUrl()
        {
            return rescheduleUrl;
        }

        public string GetDoneUrl()
        {
            return doneUrl;
        }

        public bool IsCallInProgress()
        {
            return isCallMade;
        }


        #endregion

        #region Interaction manipulations

        /// <summary>
        /// This method update the state of the interaction
        /// </summary>
        private void UpdatePossibles(bool callMade, bool declineMade)
        {
            // Update attributes
            if (callMade == true)
            {
                // A call or a decline turns off calling, canceling and rejecting, marks the
                // interaction idle and allows marking it done. The two branches set the same
                // values, and the call branch wins when both flags are set.
                IsItPossibleToCallCustomer = false;
                IsItPossibleToCancelInvitation = false;
                IsItPossibleToRejectInvitation = false;

                IsIdle = true;
                IsItPossibleToMarkDone = true;
            }
            else if (declineMade == true)
            {
                IsItPossibleToCallCustomer = false;
                IsItPossibleToCancelInvitation = false;
                IsItPossibleToRejectInvitation = false;

                IsIdle = true;
                IsItPossibleToMarkDone = true;
            }
            else
            {
                // With neither flag set, calling needs three things: an accept address, the
                // canMakeCall task option and voice capacity on the agent. For example, with an
                // address, the option true and no voice capacity, the result is false, and the
                // capacity handler recomputes it once capacity returns.
                if (agent != null)
                {
                    IsItPossibleToCallCustomer = IsAcceptUrlDefined() &&
                                                 GMECallbackOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] &&
                                                 agent.HasMediaCapacity("voice");
                }
                else
                {
                    IsItPossibleToCallCustomer = false;
                }

                // Rejecting needs both a reject address and the canRejectInvitation task option.
                // Either one missing gives false.
                IsItPossibleToRejectInvitation = IsRejectUrlDefined() &&
                                                 GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRejectInvitation"];

                IsItPossibleToCancelInvitation = IsCancelUrlDefined();

                IsItPossibleToCancelInvitation = false;

                // Until a call or decline is recorded, the interaction is not idle and cannot be
                // marked done.
                IsIdle = false;
                IsItPossibleToMarkDone = false;
            }

            // The placeholder is removed while iterating a copy of the list, because removing
            // items from InteractionParties while enumerating it directly would throw.
            if (isCallMade == true)
            {
                // Remove the dummy party
                List<IInteractionParty> originalPartiesList = new List<IInteractionParty>(InteractionParties);

                foreach (IInteractionParty dummyParty in originalPartiesList)
                {
                    if (dummyParty is CallbackDummyParty)
                    {
                        // The interaction is marked hidden when the placeholder is found. The
                        // placeholder's formatted object is detached from this interaction and
                        // released before the party itself is released.
                        IsHidden = true;
                        InteractionParties.Remove(dummyParty);

                        if (dummyParty.FormattedObject != null)
                        {
                            if (dummyParty.FormattedObject is IFormattedParty)
                            {
                                ((IFormattedParty)dummyParty.FormattedObject).RelatedInteraction = null;
                            }

                            dummyParty.FormattedObject.Release();
                        }

                        dummyParty.Release();
                    }
                }
            }
        }

        /// <summary>
        /// The flag is recorded before recomputing, so every later recomputation, from capacity
        /// changes or reschedules, keeps the declined state.
        /// </summary>
        public void UpdatePossiblesAfterDecline()
        {
            isDeclineMade = true;
            UpdatePossibles(false, true);
        }

        /*
        * This method updates the available actions after a rescheduling new value
        */
        public void  UpdatePossiblesAfterRescheduledChanged()
        {
            // A reschedule passes the stored call and decline flags, so the actions are recomputed
            // from the addresses and options unless a call or decline is already flagged.
            UpdatePossibles(isCallMade, isDeclineMade);
        }

        /// <summary>
        /// Replaces the display's main party with a new formatted party whose name is the given
        /// phone number, releasing the previous one first. Unlike Initialize, it adds nothing to
        /// InteractionParties and sets no format option.
        /// </summary>
        public void InitFormattedInteractionGMECallbackPreviewMainParty(string phoneNumber)
        {
            log.Debug("[.GMECallback.] InitFormattedInteractionGMECallbackPreviewMainParty with " + phoneNumber);

            IFormattedParty callMadeFormattedParty = container.Resolve<IFormattedParty>();
            (callMadeFormattedParty).RelatedInteraction = this;
            callMadeFormattedParty.DisplayName = phoneNumber;

            // Replace the current main party
            if (FormattedInteractionGMECallbackPreview.MainPartyFormattedObject != null)
            {
                FormattedInteractionGMECallbackPreview.MainPartyFormattedObject.Release();
            }
            FormattedInteractionGMECallbackPreview.MainPartyFormattedObject = callMadeFormattedParty;
        }
        #endregion



        #region Properties
        /// <summary>
        /// Gets the display format of this callback preview interaction
        /// </summary>
        private IFormattedInteractionGMECallbackPreview FormattedInteractionGMECallbackPreview
        {
            get
            {
                // The as-cast yields null when FormattedObject is unset or does not implement this
                // interface.
                return FormattedObject as IFormattedInteractionGMECallbackPreview;
            }

        }
        #endregion

        /// <summary>
        /// Recomputes the offered actions with the stored flags whenever the agent's media capacity
        /// changes. This is the only path by which regained voice capacity re-enables calling the
        /// customer.
        /// </summary>
        private void agent_MediaCapacityChanged(object sender, EventArgs e)
        {
            UpdatePossibles(isCallMade, isDeclineMade);
        }

        /// <summary>
        /// Used to mark a callback party as a place holder.
        /// </summary>
        private class CallbackDummyParty : InteractionParty
        {

        }
    }
}
