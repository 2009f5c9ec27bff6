/*
 * Models a callback interaction in the agent desktop on top of the open-media interaction. It
 * tracks whether the agent may dial the customer's number or mark the callback done, based on
 * whether a voice call is linked, the callback was declined or rescheduled, and the agent's voice
 * capacity. While no voice call belonging to this callback sits in the bundle, a placeholder
 * customer party stands in the party list; bundle collection events add or remove it. Initialize
 * must run before Update can add that party, since Initialize creates it; Release unhooks the
 * agent and bundle events and releases the formatted objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Callback.Model.DisplayFormat;

using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    internal partial class InteractionCallback : InteractionOpenMedia, IInteractionCallback
    {
        /// <summary>
        /// Read by Update for the auto-dial and auto-answer switches; Update rebuilds it if it is
        /// null, and Release sets it to null.
        /// </summary>
        protected CallbackOptions callbackOptions;
        /// <summary>
        /// The voice call currently linked to this callback, set only through SetVoiceInteraction;
        /// assigning the same reference again returns early there, so a call is never counted
        /// twice.
        /// </summary>
        private IInteractionVoice voiceInteraction;
        private IAgent agent;
        /// <summary>
        /// Formatted party built in the constructor; it serves as the main party display until
        /// AddDummyParty swaps in the placeholder's own formatted party.
        /// </summary>
        private IFormattedParty initialformattedParty;
        /// <summary>
        /// Null until Initialize creates it; AddDummyParty reuses this one instance each time the
        /// placeholder goes back into the party list.
        /// </summary>
        private CallbackDummyParty dummyParty;
        /// <summary>
        /// Counts voice interactions linked through SetVoiceInteraction and is never reset here;
        /// once it is above zero, mark done is allowed whenever no call is in progress.
        /// </summary>
        private int nbCallMade;
        /// <summary>
        /// True from linking a voice call until UpdatePossiblesAfterCallDisconnected; it is what
        /// IsCallInProgress reports.
        /// </summary>
        private bool isCallMade;
        /// <summary>
        /// Set only by UpdatePossiblesAfterDecline and never cleared afterwards, so a declined
        /// callback stays blocked from dialing whenever the capacity handler recomputes.
        /// </summary>
        private bool isDeclineMade;
        private IInteractionsBundle bundle;
        private bool isItPossibleToCallNumber;
        private bool isItPossibleToMarkDone;
        private bool autoDial;
        private bool isRescheduled;
        private bool isRescheduleInProgress;

        #region Constructors
        /// <summary>
        /// Builds the callback's formatted object and the initial main party from the container,
        /// and reads the callback options through the contextual configuration.
        /// </summary>
        public InteractionCallback(
            IUnityContainer container,
            Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager interactionManager,
            IEnterpriseServiceProvider entrepriseService,
            IAgent agent,
            IConfigManager configManager,
            ILogger log,
            IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            this.log = log.CreateChildLogger("InteractionCallback");
            this.log.Debug("InteractionCallback()");

            openMediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
            this.agent = agent;

            // The formatted object takes the contextual config manager and the interaction id, so
            // its display follows this interaction's own settings.
            IFormattedInteractionCallback formattedInteraction = container.Resolve<IFormattedInteractionCallback>() as IFormattedInteractionCallback;
            formattedInteraction.ConfigManager = this.ContextualConfigManager;
            FormattedObject = formattedInteraction;
            FormattedObject.Id = this.InteractionId;


            // The initial party points back to this interaction and is shown as the main party
            // until a placeholder replaces it.
            initialformattedParty = container.Resolve<IFormattedParty>();
            initialformattedParty.RelatedInteraction = this;
            FormattedInteractionCallback.MainPartyFormattedObject = initialformattedParty;

            callbackOptions = CallbackOptions.CreateNewInstance(this.ContextualConfigManager);
        }

        /// <summary>
        /// Typed view of FormattedObject; it yields null if the formatted object is not a callback
        /// formatted object.
        /// </summary>
        private IFormattedInteractionCallback FormattedInteractionCallback
        {
            get
            {
                return FormattedObject as IFormattedInteractionCallback;
            }
        }


        /// <summary>
        /// Raises IsItPossibleToMarkDone as well, because that getter answers false while
        /// restoring, whatever value is stored.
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

        #endregion

        #region Dummy Party Methods

        /// <summary>
        /// Puts the placeholder customer party into the party list unless one is already there, and
        /// makes it the main party display. It does nothing before Initialize, because dummyParty
        /// is null until then.
        /// </summary>
        private void AddDummyParty()
        {
            log.Debug("[.Callback.] AddDummyParty... " + this);

            if (!IsInitialized)
            {
                log.Debug("[.Callback.] AddDummyParty... !IsInitialized return!");
                return;
            }

            bool found = false;

            // Scans a snapshot of the party list for any existing placeholder, so repeated calls
            // leave at most one in the list.
            List<IInteractionParty> copyInteractionParties = new List<IInteractionParty>(InteractionParties);
            foreach (IInteractionParty p in copyInteractionParties)
            {
                if (p is CallbackDummyParty)
                {
                    found = true;
                    log.Debug("[.Callback.] AddDummyParty... dummy party already in parties");
                    break;
                }
            }

            if (!found)
            {
                // Each re-add after a removal gets a fresh name, such as "DummyParty" followed by
                // a new 36-character GUID, so an earlier entry keyed by the old name never
                // clashes.
                dummyParty.Name = "DummyParty" + Guid.NewGuid().ToString(); // Must be unique. Will be used as id for Dictionary.

                // The phone number comes from the enterprise callback's CbPhoneNumber first and
                // from the attached data only when that is empty. The same fallback appears in
                // Initialize. If both are missing, the display name ends up null.
                string phoneNumber = "";
                if (EntrepriseCallbackInteractionCurrent != null)
                {
                    phoneNumber = EntrepriseCallbackInteractionCurrent.CbPhoneNumber; // Get CallbackPhoneNumber = the customer's phone number
                }
                if (string.IsNullOrEmpty(phoneNumber))
                {
                    // callback created out of CCW
                    phoneNumber = GetAttachedData("WCB_CUSTOMER_NUMBER") as string; // Set by the callback wizard
                }

                // A new formatted party is built on every add, using the customer party format
                // options, so a placeholder re-added after removal never reuses a released
                // formatted object.
                IFormattedParty formattedDummyParty = container.Resolve<IFormattedParty>();
                formattedDummyParty.RelatedInteraction = this;
                formattedDummyParty.DisplayName = phoneNumber;
                formattedDummyParty.OptionId = CoreOptions.Default.FormatCustomerParty;
                formattedDummyParty.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
                dummyParty.FormattedObject = formattedDummyParty;

                //-> The dummy party is used to display Customer info.
                // ContactId is set here so ContactCustomerInformation cmd can call right FormattedContact.
                string contactId = GetAttachedData("ContactId") as string;
                // The contact id is copied only when present, so a placeholder without a contact
                // keeps whatever UserData it already had.
                if (!string.IsNullOrEmpty( contactId))
                {
                    dummyParty.UserData["ContactId"] = GetAttachedData("ContactId") as string;
                    log.Debug("[.Callback.] AddDummyParty... dummyParty.UserData[ContactId] = " + dummyParty.UserData["ContactId"]);
                }
                
                SetCustomerInformation(dummyParty);


                // The previous main party display, at first the initial formatted party, is
                // released before it is replaced.
                if (FormattedInteractionCallback.MainPartyFormattedObject != null)
                    FormattedInteractionCallback.MainPartyFormattedObject.Release();

                FormattedInteractionCallback.MainPartyFormattedObject = dummyParty.FormattedObject;


                log.Debug("[.Callback.Party.] AddDummyParty... dummy party NOT found... added it!");

                // The party is added only after its formatted object and data are set, and the
                // interaction is then unhidden.
                InteractionParties.Add(dummyParty);

                IsHidden = false;
            }
        }

        /// <summary>
        /// Removes every placeholder party in the list, clearing each one's back-reference before
        /// releasing its formatted object, and hides the interaction.
        /// </summary>
        private void RemoveDummyParty()
        {
            log.Debug("[.Callback.] RemoveDummyParty... " + this);

            // Iterating a copy lets Remove run inside the loop without changing the sequence being
            // enumerated.
            List<IInteractionParty> copyInteractionParties = new List<IInteractionParty>(InteractionParties);
            foreach (IInteractionParty p in copyInteractionParties)
            {
                if (p is CallbackDummyParty)
                {
                    log.Debug("[.Callback.Party.] RemoveDummyParty... dummy party found... remove it!!");
                    InteractionParties.Remove(p);

                    if (p.FormattedObject != null)
                    {
                        if (p.FormattedObject is IFormattedParty)
                        {
                            (p.FormattedObject as IFormattedParty).RelatedInteraction = null;
                        }
                        p.FormattedObject.Release();
                    }

                    IsHidden = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Typed view of the enterprise interaction; it is null when no current enterprise
        /// interaction is a callback, and callers check for that.
        /// </summary>
        public ICallbackInteraction EntrepriseCallbackInteractionCurrent
        {
            get
            {
                return EntrepriseInteractionCurrent as ICallbackInteraction;
            }
        }

        #region CallbackInteraction specific
        /// <summary>
        /// Replacing the bundle moves the collection-changed subscription from the old bundle's
        /// interactions to the new one's, so only the current bundle drives placeholder add and
        /// remove.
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
                    // Unsubscribing before the swap stops a released bundle from still calling
                    // Bundle_CollectionChanged.
                    if ((bundle != null) && (bundle.Interactions != null))
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);

                    bundle = value;

                    if ((bundle != null) && (bundle.Interactions != null))
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Can Call &lt;=&gt; the Callback is Ready and The Agent is able to Transfer the call to the BackCallDN
        /// </summary>
        public bool IsItPossibleToCallNumber
        {
            // Computed by UpdatePossibles; the setter raises a change only when the value differs.
            get
            {
                return isItPossibleToCallNumber;
            }

            set
            {
                if (value != isItPossibleToCallNumber)
                {
                    isItPossibleToCallNumber = value;
                    OnPropertyChanged("IsItPossibleToCallNumber");
                }
            }
        }

        /// <summary>
        /// Reports false while IsRestoring is true; the setter still stores the raw value, which
        /// shows again once restoring ends.
        /// </summary>
        public override bool IsItPossibleToMarkDone
        {
            get
            {
                if (IsRestoring)
                    return false;
                else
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
        /// Set to true by Update when the auto-dial option is on as the callback is presented;
        /// nothing here sets it back to false.
        /// </summary>
        public bool AutoDial
        {
            get
            {
                return autoDial;
            }

            set
            {
                if (autoDial != value)
                {
                    autoDial = value;
                    OnPropertyChanged("AutoDial");
                }
            }
        }
        #endregion

        #region Rescheduled Status
        /// <summary>
        /// Also raises State so displays bound to state refresh. It does not recompute the
        /// possibles itself; UpdatePossiblesAfterRescheduledChanged does that.
        /// </summary>
        public bool IsRescheduled
        {
            get
            {
                return isRescheduled;
            }

            set
            {
                if (isRescheduled != value)
                {
                    isRescheduled = value;
                    OnPropertyChanged("IsRescheduled");
                    OnPropertyChanged("State");
                }
            }
        }


        /// <summary>
        /// Like IsRescheduled, a change also raises State.
        /// </summary>
        public bool IsRescheduleInProgress
        {
            get
            {
                return isRescheduleInProgress;
            }

            set
            {
                if (isRescheduleInProgress != value)
                {
                    isRescheduleInProgress = value;
                    OnPropertyChanged("IsRescheduleInProgress");
                    OnPropertyChanged("State");
                }
            }
        }
        #endregion

        /// <summary>
        /// True from SetVoiceInteraction with a call until UpdatePossiblesAfterCallDisconnected.
        /// </summary>
        public bool IsCallInProgress()
        {
            return isCallMade;
        }

        /// <summary>
        /// The decline flag is kept for later recomputations. With callMade false and declineMade
        /// true, dialing becomes impossible and mark done becomes possible.
        /// </summary>
        public void UpdatePossiblesAfterDecline()
        {
            log.Debug("[.Callback.] UpdatePossiblesAfterDecline...");
            isDeclineMade = true;
            UpdatePossibles(false, isDeclineMade);
        }

        /// <summary>
        /// Order matters: the possibles are recomputed first, then the voice call's disposition is
        /// applied, and the voice link is dropped last, which may adopt the call's contact id.
        /// Example: after one call, nbCallMade is 1, so mark done turns true and dialing turns true
        /// if voice capacity remains.
        /// </summary>
        public void UpdatePossiblesAfterCallDisconnected(IDispositionCodeValue voiceDCValue)
        {
            log.Debug("[.Callback.] UpdatePossiblesAfterCallDisconnected...");
            isCallMade = false;
            UpdatePossibles(isCallMade, false);
            SetDispositionCode(voiceDCValue);
            SetVoiceInteraction(null); // remove vocie interaction.
        }

        /// <summary>
        /// Applies a disposition value only when it differs by reference from the current
        /// selection; a null value is passed on as a null name. Nothing happens when no disposition
        /// code exists.
        /// </summary>
        void SetDispositionCode( IDispositionCodeValue newDCValue)
        {
            
            if(DispositionCode !=null)
            {
                IDispositionCodeValue currentDC = DispositionCode.SelectedDispositionCodeValue;

                log.Debug("[.Callback.DC.] " + this + " SetDispositionCode... currentDC: " + ((currentDC == null) ? "null" : currentDC.Name) + ", newDC: " +
                    ((newDCValue == null) ? "null" : newDCValue.Name));

                if (currentDC == newDCValue)
                {
                    log.Debug("[.Callback.DC.] " + this + " SetDispositionCode... currentDC = newDCValue... Nothing to do! ");
                }
                else
                {
                    log.Debug("[.Callback.DC.] " + this + " SetDispositionCode... currentDC != newDCValue... Apply new DC! ");
                    string newDCValueName = null;
                    if (newDCValue != null)
                        newDCValueName = newDCValue.Name;
                    SelectDispositionCodeSetAttachedData(newDCValueName);
                }
            }
            else
            {
               log.Debug("[.Callback.DC.] SetDispositionCode... nothing because DispositionCode == null");
            }

            
        }

        /// <summary>
        /// Recomputes with the current call flag and declineMade passed as false, so a reschedule
        /// alone can enable mark done.
        /// </summary>
        public void UpdatePossiblesAfterRescheduledChanged()
        {
            log.Debug("[.Callback.] UpdatePossiblesAfterRescheduledChanged...");
            UpdatePossibles(isCallMade, false);
        }

        /// <summary>
        /// The number can be called while no call is in progress, the callback is not declined and
        /// the agent has voice capacity; it can be marked done once no call is in progress and a
        /// call was made, or it was declined or rescheduled.
        /// </summary>
        private void UpdatePossibles(bool callMade, bool declineMade)
        {
            // Example: no call, no decline, nbCallMade 0, not rescheduled, agent has voice
            // capacity, so dialing is true and mark done is false. After the first call
            // disconnects, nbCallMade is 1, so both become true.
            IsItPossibleToCallNumber = !callMade && !declineMade && agent != null && agent.HasMediaCapacity("voice");
            IsItPossibleToMarkDone = !callMade && (nbCallMade > 0 || declineMade || IsRescheduled);
        }

        /// <summary>
        /// Links or unlinks the voice call made for this callback. Linking counts the call, blocks
        /// dialing and mark done, makes the call the main interaction of the bundle and its case,
        /// and starts the active customer session command.
        /// </summary>
        public void SetVoiceInteraction(IInteractionVoice voice)
        {
            if (voiceInteraction == voice)
            {
                log.Debug("[.Callback.] ... SetVoiceInteraction same voice... return!");
                return;
            }
            log.Debug("[.Callback.] ... SetVoiceInteraction Callback: " + this + ", voice: " + voice);

            // When unlinking, if the voice call carries a non-empty contact id different from the
            // callback's, the callback adopts it. The UCS interaction is then reassigned to that
            // contact, but only when the command exists and UserData holds
            // Contact.InteractionUCSId.
            if ((voice == null) && (voiceInteraction != null))
            {
                // remove voiceinteraction
                string currentCallbackContactId = GetAttachedData("ContactId") as string;
                string currentContactVoiceId = (voiceInteraction as IInteraction).GetAttachedData("ContactId") as string;
                log.Debug("[.Callback.] ... SetVoiceInteraction... CurrentContactVoice = " + currentContactVoiceId + ", CurrentCallbackContact: " + currentCallbackContactId);

                if (!string.IsNullOrEmpty(currentContactVoiceId) && (currentCallbackContactId != currentContactVoiceId))
                {
                    SetAttachedData("ContactId", currentContactVoiceId);
                    log.Debug("[.Callback.] ... SetVoiceInteraction... SetAttachedData ContactId = CurrentContactVoiceId = " + currentContactVoiceId);

                    ICommandManager commandManager = container.Resolve<ICommandManager>() as ICommandManager;
                    IChainOfCommand c = commandManager.GetChainOfCommandByName("ContactAssignInteractionToContact");
                    if ( (c != null) && UserData.ContainsKey("Contact.InteractionUCSId"))
                    {
                        log.Debug("[.Callback.] ... SetVoiceInteraction... calls ContactAssignInteractionToContact");
                        IDictionary<string, object> cmdParams = new Dictionary<string, object>();
                        cmdParams["DestinationContactId"] = currentContactVoiceId;
                        cmdParams["ContactIdBeforeMerge"] = currentCallbackContactId;
                        cmdParams["UCSInteractionId"] = UserData["Contact.InteractionUCSId"];
                        c.Execute(cmdParams);
                    }
                    
                }
            }

            // The field is updated before the counters, so a null argument only clears the link
            // and leaves nbCallMade unchanged.
            voiceInteraction = voice;
            if (voiceInteraction != null)
            {
                nbCallMade++;

                isCallMade = true;
                UpdatePossibles(isCallMade, false);

                if ( bundle != null)
                {
                    // The case is looked up only when the bundle has a case id, and updated only
                    // if it is found.
                    if (!string.IsNullOrEmpty(bundle.CaseId))
                    {
                        ICase currentCase = interactionManager.GetCaseById(bundle.CaseId);
                        if (currentCase != null)
                        {
                            currentCase.MainInteraction = voiceInteraction;
                        }
                    }
                    bundle.MainInteraction = voiceInteraction;
                }

                log.Debug("[.Callback.] SetVoiceInteraction... calls ...ActiveCustomerSession cmd");
                ICommandManager commandManager = container.Resolve<ICommandManager>() as ICommandManager;
                IChainOfCommand c = commandManager.GetChainOfCommandByName("InteractionCallbackActiveCustomerSession");
                
                // The session command runs asynchronously with this callback as its parameter, so
                // linking the call does not wait for it.
                Utils.ExecuteAsynchronousCommand(c, new Dictionary<string, object>
                                        {
                                            { "CommandParameter", this } /* IInteraction */
                                        }, null);
            }
        }

        #region Overrides

        /// <summary>
        /// Fixed type name for every callback interaction.
        /// </summary>
        public override string Type
        {
            get { return "InteractionCallback"; }
        }

        /// <summary>
        /// Returns null for any party passed in.
        /// </summary>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        /// <summary>
        /// Runs once: it hooks the agent's capacity event, computes the first possibles, turns off
        /// consult, next record and workbin moves, and creates the placeholder customer party.
        /// IsInitialized is set before the placeholder exists, so AddDummyParty must not run in
        /// between.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialized == true)
                return;

            log.Debug("[.Callback.] Initialize...");

            if (agent != null)
                agent.MediaCapacityChangedEvent += new EventHandler(agent_MediaCapacityChanged);

            isCallMade = false;
            isDeclineMade = false;
            UpdatePossibles(isCallMade, isDeclineMade);

            IsItPossibleToConsult = false;
            IsItPossibleToGetNextRecord = false;
            IsItPossibleToMoveToWorkbin = false;

            base.IsInitialized = true;

            // Same phone number fallback as AddDummyParty; here the number is only logged.
            string phoneNumber = "";
            if (EntrepriseCallbackInteractionCurrent != null)
            {
                phoneNumber = EntrepriseCallbackInteractionCurrent.CbPhoneNumber; // Get CallbackPhoneNumber = the customer's phone number
            }
            if (string.IsNullOrEmpty(phoneNumber))
            {
                // callback created out of CCW
                phoneNumber = GetAttachedData("WCB_CUSTOMER_NUMBER") as string; // Set by the callback wizard
                log.Debug("[.Callback.] Initialize... (Phone Number cf Attached data): " + phoneNumber);
            }


            // Common Case dummy party
            dummyParty = new CallbackDummyParty();
            dummyParty.Visibility = Visibility.Visible;
            dummyParty.Name = "DummyParty";
            dummyParty.RelatedInteraction = this;
            dummyParty.InteractionPartyType = InteractionPartyType.Customer;


            // ContactId is used by ContactCustomerInformation cmd
            // to display the right FormattedContact to display is FormattedCall Customerpart
            string contactId = GetAttachedData("ContactId") as string;
            if (!string.IsNullOrEmpty(contactId))
            {
                dummyParty.UserData["ContactId"] = GetAttachedData("ContactId") as string;
                log.Debug("[.Callback.] Initialize... dummyParty.UserData[ContactId] = " + dummyParty.UserData["ContactId"]);
            }
        }

        /// <summary>
        /// The task flag is checked first, so with the flag off the base disposition code is never
        /// created and false is returned.
        /// </summary>
        public override bool CreateDispositionCode()
        {
            if ((coreOptions.Task["InteractionWorkspace.WebCallback.canSetInteractionDisposition"]) &&
                base.CreateDispositionCode())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool IsDispositionTypeDisplayed(string dispositionType)
        {
            return (base.IsDispositionTypeDisplayed(dispositionType));
        }

        /// <summary>
        /// Empty override, so a call to it does nothing for a callback.
        /// </summary>
        protected override void StartDurationTimer()
        {
        }

        /// <summary>
        /// Empty override, matching StartDurationTimer.
        /// </summary>
        protected override void StopDurationTimer()
        {
        }

        /// <summary>
        /// Syncs from an enterprise envelope after the base update. It links a transferred voice
        /// call back to this callback, copies the state and pending flag, handles auto-dial and
        /// auto-answer on presentation, sets idle, adds the placeholder when presented, and finally
        /// passes on the case id and correlator data.
        /// </summary>
        public override void Update(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            base.Update(tsp);
            log.Debug("[.Callback.] Update()... " + this);

            // After a reschedule with transfer, the correlator's context may name a voice
            // interaction under VoiceChildCallbackId. That voice call gets this callback's id as
            // its parent, so the bundle handlers recognise it. The context entry is then removed,
            // so this runs once per correlator.
            if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                // This interaction can be related the a VoiceInteraction with transfer (after a reschedule)
                IContextManager contextManager = container.Resolve<IContextManager>();
                string currentvoiceInteractionId = contextManager.GetContext(tsp.Header.CorrelatorData, "VoiceChildCallbackId") as string;
                if (currentvoiceInteractionId != null)
                {
                    log.Debug("[.Callback.] Callback pulled after voice transfer...InteractionVoice(id: " + currentvoiceInteractionId + ")");

                    IInteraction voiceTransfered = interactionManager.GetInteractionById(currentvoiceInteractionId);
                    if (voiceTransfered != null)
                    {
                        log.Debug("[.Callback.] ... VoiceInteraction Transfered found updates its ParentCallback !");
                        voiceTransfered.ParentIWCallbackId = this.InteractionId;
                    }

                    contextManager.RemoveContext(tsp.Header.CorrelatorData, "VoiceChildCallbackId");
                }
            }

            if (EntrepriseInteractionCurrent != null)
            {
                State = EntrepriseInteractionCurrent.State;
                log.Debug("[.Callback.] Update()... " + InteractionId + " State = " + State);

                // Held clears the pending flag; Pending sets it; other states leave it as it was.
                if (EntrepriseInteractionCurrent.State == InteractionStateType.Held)
                {
                    IsPending = false;
                }
                else
                {
                    if (EntrepriseInteractionCurrent.State == InteractionStateType.Pending)
                    {
                        isPending = true;
                    }
                }


                // auto answer management
                if ((EntrepriseInteractionCurrent.State == InteractionStateType.PresentedIn) &&
                    (((tsp.Header.CurrentContext.Reason & ReasonTypes.Created) == ReasonTypes.Created) || (tsp.Header.CurrentContext.ContextState == ContextStateType.THIS_ALERTING)))
                {
                    // Options are rebuilt if Release cleared them, falling back to the defaults
                    // when creation yields null.
                    if (callbackOptions == null)
                    {
                        callbackOptions = CallbackOptions.CreateNewInstance(this.ContextualConfigManager);
                        if (callbackOptions == null)
                            callbackOptions = CallbackOptions.Default;
                    }

                    if (callbackOptions.CallbackAutoDial)
                    {
                        AutoDial = true;
                    }

                    // Auto-answer runs here only when the webcallback auto-answer timer is zero or
                    // less; the accept command starts in the background and is ended in its own
                    // callback.
                    if (callbackOptions.CallbackAutoAnswer && (coreOptions.MediaTypeAutoAnswerTimer("webcallback") <= 0))
                    {
                        //new background thread
                        ICommandManager commandManager = container.Resolve<ICommandManager>() as ICommandManager;
                        IChainOfCommand acceptCallbackCommand = commandManager.GetChainOfCommandByName("InteractionCallbackAccept");
                        if (acceptCallbackCommand != null)
                        {
                            acceptCallbackCommand.BeginExecute(new Dictionary<string, object> 
                                                      { { "CommandParameter", this } /* Interaction interaction */ },
                                                      ar => { acceptCallbackCommand.EndExecute(ar); } /* AsyncCallback(IAsyncResult ar) */, null);
                        }
                    }
                }

                // None, Pending, Completed and Canceled count as idle; every other state does not.
                switch (State)
                {
                    case InteractionStateType.None:
                    case InteractionStateType.Pending:
                    case InteractionStateType.Completed:
                    case InteractionStateType.Canceled:
                        {
                            IsIdle = true;
                            break;
                        }
                    default:
                        {
                            IsIdle = false;
                            break;
                        }
                }

                // AddDummyParty skips duplicates, so repeated PresentedIn updates do not stack
                // placeholders.
                if (State == InteractionStateType.PresentedIn)
                {
                    log.Debug("[.Callback.] Update... State == PresentedIn >> Add Dummy Party");
                    AddDummyParty();
                }

            }

            // Runs even when there is no current enterprise interaction, so the formatted object
            // always carries the latest case id.
            FormattedInteractionCallback.CaseId = CaseId;

            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
        }

        /// <summary>
        /// Unhooks the agent and bundle events first, then releases the initial party, the
        /// placeholder and any placeholder left in the list, then the main party display, and calls
        /// the base release last.
        /// </summary>
        public override void Release()
        {
            // Release delegates
            if (agent != null)
                agent.MediaCapacityChangedEvent -= new EventHandler(agent_MediaCapacityChanged);

            if ((bundle != null) && (bundle.Interactions != null))
                (bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
            // Going through the setter also drops the reference to the bundle.
            Bundle = null;

            voiceInteraction = null;



            if (initialformattedParty != null)
            {
                initialformattedParty.RelatedInteraction = null;
                initialformattedParty.Release();
                initialformattedParty = null;
            }

            // Each back-reference is cleared before its owner is released, for the formatted party
            // and then for the placeholder itself.
            if (dummyParty != null)
            {
                if (dummyParty.FormattedObject != null)
                {
                    if (dummyParty.FormattedObject is IFormattedParty)
                    {
                        (dummyParty.FormattedObject as IFormattedParty).RelatedInteraction = null;
                    }
                    dummyParty.FormattedObject.Release();
                    dummyParty.FormattedObject = null;
                }
                dummyParty.RelatedInteraction = null;
                dummyParty.Release();
                dummyParty = null;
            }

            // A second sweep removes and releases any placeholder instances still in the party
            // list.
            List<IInteractionParty> copyInteractionParties = new List<IInteractionParty>(InteractionParties);
            foreach (IInteractionParty p in copyInteractionParties)
            {
                if (p is CallbackDummyParty)
                {
                    InteractionParties.Remove(p);
                    if (p.FormattedObject != null)
                    {
                        if (p.FormattedObject is IFormattedParty)
                        {
                            (p.FormattedObject as IFormattedParty).RelatedInteraction = null;
                        }
                        p.FormattedObject.Release();
                        p.FormattedObject = null;
                    }
                    (p as CallbackDummyParty).RelatedInteraction = null;
                    p.Release();
                }
            }

            // The main party display, either the initial party or the last placeholder formatted
            // party, is released before the base release runs.
            if (FormattedInteractionCallback.MainPartyFormattedObject != null)
                FormattedInteractionCallback.MainPartyFormattedObject.Release();

            callbackOptions = null;
            base.Release();
        }

        #endregion

        #region details
        /// <summary>
        /// Recomputes with the stored call and decline flags, so losing voice capacity disables
        /// dialing at once.
        /// </summary>
        void agent_MediaCapacityChanged(object sender, EventArgs e)
        {
            log.Debug("[.Callback.] agent_MediaCapacityChanged...");
            UpdatePossibles(isCallMade, isDeclineMade);
        }

        /// <summary>
        /// Re-enters on the application dispatcher at Send priority and waits, so the party list
        /// changes only on the UI thread. The first voice call parented to this callback that
        /// leaves the bundle brings back the placeholder, and the first one that enters removes it.
        /// </summary>
        void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged), sender, e);
            }
            else
            {
                if ((bundle != null) && (bundle.Interactions != null))
                {
                    if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (IInteraction oldItem in e.OldItems)
                        {
                            log.Debug("[.Callback.] Bundle_CollectionChanged... REMOVED... " + oldItem);
                            if ( (oldItem is IInteractionVoice) && oldItem.ParentIWCallbackId == this.InteractionId)
                            {
                                AddDummyParty();
                                break;
                            }
                        }
                    }

                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (IInteraction newItem in e.NewItems)
                        {
                            log.Debug("[.Callback.] Bundle_CollectionChanged... ADD... " + newItem);
                            if ((newItem is IInteractionVoice) && newItem.ParentIWCallbackId == this.InteractionId)
                            {
                                RemoveDummyParty();
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Inner classes
        /// <summary>
        /// Marker type with no members of its own; the party list code finds placeholders by
        /// testing for it with is.
        /// </summary>
        private class CallbackDummyParty : InteractionParty
        {
        }
        #endregion
    } //Interaction
}
