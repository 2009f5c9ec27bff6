/*
 * Models an instant-messaging interaction in the agent workspace on top of the shared Interaction
 * base, turning server envelopes into parties, sounds, capability flags and a message history
 * bound to the view. Before any enterprise interaction exists, Initialize and Update build a
 * placeholder party named "IWFakeParty" from the "MakeIMContext" user data. Once envelopes arrive,
 * Update removes that placeholder and rebuilds InteractionParties. It also drives the ringing
 * tone, auto-answer and the decline timer, recomputes the flags and appends transcript and message
 * events to IMEvents. Agent lookups for the owner, the parties and the main party are queued on
 * asyncDelegatePublisher and swap in formatted agent objects, releasing the ones they replace. The
 * first enterprise interaction binds a voice media by channel and DN, subscribing to channel and
 * disaster-recovery events that Release later detaches before it stops the publisher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Configurations;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;


#region Using IM Logic

using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.SDK.StatServers;

#endregion

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Every capability property below raises PropertyChanged only when its value actually changes,
    /// so bound views refresh once per transition and not on each Update that recomputes the same
    /// value.
    /// </summary>
    internal class InteractionIM : Interaction, IInteractionIM
    {
        #region Private members

        /// <summary>
        /// Resolved by the name "voiceService"; all attached-data reads and writes go through it,
        /// and Release uses it to delete interactions that are not done.
        /// </summary>
        protected IVoiceService voiceService;

        /// <summary>
        /// Filled by the EntrepriseInteractionCurrent setter with the first device name of the
        /// owner; a media is bound only if this DN is empty or appears in that media's device
        /// group.
        /// </summary>
        private string thisDN { get; set; }
        
        #region IM

        /// <summary>
        /// Customer name of the last main-party lookup; it is assigned inside the queued delegate,
        /// and Update queues a new lookup whenever the current customer name differs from it.
        /// </summary>
        private string oldMainParty= "";
        /// <summary>
        /// Backing fields for the capability flags; none of them is set here, so all start false
        /// except isItPossibleToSendMessage, which is initialised to true below.
        /// </summary>
        private bool isItPossibleToMakeCall;
        private bool isItPossibleToReleaseIM;
        private bool isItPossibleToMarkDone;
        private bool isItPossibleToHoldCall;
        private bool isItPossibleToRetrieveCall;
        private bool isItPossibleToRedirectCall;
        private bool isItPossibleToInitTransfer;
        private bool isItPossibleToCompleteTransfer;
        private bool isItPossibleToSingleStepTransfer;
        private bool isItPossibleToInitConference;
        private bool isItPossibleToCompleteConference;
        private bool isItPossibleToSingleStepConference;
        private bool isItPossibleToAlternate;
        private bool isItPossibleToReconnect;
        /// <summary>
        /// Voice media bound through the Media setter; its disaster-recovery and channel
        /// Opened/Closed handlers are attached and detached together, and its SwitchName feeds the
        /// owner lookup.
        /// </summary>
        private IMediaVoice mediaVoice;
        /// <summary>
        /// Becomes true once the EntrepriseInteractionCurrent setter has found a Media, after which
        /// later enterprise interactions skip the channel search and the duration-timer start.
        /// </summary>
        private bool firstInitialization;
        /// <summary>
        /// One-shot timer started while ringing when auto-answer is off; its callback
        /// AbortTimerEvent rejects the interaction with a "Timeout" reason if nobody accepted it in
        /// time.
        /// </summary>
        private Timer abortTimer;
        /// <summary>
        /// Keep it for Attached Data
        /// </summary>
        protected VoiceOptions voiceOptions;
        /// <summary>
        /// Ringing sound created on the first ringing envelope; it is stopped or dropped on
        /// acceptance or connection (see HandleRingingToneStop), on terminal states and when the
        /// active channel closes.
        /// </summary>
        private ISong songRinging;
        /// <summary>
        /// Cache from an agent nickname to its formatted agent, filled by CreateIMMEssage so that
        /// each nickname is resolved through the stat server at most once per interaction.
        /// </summary>
        private Dictionary<String, IFormattedObject> knownParties;
        
        private IStatServerService statServerService;

        /// <summary>
        /// Runs queued delegates for the owner, party and main-party lookups outside the Update
        /// call; Release stops it as its last step.
        /// </summary>
        private AsyncDelegatePublisher asyncDelegatePublisher;
        /// <summary>
        /// IsItPossibleToSendMessage
        /// </summary>
        private bool isItPossibleToSendMessage =true;


        /// <summary>
        /// Backing fields for consult and standard-response capability; Update forces consult to
        /// false and copies the send-message flag into the standard-response flag.
        /// </summary>
        private bool isItPossibleToConsult;

        private bool isItPossibleToInsertStandardResponse;

        /// <summary>
        /// Set by the disaster-recovery handler; while true, Update returns at once and ignores
        /// every further envelope.
        /// </summary>
        private bool isInteractionStacked;
        private bool isAcceptedValue;
        /// <summary>
        /// Guards the one-time subscription of ActiveChannel_Closed in Update so that Release can
        /// detach exactly that handler.
        /// </summary>
        private bool subscribeActiveChannel;
        /// <summary>
        /// Owner name of the last queued owner lookup, so repeated envelopes with the same owner do
        /// not queue the same lookup again.
        /// </summary>
        private string oldOwner;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="container">IUnityContainer</param>
        /// <param name="interactionManager">IInteractionManager</param>
        /// <param name="entrepriseService">IEnterpriseServiceProvider</param>
        /// <param name="agent">IAgent</param>
        /// <param name="configManager"></param>
        /// <param name="log">ILogger</param>
        /// <param name="formattedInteractionIM">IFormattedInteractionIM</param>
        public InteractionIM(IUnityContainer container
                            , IInteractionManager interactionManager
                            , IEnterpriseServiceProvider entrepriseService
                            , IAgent agent
                            , IConfigManager configManager
                            , ILogger log
                            , IFormattedInteractionIM formattedInteractionIM
                            , IConfigAttachedDataManager configAttachedDataManager
                            ,IStatServerService statServerService)
            : base(container, interactionManager, entrepriseService, agent, configManager,configAttachedDataManager)
        {
            
            // All log lines of this interaction go to a child logger named "InteractionIM"; later
            // methods use this.log, not the parameter.
            this.log = log.CreateChildLogger("InteractionIM");
            this.log.Debug("InteractionIM()");

            // Taking the voice service from the enterprise provider lets attached data and
            // deletion work on the enterprise interaction rather than on this wrapper.
            voiceService = entrepriseService.Resolve<IVoiceService>("voiceService");
            InteractionParties = new ObservableCollection<IInteractionParty>();
            FormattedObject = formattedInteractionIM;
            
            // FormattedInteractionIM MainParty
            IFormattedParty fp = container.Resolve<IFormattedParty>();
            // Until Initialize or Update supplies a real target, the main party is an empty
            // formatted party, so the formatted interaction always has a main-party object.
            FormattedInteractionIM.MainPartyFormattedObject = fp;
            

            // The owner party comes from the container; Update fills its name and formatted
            // object, and Release releases that object.
            Owner = container.Resolve<IMParty>();
            

            IMEvents = new ObservableCollection<IIMMessage>();
            knownParties = new Dictionary<string, IFormattedObject>();

            this.statServerService = statServerService;

            // Options are built after the base constructor has run, because they read
            // ContextualConfigManager from the base class.
            voiceOptions = VoiceOptions.CreateNewInstance(ContextualConfigManager);

            // A publisher per interaction keeps the lookups of one interaction in their own queue,
            // which Release stops.
            asyncDelegatePublisher = new AsyncDelegatePublisher();
        }

        #endregion

        public override string Type
        {
            // Fixed type name that identifies this interaction kind to the rest of the workspace.
            get { return "InteractionIM"; }
        }

        #region Initialize

        /// <summary>
        /// Initialize the Interaction
        /// </summary>
        public override void Initialize()
        {
            // Initialize is idempotent; a second call leaves the parties and formatted objects
            // built by the first.
            if (IsInitialized)
            {
                return;
            }

            // Without an enterprise interaction, the interaction is being prepared from a make-IM
            // request, so the target comes from the "MakeIMContext" dictionary in UserData.
            if (EntrepriseInteractionCurrent == null)
            {

                // if there is no translation for Unidentified
                // we use a hard value in the format 
                // This can happen in an IWFakeParty context

                string unidentified = LanguageDictionary.Current.Translate<string>(
                                            "Windows.CaseDataView.TextUnidentified", "Text");




                if (UserData.ContainsKey("MakeIMContext"))
                {
                    Dictionary<string, object> context = UserData["MakeIMContext"] as Dictionary<string, object>;
                    // If "CommandParameter" holds a media, the Media setter binds it and
                    // subscribes its channel events before any envelope arrives.
                    IMedia media = context.TryGetValue("CommandParameter") as IMedia;
                    if (media != null)
                    {
                        this.Media = media;
                    }

                    IFormattedObject formattedTarget = context.TryGetValue("DisplayObject") as IFormattedObject;
                    // One placeholder party is built whatever the branch below, and only its
                    // formatted object and agent fields differ.
                    IMParty ip = new IMParty();
                    if (formattedTarget != null)
                    {
                        //When the interaction is NOT answered then the target is a CfgPerson
                        CfgPerson person = context.TryGetValue("DisplayAgentInfo") as CfgPerson;
                        // "DisplayAgentInfo" holding a CfgPerson means the target is an agent, so
                        // the main party gets a formatted agent built from that person and the
                        // placeholder becomes an Agent party.
                        if (person != null)
                        {
                            
                            
                            // FormattedInteractionIM MainParty
                            IFormattedCfgAgent fa = container.Resolve<IFormattedCfgAgent>();
                            fa.RelatedInteraction = this;
                            fa.LastName = person.LastName;
                            fa.FirstName = person.FirstName;
                            fa.EmployeeId = person.EmployeeID;
                            fa.UserName = person.UserName;

                            FormattedInteractionIM.MainPartyFormattedObject = fa;
                            

                            ip.AssociatedAgent = person;
                            ip.InteractionPartyType = InteractionPartyType.Agent;
                        }
                        else
                        {
                            // formattedTarget is a clone as it is a shared object 
                            if (formattedTarget is IFormattedObjectClone)
                            {
                                // Cloning gives this interaction its own copy, so releasing it
                                // later does not affect the object the caller still shows.
                                formattedTarget = (formattedTarget as IFormattedObjectClone).Clone();
                            }

                            FormattedInteractionIM.MainPartyFormattedObject = formattedTarget;
                        }
                    }
                    else
                    {

                        // FormattedInteractionIM MainParty
                        IFormattedParty fp = container.Resolve<IFormattedParty>();
                        // With no display object at all, the main party is an empty formatted
                        // party tied to this interaction.
                        fp.RelatedInteraction = this;

                        FormattedInteractionIM.MainPartyFormattedObject = fp;
                        
                    }
                    // This fixed name is what Update looks for to remove the placeholder once real
                    // parties exist, and what its placeholder branch uses to avoid creating a
                    // second one.
                    ip.Name = "IWFakeParty";
                    ip.FormattedObject = FormattedInteractionIM.MainPartyFormattedObject;
                    ip.RelatedInteraction = this;
                    InteractionParties.Add(ip);
                }

                // An interaction with no enterprise counterpart can be marked done straight away.
                IsItPossibleToMarkDone = true;
                
            }

            // Refresh ID and CaseID anyway.
            FormattedInteractionIM.CaseId = CaseId;
            FormattedInteractionIM.Id = InteractionId;


            IsInitialized = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Owner devices from the last envelope that carried an owner; IsOwner searches it and
        /// Update takes the owner name from its first element.
        /// </summary>
        public IDevice[] Device
        {
            get;
            private set;
        }

        /// <summary>
        /// The main emitter phonenumber
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                // The customer's Name is used as the phone number; without an enterprise
                // interaction or customer the result is an empty string.
                if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.Customer != null)
                {
                    return EntrepriseInteractionCurrent.Customer.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// The enterprise the object that represents owner on the interaction itself
        /// </summary>
        public IMParty Owner
        {
            get;
            protected set;
        }

        /// <summary>
        /// The displayName of the main party
        /// </summary>
        public string MainPartyDisplayName
        {
            get;
            private set;
        }

        /// <summary>
        /// A provider for the binding mechanism of the IM Source List with 
        /// the IM View that shows the Interaction History
        /// </summary>
        public ObservableCollection<IIMMessage> IMEvents{ get; private set; }


        /// <summary>
        /// Parties : the SWITCH view of the interaction
        /// </summary>
        public virtual IList<IMParty> Parties
        {
            get;
            private set;
        }

        /// <summary>
        /// InteractionParties : The WORKSPACE logic's view of the Interaction
        /// </summary>
        public override IList<IInteractionParty> InteractionParties
        {
            // Update, IsOwner-free helpers and GetPartyByName enumerate this list as IMParty, so
            // every entry added to it must be an IMParty.
            get;
            protected set;
        }


        #region IM Properties
        
        /// <summary>
        /// Make-call and the other call-control flags below follow the same compare-then-notify
        /// pattern.
        /// </summary>
        public virtual bool IsItPossibleToMakeCall
        {
            get { return isItPossibleToMakeCall; }
            set
            {
                if (isItPossibleToMakeCall != value)
                {
                    isItPossibleToMakeCall = value;
                    OnPropertyChanged("IsItPossibleToMakeCall");
                }
            }
        }

        public virtual bool IsItPossibleToReleaseIM
        {
            get { return isItPossibleToReleaseIM; }
            set
            {
                if (isItPossibleToReleaseIM != value)
                {
                    isItPossibleToReleaseIM = value;
                    OnPropertyChanged("IsItPossibleToReleaseIM");
                }
            }
        }

        public virtual bool IsItPossibleToHoldCall
        {
            get { return isItPossibleToHoldCall; }
            set
            {
                if (isItPossibleToHoldCall != value)
                {
                    isItPossibleToHoldCall = value;
                    OnPropertyChanged("IsItPossibleToHoldCall");
                }
            }
        }

        public virtual bool IsItPossibleToRetrieveCall
        {
            get { return isItPossibleToRetrieveCall; }
            set
            {
                if (isItPossibleToRetrieveCall != value)
                {
                    isItPossibleToRetrieveCall = value;
                    OnPropertyChanged("IsItPossibleToRetrieveCall");
                }
            }
        }

        public virtual bool IsItPossibleToRedirectCall
        {
            get { return isItPossibleToRedirectCall; }
            set
            {
                if (isItPossibleToRedirectCall != value)
                {
                    isItPossibleToRedirectCall = value;
                    OnPropertyChanged("IsItPossibleToRedirectCall");
                }
            }
        }

        /// <summary>
        /// Update sets this flag equal to IsIdle, and both the placeholder path and the
        /// disaster-recovery handler force it to true.
        /// </summary>
        public override bool IsItPossibleToMarkDone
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

        #region IM Transfers

        public override bool IsItPossibleToConsult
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



        public override bool IsItPossibleToInsertStandardResponse
        {
            get
            {
                return isItPossibleToInsertStandardResponse;
            }

            set
            {
                if (isItPossibleToInsertStandardResponse != value)
                {
                    isItPossibleToInsertStandardResponse = value;
                    OnPropertyChanged("IsItPossibleToInsertStandardResponse");
                }
            }
        }

        public bool IsItPossibleToInitTransfer
        {
            get { return isItPossibleToInitTransfer; }
            set
            {
                if (isItPossibleToInitTransfer != value)
                {
                    isItPossibleToInitTransfer = value;
                    OnPropertyChanged("IsItPossibleToInitTransfer");
                }
            }
        }

        public bool IsItPossibleToSingleStepTransfer
        {
            get { return isItPossibleToSingleStepTransfer; }
            set
            {
                if (isItPossibleToSingleStepTransfer != value)
                {
                    isItPossibleToSingleStepTransfer = value;
                    OnPropertyChanged("IsItPossibleToSingleStepTransfer");
                }
            }

        }

        #endregion

        #region IM Conferences

        public bool IsItPossibleToInitConference
        {
            get { return isItPossibleToInitConference; }
            set
            {
                if (isItPossibleToInitConference != value)
                {
                    isItPossibleToInitConference = value;
                    OnPropertyChanged("IsItPossibleToInitConference");
                }
            }
        }

        public bool IsItPossibleToSingleStepConference
        {
            get { return isItPossibleToSingleStepConference; }
            set
            {
                if (isItPossibleToSingleStepConference != value)
                {
                    isItPossibleToSingleStepConference = value;
                    OnPropertyChanged("IsItPossibleToSingleStepConference");
                }
            }
        }

        #endregion

        /// <summary>
        /// Update recomputes this flag on every envelope; Channel_Opened turns it back on and
        /// Channel_Closed and the disaster-recovery handler turn it off.
        /// </summary>
        public bool IsItPossibleToSendMessage
        {
            get
            {
                return isItPossibleToSendMessage;
            }

            set
            {
                if (isItPossibleToSendMessage != value)
                {
                    isItPossibleToSendMessage = value;
                    OnPropertyChanged("IsItPossibleToSendMessage");
                }
            }
        }

        #region Alternate

        public virtual bool IsItPossibleToAlternate
        {
            get { return isItPossibleToAlternate; }
            set
            {
                if (isItPossibleToAlternate != value)
                {
                    isItPossibleToAlternate = value;
                    OnPropertyChanged("IsItPossibleToAlternate");
                }
            }
        }

        #endregion

        #region Reconnect

        
        public virtual bool IsItPossibleToReconnect
        {
            get { return isItPossibleToReconnect; }
            set
            {
                if (isItPossibleToReconnect != value)
                {
                    isItPossibleToReconnect = value;
                    OnPropertyChanged("IsItPossibleToReconnect");
                }
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Private, yet it still raises PropertyChanged; once true, Update ignores all further
        /// envelopes.
        /// </summary>
        private bool IsInteractionStacked
        {
            get
            {
                return isInteractionStacked;
            }

            set
            {
                if (isInteractionStacked != value)
                {
                    isInteractionStacked = value;
                    OnPropertyChanged("IsInteractionStacked");
                }
            }
        }

        #endregion

        #region EvaluateParticipant

        /// <summary>
        /// Evaluate the participant
        /// </summary>
        /// <param name="party">IParty</param>
        /// <returns>IFormattedObject</returns>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            // Only an identified party is looked up as an agent through IEvaluateVoiceParty, using
            // this interaction's id, the enterprise interaction id and the voice media.
            if (party != null && party.IsIdentified)
            {
                var evaluateVoiceParty = container.Resolve<IEvaluateVoiceParty>();
                CfgPerson agent = evaluateVoiceParty.EvaluteParty(party
                                                                  , InteractionId
                                                                  , EntrepriseInteractionCurrent.Id
                                                                  , mediaVoice);
                // A matching person yields a formatted agent so the display format can use its
                // name fields; with no match, the party name is shown through a formatted party.
                if (agent != null)
                {
                    try
                    {
                        // Create a FormattedCfgAgent std object to handle DF format
                        // just like "FomattedCfgAgent.LastName, FormattedCfgAgent.FirstName"
                        IFormattedCfgAgent itemCfgAgent = container.Resolve<IFormattedCfgAgent>();
                        itemCfgAgent.RelatedInteraction = this; 
                        itemCfgAgent.LastName = agent.LastName;
                        itemCfgAgent.FirstName = agent.FirstName;
                        itemCfgAgent.EmployeeId = agent.EmployeeID;
                        itemCfgAgent.UserName = agent.UserName;

                        return itemCfgAgent;
                    }
                    catch (Exception exception)
                    {
                        // A failure while building the formatted agent is logged as a warning and
                        // falls back to a formatted party carrying the party name, so callers
                        // still receive an object.
                        log.Warn("EvaluateParty, Party:'" + party.Name + "', Exception" , exception);

                        // Create a Formatted Party that is a void formattedObject
                        IFormattedParty itemFormattedParty = container.Resolve<IFormattedParty>();
                        itemFormattedParty.RelatedInteraction = this;
                        itemFormattedParty.DisplayName = party.Name;

                        return (IFormattedObject)itemFormattedParty;
                    }
                }
                else
                {
                    // Create a Formatted Party that is the same that TryResolve in setting.xaml. 
                    // Format of this one is like "[FF:FormattedParty]"
                    IFormattedParty itemFormattedParty = container.Resolve<IFormattedParty>();
                    itemFormattedParty.RelatedInteraction = this; 
                    itemFormattedParty.DisplayName = party.Name;

                    return itemFormattedParty;
                }
            }
            else
            {
                // Create a Formatted Party that is the same that TryResolve in setting.xaml. 
                // Format of this one is like "[FF:FormattedParty]"
                IFormattedParty itemFormattedParty = container.Resolve<IFormattedParty>();
                itemFormattedParty.RelatedInteraction = this; 
                return itemFormattedParty;
            }
        }

        #endregion

        /// <summary>
        /// Exact, case-sensitive match of a nickname against every owner device name; with no
        /// devices it returns false. CreateIMMEssage uses it to tell this agent from other agents.
        /// </summary>
        public bool IsOwner(string nickName)
        {
            if (Device != null)
            {
                foreach (IDevice item in Device)
                {
                    if (item.Name.Equals(nickName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsAccepted
        {
            get
            {
                return isAcceptedValue;
            }

            set
            {
                // Only a real change runs the side effects: the ringing tone is re-evaluated with
                // the current Connected state, and accepting plays the accessibility bell.
                if (value != isAcceptedValue)
                {
                    isAcceptedValue = value;
                    HandleRingingToneStop(isAcceptedValue, State == InteractionStateType.Connected);
                    if (isAcceptedValue)
                    {
                        container.Resolve<IJukebox>().PlaySong(coreOptions.AccessibilityInteractionStateChangeBell, true);
                    }

                    OnPropertyChanged("IsAccepted");
                }
            }
        }
        #region Update

        //This variable is used to stop servicing event if the interaction is closed or released
        bool isAlreadyRejected = false; 
        /// <summary>
        /// Guards only the one-time accept system message in IsAccept and is separate from
        /// isAcceptedValue behind IsAccepted.
        /// </summary>
        bool isAccepted = false;
        /// <summary>
        /// Limits the out-of-service alert to one per channel closure; Channel_Opened resets it.
        /// </summary>
        bool isAlreadyClosed = false; 
        /// <summary>
        /// Update the interaction
        /// </summary>
        /// <param name="tsp"></param>
        public override void Update (IEnvelope<IInteraction> tsp)
        {
            // After a disaster-recovery switch the interaction is stacked, and envelopes no longer
            // change it.
            if (IsInteractionStacked)
            {
                return;
            }

            
            // The base class handles the envelope first, and the IM-specific handling below runs
            // afterwards.
            base.Update(tsp);

            // The interaction is treated as an observer exactly when it is marked as a
            // consultation.
            this.IsObserver = IsMarkedConsultation;

            //
            // This parameter is keeped for comptabilities.
            //
            if (tsp.Body != null)
            {
                if (tsp.Body.Owner != null)
                {
                    // The owner's devices are refreshed from every envelope that carries an owner,
                    // and the owner party is tied back to this interaction.
                    Device = tsp.Body.Owner.Device;
                    Owner.Interaction = this;
                    if (Device != null)
                    {
                        //Controlled and updated only in case of Owner Updated.
                        //Since we have paralelism of Owner update versus Device, generally Device is already updated
                        //at next Owner Update. So it does not matter if Device below is not refreshed anymore...
                        { 
                            // The first device name becomes the owner name, which IsOwner and the
                            // change check below rely on.
                            Owner.Name = Device[0].Name; 
                        }
                        //In case of mute transfer we have two new events Receive
                        //One sub State = 7 : Owner = WD's Login, Device = DN of the agents to contact
                        //One sub State = 0 : Owner = WD's Login, Device = DN of the agents to contact, other agent DN
                        if (Owner.Name != oldOwner)
                        {
                            oldOwner = Owner.Name;
                            asyncDelegatePublisher.Handle(delegate()
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("ThreadLookupOwnerParty {0}", this);
                                }

                                // The queued delegate reads Device[0] when it runs and resolves it
                                // against the switch name of the bound voice media.
                                var item = container.Resolve<IEvaluateVoiceParty>().EvaluteParty(Device[0].Name
                                                                                                    , InteractionId
                                                                                                    , tsp.Body.Id
                                                                                                    , mediaVoice.SwitchName);
                                if (item != null)
                                {
                                    var itemCfgAgent = container.Resolve<IFormattedCfgAgent>();
                                    itemCfgAgent.RelatedInteraction = this;
                                    IFormattedObject oldFormattedObject = Owner.FormattedObject;

                                    itemCfgAgent.LastName = item.LastName;
                                    itemCfgAgent.FirstName = item.FirstName;
                                    itemCfgAgent.EmployeeId = item.EmployeeID;
                                    itemCfgAgent.UserName = item.UserName;
                                    Owner.FormattedObject = itemCfgAgent;
                                    Owner.AssociatedAgent = item;
                                    Owner.InteractionPartyType = InteractionPartyType.Agent;

                                    // The previous formatted object is released only after the
                                    // owner points at its replacement, so the owner is never left
                                    // without one.
                                    if (oldFormattedObject != null)
                                    {
                                        oldFormattedObject.Release();
                                    }
                                }
                                else
                                {
                                    // With no agent found, the owner is shown through a formatted
                                    // party whose display name is the owner name.
                                    var itemFormattedParty = container.Resolve<IFormattedParty>();
                                    itemFormattedParty.RelatedInteraction = this;
                                    IFormattedObject oldFormattedObject = Owner.FormattedObject;
                                    Owner.FormattedObject = itemFormattedParty;
                                    itemFormattedParty.DisplayName = Owner.Name;
                                    if (oldFormattedObject != null)
                                    {
                                        oldFormattedObject.Release();
                                    }
                                }
                            
                            });
                        }
                    }
                    else
                    {
                        // An owner without devices keeps its previous name and queues no lookup.
                        log.Error("Receive an event with no Device");
                    }
                }
                else
                {
                    log.Error("Receive an event with no owner");
                }
            }

            //
            // The Enterprise's Interaction
            //
            if (EntrepriseInteractionCurrent != null)
            {
                // Coaching interactions, identified by the IW call type, get their own status; all
                // others derive it from id type, state, profile and the consultation mark.
                if (GetIWCallType() == "Coaching")
                {
                    FormattedInteractionIM.SetInteractionStatusCoaching();
                }
                else
                { 
                FormattedInteractionIM.SetInteractionStatus( 
                    EntrepriseInteractionCurrent.IdType,
                    EntrepriseInteractionCurrent.State,
                    EntrepriseInteractionCurrent.Profile,
                    IsMarkedConsultation);
                }

                //Catch up Channel closed event to release interaction if the sip client is brutally closed.
                if (!subscribeActiveChannel && EntrepriseInteractionCurrent.ActiveChannel != null)
                {
                    EntrepriseInteractionCurrent.ActiveChannel.Closed += ActiveChannel_Closed;
                    subscribeActiveChannel = true;
                }


                // State property is only there for the ListBox of Contact history to Sort
                State = EntrepriseInteractionCurrent.State;

                //
                // Delete automatically the IWFormattedParty if existing
                //
                IMParty fp = GetPartyByName("IWFakeParty");
                if (fp != null)
                {
                    InteractionParties.Remove(fp);
                    FormattedInteractionIM.RemoveParty(fp.FormattedObject);
                    fp.FormattedObject.Release();
                }

                #region Manage Parties
                //
                // Collection of Interaction's unidentified parties is different from UCS Interaction parties,
                // while contact will work in any case as expected. See TP WI-1105 and its appendix part for details 
                // UCS (orignal) approach was to have collection of unidentified interactions but new approach
                // decides to have collection of unidentified parties. To minimize amendments in party representation
                // on application levels, original code doesn't change ( for instance to rewrite Parties[] to Parties())
                // in stead a new collection of unidentified parties is added and maintained
                //
                
                // Fill the Parties collection 
                // It will be used for the Transfer/Conference controls

                    int unidentifiedPartiesCount = 0;
                    // Keys of every non-owner party present in this envelope; the removal pass
                    // below drops any InteractionParties entry whose name is not among them.
                    Dictionary<string, IParty> dic = new Dictionary<string, IParty>();
                    foreach (IParty p in EntrepriseInteractionCurrent.Parties)
                    {
                        DisplayParty("", p);

                        #region manage copy side

                        // The owner is skipped, so it never appears in InteractionParties and its
                        // name is not a key in dic.
                        if (!p.IsOwner)
                        {
                            #region Build and register party entry
                            //
                            // Create ot Update the known parties
                            // Reviews the Dictionary....
                            //
                                string partyId = p.Name;
                                if (!p.IsIdentified)
                                {
                                    partyId = "UnidentifiedParty" + unidentifiedPartiesCount;
                                    unidentifiedPartiesCount++;
                                }
                                // Dictionary.Add throws ArgumentException if two identified
                                // parties in one envelope share the same name.
                                dic.Add(partyId, p);
                                #endregion
                                
                                #region Get and maintain parties collection

                                // An existing party is reused and only its PartyType is refreshed;
                                // a new party gets a formatted object straight away.
                                IMParty party = GetPartyByName(partyId);
                                
                               
                                if (party == null)
                                {
                                    party = new IMParty();
                                    party.Name = partyId;
                                    // An identified party first shows its name through a formatted
                                    // party, then a queued lookup may upgrade it to a formatted
                                    // agent.
                                    if (p.IsIdentified)
                                    {
                                        IFormattedParty title = container.Resolve<IFormattedParty>();
                                        title.RelatedInteraction = this;
                                        party.FormattedObject = title;
                                        title.DisplayName = p.Name;
                                        party.PartyType = p.PartyType;
                                        party.Interaction = this;
                                        InteractionParties.Add(party);

                                        log.Debug("Add Party: " + party.Name);

                                        // The delegate captures p and party, so it resolves the
                                        // party as it was in this envelope even if later envelopes
                                        // change the list.
                                        asyncDelegatePublisher.Handle(delegate()
                                        {
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("ThreadLookupParty {0}", this);
                                            }
                                            CfgPerson item = container.Resolve<IEvaluateVoiceParty>().EvaluteParty(p
                                                                                                            , InteractionId
                                                                                                            , EntrepriseInteractionCurrent.Id
                                                                                                            , mediaVoice);
                                            if (item != null)
                                            {
                                                var itemCfgAgent = container.Resolve<IFormattedCfgAgent>();
                                                itemCfgAgent.RelatedInteraction = this;
                                                IFormattedObject oldFormattedObject = party.FormattedObject;

                                                itemCfgAgent.LastName = item.LastName;
                                                itemCfgAgent.FirstName = item.FirstName;
                                                itemCfgAgent.EmployeeId = item.EmployeeID;
                                                itemCfgAgent.UserName = item.UserName;
                                                party.AssociatedAgent = item;
                                                party.FormattedObject = itemCfgAgent;
                                                party.InteractionPartyType = InteractionPartyType.Agent;
                                                if (oldFormattedObject != null)
                                                {
                                                    // The old formatted object is removed from the
                                                    // formatted interaction and released before the
                                                    // agent object is added in its place.
                                                    FormattedInteractionIM.RemoveParty(oldFormattedObject);
                                                    oldFormattedObject.Release();
                                                }
                                                FormattedInteractionIM.AddParty(party.FormattedObject);
                                                if (log.IsDebugEnabled)
                                                {
                                                    log.DebugFormat("[Party][Refresh] {0}/{1} is party Agent {2}", p.Name, party.AssociatedAgent.DBID, this);
                                                }
                                            }
                                        });


                                    }
                                    else
                                    {
                                        // Unidentified parties get an empty formatted party and no
                                        // agent lookup.
                                        var title = container.Resolve<IFormattedParty>();
                                        title.RelatedInteraction = this;
                                        party.FormattedObject = title;
                                        InteractionParties.Add(party);

                                        log.Debug("Add Party: " + party.Name);
                                    }

                                }
                                else
                                {
                                    party.PartyType = p.PartyType;
                                }
                            #endregion
                        }

                        #endregion
                    }
                     
                    // Maintain party array :
                    // if a party no longer exists, remove it from collecion
                    List<IMParty> toRemove = new List<IMParty>();
                    foreach (IMParty item in InteractionParties)
                    {
                        IParty p;
                        if (!dic.TryGetValue(item.Name, out p))
                        {
                            toRemove.Add(item);
                        }
                    }
                    foreach (IMParty item in toRemove)
                    {
                        log.Debug("Remove Party: " + item.Name);

                        InteractionParties.Remove(item);
                        FormattedInteractionIM.RemoveParty(item.FormattedObject);
                        // Each removed party is also dropped from the formatted interaction and
                        // its formatted object released.
                        item.FormattedObject.Release();
                    }
                #endregion

                //
                // Sounds behavior
                //
                // Manage sound ringTone
                //
                #region Manage Sound RingTone

                InteractionStateType state = EntrepriseInteractionCurrent.State;

                // Ringing is handled in three ways: immediate auto-answer, a decline timer when
                // auto-answer is off, and the ringing sound.
                if(state == InteractionStateType.Ringing)
                {
                    // Auto-answer is immediate only when IM auto-answer is on and the IM
                    // auto-answer timer is zero or less; the accept chain runs asynchronously with
                    // this interaction as CommandParameter.
                    if(voiceOptions.IMAutoAnswer && coreOptions.MediaTypeAutoAnswerTimer("im") <= 0) 
                    {
                        IChainOfCommand acceptIMCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionIMAccept");
                        if (acceptIMCommand != null)
                        {
                            acceptIMCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", this } }, ar => acceptIMCommand.EndExecute(ar), null);
                        }
                    }
                    else if(!voiceOptions.IMAutoAnswer)
                    {
                        // The timeout is in seconds and 0 disables it; for example 30 gives
                        // Change(30000, 0), and a zero period makes System.Threading.Timer fire
                        // once.
                        int delay = VoiceOptions.Default.IMToasterTimeoutInteractionIM;
                        if (delay != 0)
                        {
                            // Set a call back in case TServer don't acknowledge our decline
                            abortTimer = new Timer(this.AbortTimerEvent);
                            abortTimer.Change(delay * 1000, 0);
                        }
                    }

                    
                    // The sound is created only for a WantEnterReceive context and only while
                    // songRinging is null, so repeated ringing envelopes do not stack sounds.
                    if(tsp.Header.CurrentContext.ContextState == ContextStateType.WantEnterReceive)
                    {
                        if(songRinging == null) 
                        {
                            IJukebox juke = container.Resolve<IJukebox>();
                            if (juke.HasAudioRenderers)
                            {
                                songRinging = juke.CreateSong(coreOptions.IMRingingBell, true);
                                if(songRinging != null) 
                                {
                                    // The song is played unless auto-answer is immediate and its
                                    // Duration is other than -1.
                                    if(voiceOptions.IMAutoAnswer == false || (coreOptions.MediaTypeAutoAnswerTimer("im") > 0) || (songRinging.Duration != -1)) 
                                    {
                                        juke.PlaySong(songRinging);
                                    }
                                }
                            }
                        }
                    }
                }

                // Dialing means this side started the IM, so it counts as accepted, which also
                // triggers the ringing-tone and bell handling in the IsAccepted setter.
                if(state == InteractionStateType.Dialing)
                {
                    IsAccepted = true;
                }

                // In Connected state the tone is stopped when the mode calls for it; see
                // HandleRingingToneStop.
                if(state == InteractionStateType.Connected)
                {
                    HandleRingingToneStop(IsAccepted, true);
                }

                // In Release, Closed or Done state the ringing song is dropped, stopped only when
                // its Duration is -1, and the accessibility bell is played.
                if(state == InteractionStateType.Release || state == InteractionStateType.Closed || state == InteractionStateType.Done)
                { 
                    if(songRinging != null)
                    {
                        if(songRinging.Duration == -1)
                        {
                            songRinging.Stop();
                        }
                        songRinging = null;
                    }
                    container.Resolve<IJukebox>().PlaySong(coreOptions.AccessibilityInteractionStateChangeBell, true);                    
                }
                #endregion    


                //
                // Now set the UI flags!
                //

                // Is there any way to release the interaction?
                bool isItPossibleToReleaseIM = (state == InteractionStateType.Idle
                    || state == InteractionStateType.Ringing
                    || state == InteractionStateType.Dialing
                    || state == InteractionStateType.Connected
                    || state == InteractionStateType.Held);
                if (state == InteractionStateType.Idle)
                {
                    isItPossibleToReleaseIM = false;
                }
                IsItPossibleToReleaseIM = isItPossibleToReleaseIM && ((Options)coreOptions).Task["InteractionWorkspace.IM.canReleaseIM"];

                // IsIdle means : I can no longer put a call on hold and answer another call
               //
                IsIdle = (state == InteractionStateType.Idle || state == InteractionStateType.Release || state == InteractionStateType.Closed || state == InteractionStateType.Done);

                IsItPossibleToMarkDone = IsIdle;

                // An incoming IM not yet accepted cannot be written to; otherwise sending is
                // allowed whenever the interaction is not idle, for example Connected and accepted
                // gives IsIdle false, MarkDone false and SendMessage true.
                if (HasBeenPresentedIn && !IsAccepted)
                {
                    //DO NOT SENDMESSAGE
                    IsItPossibleToSendMessage = false;
                }
                else 
                {
                    IsItPossibleToSendMessage = !IsItPossibleToMarkDone;
                }

                // Consult is never offered for IM, and standard responses follow the send-message
                // flag.
                IsItPossibleToConsult = false;
                IsItPossibleToInsertStandardResponse = IsItPossibleToSendMessage;


                if(EntrepriseInteractionCurrent != null)
                {
                    // Pending is cleared once the interaction is active and not in the Consulted
                    // state.
                    if (!IsIdle && state != InteractionStateType.Consulted)
                    {
                        IsPending = false;
                    }
                }
                else
                {
                    IsPending = false;
                }

                //
                // Update the SourcePath - Main Party
                //
                if (EntrepriseInteractionCurrent != null 
                    && EntrepriseInteractionCurrent.Customer != null)
                {
                    log.DebugFormat("Customer.Name:'{0}'", EntrepriseInteractionCurrent.Customer.Name);
                    // A main-party lookup is queued only when the customer name differs from the
                    // last one looked up.
                    if (oldMainParty != EntrepriseInteractionCurrent.Customer.Name)
                    {
                        asyncDelegatePublisher.Handle(delegate()
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("ThreadLookupMainParty {0}", this);
                            }

                            string customerName = EntrepriseInteractionCurrent.Customer.Name;
                            oldMainParty = customerName;
                            bool done = false;
                            DisplayParty("Customer", this.EntrepriseInteractionCurrent.Customer);
                            CfgPerson person =

                                   container.Resolve<IEvaluateVoiceParty>().
                                   EvaluteParty(EntrepriseInteractionCurrent.Customer
                                                , InteractionId
                                               , EntrepriseInteractionCurrent.Id,mediaVoice);
                            // A customer found as an agent becomes a formatted agent main party;
                            // if that fails or no agent is found, done stays false and the
                            // fallback below runs.
                            if (person != null)
                            {
                                try
                                {
                                    // Format the MainParty
                                    IFormattedCfgAgent agent = container.Resolve<IFormattedCfgAgent>();
                                    agent.RelatedInteraction = this;
                                    agent.LastName = person.LastName;
                                    agent.FirstName = person.FirstName;
                                    agent.EmployeeId = person.EmployeeID;
                                    agent.UserName = person.UserName;
                                    FormattedInteractionIM.MainPartyFormattedObject = agent;
                                    done = true;
                                }
                                catch (Exception exc)
                                {
                                    log.Warn("MainParty Add AgentInfo, Exception", exc);
                                }
                            }
                            if (done == false)
                            { 
                                IFormattedParty party = container.Resolve<IFormattedParty>();
                                party.RelatedInteraction = this;
                                FormattedInteractionIM.MainPartyFormattedObject = party;
                                // The fallback shows the customer name only for an identified
                                // customer; otherwise the formatted party keeps no display name.
                                if (EntrepriseInteractionCurrent.Customer.IsIdentified)
                                {
                                    party.DisplayName = EntrepriseInteractionCurrent.Customer.Name; 
                                }
                            }
                            // The display name is taken from the formatted interaction after the
                            // main party has been replaced.
                            MainPartyDisplayName = FormattedInteractionIM.MainParty;
                        });
                    }
                }

                //
                // Update the For-Each IMEvents
                //
                if (EntrepriseInteractionCurrent is IIMInteraction)
                {
                    // Only IM enterprise interactions carry a transcript and message events.
                    IIMInteraction imeI = (IIMInteraction)EntrepriseInteractionCurrent;

                    //
                    // Update the IM Transcript, only once when going from NO Interaction to Interaction
                    //
                    if (imeI.Transcript != null
                        && IMEvents.Count == 0              // We do not log Transcript each time, just the FIRST time
                        && HasBeenPresentedIn == true)      // Only in the Case of an incoming IM after at least one consult
                    {
                        // Iterate the Transcript 
                        foreach (IIMEvent vmeIE in imeI.Transcript)
                        {
                            // The enterprise IIMMessage is fully qualified because this
                            // namespace's own IIMMessage type is the one stored in IMEvents.
                            Torravan.Enterprise.Model.Interaction.IIMMessage vmeIM = vmeIE as Torravan.Enterprise.Model.Interaction.IIMMessage;
                            if (vmeIM != null)
                            {
                                DateTime timeStamp = DateTime.Now;
                                log.InfoFormat("[IM] New Message:{0}, Party:{1} Party Type:{2} Date:{3}"
                                    , vmeIM.Content != null ? vmeIM.Content : ""
                                    , (vmeIE.Party != null && vmeIE.Party.Nickname != null) ? vmeIE.Party.Nickname : ""
                                    , vmeIE.Party != null ? vmeIE.Party.Type.ToString() : ""
                                    , timeStamp
                                    );

                                //
                                // Add the message in the History
                                //
                                IMEvents.Add(CreateIMMEssage(vmeIM));
                            }
                            else
                            {
                                // Transcript entries that are not messages are logged with the
                                // interaction id and skipped.
                                log.ErrorFormat("IIMEvent unknown in IMTranscript,{0}", imeI.Id);
                            }
                        }
                    }
                    
                    //
                    // Update the IM Events if any
                    //
                    if (imeI.IMEvent != null)
                    {
                        // Iterate the Event(s) 
                        foreach (IIMEvent vmeIE in imeI.IMEvent)
                        {
                            Torravan.Enterprise.Model.Interaction.IIMMessage vmeIM = vmeIE as Torravan.Enterprise.Model.Interaction.IIMMessage;
                            if (vmeIM != null)
                            {
                                DateTime timeStamp = DateTime.Now;
                                log.InfoFormat("[IM] New Message:{0}, Party:{1} Party Type:{2} Date:{3}"
                                    , vmeIM.Content
                                    , vmeIM.Party.Nickname
                                    , vmeIM.Party.Type
                                    , timeStamp
                                    );

                                //
                                // Add the message in the History
                                //
                                IMEvents.Add(CreateIMMEssage(vmeIM));

                            }
                            else
                            {
                                log.ErrorFormat("IIMEvent unknown in IMEvent,{0}", imeI.Id);
                            }
                        }
                    }
                }

                // A Release state may add a localized reject or expiry notice to the history;
                // IsReject does this at most once.
                if (state == InteractionStateType.Release)
                {
                    IsReject();
                }
                // IsAccept is called only when all three IM acknowledgement flags are set in the
                // reason; for example INVITE and 200 OK without SESSION give a masked value
                // unequal to the full mask.
                if (((tsp.Header.CurrentContext.Reason & (ContextMessageReasonFlags.IM_ACK_INVITE 
                    | ContextMessageReasonFlags.IM_ACK_200OK 
                    | ContextMessageReasonFlags.IM_ACK_SESSION)) == (ContextMessageReasonFlags.IM_ACK_INVITE | ContextMessageReasonFlags.IM_ACK_200OK | ContextMessageReasonFlags.IM_ACK_SESSION)))
                {
                    IsAccept();
                }

            }
            else
            //
            // The IWFakeParty
            //
            {

                // if there is no translation for Unidentified
                // we use a hard value in the format 
                // This can happen in an IWFakeParty context

                string unidentified = LanguageDictionary.Current.Translate<string>(
                                            "Windows.CaseDataView.TextUnidentified", "Text");

                // Without an enterprise interaction, the placeholder party is created at most
                // once, and only if the context has a "DisplayObject".
                if (UserData.ContainsKey("MakeIMContext"))
                {
                    IMParty fp = GetPartyByName("IWFakeParty");

                    // create it only once
                    if (fp == null)
                    {
                        Dictionary<string, object> context = UserData["MakeIMContext"] as Dictionary<string, object>;

                        if (context.ContainsKey("DisplayObject"))
                        {
                            IFormattedObject formattedTarget = context["DisplayObject"] as IFormattedObject;

                            // formattedTarget is a clone as it is a shared object 
                            if (formattedTarget is IFormattedObjectClone)
                            {
                                // A cloneable display object is cloned so the shared original is
                                // not released with this interaction.
                                formattedTarget = (formattedTarget as IFormattedObjectClone).Clone();
                            }

                            FormattedInteractionIM.MainPartyFormattedObject = formattedTarget;

                            fp = new IMParty();
                            fp.Name = "IWFakeParty";
                            fp.FormattedObject = FormattedInteractionIM.MainPartyFormattedObject;
                            fp.RelatedInteraction = this;
                            InteractionParties.Add(fp);
                        }
                    }
                }

                // An interaction that is still only a placeholder can always be marked done.
                IsItPossibleToMarkDone = true; 
            }

            // Refresh ID and CaseID anyway.
            FormattedInteractionIM.CaseId = CaseId;
            FormattedInteractionIM.Id = InteractionId;
        }
        private void IsReject()
        {
            // The flag is set before the attached data is read, so a release with no reject data
            // never adds a notice later.
            if (isAlreadyRejected == false)
            {
                isAlreadyRejected = true;
                KeyValueCollection kvc = GetAllAttachedData();
                if (kvc != null)
                {
                    string iw_RejectWho = kvc.GetAsString("IW_RejectWho");
                    string iw_RejectReason = kvc.GetAsString("IW_RejectReason");
                    // Only the reasons "Reject" and "Timeout" add a localized system message
                    // naming IW_RejectWho; any other reason adds nothing.
                    if (!string.IsNullOrEmpty(iw_RejectReason))
                    {
                        //Interaction IM rejected by the agent or failed
                        //Message is localized in the UI.
                        if (iw_RejectReason == "Reject")
                        {
                            IIMMessage message = container.Resolve<IIMMessage>();
                            message.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Reject", "Text", iw_RejectWho);
                            message.Type = IMMessageType.System;
                            message.Date = DateTime.Now;
                            IMEvents.Add(message);
                        }
                        else if (iw_RejectReason == "Timeout")
                        {
                            //Interaction IM expire.
                            //Message is localized in the UI.
                            IIMMessage message = container.Resolve<IIMMessage>();
                            message.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Expire", "Text", iw_RejectWho);
                            message.Type = IMMessageType.System;
                            message.Date = DateTime.Now;
                            IMEvents.Add(message);
                        }
                    }
                }
            }
        }
        private void IsAccept()
        {
            // Unlike the reject path, the flag is set only once IW_AcceptWho is non-empty, so
            // later envelopes retry until that value arrives.
            if (isAccepted == false)
            {
                KeyValueCollection kvc = GetAllAttachedData();
                if (kvc != null)
                { 
                    string iw_AcceptWho = kvc.GetAsString("IW_AcceptWho");
                    if (!string.IsNullOrEmpty(iw_AcceptWho))
                    {
                        isAccepted = true;
                        IIMMessage message = container.Resolve<IIMMessage>();
                        message.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Accept", "Text", iw_AcceptWho);
                        message.Type = IMMessageType.System;
                        message.Date = DateTime.Now;
                        IMEvents.Add(message);
                    }
                }
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread when the decline timer fires; it disposes the timer first
        /// so the callback has no further effect.
        /// </summary>
        public void AbortTimerEvent(object state)
        {
            try
            {
                // Disposal errors are swallowed so the timeout check below still runs.
                if (abortTimer != null)
                {
                    abortTimer.Dispose();
                    abortTimer = null;
                }
            }
            catch
            {
            }
            // The reject chain runs only if the interaction is still neither idle nor accepted and
            // no IW_RejectReason is attached yet, passing "Timeout" as both the reject reason and
            // the IW_RejectInteractionIMReason value.
            if (!IsIdle && !IsAccepted)
            {
                object o = GetAttachedData("IW_RejectReason");
                if (o == null)
                {
                    KeyValueCollection newkvc = new KeyValueCollection();
                    newkvc.Add("IW_RejectInteractionIMReason", "Timeout");
                    Dictionary<string, object> userDataParameters = new Dictionary<string, object>();
                    userDataParameters.Add("CommandParameter", this);
                    userDataParameters.Add("Reasons", newkvc);
                    userDataParameters.Add("RejectReason", "Timeout");
                    container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionIMReject").Execute(userDataParameters);
                }
            }
        }

        /// <summary>
        /// Without an enterprise interaction, the call type comes from IW_CallType in the
        /// "UserData" collection of "MakeIMContext", and is an empty string if any step is absent;
        /// otherwise the base class answers.
        /// </summary>
        public override string GetIWCallType()
        {
            if (EntrepriseInteractionCurrent == null)
            {
                if (UserData != null && UserData.ContainsKey("MakeIMContext"))
                {
                    Dictionary<string, object> context = UserData["MakeIMContext"] as Dictionary<string, object>;
                    if (context != null && context.ContainsKey("UserData"))
                    {
                        KeyValueCollection kvc = context["UserData"] as KeyValueCollection;
                        if (kvc != null)
                        {
                            return kvc.GetAsString("IW_CallType");
                        }
                    }
                }
                return "";
            }
            return base.GetIWCallType();
        }


        /// <summary>
        /// Debug-only trace of a party with its AgentLogin, Physical and Unknown translations; the
        /// source label is placed first via argument {6}, and any exception is logged rather than
        /// thrown.
        /// </summary>
        private void DisplayParty(string source, IParty party)
        {
            if (log.IsDebugEnabled)
            {
                try
                {
                    string lTranslate = party.Translate(PartyTranslationType.AgentLogin);
                    StringBuilder builder = new StringBuilder("");
                    if (!string.IsNullOrEmpty(lTranslate))
                    {
                        builder.Append("[AgentLogin:" + lTranslate + "]");
                    }

                    lTranslate = party.Translate(PartyTranslationType.Physical);
                    if (!string.IsNullOrEmpty(lTranslate))
                    {
                        builder.Append("[Physical:" + lTranslate + "]");
                    }

                    lTranslate = party.Translate(PartyTranslationType.Unknown);
                    if (!string.IsNullOrEmpty(lTranslate))
                    {
                        builder.Append("[Unknown:" + lTranslate + "]");
                    }

                    log.DebugFormat("{6} Party Name:{0} IsOwner:{1} Type:{2} IsMonitored:{3} IsIdentified:{4} {5}", party.Name, party.IsOwner, party.PartyType, party.IsMonitored, party.IsIdentified, builder.ToString(), source);
                }
                catch (Exception exception)
                {
                    log.Error("DisplayParty Party:'" + party.Name + "', Exception" , exception);
                }
            }
        }



        #region IM - Helpers

        /// <summary>
        /// The constructor stores an IFormattedInteractionIM in FormattedObject, so this cast
        /// returns that object; any other type would give null.
        /// </summary>
        private IFormattedInteractionIM FormattedInteractionIM
        {
            get
            {
                return FormattedObject as IFormattedInteractionIM;
            }
        }

        /// <summary>
        /// Linear search returning the first party with exactly this name, or null; each item is
        /// cast to IMParty by the foreach.
        /// </summary>
        private IMParty GetPartyByName(string name)
        {
            foreach (IMParty item in InteractionParties)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion IM - Helpers


        #endregion

        #region Media
        public override IMedia Media
        {
            get
            {
                return base.Media;
            }
            protected set
            {
                // A null media only updates the base value and leaves the handlers of the previous
                // media attached.
                if (value != null)
                {
                    if (mediaVoice!=null)
                    {
                        // Handlers of the previously bound media are removed before switching, so
                        // only one media raises events into this interaction.
                        mediaVoice.DisasterRecoverySwitchedActivePairChanged -= mediaVoice_DisasterRecoverySwitchedActivePairChanged;
                        mediaVoice.Channel.Closed -= Channel_Closed;
                        mediaVoice.Channel.Opened -= Channel_Opened;
                    }
                    mediaVoice = value as IMediaVoice;
                    mediaVoice.DisasterRecoverySwitchedActivePairChanged += mediaVoice_DisasterRecoverySwitchedActivePairChanged;
                    mediaVoice.Channel.Closed += Channel_Closed;
                    mediaVoice.Channel.Opened += Channel_Opened;
                }
                base.Media = value;
            }
        }

        /// <summary>
        /// A reopened channel allows sending again and re-arms the one-time out-of-service alert.
        /// </summary>
        void Channel_Opened(object sender, EventArgs e)
        {
            IsItPossibleToSendMessage = true;
            isAlreadyClosed = false;
        }
        void Channel_Closed(object sender, EventArgs e)
        {
            // Only the first close after an open publishes the "Channel.OutOfService" warning with
            // the channel name; sending is disabled on every close.
            if (isAlreadyClosed == false)
            {
                isAlreadyClosed = true;
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId) { Id = "Channel.OutOfService", Target = "Text", Parameters = new object[] { mediaVoice.Channel.Name } });
            }

            IsItPossibleToSendMessage = false;
        }

        void mediaVoice_DisasterRecoverySwitchedActivePairChanged(object sender, EventArgs e)
        {
            //the Interaction in the workspace can not be used anymore
            //a new one will be created when receive event from the DRSwitch
            IMediaVoice media = sender as MediaVoice;
            // The sender is cast to the concrete MediaVoice; the interaction is given up only when
            // that media is NotReady and voice options allow marking done.
            if (media != null)
            {
                if (media.MediaState.State == Status.NotReady
                    && voiceOptions.VoiceCanMarkDone)
                {
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId) { Id = "Warning.Channel.Changed", Target = "Text", Parameters = new object[0] });
                    // The interaction is forced to Closed and idle, sending and consulting stop,
                    // mark-done is enabled, and stacking makes Update ignore every later envelope.
                    State = InteractionStateType.Closed;

                    IsItPossibleToConsult = false;
                    IsItPossibleToSendMessage = false;
                    IsIdle = true;
                    IsItPossibleToMarkDone = true;
                    IsInteractionStacked = true;
                }
            }
        }

        /// <summary>
        /// It is an INPUT for fired Event-Tracking.
        /// </summary>

        public override IInteraction EntrepriseInteractionCurrent
        {
            get
            {
                return entrepriseInteraction;
            }

            set
            {
                // Assigning the same enterprise interaction again does nothing and raises no
                // notification.
                if (entrepriseInteraction != value)
                {
                    if (!firstInitialization)
                    {
                        if (value != null)
                        {
                            // Until a media is bound, each new non-null interaction starts the
                            // duration timer and searches the agent's place for a media whose
                            // channel is the interaction's active channel.
                            StartDurationTimer();
                            foreach (IMedia item in Agent.Place.ListOfMedia)
                            {
                                if (item.Channel == value.ActiveChannel
                                    && item.Channel == value.ActiveChannel)
                                {
                                    IMediaVoice mediaVoice = item as IMediaVoice;
                                    if (mediaVoice != null)
                                    {
                                        if (value != null
                                           && value.Owner != null
                                           && value.Owner.Device != null)
                                        {
                                            // Only the first owner device is taken as this DN.
                                            foreach (IDevice dev in value.Owner.Device)
                                            {
                                                thisDN = dev.Name;
                                                break;
                                            }                                            
                                        }
                                        // A media matches when this DN is empty or appears in that
                                        // media's device group.
                                        bool OK = false;
                                        if (String.IsNullOrEmpty(thisDN))
                                        {
                                            OK = true;
                                        }
                                        else if (item.Device != null
                                                && item.Device.Group != null
                                                && item.Device.Group.Values != null)
                                        {
                                            foreach (IDevice dev in item.Device.Group.Values)
                                                if (thisDN == dev.Name)
                                                    OK = true;
                                        }

                                        if (OK)
                                        {
                                            this.Media = item;
                                        }
                                        
                                        // A Media set earlier, for example from MakeIMContext,
                                        // also ends the search at the first channel-matching voice
                                        // media, without replacing it.
                                        if (this.Media != null)
                                        {
                                            firstInitialization = true;
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("The Interaction {0} is associated to the Channel {1}", this, this.Media.LogSet);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The backing field is assigned only after the media search, and the change is
                    // announced as "EntrepriseInteraction".
                    entrepriseInteraction = value;
                    OnPropertyChanged("EntrepriseInteraction");
                }
            }
        }

        #endregion

        #region UserData
        /// <summary>
        /// Release the object
        /// </summary>
        public override void Release()
        {
            // Every enterprise interaction of this wrapper that is not done is deleted through the
            // voice service.
            foreach (IInteraction interaction in EntrepriseInteractions)
            {
                if (!interaction.IsDone())
                {
                    voiceService.DeleteInteraction(interaction);
                }
            }

            //Catch up Channel closed event to release interaction if the sip client is brutally closed.
            if (subscribeActiveChannel && EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.ActiveChannel != null)
            {
                EntrepriseInteractionCurrent.ActiveChannel.Closed -= ActiveChannel_Closed;
                subscribeActiveChannel = false;
            }

            if (mediaVoice != null)
            {
                mediaVoice.DisasterRecoverySwitchedActivePairChanged -= mediaVoice_DisasterRecoverySwitchedActivePairChanged;
                mediaVoice.Channel.Closed -= Channel_Closed;
                mediaVoice.Channel.Opened -= Channel_Opened;
            }

            // The owner is set to null only when it had a formatted object, which is released
            // first.
            if (Owner.FormattedObject != null)
            {
                Owner.FormattedObject.Release();
                Owner = null;
            }


            if (FormattedInteractionIM.MainPartyFormattedObject != null)
            {
                FormattedInteractionIM.MainPartyFormattedObject.Release();
            }

            try
            {
                if (abortTimer != null)
                {
                    // Change(-1, -1) disables the timer so its callback cannot fire while it is
                    // being disposed; errors here are ignored.
                    abortTimer.Change(-1, -1);
                    abortTimer.Dispose();
                    abortTimer = null;
                }
            }
            catch
            {
            }

            // The base class is released before the message history is cleared and the lookup
            // queue stopped.
            base.Release();

            IMEvents.Clear();

            asyncDelegatePublisher.Stop();

        }

        /// <summary>
        /// Set once by the constructor to the formatted IM interaction; the FormattedInteractionIM
        /// helper reads it back.
        /// </summary>
        public override IFormattedObject FormattedObject
        {
            get;
            protected set;
        }

        /// <summary>
        /// Saves a collection of values as Attached Data session values.
        /// </summary>
        /// <param name="attacheddata">The collection of values to save as Attached Data.</param>
        /// <returns>Returns true if succeed.</returns>
        public override bool SetAttachedData(KeyValueCollection attacheddata)
        {
            // Succeeds as soon as the service call is made; it returns false without a service or
            // an enterprise interaction, as for a placeholder interaction.
            if (voiceService != null && EntrepriseInteractionCurrent != null)
            {
                voiceService.SetAttachedData(EntrepriseInteractionCurrent, attacheddata);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves a value in the Attached Data with the key.
        /// </summary>
        /// <param name="key">The key that will be associated with the value to save.</param>
        /// <param name="value">The value to save as Attached Data.</param>
        /// <returns>Returns true if succeed.</returns>
        public override bool SetAttachedData(string key, object value)
        {
            if (voiceService != null && EntrepriseInteractionCurrent != null)
            {
                voiceService.SetAttachedData(EntrepriseInteractionCurrent, key, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the Attached Data associated with the key.
        /// </summary>
        /// <param name="key">The key the value is associated with.</param>
        /// <returns>Returns the value associated with the key.</returns>
        public override object GetAttachedData(string key)
        {
            if (voiceService != null && EntrepriseInteractionCurrent != null)
            {
                // The whole attached-data collection is fetched on every call and then indexed by
                // key; no collection gives null.
                KeyValueCollection p = voiceService.GetAttachedData(EntrepriseInteractionCurrent);
                if (p == null)
                {
                    return null;
                }
                return p[key];
            }
            return null;
        }

        /// <summary>
        /// Gets all the Attached Data.
        /// </summary>
        /// <returns>Returns all the Attached Data, or null if there is no value.</returns>
        public override KeyValueCollection GetAllAttachedData()
        {
            // Service errors are logged and turned into a null result, which IsReject, IsAccept
            // and OnRefreshAttachedData treat as no data.
            if (voiceService != null && EntrepriseInteractionCurrent != null)
            {
                try
                {
                    return voiceService.GetAttachedData(EntrepriseInteractionCurrent);
                }
                catch (Exception exception)
                {
                    log.Error("Cannot get the AttachedData", exception);
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the Attached Data associated with the key.
        /// </summary>
        /// <param name="key">The key the value is associated with.</param>
        /// <returns>Returns true if succeed.</returns>
        public override bool RemoveAttachedData(string key)
        {
            if (voiceService != null && EntrepriseInteractionCurrent != null)
            {
                voiceService.RemoveAttachedData(EntrepriseInteractionCurrent, key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method is called when the Attached Data object has been refreshed.
        /// It allows to do some registered action.
        /// </summary>
        protected override void OnRefreshAttachedData()
        {
            // An IW_AcceptWho key in refreshed attached data marks the interaction accepted, which
            // can stop the ringing tone and plays the bell.
            base.OnRefreshAttachedData();

            KeyValueCollection p = GetAllAttachedData();
            if (p != null)
            {
                if (p.Contains("IW_AcceptWho"))
                {
                    IsAccepted = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// When the active channel closes, the ringing song is stopped whatever its Duration and
        /// then dropped.
        /// </summary>
        private void ActiveChannel_Closed(object sender, EventArgs e)
        {
            if (songRinging != null)
            {
                songRinging.Stop();
                songRinging = null;
            }
        }

        /// <summary>
        /// In auto-established mode acceptance stops the tone; otherwise only Connected does. For
        /// example, accepted but not connected stops it only in auto-established mode.
        /// </summary>
        private void HandleRingingToneStop(bool isAcceptedCurrent, bool isConnectedCurrent)
        {
            bool vIsAutoEstablishedMode = voiceOptions.IMIsAutoEstablishedMode;
            if ((vIsAutoEstablishedMode && isAcceptedCurrent != false)
                || (!vIsAutoEstablishedMode && isConnectedCurrent != false))
            {
                if (songRinging != null)
                {
                    // Stop is called only for a song whose Duration is -1; the reference is
                    // dropped in either case.
                    if(songRinging.Duration == -1) 
                    {
                        songRinging.Stop();
                    }
                    songRinging = null;
                }
            }
        }

        /// <summary>
        /// Converts an enterprise message into a workspace message stamped with the local time,
        /// mapping the sender type and replacing an agent nickname with a formatted agent name when
        /// one can be found.
        /// </summary>
        private IIMMessage CreateIMMEssage(Torravan.Enterprise.Model.Interaction.IIMMessage source)
        {
            IIMMessage vimmMesssage = container.Resolve<IIMMessage>();

            vimmMesssage.Content = source.Content;
            vimmMesssage.ContentType = source.ContentType;
            vimmMesssage.Date = DateTime.Now;

            IIMMessageParty party = container.Resolve<IIMMessageParty>();
            party.NickName = source.Party.Nickname;

            // convert IM type
            switch (source.Party.Type)
            {
                //
                // The Type attribute is represented as enum where:
                // IMPartyType defined in SMN.
                //
                case PartyType.Agent:
                    {
                        // An agent sender is this agent only if its nickname matches one of the
                        // owner devices; any other agent is OtherAgent.
                        if (IsOwner(source.Party.Nickname))
                        {
                            party.PartyType = IMPartyType.Agent;
                        }
                        else
                        {
                            party.PartyType = IMPartyType.OtherAgent;
                        }

                        IMediaVoice iwMedia = Media as IMediaVoice;
                        if (iwMedia != null)
                        {
                            // A cached nickname is replaced by its formatted string without asking
                            // the stat server again.
                            if (!string.IsNullOrEmpty(party.NickName) && knownParties.ContainsKey(party.NickName))
                            {

                                party.NickName = knownParties[party.NickName].FormattedString;
                            }
                            else
                            {
                                // The stat server resolves the nickname as a DN on the media's
                                // switch with the tenant's credentials; a non-empty nickname is
                                // cached, and with no agent found the nickname stays as received.
                                CfgPerson cfgagent = statServerService.GetAgentFromDN(party.NickName, iwMedia.SwitchName, Agent.Tenant.Name, Agent.Tenant.Password);
                                if (cfgagent != null)
                                {
                                    IFormattedCfgAgent p = container.Resolve<IFormattedCfgAgent>();
                                    p.LastName = cfgagent.LastName;
                                    p.FirstName = cfgagent.FirstName;
                                    p.EmployeeId = cfgagent.EmployeeID;
                                    p.UserName = cfgagent.UserName;
                                    if (!string.IsNullOrEmpty(party.NickName))
                                    {
                                        knownParties.Add(party.NickName, p);
                                    }

                                    party.NickName = p.FormattedString;

                                }
                            }
                        }
                        break;
                    }
                case PartyType.Client:
                    {
                        party.PartyType = IMPartyType.Client;
                        break;
                    }
                // Unknown and any other party type map to the Unknown IM party type.
                case PartyType.Unknown:
                default:
                {
                    party.PartyType = IMPartyType.Unknown;
                    break;
                }
            }

            vimmMesssage.Party = party;

            return vimmMesssage;
        }
    }
}
