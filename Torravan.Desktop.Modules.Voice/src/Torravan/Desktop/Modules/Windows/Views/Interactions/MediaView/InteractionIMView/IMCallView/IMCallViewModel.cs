/*
 * Backs an instant-message call view: it keeps an observable list of display messages, a localized
 * state text and a close flag for one IInteractionIM, and passes sends to named command chains.
 * Initialize seeds the list from the desktop model's stored IM events. Interaction must be
 * assigned before Load, which subscribes to the interaction's events and to language changes, and
 * Unload must undo the same pair. Each interaction event appends transcript and new messages, adds
 * accept or reject notices from attached data, and, in the interaction view, may close the
 * interaction or send a first message that was held back until the IM session existed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using IIMMessage = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessage;
using IIMMessageParty = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessageParty;
using IMMessageParty = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessageParty;
using IMMessageType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessageType;
using IMPartyType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMPartyType;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using System.Collections.ObjectModel;
using System.Threading;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView
{
    internal class IMCallViewModel : IIMCallViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Reason bits counted as an acceptance: every bit set here must also be set in the event's
        /// reason, so a reason carrying only some of them does not call IsAccept.
        /// </summary>
        private const int AcceptedReasonMask = 270;

        IUnityContainer container;
        private IInteractionIM interactionIM;
        private ILogger log;
        private ObservableCollection<IIMMessage> messagesCollection;
        private IStatServerService statServerService;
        private IAgent Agent;

        /// <summary>
        /// Cache from a raw party nickname to its formatted agent record, so the stat server is
        /// asked once per nickname that resolved; nicknames whose lookup failed are not stored and
        /// are looked up again on every message.
        /// </summary>
        Dictionary<string, IFormattedObject> knownParties;

        private bool isItPossibleToClose;

        /// <summary>
        /// The three command chains are fetched once by name here and reused for every send,
        /// make-IM and close. The view type starts as Unknown, which turns off the automatic close
        /// and deferred first-message steps in the event handler until a caller sets it.
        /// </summary>
        public IMCallViewModel(ILogger log, IUnityContainer container, Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager, IStatServerService statServerService, IAgent agent)
        {
            this.container = container;
            this.log = log.CreateChildLogger("IMCallViewModel");
            this.statServerService = statServerService;
            this.Agent = agent;
            log.Debug("IMCallViewModel()");

            knownParties = new Dictionary<string, IFormattedObject>();

            messagesCollection = new ObservableCollection<IIMMessage>();

            SendMessageCommand = commandManager.GetChainOfCommandByName("InteractionIMSendMessage");

            CloseInteractionCommand = commandManager.GetChainOfCommandByName("InteractionIMClose");

            MakeIMCommand = commandManager.GetChainOfCommandByName("MediaVoiceMakeIM");

            IMCallViewType = IMCallViewType.Unknown;
        }
        /// <summary>
        /// Chain that starts a new IM session; SendMessage uses it instead of the send chain while
        /// no enterprise interaction exists yet.
        /// </summary>
        private IChainOfCommand MakeIMCommand { get; set; }  

        /// <summary>
        /// Three-state marker for the deferred first message: null means this view has sent
        /// nothing, false means a message was sent before the session existed and is still owed to
        /// the send chain, true means that hand-off is done.
        /// </summary>
        private bool? firstMessageSended = null;

        /// <summary>
        /// Copies the stored IM events into the list in order, converting each one; a null
        /// interaction leaves the list untouched. Calling it twice appends the events twice, and
        /// messages added here count against the empty-list check that guards transcript loading.
        /// </summary>
        public void Initialize(IInteractionIM interaction)
        {
            if (interaction != null)
            {
                foreach (var element in interaction.IMEvents)
                {
                    messagesCollection.Add(ConvertIMMessage(element));
                }
            }
        }

        public IChainOfCommand SendMessageCommand { get; private set; }

        /// <summary>
        /// Sends one plain-text message asynchronously; the callback only completes the call with
        /// EndExecute, so failures surface there and not to the caller. Interaction must be set,
        /// since it is read without a null check.
        /// </summary>
        public void SendMessage(string message)
        {
            // Only the first call moves the marker from null to false; it stays false until the
            // event handler hands off the stored first message.
            if (!firstMessageSended.HasValue)
            {
                firstMessageSended = false;
            }

            // One argument set serves both paths: sent at once, or stored and sent later by the
            // event handler.
            IDictionary<string, object> arguments = new Dictionary<string, object>();
            arguments.Add("CommandParameter", Interaction);
            arguments.Add("Message", message);
            arguments.Add("ContentType", "text/plain");

            // No enterprise interaction means the IM session has not been created yet, so the
            // message goes along with the make-IM request.
            if (Interaction.EntrepriseInteractionCurrent == null)
            {
                // Expects a make-IM context to be in UserData already; the message is added to it
                // under IW_FirstMessage, and the full send arguments are stored under
                // FisrtMessageContext for the event handler to send once the session exists.
                var makeIMContext = Interaction.UserData["MakeIMContext"] as IDictionary<string, object>;
                makeIMContext["IW_FirstMessage"] = message;
                Interaction.UserData["FisrtMessageContext"] = arguments;

                MakeIMCommand.BeginExecute(makeIMContext, (ar) => { MakeIMCommand.EndExecute(ar); }, null);
            }
            else
            {
                SendMessageCommand.BeginExecute(arguments, (ar) => { SendMessageCommand.EndExecute(ar); }, null);
            }
        }

        public ObservableCollection<IIMMessage> Messages
        {
            get { return messagesCollection; }
        }

        /// <summary>
        /// Raises Interaction only when the reference changes. An interaction without an enterprise
        /// interaction makes the view closable; this setter never clears the flag, so it stays true
        /// until an event with an enterprise interaction arrives.
        /// </summary>
        public IInteractionIM Interaction
        {
            get
            {
                return interactionIM;
            }

            set
            {
                if (interactionIM != value)
                {
                    interactionIM = value;
                    if (interactionIM != null && interactionIM.EntrepriseInteractionCurrent == null)
                    {
                        IsItPossibleToClose = true;
                    }
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public ICommand CloseInteractionCommand { get; private set; }

        /// <summary>
        /// True only from the Interaction setter while no IM session exists, and set false by the
        /// first event that carries an enterprise interaction; change is raised only on an actual
        /// change.
        /// </summary>
        public bool IsItPossibleToClose
        {
            get { return isItPossibleToClose; }
            private set
            {
                if (value != isItPossibleToClose)
                {
                    isItPossibleToClose = value;
                    OnPropertyChanged("IsItPossibleToClose");
                }
            }
        }

        /// <summary>
        /// Computed on each read, so bindings must re-read it after a change notice; both a missing
        /// interaction and a missing enterprise interaction show NotConnected.
        /// </summary>
        public string InteractionState
        {
            get
            {
                string stateCode = "";
            
                if (Interaction == null)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
                }

                if (Interaction.EntrepriseInteractionCurrent == null)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
                }

                // Several states share one key: Alerting and Ringing both give Presented, Dialing
                // reads as Connected, Release and Completed both give Disconnected, and any state
                // not listed falls to Unknown.
                switch (Interaction.State)
                {
                    case InteractionStateType.Dialing: stateCode = "State.Interaction.Connected"; break;
                    case InteractionStateType.Alerting: stateCode = "State.Interaction.Presented"; break;
                    case InteractionStateType.Ringing: stateCode = "State.Interaction.Presented"; break;
                    case InteractionStateType.OtherHeldPresented: stateCode = "State.Interaction.HeldPresented"; break;
                    case InteractionStateType.OtherHeld: stateCode = "State.Interaction.HeldPresented"; break;
                    case InteractionStateType.Connected: stateCode = "State.Interaction.Connected"; break;
                    case InteractionStateType.Release: stateCode = "State.Interaction.Disconnected"; break;
                    case InteractionStateType.Completed: stateCode = "State.Interaction.Disconnected"; break;
                    case InteractionStateType.Redirected: stateCode = "State.Interaction.Redirected"; break;
                    case InteractionStateType.Queued: stateCode = "State.Interaction.Queued"; break;
                    case InteractionStateType.Dropped: stateCode = "State.Interaction.Dropped"; break;
                    case InteractionStateType.Wrapup: stateCode = "State.Interaction.Busy"; break;
                    default: stateCode = "State.Interaction.Unknown"; break;
                }

                return LanguageDictionary.Current.Translate<string>(stateCode, "Text");
            }
        }

        /// <summary>
        /// Dereferences interactionIM, so Interaction must be set first; each Load needs one
        /// matching Unload on the same interaction, or handlers are attached twice or left on the
        /// old one.
        /// </summary>
        public void Load()
        {
            interactionIM.InteractionEvent += Interaction_InteractionEvent;
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        public void Unload()
        {
            interactionIM.InteractionEvent -= Interaction_InteractionEvent;
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        /// <summary>
        /// A language switch changes no data, but the state text must be translated again, so
        /// bindings are told to re-read InteractionState.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("InteractionState");
        }

        /// <summary>
        /// Only InteractionView turns on the automatic close at completion and the deferred
        /// first-message send; the getter is private.
        /// </summary>
        public IMCallViewType IMCallViewType { private get; set; }

        // Method to process Interaction events and convert them to viewModel
        void Interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {

            // The first event with a live session makes the view no longer closable.
            if (Interaction.EntrepriseInteractionCurrent != null)
            {
                IsItPossibleToClose = false;
            }
            var imInteraction = Interaction.EntrepriseInteractionCurrent as IIMInteraction;
            if (imInteraction != null)
            {
                // The transcript is loaded only into an empty list and only for an interaction
                // already presented here, so later events do not repeat history once any message
                // is shown.
                if (imInteraction.Transcript != null && messagesCollection.Count == 0 && Interaction.HasBeenPresentedIn)
                {
                    foreach (var element in imInteraction.Transcript)
                    {
                        var IMElementTranscript = element as Torravan.Enterprise.Model.Interaction.IIMMessage;
                        if (IMElementTranscript != null)
                        {
                            // Logged time is the local time of processing, not a time carried by
                            // the message.
                            DateTime processTime = DateTime.Now;
                            log.InfoFormat("[IM] New Message:{0}, Party:{1} Party Type:{2} Date:{3}",
                                               IMElementTranscript.Content != null ? IMElementTranscript.Content : "",
                                                IMElementTranscript.Party != null && IMElementTranscript.Party.Nickname != null ? IMElementTranscript.Party.Nickname : "",
                                                IMElementTranscript.Party != null ? IMElementTranscript.Party.Type.ToString() : "",
                                                processTime);

                            messagesCollection.Add(CreateIMMEssage(IMElementTranscript));
                        }
                        else
                        {
                            log.ErrorFormat("IIMEvent unknown in IMTranscript,{0}", imInteraction.Id);
                        }
                        
                    }

                }

                // New messages carried by this event are appended after any transcript, in the
                // order the event lists them.
                if (imInteraction.IMEvent != null)
                {
                    foreach (var element in imInteraction.IMEvent)
                    {
                        var IMElementEvent = element as Torravan.Enterprise.Model.Interaction.IIMMessage;

                        if (IMElementEvent != null)
                        {
                            DateTime processTime = DateTime.Now;
                            log.InfoFormat("[IM] New Message:{0}, Party:{1} Party Type:{2} Date:{3}",IMElementEvent.Content, IMElementEvent.Party.Nickname, IMElementEvent.Party.Type, processTime);
                            messagesCollection.Add(CreateIMMEssage(IMElementEvent));
                        }
                        else
                        {
                            log.ErrorFormat("IIMEvent unknown in IMEvent,{0}", imInteraction.Id);
                        }
                        
                    }

                }
            }


            // IsAccept adds at most one accept notice per view, so passing this test on several
            // events is harmless.
            if (((int)e.ESDKInteraction.Header.CurrentContext.Reason & AcceptedReasonMask) == AcceptedReasonMask)
            {
                IsAccept();
            }


            // Raised on every event so the bound state text follows the interaction's state.
            OnPropertyChanged("InteractionState");


            // On completion a reject or timeout notice may be added; then, in the interaction
            // view, the interaction is closed when the event's Reasons has
            // IW_RejectInteractionIMReason or when it was never accepted, and the return skips the
            // first-message step. An accepted interaction completed without that reason stays
            // open.
            if (InteractionStateType.Completed.Equals(Interaction.State))
            {
                this.IsReject(); 

                if (this.IMCallViewType == IMCallViewType.InteractionView)
                {
                    // Direct cast, so a Reasons value of another type throws InvalidCastException;
                    // a null value passes to the check below.
                    InteractionData reasons = (InteractionData)e.ESDKInteraction.Body.Data["Reasons"];
                    if (reasons!=null && reasons.ContainsKey("IW_RejectInteractionIMReason"))
                    {
                        CloseInteractionCommand.Execute(Interaction);
                        return;
                    }
                    if (!Interaction.IsAccepted)
                    {
                        CloseInteractionCommand.Execute(Interaction);
                        return;
                    }
                }
            }

            // Deferred first-message hand-off once the session exists. Trace: SendMessage before
            // the session sets the marker to false and stores FisrtMessageContext; the next event
            // here sees false and the key, sends the stored arguments and sets true. If the key
            // exists but the marker is still null, this view sent nothing, so the marker is only
            // set to true.
            if (this.IMCallViewType == IMCallViewType.InteractionView && Interaction.EntrepriseInteractionCurrent != null)
            {
                if (!firstMessageSended.HasValue || !firstMessageSended.Value)
                {
                    if (Interaction.UserData.ContainsKey("FisrtMessageContext"))
                    {
                        if (firstMessageSended.HasValue)
                        {
                            var sendFirstMessageContext = Interaction.UserData["FisrtMessageContext"] as IDictionary<string, object>;
                            if (sendFirstMessageContext != null)
                            {
                                SendMessageCommand.BeginExecute(sendFirstMessageContext, (ar) => { SendMessageCommand.EndExecute(ar); }, null);
                            }
                        }
                        // Set even when nothing was sent, so later events never send the stored
                        // arguments again.
                        firstMessageSended = true;
                    }
                }
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null call.
            var handler = PropertyChanged; 

            if (handler != null)
            { 
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        } 

        /// <summary>
        /// Set on the first completion whether or not a notice is produced, so reject handling runs
        /// at most once per view.
        /// </summary>
        bool isAlreadyRejected;
        private void IsReject()
        {
            if (!isAlreadyRejected)
            {
                isAlreadyRejected = true;

                KeyValueCollection UserData = Interaction.GetAllAttachedData();

                if (UserData != null)
                {
                    string RejectWho = UserData.GetAsString("IW_RejectWho");
                    string RejectReason = UserData.GetAsString("IW_RejectReason");
                    // Only the values Reject and Timeout add a system notice naming IW_RejectWho;
                    // any other non-empty reason adds nothing.
                    if (!string.IsNullOrEmpty(RejectReason))
                    {
                        if (RejectReason == "Reject")
                        {
                            IIMMessage messageView = container.Resolve<IIMMessage>();
                            messageView.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Reject", "Text", RejectWho);
                            messageView.Type = IMMessageType.System;
                            messageView.Date = DateTime.Now;

                            messagesCollection.Add(messageView);
                        }
                        else if (RejectReason == "Timeout")
                        {
                            IIMMessage messageView = container.Resolve<IIMMessage>();
                            messageView.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Expire", "Text", RejectWho);
                            messageView.Type = IMMessageType.System;
                            messageView.Date = DateTime.Now;

                            messagesCollection.Add(messageView);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Set only after a notice is added, so events keep retrying until IW_AcceptWho is present,
        /// and then exactly one accept notice appears.
        /// </summary>
        bool isAccepted = false;
        private void IsAccept()
        {
            if (!isAccepted)
            {
                KeyValueCollection UserData = Interaction.GetAllAttachedData();
                if (UserData != null)
                {
                    string AcceptWho = UserData.GetAsString("IW_AcceptWho");
                    if (!string.IsNullOrEmpty(AcceptWho))
                    {
                        isAccepted = true;
                        IIMMessage messageView = container.Resolve<IIMMessage>();
                        messageView.Content = LanguageDictionary.Current.TranslateFormat("Windows.IMView.Accept", "Text", AcceptWho);
                        messageView.Type = IMMessageType.System;
                        messageView.Date = DateTime.Now;

                        messagesCollection.Add(messageView);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first non-owner party whose name matches, or, when the interaction has
        /// exactly two parties, the non-owner whatever its name; parties without a Context are
        /// skipped, and null means no candidate. Needs an enterprise interaction to be present.
        /// </summary>
        private IParty FindOtherPartyOfInteraction(string name)
        {
            foreach (var party in interactionIM.EntrepriseInteractionCurrent.Parties)
            {
                if (party != interactionIM.EntrepriseInteractionCurrent.Owner)
                {
                    if (party.Name == name || interactionIM.EntrepriseInteractionCurrent.Parties.Length == 2)
                    {
                        if(party.Context != null)
                        {
                            return party; 
                        }
                    }
                }
            }
            return null;
        }

        // Method to convert EntepriseIMMessage to DesktopViewIMMessage
        private IIMMessage CreateIMMEssage(Torravan.Enterprise.Model.Interaction.IIMMessage source)
        {
            // The date is the local time of conversion, not a time taken from the source message.
            IIMMessage messageView = container.Resolve<IIMMessage>();

            messageView.Content = source.Content;
            messageView.ContentType = source.ContentType;
            messageView.Date = DateTime.Now;

            IIMMessageParty presentationParty = container.Resolve<IIMMessageParty>();
            presentationParty.NickName = source.Party.Nickname;

            switch (source.Party.Type)
            {
                // An internal party is this view's agent when its nickname is the interaction's
                // owner, otherwise another agent; either way its nickname may be swapped for a
                // formatted agent name below.
                case PartyType.Internal:// Agent or supervisor or observer
                    if (Interaction.IsOwner(source.Party.Nickname))
                    {
                        presentationParty.PartyType = IMPartyType.Agent;
                    }
                    else
                    {
                        presentationParty.PartyType = IMPartyType.OtherAgent;
                    }
                    if (interactionIM != null)
                    {
                        // The name lookup needs a switch name, so it runs only when the
                        // interaction's media is an IMediaVoice; otherwise the raw nickname is
                        // shown.
                        var interactionMediaVoice = interactionIM.Media as IMediaVoice;
                        if (interactionMediaVoice != null)
                        {
                            // Cached nicknames are reused; an empty nickname is never cached and
                            // always goes to the stat server.
                            if (!string.IsNullOrEmpty(presentationParty.NickName) && knownParties.ContainsKey(presentationParty.NickName))
                            {
                                presentationParty.NickName = knownParties[presentationParty.NickName].FormattedString;
                            }
                            else
                            {
                                // Treats the nickname as a DN on the interaction's switch, using
                                // the agent's tenant credentials; for another agent this result is
                                // replaced whenever a matching party is found, by a lookup with
                                // that party's name and context location, even if that second
                                // lookup returns null.
                                var CfgAgent = statServerService.GetAgentFromDN(presentationParty.NickName, interactionMediaVoice.SwitchName, Agent.Tenant.Name, Agent.Tenant.Password);

                                if (presentationParty.PartyType == IMPartyType.OtherAgent)
                                {
                                    var other = FindOtherPartyOfInteraction(presentationParty.NickName);
                                    if (other != null)
                                    {
                                        CfgAgent = statServerService.GetAgentFromDN(other.Name, other.Context.Location, Agent.Tenant.Name, Agent.Tenant.Password);
                                    }
                                }

                                // On success the record is cached under the raw nickname and its
                                // formatted string replaces the nickname; on failure the raw
                                // nickname stays.
                                if (CfgAgent != null)
                                {
                                    IFormattedCfgAgent formatedCfgAgent = container.Resolve<IFormattedCfgAgent>();
                                    formatedCfgAgent.LastName = CfgAgent.LastName;
                                    formatedCfgAgent.FirstName = CfgAgent.FirstName;
                                    formatedCfgAgent.EmployeeId = CfgAgent.EmployeeID;
                                    formatedCfgAgent.UserName = CfgAgent.UserName;

                                    if (!string.IsNullOrEmpty(presentationParty.NickName))
                                    {
                                        knownParties.Add(presentationParty.NickName, formatedCfgAgent);
                                    }
                                    presentationParty.NickName = formatedCfgAgent.FormattedString;
                                }
                            }
                        }
                    }
                    break;
                // External parties are shown as the client with no lookup.
                case PartyType.External:// Customer or supporter
                    presentationParty.PartyType = IMPartyType.Client;
                    break;
                default:
                    presentationParty.PartyType = IMPartyType.Unknown;
                    break;
            }

            messageView.Party = presentationParty;

            return messageView;
        }

        /// <summary>
        /// This Method Convert a SDKObject.IIMMEssage to a context object.IIMMEssage
        /// </summary>
        /// <param name="source">IIMMessage from ESDK</param>
        /// <returns>IIMMessage</returns>
        private IIMMessage ConvertIMMessage(Torravan.Desktop.Modules.Voice.Model.Interactions.IIMMessage source)
        {
            // A message object is returned even for a null source, so that case yields an empty
            // entry plus a warning.
            IIMMessage messageView = container.Resolve<IIMMessage>();

            if (source != null)
            {
                messageView.Content = source.Content;
                messageView.ContentType = source.ContentType;
                messageView.Party = ConvertParty(source.Party);
                // Unlike CreateIMMEssage, the date stored in the source is kept.
                messageView.Date = source.Date;

                // Only Message and System are mapped; any other source type leaves Type as the
                // resolved object had it.
                if (source.Type.Equals(Torravan.Desktop.Modules.Voice.Model.Interactions.IMMessageType.Message))
                {
                    messageView.Type = IMMessageType.Message;

                }
                else if (source.Type.Equals(Torravan.Desktop.Modules.Voice.Model.Interactions.IMMessageType.System))
                {
                    messageView.Type = IMMessageType.System;
                }
            }
            else
            {
                log.Warn("ConvertIMMessage: source IM is null.");
            }

            return messageView;
        }

        /// <summary>
        /// This Method Convert a SDKObject.IIMMessageParty to a context object.IIMMessageParty
        /// </summary>
        /// <param name="source">IIMMessageParty from ESDK</param>
        /// <returns>IIMMessageParty</returns>
        private IIMMessageParty ConvertParty(Torravan.Desktop.Modules.Voice.Model.Interactions.IIMMessageParty source)
        {
            // A null source yields a party left at whatever defaults the resolved object has, plus
            // a warning.
            IMMessageParty presentationParty = container.Resolve<IMMessageParty>();

            if (source != null)
            {
                presentationParty.NickName = source.NickName;

                // Maps one to one by name between the two enums; Unknown and any unlisted value
                // become Unknown.
                switch (source.PartyType)
                {
                    case Torravan.Desktop.Modules.Voice.Model.Interactions.IMPartyType.Agent:
                        presentationParty.PartyType = IMPartyType.Agent;
                        break;
                    case Torravan.Desktop.Modules.Voice.Model.Interactions.IMPartyType.Client:
                        presentationParty.PartyType = IMPartyType.Client;
                        break;
                    case Torravan.Desktop.Modules.Voice.Model.Interactions.IMPartyType.OtherAgent:
                        presentationParty.PartyType = IMPartyType.OtherAgent;
                        break;
                    case Torravan.Desktop.Modules.Voice.Model.Interactions.IMPartyType.System:
                        presentationParty.PartyType = IMPartyType.System;
                        break;
                    case Torravan.Desktop.Modules.Voice.Model.Interactions.IMPartyType.Unknown:
                    default:
                        presentationParty.PartyType = IMPartyType.Unknown;
                        break;
                }
            }
            else
            {
                log.Warn("ConvertParty: source IMMessageParty is null.");
            }

            return presentationParty;
        }

    }

}
