/*
 * Models one SMS-style interaction in the desktop workspace: a single SMS or MMS message, or a
 * multi-party "smssession" carried over a client channel. Update is the entry point for each
 * incoming envelope. It refreshes state from the enterprise interaction, builds the parties and
 * transcript events for the media type, and recomputes which actions are allowed. The parties
 * dictionary is shared by Update, CreateSmsEvent and Release, and is guarded by its SyncRoot.
 * Setting SmsSessionChannel subscribes the channel's Opened, Error and Closed handlers. Release
 * detaches that channel before disconnecting it, then frees the formatted party objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Handles three media types, "sms", "mms" and "smssession", and branches on MediaType wherever
    /// they behave differently.
    /// </summary>
    class InteractionSms : InteractionOpenMedia, IInteractionSms
    {
        #region Constant

        /// <summary>
        /// Values compared against IdType.Subtype of the enterprise interaction. OutboundNew marks
        /// an agent-composed message, which changes which address names the customer party and
        /// which actions are allowed.
        /// </summary>
        internal const string OutboundNew = "OutboundNew";
        internal const string OutboundReply = "OutboundReply";

        #endregion

        /// <summary>
        /// Backing value for SessionStartDate, used only when MediaType is not "smssession"; for
        /// sessions the getter reads the enterprise session instead.
        /// </summary>
        private DateTime sessionStartDate;

        /// <summary>
        /// Every party seen in the session, keyed by Name (the SMS address, or the session UserId).
        /// CreateSmsEvent looks parties up here by event UserId. Release frees their formatted
        /// objects. Access from Update, CreateSmsEvent and Release locks on the dictionary's
        /// SyncRoot.
        /// </summary>
        private Dictionary<string, ISmsParty> smsParties = new Dictionary<string, ISmsParty>();
        /// <summary>
        /// Scratch state rebuilt on every smssession Update. It holds parties that joined in the
        /// current transcript pass and did not leave again in it, keyed by UserId.
        /// </summary>
        private Dictionary<string, ISmsParty> newParties = new Dictionary<string, ISmsParty>();
        /// <summary>
        /// Join order for the keys of newParties, so parties are added to InteractionParties in the
        /// order the transcript announced them.
        /// </summary>
        private List<string> orderNewParties = new List<string>();
        /// <summary>
        /// UserIds that left in this pass without a matching join earlier in the same pass; they
        /// are removed from the existing parties after the walk.
        /// </summary>
        private List<string> newRemoveParties = new List<string>();
        /// <summary>
        /// UserIds the enterprise session currently lists in its Parties, as translated to
        /// EsdkUserId. A newly joined party is shown only if its name appears here.
        /// </summary>
        private List<string> esdkUserIdParties = new List<string>();

        public InteractionSms(IUnityContainer container, ILogger log, IInteractionManager interactionManager,
            IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager,
            IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // Later handlers, such as Update and RefreshPossibles, log through this child logger,
            // so it must be assigned before they run.
            this.log = log.CreateChildLogger("InteractionSms");
            this.log.Debug("InteractionSms()");
            // The formatted interaction takes the contextual config manager and this interaction's
            // id, so display formatting follows the same configuration context.
            // FormattedInteraction later reads FormattedObject back through a cast.
            var formattedInteractionSms = container.Resolve<IFormattedInteractionSms>();
            formattedInteractionSms.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedInteractionSms;
            FormattedObject.Id = InteractionId;
            // A placeholder main party formatter. In sms/mms mode Update releases it and replaces
            // it with the customer party's formatter once that party is created.
            var mainPartyFormattedObject = container.Resolve<IFormattedParty>();
            formattedInteractionSms.MainPartyFormattedObject = mainPartyFormattedObject;
            transcript = new ObservableCollection<ISmsEvent>();
        }

        #region Properties

        /// <summary>
        /// Exposes FormattedObject through the interaction-formatting interface. It is null if the
        /// object does not implement IFormattedInteraction, but the constructor assigns a resolved
        /// IFormattedInteractionSms.
        /// </summary>
        protected override IFormattedInteraction FormattedInteraction
        {
            get { return FormattedObject as IFormattedInteraction; }
        }

        /// <summary>
        /// Holds the ordered events the view displays. It is created in the constructor and
        /// cleared, not replaced, by Release, so bindings to the collection stay valid.
        /// </summary>
        private ObservableCollection<ISmsEvent> transcript;

        /// <summary>
        /// The Chat Transcript
        /// </summary>
        public ObservableCollection<ISmsEvent> Transcript
        {
            get { return transcript; }
        }

        private IClientChannel smsSessionChannel;

        /// <summary>
        /// The Channel replied on the InitiateRequest
        /// </summary>
        public IClientChannel SmsSessionChannel
        {
            get { return smsSessionChannel; }
            // Reassigning the same instance is a no-op. Otherwise the handlers move from the old
            // channel to the new one, so each channel has at most one subscription. Assigning
            // null, as Release does, unsubscribes and stops further Closed callbacks for this
            // interaction.
            set
            {
                if (!ReferenceEquals(smsSessionChannel, value))
                {
                    if (smsSessionChannel != null)
                    {
                        smsSessionChannel.Opened -= smsSessionChannel_Opened;
                        smsSessionChannel.Error -= smsSessionChannel_Error;
                        smsSessionChannel.Closed -= smsSessionChannel_Closed;
                    }
                    smsSessionChannel = value;

                    if (smsSessionChannel != null)
                    {
                        smsSessionChannel.Opened += smsSessionChannel_Opened;
                        smsSessionChannel.Error += smsSessionChannel_Error;
                        smsSessionChannel.Closed += smsSessionChannel_Closed;
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can react to the channel opening; here it only logs, including the
        /// endpoint when the sender is an IProtocol.
        /// </summary>
        protected virtual void smsSessionChannel_Opened(object sender, EventArgs e)
        {
            var protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Opened, {1}", protocol.Endpoint, this);
            }
            else
            {
                log.InfoFormat("Protocol Opened, {0}", this);
            }
        }

        /// <summary>
        /// Only logs channel errors; interaction state is left alone, and any state change waits
        /// for the Closed event.
        /// </summary>
        private void smsSessionChannel_Error(object sender, EventArgs e)
        {
            var protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Error {1}, {2}", protocol.Endpoint, e.ToString(), this);
            }
            else
            {
                log.InfoFormat("Protocol Error {0}, {1}", e.ToString(), this);
            }
        }

        /// <summary>
        /// Runs when the session channel closes. It marks the session disconnected, turns off the
        /// consult, transfer and standard-response actions, forces the state to Closed and stops
        /// the duration timer. Any exception is logged and swallowed, because this runs on a
        /// channel event.
        /// </summary>
        private void smsSessionChannel_Closed(object sender, EventArgs e)
        {
            try
            {
                IsDisconnectedSmsSession = true;
                IsItPossibleToConsult = false;
                IsItPossibleToOneStepTransfer = false;
                IsItPossibleToInsertStandardResponse = false;
                IsItPossibleToConsult = false;
                State = InteractionStateType.Closed;

                StopDurationTimer();

                // The sessionDisconnectedEvent flag keeps repeated close notifications from adding
                // more than one SessionDisconnected entry to the transcript.
                if (!sessionDisconnectedEvent)
                {
                    sessionDisconnectedEvent = true;
                    Transcript.Add(CreateDisconnectedSmsEvent());
                }

                // The endpoint stays empty when the sender is not an IProtocol, so the warnings
                // below still format.
                string peerEndpoint = "";
                var protocol = sender as IProtocol;
                if (protocol != null)
                {
                    peerEndpoint = protocol.Endpoint.ToString();
                }
                var errorArg = e as ClosedEventArgs;
                if (errorArg != null)
                {
                    // When Cause is set, the whole cause object is logged. In the other branch the
                    // conditional always yields the empty string, because Cause is null there.
                    if (errorArg.Cause != null)
                    {
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'",
                                        errorArg.Cause, errorArg.PreviousChannelState, peerEndpoint);
                    }
                    else
                    {
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'",
                                                errorArg.Cause != null ? errorArg.Cause.Message : "", errorArg.PreviousChannelState, peerEndpoint);

                    }

                }
                else
                {
                    log.WarnFormat("Protocol {0} Closed", peerEndpoint);
                }
            }
            catch (Exception exception)
            {
                log.Error("smsSessionChannel_Closed Exception ", exception);
            }
        }
        /// <summary>
        /// Fixed type discriminator for this interaction class, independent of the media type.
        /// </summary>
        public override string Type
        {
            get { return "InteractionSms"; }
        }

        #region Evaluate

        /// <summary>
        /// Parties of this interaction get no per-party formatted object from this evaluator, and
        /// callers receive null.
        /// </summary>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        #endregion Evaluate

        #region Disposition code

        /// <summary>
        /// Disposition codes are created only when the task permission for SMS disposition is
        /// granted and the base implementation reports success; otherwise false.
        /// </summary>
        public override bool CreateDispositionCode()
        {
            if (coreOptions.Task["InteractionWorkspace.SMS.canSetInteractionDisposition"])
            {
                if (base.CreateDispositionCode())
                    return true;
            }
            return false;
        }

        #endregion Disposition code

        /// <summary>
        /// For sessions the value comes from the enterprise chat interaction, so the setter (used
        /// in sms/mms mode) has no effect on what the getter returns. CreateSmsEvent offsets each
        /// event from this date.
        /// </summary>
        public DateTime SessionStartDate
        {
            get
            {
                if (MediaType != "smssession")
                {
                    return sessionStartDate;
                }
                return EntrepriseSmsSessionInteractionCurrent.SessionStartDate;
            }
            set { sessionStartDate = value; }
        }

        /// <summary>
        /// Each view casts the same current enterprise interaction and is null when it is not of
        /// that kind. Sms/mms code uses the ISMSInteraction view, and smssession code uses the
        /// IChatInteraction view.
        /// </summary>
        public ISMSInteraction EntrepriseSmsInteractionCurrent
        {
            get { return EntrepriseInteractionCurrent as ISMSInteraction; }
        }

        public IChatInteraction EntrepriseSmsSessionInteractionCurrent
        {
            get { return EntrepriseInteractionCurrent as IChatInteraction; }
        }

        /// <summary>
        /// The agent's own UserId in the session. Update sets it once from the first non-empty
        /// enterprise UserId and never overwrites it afterwards. The agent's own NewParty is
        /// recognised by this or by MySmsSessionPersonId.
        /// </summary>
        public string MySmsSessionUserId { get; private set; }
        public string MySmsSessionPersonId { get; set; }

        private bool isDisconnectedSmsSession;

        /// <summary>
        /// True when the agent is not connected to the session. Update recomputes it from the
        /// channel state and the join result, and the Closed handler sets it. Changes raise
        /// PropertyChanged only when the value actually differs.
        /// </summary>
        public bool IsDisconnectedSmsSession
        {
            get { return isDisconnectedSmsSession; }
            private set
            {
                if (value != isDisconnectedSmsSession)
                {
                    isDisconnectedSmsSession = value;
                    OnPropertyChanged("IsDisconnectedSmsSession");
                }
            }
        }



        /// <summary>
        /// Only single SMS/MMS messages carry an encoding from the enterprise interaction.
        /// Sessions, missing interactions and other media types all report EncodingType.None.
        /// </summary>
        public EncodingType Encoding
        {
            get
            {
                switch (MediaType)
                {
                    case "sms":
                    case "mms":
                        if (EntrepriseSmsInteractionCurrent != null)
                        {
                            return EntrepriseSmsInteractionCurrent.Encoding;
                        }
                        break;
                    case "smssession":
                        if (EntrepriseSmsSessionInteractionCurrent != null)
                        {
                            return EncodingType.None;
                        }
                        break;
                }
                return EncodingType.None;
            }
        }

        #region Possibles

        private bool isItPossibleToDeleteSms;
        /// <summary>
        /// Raises PropertyChanged only on a real change. RefreshPossibles writes it on every event,
        /// and the guard keeps that from flooding the view with notifications.
        /// </summary>
        public virtual bool IsItPossibleToDeleteSms
        {
            get { return isItPossibleToDeleteSms; }
            set
            {
                if (isItPossibleToDeleteSms != value)
                {
                    isItPossibleToDeleteSms = value;
                    OnPropertyChanged("IsItPossibleToDeleteSms");
                }
            }
        }

        /// <summary>
        /// Unlike the other flags, a change here first reruns RefreshPossibles, because restoring
        /// overrides several permissions. The event is raised after the recomputed values are in
        /// place.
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
                    RefreshPossibles("IsRestoring");
                    OnPropertyChanged("IsRestoring");
                }
            }
        }

        private bool isClientLeft;
        /// <summary>
        /// Set by Update when the client party's UserId leaves the session. RefreshPossibles then
        /// closes the interaction and stops the duration timer.
        /// </summary>
        public bool IsClientLeft
        {
            get { return isClientLeft; }
            set
            {
                if (isClientLeft != value)
                {
                    isClientLeft = value;
                    OnPropertyChanged("IsClientLeft");
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Guards the single SessionDisconnected transcript entry added by the Closed handler.
        /// </summary>
        private bool sessionDisconnectedEvent;

        /// <summary>
        /// Main update path for every enterprise event about this interaction. It exits early with
        /// a warning if the envelope, its header or its body is null, so base.Update and the rest
        /// only see complete envelopes. The correlator command at the end runs even when there is
        /// no current enterprise interaction.
        /// </summary>
        public override void Update(IEnvelope<IInteraction> tsp)
        {
            if (tsp == null)
            {
                log.WarnFormat("InteractionSms.Update - tsp is null {0}", this);
                return;
            }
            if (tsp.Header == null)
            {
                log.WarnFormat("InteractionSms.Update - tsp.Header is null {0}", this);
                return;
            }
            if (tsp.Body == null)
            {
                log.WarnFormat("InteractionSms.Update - tsp.Body is null {0}", this);
                return;
            }
            base.Update(tsp);
            // The placeholder name is kept when the header carries no current context message, so
            // the comparison below simply fails and later logging still has text.
            string topMessage = "uncomplete event";
            if (tsp.Header.CurrentContext != null &&
                tsp.Header.CurrentContext.msg != null)
            {
                topMessage = tsp.Header.CurrentContext.msg.Name;
            }

            // An EventSessionInfo that answers a RequestJoin sets isJoined. The smssession branch
            // reads that flag to decide whether an opened channel means the agent is connected.
            // Nothing shown here resets it to false.
            if (topMessage == "EventSessionInfo")
            {
                var e = tsp as Envelope<IInteraction>;
                if (e != null && e.request != null 
                    && e.request.Msg != null)
                {
                    if (e.request.Msg.Name == "RequestJoin")
                    {
                        isJoined = true;
                    }
                }
            }

            // Party and transcript handling, the state copy and RefreshPossibles all run only when
            // an enterprise interaction is present.
            if (EntrepriseInteractionCurrent != null)
            {
                switch (MediaType)
                {
                    case "sms":
                    case "mms":
                        #region Party,EntrepriseSmsInteractionCurrent

                        // A single SMS has exactly one customer party, created only on the first
                        // event while InteractionParties is empty, so later updates do not
                        // duplicate it.
                        if (InteractionParties.Count == 0)
                        {
                            var otherParty = new SmsParty();
                            var interactionFormattedParty =
                                    container.Resolve<IFormattedParty>();
                            interactionFormattedParty.RelatedInteraction = this;
                            // The customer is the recipient (To) for an agent-composed OutboundNew
                            // message and the sender (From) otherwise. For example, an inbound
                            // text from a given number becomes a party named with that number.
                            if (EntrepriseInteractionCurrent.IdType.Subtype == OutboundNew)
                            {
                                otherParty.Name = EntrepriseSmsInteractionCurrent.To;
                                interactionFormattedParty.DisplayName = EntrepriseSmsInteractionCurrent.To;
                            }
                            else
                            {
                                otherParty.Name = EntrepriseSmsInteractionCurrent.From;
                                interactionFormattedParty.DisplayName = EntrepriseSmsInteractionCurrent.From;
                            }
                            otherParty.InteractionPartyType = InteractionPartyType.From;
                            otherParty.FormattedObject = interactionFormattedParty;
                            otherParty.RelatedInteraction = this;
                            SetCustomerInformation(otherParty);
                            otherParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
                            otherParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
                            otherParty.UserData["ContactId"] = this.GetAttachedData("ContactId") as string; ;
                            otherParty.PartyType = SmsPartyType.Client;

                            // A missing address becomes "?", so the dictionary key is never null.
                            // Dictionary.Add would throw on a null key, or on a name that is
                            // already present.
                            if(otherParty.Name == null)
                            {
                                otherParty.Name = "?";
                            }
                            smsParties.Add(otherParty.Name, otherParty);
                            InteractionParties.Add(otherParty);
                            // The placeholder formatter created in the constructor is released
                            // before the customer's formatter replaces it as the main party.
                            if (FormattedInteraction.MainPartyFormattedObject != null)
                            {
                                FormattedInteraction.MainPartyFormattedObject.Release();
                            }
                            FormattedInteraction.MainPartyFormattedObject = otherParty.FormattedObject;
                        }

                        // The received timestamp and the incoming body are loaded only for
                        // non-OutboundNew messages, and only while the transcript is empty, so the
                        // first message event is added once.
                        if (EntrepriseInteractionCurrent.IdType.Subtype != OutboundNew &&
                            Transcript.Count == 0)
                        {
                            // Manage timestamp
                            try
                            {
                                // If the ReceivedAt attribute is missing (null) or not parseable,
                                // DateTime.Parse throws. The catch below then falls back to the
                                // current local time, and the message still gets a date.
                                var receivedAt = EntrepriseSmsInteractionCurrent.GetAttributeInteraction("ReceivedAt") as string;
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("SessionStartDate: receivedAt {0}",receivedAt);
                                }
                                SessionStartDate = DateTime.Parse(receivedAt);
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("SessionStartDate:'{0}', Local:{1}, UTC:{2}, Kind:{3},{4}", SessionStartDate,
                                        SessionStartDate.ToLocalTime(), SessionStartDate.ToUniversalTime(),
                                        SessionStartDate.Kind, this);
                                }
                            }
                            catch (Exception exception)
                            {
                                log.Error("SessionStartDate , Exception", exception);
                                SessionStartDate = DateTime.Now;
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("SessionStartDate Default:'{0}', Local:{1}, UTC:{2}, Kind:{3},{4}", SessionStartDate,
                                        SessionStartDate.ToLocalTime(), SessionStartDate.ToUniversalTime(),
                                        SessionStartDate.Kind, this);
                                }
                            }

                            // Manage incoming Body
                            if (EntrepriseSmsInteractionCurrent != null)
                            {
                                // The SMS text and any MMS bytes from the "_mmsContent" attached
                                // data become one message event, attributed to the single customer
                                // party created above.
                                var smsMessageEvent = new SmsMessageEvent();
                                smsMessageEvent.MessageText = EntrepriseSmsInteractionCurrent.Transcript;
                                smsMessageEvent.MmsContent = this.GetAttachedData("_mmsContent") as Byte[];
                                smsMessageEvent.Date = SessionStartDate.ToLocalTime();
                                smsMessageEvent.UserId = InteractionParties[0].Name;
                                smsMessageEvent.Party = InteractionParties[0] as ISmsParty;
                                Transcript.Add(smsMessageEvent);
                            }
                        }
                        break;

                        #endregion
                    // Multi-party session path. It refreshes online and connection status, then
                    // rebuilds the party lists and transcript from the enterprise session's
                    // Parties and Transcript.
                    case "smssession":
                        #region SMSSession
                        {
                            IsOnline = EntrepriseSmsSessionInteractionCurrent.IsOnline;
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("IsOnline :'{0}',{1}", IsOnline, this);
                            }

                            string reasonIsDiscoonectedIsBad = "";
                            // The agent counts as connected only when the channel exists, is
                            // Opened and a RequestJoin has been answered. For example, an opened
                            // channel without a join still leaves IsDisconnectedSmsSession true.
                            if (SmsSessionChannel == null)
                            {
                                IsDisconnectedSmsSession = true;
                                reasonIsDiscoonectedIsBad = "SmsSessionChannel is null";
                            }
                            else if (SmsSessionChannel.State == ChannelState.Opened)
                            {
                                IsDisconnectedSmsSession = !isJoined;
                                reasonIsDiscoonectedIsBad = "Info provided by RequestJoin";
                            }
                            else
                            {
                                IsDisconnectedSmsSession = true;
                                reasonIsDiscoonectedIsBad = "SmsSessionChannel is not Opened";
                            }

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("IsDisconnectedSmsSession :'{0}' {2},{1}", IsDisconnectedSmsSession, this,
                                                reasonIsDiscoonectedIsBad);
                            }


                            // When this update answers the agent's RequestAccept but the session
                            // is offline, an error alert is published for this case so the view
                            // can explain that the client is gone.
                            if (tsp.Body != null
                                && tsp.Header.CurrentContext != null
                                && (tsp.Header.CurrentContext.RawRequest != null)
                                && (tsp.Header.CurrentContext.RawRequest.Name == "RequestAccept")
                                && !IsOnline)
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("AcceptInteraction returns IsOnline :'{0}', No join sessions ,{1}",
                                                    IsOnline, this);
                                }
                                var eventAggregator = container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                                eventAggregator.GetEvent<AlertEvent>()
                                        .Publish(new Alert
                                        {
                                            Section = CaseId,
                                            Severity = SeverityType.Error,
                                            Id = "Windows.SmsView.ErrorMessageIsOffLine",
                                            Target = "Text"
                                        });
                            }

                            // Captures the agent's own session UserId on the first update that
                            // carries one; later updates keep the first value.
                            if (String.IsNullOrEmpty(MySmsSessionUserId)
                                && !String.IsNullOrEmpty(EntrepriseSmsSessionInteractionCurrent.UserId))
                            {
                                MySmsSessionUserId = EntrepriseSmsSessionInteractionCurrent.UserId;
                            }

                            // These four collections are scratch state for this pass only and are
                            // rebuilt from the session on each update.
                            newParties.Clear();
                            orderNewParties.Clear();
                            esdkUserIdParties.Clear();
                            newRemoveParties.Clear();

                            if (EntrepriseSmsSessionInteractionCurrent.Parties != null)
                            {
                                foreach (var party in EntrepriseSmsSessionInteractionCurrent.Parties)
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        DisplayParty("", party);
                                    }

                                    // Each currently present party is recorded by its EsdkUserId
                                    // translation. Parties without a translation are left out and
                                    // so cannot be shown as newly joined below.
                                    var esdkUserId = party.Translate(PartyTranslationType.EsdkUserId);

                                    if (!String.IsNullOrEmpty(esdkUserId))
                                    {
                                        esdkUserIdParties.Add(esdkUserId);
                                    }
                                }
                            }

                            if (EntrepriseSmsSessionInteractionCurrent.Transcript != null)
                            {
                                // The transcript is walked in order, so a join followed later by a
                                // leave in the same pass cancels out. A leave with no join earlier
                                // in this pass is queued for removal instead.
                                foreach (var oldParty in EntrepriseSmsSessionInteractionCurrent.Transcript)
                                {
                                    if (oldParty is INewParty)
                                    {
                                        var newParty = oldParty as INewParty;
                                        SmsParty party = null;
                                        switch (newParty.Type)
                                        {
                                            // A client party gets a customer formatter, customer
                                            // information and the attached ContactId, in the same
                                            // way as the single-SMS customer party.
                                            case PartyType.Client:
                                                party = new SmsParty();
                                                party.NickName = newParty.Nickname;
                                                var formattedParty = container.Resolve<IFormattedParty>();
                                                formattedParty.RelatedInteraction = this;
                                                party.FormattedObject = formattedParty;
                                                formattedParty.DisplayName = party.NickName;
                                                party.Name = newParty.UserId;
                                                party.PersonId = newParty.PersonId;
                                                party.RelatedInteraction = this;
                                                party.Visibility = newParty.Visibility;
                                                party.InteractionPartyType = InteractionPartyType.From;
                                                SetCustomerInformation(party);
                                                party.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
                                                party.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
                                                party.UserData["ContactId"] = this.GetAttachedData("ContactId") as string; ;
                                                party.PartyType = SmsPartyType.Client;
                                                break;
                                            case PartyType.Agent:
                                                party = new SmsParty();
                                                party.NickName = newParty.Nickname;
                                                party.Name = newParty.UserId;
                                                party.PersonId = newParty.PersonId;
                                                party.RelatedInteraction = this;
                                                party.Visibility = newParty.Visibility;
                                                party.InteractionPartyType = InteractionPartyType.To;

                                                // The agent's own entry is recognised by UserId or
                                                // PersonId; every other agent becomes OtherAgent.
                                                if (party.Name == MySmsSessionUserId || party.PersonId == MySmsSessionPersonId)
                                                {
                                                    party.PartyType = SmsPartyType.Agent;
                                                }
                                                else
                                                {
                                                    party.PartyType = SmsPartyType.OtherAgent;
                                                }
                                                // When the PersonId resolves to a configuration
                                                // person, the agent is shown with a
                                                // configuration-agent formatter built from that
                                                // person's name, employee id and user name. The
                                                // formatter is also added to the formatted
                                                // interaction.
                                                if (!String.IsNullOrEmpty(party.PersonId))
                                                {
                                                    CfgPerson cfgPerson = container.Resolve<IEvaluateOpenMediaParty>().EvaluteParty(party.PersonId);
                                                    if (cfgPerson != null)
                                                    {
                                                        var formattedAgent = container.Resolve<IFormattedCfgAgent>();
                                                        formattedAgent.RelatedInteraction = this;
                                                        formattedAgent.LastName = cfgPerson.LastName;
                                                        formattedAgent.FirstName = cfgPerson.FirstName;
                                                        formattedAgent.EmployeeId = cfgPerson.EmployeeID;
                                                        formattedAgent.UserName = cfgPerson.UserName;
                                                        party.AssociatedAgent = cfgPerson;
                                                        party.InteractionPartyType = InteractionPartyType.To;
                                                        party.FormattedObject = formattedAgent;
                                                        FormattedInteraction.AddParty(formattedAgent);
                                                    }
                                                }

                                                // Agents with no PersonId, or with an unresolved
                                                // PersonId, fall back to a plain formatter showing
                                                // the nickname.
                                                if (party.FormattedObject == null)
                                                {
                                                    formattedParty = container.Resolve<IFormattedParty>();
                                                    formattedParty.RelatedInteraction = this;
                                                    party.FormattedObject = formattedParty;
                                                    formattedParty.DisplayName = party.NickName;
                                                }
                                                break;
                                            // External parties get no formatted object. The filter
                                            // below keeps them out of the new-party list, so they
                                            // are stored in smsParties only.
                                            case PartyType.External:
                                                party = new SmsParty();
                                                party.NickName = newParty.Nickname;
                                                party.Name = newParty.UserId;
                                                party.PersonId = newParty.PersonId;
                                                party.RelatedInteraction = this;
                                                party.Visibility = newParty.Visibility;
                                                party.PartyType = SmsPartyType.External;
                                                break;
                                        }

                                        if (party != null)
                                        {
                                            log.InfoFormat("New party: {0}", party);
                                            // The agent's own entry and external parties are not
                                            // listed as new parties. newParties.Add throws
                                            // ArgumentException if the same name joins twice in
                                            // one pass without a leave in between.
                                            if (party.Name != MySmsSessionUserId && party.PartyType != SmsPartyType.External)
                                            {
                                                log.InfoFormat("Find party: {0}", party);
                                                newParties.Add(party.Name, party);
                                                orderNewParties.Add(party.Name);
                                            }

                                            // Every created party, the agent's own included, is
                                            // stored or overwritten by name, so CreateSmsEvent can
                                            // resolve the sender of each transcript event.
                                            lock (((ICollection)smsParties).SyncRoot)
                                            {
                                                smsParties[party.Name] = party;
                                            }
                                        }
                                    }
                                    else if (oldParty is IPartyLeft)
                                    {
                                        if (newParties.ContainsKey(oldParty.UserId))
                                        {
                                            log.InfoFormat("Remove found party: {0}", newParties[oldParty.UserId]);

                                            newParties.Remove(oldParty.UserId);
                                            orderNewParties.Remove(oldParty.UserId);
                                        }
                                        else
                                        {
                                            newRemoveParties.Add(oldParty.UserId);
                                        }
                                    }
                                }

                                // New parties are added in join order, and only if the enterprise
                                // session still lists them. For example, a party that joined but
                                // is absent from Parties is only logged with a warning.
                                if (orderNewParties.Count > 0)
                                {
                                    foreach (var name in orderNewParties)
                                    {
                                        if (esdkUserIdParties.Contains(name))
                                        {
                                            log.InfoFormat("Add party: {0}", newParties[name]);
                                            InteractionParties.Add(newParties[name]);
                                            FormattedInteraction.AddParty(newParties[name].FormattedObject);
                                        }
                                        else
                                        {
                                            log.WarnFormat("Esdk doesn't known the party: {0}", newParties[name]);
                                        }
                                    }
                                }


                                // Departures from earlier passes are applied under the dictionary
                                // lock. The indexer throws KeyNotFoundException for a UserId that
                                // was never stored in smsParties.
                                lock (((ICollection)smsParties).SyncRoot)
                                {
                                    foreach (var name in newRemoveParties)
                                    {
                                        ISmsParty removeParty = null;
                                        removeParty = smsParties[name];

                                        if (removeParty != null)
                                        {
                                            var type = removeParty.PartyType;
                                            switch (type)
                                            {
                                                // A departing client is kept in the party list and
                                                // only flags IsClientLeft. Any other party is
                                                // removed from both lists and its formatter is
                                                // released.
                                                case SmsPartyType.Client:
                                                    log.InfoFormat("Client {0} is left ", removeParty);

                                                    IsClientLeft = true;
                                                    break;
                                                default:
                                                    InteractionParties.Remove(removeParty);
                                                    FormattedInteraction.RemoveParty(removeParty.FormattedObject);
                                                    removeParty.FormattedObject.Release();
                                                    log.InfoFormat("Remove party: {0}", removeParty);

                                                    break;
                                            }

                                        }
                                    }
                                }

                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("The transcript contains {0} ChatEvent(s), {1} {2}",
                                                    EntrepriseSmsSessionInteractionCurrent.Transcript.Count, topMessage, this);
                                }

                                // Every transcript event with a UserId is appended as a display
                                // event; events without one are logged and skipped.
                                foreach (var oldParty in EntrepriseSmsSessionInteractionCurrent.Transcript)
                                {
                                    if (!String.IsNullOrEmpty(oldParty.UserId))
                                    {
                                        Transcript.Add(CreateSmsEvent(oldParty));
                                    }
                                    else
                                    {
                                        if (log.IsWarnEnabled)
                                        {
                                            log.WarnFormat("Ignore IChatEvent {0}, {1}", oldParty, this);
                                        }
                                    }
                                }
                            }

                            // The first Client-type party in InteractionParties becomes the main
                            // formatted party; if there is none, the current main party stays.
                            var partiesPorClient = GetPartyByType(SmsPartyType.Client);
                            if (partiesPorClient.Count > 0)
                            {
                                FormattedInteraction.MainPartyFormattedObject = partiesPorClient[0].FormattedObject;
                            }
                        }
                        #endregion

                        break;
                }
                // After the media-specific work the enterprise interaction's state becomes this
                // interaction's state. A Suspended interaction is no longer pending.
                FormattedInteraction.CaseId = CaseId;
                State = EntrepriseInteractionCurrent.State;
                if (EntrepriseInteractionCurrent.State == InteractionStateType.Suspended)
                {
                    IsPending = false;
                }
                switch (State)
                {
                    // Only Ringing needs extra handling here: a join requirement for online
                    // sessions, and auto-answer.
                    case InteractionStateType.Ringing:
                        // An online session whose context is in Wait state needs the agent to
                        // join. StatusActionJoin then also turns off Mark Done.
                        if (MediaType == "smssession" && IsOnline
                            && tsp.Header.CurrentContext != null
                            && tsp.Header.CurrentContext.ContextState == ContextStateType.Wait)
                        {
                            StatusActionJoin = StateActionJoin.IsRequired;
                        }

                        // Auto-answer fires only when the SMS option is on and the SMS auto-answer
                        // timer is zero or less. The event must come from a notification, or from
                        // a context in Wait state.
                        if (openMediaOptions.SmsAutoAnswer && coreOptions.MediaTypeAutoAnswerTimer("sms") <= 0
                            && tsp.Header.CurrentContext != null)
                        {
                            if ((tsp.Header.CurrentContext.Reason & WorkingStatusChangeSourceType.Notification) ==
                                WorkingStatusChangeSourceType.Notification
                                || tsp.Header.CurrentContext.ContextState == ContextStateType.Wait)
                            {

                                // CommandCompleted is always null at this point, so the ?? always
                                // creates the callback that completes the asynchronous accept
                                // chain with EndExecute.
                                AsyncCallback CommandCompleted = null;
                                {
                                    var acceptCommand = container.Resolve<Torravan.Desktop.Infrastructure.Commands.ICommandManager>().GetChainOfCommandByName("InteractionSmsAccept");
                                    if (acceptCommand != null)
                                    {
                                        acceptCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", this } }, 
                                            CommandCompleted ?? (CommandCompleted = ar => 
                                            { 
                                              acceptCommand.EndExecute(ar);
                                            }), 
                                            null);
                                    }
                                }
                            }
                        }
                        break;
                }
                // Permissions are recomputed after the state and party changes above, so the view
                // sees values consistent with this event.
                RefreshPossibles("Event");
            }
            // Correlator data from the header is always forwarded, even when there is no current
            // enterprise interaction.
            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
        }

        /// <summary>
        /// Set when an EventSessionInfo answers a RequestJoin; Update reads it to decide whether an
        /// opened channel means the agent has joined.
        /// </summary>
        private bool isJoined;

        /// <summary>
        /// Recomputes every action-availability flag from State, subtype, media type, join status
        /// and restoring state. It dereferences EntrepriseInteractionCurrent, so callers, including
        /// the IsRestoring setter, need a current enterprise interaction. Later steps override
        /// earlier ones, so the order of the blocks matters.
        /// </summary>
        private void RefreshPossibles(string source)
        {
            // Initiating is in both lists, so an initiating interaction is open and idle at once.
            var openState =
                State == InteractionStateType.Initiating ||
                State == InteractionStateType.Ringing ||
                State == InteractionStateType.Open ||
                State == InteractionStateType.Suspended ||
                State == InteractionStateType.OnHold;
            IsIdle =
                State == InteractionStateType.Initiating ||
                State == InteractionStateType.Finished ||
                State == InteractionStateType.Completed ||
                State == InteractionStateType.Closed;
            // An agent-composed message can be deleted only while it is not idle, and can never be
            // transferred or marked done. For example, in Initiating state it is idle, so delete
            // is off as well.
            if (EntrepriseInteractionCurrent.IdType.Subtype == OutboundNew)
            {
                IsItPossibleToDeleteSms = true;
                IsItPossibleToOneStepTransfer = false;
                IsItPossibleToMarkDone = false;
                if (IsIdle)
                {
                    // New sms, not delete
                    IsItPossibleToDeleteSms = false;
                }
            }
            else
            {
                // Received messages can always be marked done and never deleted. Transfer also
                // needs an open state and the task permission.
                IsItPossibleToMarkDone = true;
                IsItPossibleToDeleteSms = false;
                IsItPossibleToOneStepTransfer = openState &&
                    openMediaOptions.Task["InteractionWorkspace.SMS.canOneStepTransfer"];
            }
            // Conference is never offered for SMS. Consult follows idleness, and standard
            // responses start enabled but are cut off below for closed sessions.
            IsItPossibleToOneStepConference = false;
            IsItPossibleToConsult = !IsIdle;
            IsItPossibleToInsertStandardResponse = true;
            switch (MediaType)
            {
                case "smssession":

                    // These two checks repeat the Mark Done rules of the StatusActionJoin setter,
                    // so a recompute cannot undo them. A pending or in-progress join blocks Mark
                    // Done, while a finished join in any outcome allows it.
                    if (StatusActionJoin == StateActionJoin.InProgress ||
                        StatusActionJoin == StateActionJoin.IsRequired)
                    {
                        IsItPossibleToMarkDone = false;
                    }
                    if (statusActionJoin == StateActionJoin.Error ||
                        statusActionJoin == StateActionJoin.Succes ||
                        statusActionJoin == StateActionJoin.NoConnectionEstablished)
                    {
                        IsItPossibleToMarkDone = true;
                    }

                    // A departed client or a lost connection closes the session. Only a departed
                    // client stops the duration timer here; the channel Closed handler stops it on
                    // disconnect.
                    if (IsClientLeft || IsDisconnectedSmsSession)
                    {
                        IsItPossibleToOneStepTransfer = false;
                        IsItPossibleToInsertStandardResponse = false;
                        IsItPossibleToConsult = false;
                        State = InteractionStateType.Closed;
                        if (IsClientLeft)
                        {
                            StopDurationTimer();
                        }
                    }
                    break;
            }
            // Restoring has the last word and turns off mark done, delete, transfer and consult,
            // whatever was computed above.
            if (IsRestoring)
            {
                IsItPossibleToMarkDone = false;
                IsItPossibleToDeleteSms = false;
                IsItPossibleToOneStepTransfer = false;
                IsItPossibleToConsult = false;
            }

            // The summary is built only when debug logging is on, to avoid the string work
            // otherwise.
            if (log.IsDebugEnabled)
            {
                var reason = new System.Text.StringBuilder();
                AddIsPossibleToString("IsRestoring", reason);
                AddIsPossibleToString("IsClientLeft", reason);
                AddIsPossibleToString("IsItPossibleToOneStepTransfer", reason);
                AddIsPossibleToString("IsItPossibleToMoveToWorkbin", reason);
                AddIsPossibleToString("IsItPossibleToMarkDone", reason);
                AddIsPossibleToString("IsItPossibleToConsult", reason);
                AddIsPossibleToString("IsItPossibleToDeleteSms", reason);
                AddIsPossibleToString("IsItPossibleToInsertStandardResponse", reason);
                AddIsPossibleToString("IsItPossibleToCreateDispositionCode", reason);

                log.Debug("Computed possibles,  Interaction:'" + this + "': " + reason.ToString() );
            }
        }

        /// <summary>
        /// Returns a snapshot of the parties of one type, built under the InteractionParties lock,
        /// so callers can use it without holding the lock. Each party is cast to ISmsParty, and an
        /// element of another kind would throw InvalidCastException.
        /// </summary>
        private IList<ISmsParty> GetPartyByType(SmsPartyType type)
        {
            IList<ISmsParty> list = new List<ISmsParty>();
            lock (((ICollection)InteractionParties).SyncRoot)
            {
                foreach (ISmsParty party in InteractionParties)
                {
                    if (party.PartyType == type)
                    {
                        list.Add(party);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// A party as seen in an SMS session, adding the session role, nickname and person id to
        /// the base party.
        /// </summary>
        internal class SmsParty : InteractionParty, ISmsParty
        {
            public SmsPartyType PartyType { get; set; }

            public string NickName { get; set; }

            public string PersonId { get; set; }

            /// <summary>
            /// Produces a one-line summary for logs: the formatter's display string, or empty when
            /// there is no formatter.
            /// </summary>
            public override string ToString()
            {
                return String.Format("UserId:'{0}', NickName:'{1}' DisplayName:'{2}' Type:'{3}' Visibility:'{4}'  IsSupervisor:'{5}'",
                    Name, NickName,
                        FormattedObject != null ? FormattedObject.FormattedString : "",
                        PartyType.ToString(),
                        Visibility.ToString(),
                        IsSupervisor);
            }

            /// <summary>
            /// Agents with non-empty employee ids on both sides sort by employee id, then by Name
            /// when those ids match. For example, ids "100" and "100" fall through to comparing the
            /// two names. Every other pair uses the base ordering.
            /// </summary>
            public override int CompareTo(IInteractionParty otherParty)
            {
                if (AssociatedAgent != null &&
                 otherParty.AssociatedAgent != null &&
                 !String.IsNullOrEmpty(AssociatedAgent.EmployeeID) &&
                 !String.IsNullOrEmpty(otherParty.AssociatedAgent.EmployeeID))
                {
                    var comparedEmployeeId = AssociatedAgent.EmployeeID.CompareTo(otherParty.AssociatedAgent.EmployeeID);
                    if (comparedEmployeeId == 0)
                    {
                        return Name.CompareTo(otherParty.Name);
                    }
                    return comparedEmployeeId;
                }
                return base.CompareTo(otherParty);
            }
        }

        private StateActionJoin statusActionJoin;
        /// <summary>
        /// The progress of the agent's join request. On a change it updates Mark Done with the same
        /// rules RefreshPossibles applies: Error, Succes or NoConnectionEstablished allow it, and
        /// InProgress or IsRequired forbid it.
        /// </summary>
        public StateActionJoin StatusActionJoin
        {
            get
            {
                return statusActionJoin;
            }
            set
            {
                if (value != statusActionJoin)
                {
                    statusActionJoin = value;
                    if (statusActionJoin == StateActionJoin.Error ||
                        statusActionJoin == StateActionJoin.Succes ||
                        statusActionJoin == StateActionJoin.NoConnectionEstablished)
                    {
                        IsItPossibleToMarkDone = true;
                    }
                    if (StatusActionJoin == StateActionJoin.InProgress ||
                                                              StatusActionJoin == StateActionJoin.IsRequired)
                    {
                        IsItPossibleToMarkDone = false;
                    }
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Current StatusActionJoin:'" + statusActionJoin + "', Interaction:'" + this);
                    }
                    OnPropertyChanged("StatusActionJoin");
                }

            }
        }

        /// <summary>
        /// Maps the enterprise visibility onto the desktop visibility. Any value other than All,
        /// Int and Vip becomes Unknown.
        /// </summary>
        private Visibility TranslateVisibility(Torravan.Enterprise.Model.ComponentModel.Visibility visibility)
        {
            switch (visibility)
            {
                case Enterprise.Model.ComponentModel.Visibility.All:
                    return Visibility.All;
                case Enterprise.Model.ComponentModel.Visibility.Int:
                    return Visibility.Int;
                case Enterprise.Model.ComponentModel.Visibility.Vip:
                    return Visibility.Vip;
            }
            return Visibility.Unknown;
        }

        #region Transcript

        /// <summary>
        /// Base transcript entry. It is used directly for join, leave, reenter, typing, push-URL
        /// and unknown events, and for the disconnect marker.
        /// </summary>
        private class SmsEvent : ISmsEvent
        {
            public ISmsParty Party { get; set; }

            public DateTime? Date { get; set; }

            public string UserId { get; set; }

            public Visibility Visibility { get; set; }

            public virtual SmsEventType Type { get; set; }
        }

        /// <summary>
        /// Message entry whose type is fixed to Text. Assignments to Type are ignored, so the type
        /// cannot be overwritten.
        /// </summary>
        private class SmsMessageEvent : SmsEvent, Sms.ISmsMessageEvent
        {
            public string MessageText { get; set; }
            public override SmsEventType Type
            {
                get { return SmsEventType.Text; }
                set { }
            }

            public byte[] MmsContent { get; set; }
        }

        /// <summary>
        /// Notice entry with text, used for the idle-control notices. Its type stays settable so
        /// one class covers all three of them.
        /// </summary>
        private class SmsNoticeInfoEvent : SmsEvent, Sms.ISmsNoticeInfoEvent
        {
            public string MessageText { get; set; }
            public override SmsEventType Type { get; set; }
        }


        /// <summary>
        /// Converts one enterprise chat event into a transcript entry. It resolves the sender from
        /// smsParties, dates the entry relative to the session start and picks a concrete type from
        /// the event's interface. Message and idle-control events are rebuilt as richer objects,
        /// with the common fields copied over.
        /// </summary>
        private ISmsEvent CreateSmsEvent(IChatEvent chatEvent)
        {
            var smsEvent = new SmsEvent();
            smsEvent.UserId = chatEvent.UserId;

            ISmsParty party = null;
            lock (((ICollection)smsParties).SyncRoot)
            {
                // An unknown sender is logged as an error, and the entry is still created with a
                // null Party.
                if (smsParties.ContainsKey(smsEvent.UserId))
                {
                    party = smsParties[smsEvent.UserId];
                }
                else
                {
                    log.ErrorFormat("Unknown Party {0}", smsEvent.UserId);
                }
            }
            smsEvent.Party = party;

            // TimeShift is a number of seconds after the session start. For example, a start of
            // 10:00:00 with TimeShift 75 gives 10:01:15 local time.
            smsEvent.Date = SessionStartDate.ToLocalTime().Add(new TimeSpan(0, 0, chatEvent.TimeShift));
            smsEvent.Visibility = TranslateVisibility(chatEvent.Visibility);
            if (chatEvent is INewParty)
            {
                smsEvent.Type = SmsEventType.NewParty;
            }
            else if (chatEvent is IPartyLeft)
            {
                smsEvent.Type = SmsEventType.PartyLeft;
            }
            else if (chatEvent is IReenterInfo)
            {
                smsEvent.Type = SmsEventType.ReenterInfo;
            }
            else if (chatEvent is IChatMessage)
            {
                var message = new SmsMessageEvent();
                message.Date = smsEvent.Date;
                message.Visibility = smsEvent.Visibility;
                message.UserId = smsEvent.UserId;
                message.Party = smsEvent.Party;

                // From here smsEvent refers to the message object, so the Type assigned to a plain
                // entry is never needed: the message type is always Text.
                smsEvent = message;

                var msgEvent = chatEvent as IChatMessage;
                message.MessageText = msgEvent.MessageText;
            }
            else if (chatEvent is INoticeInfo)
            {
                var noticeEvent = chatEvent as INoticeInfo;
                switch (noticeEvent.Type)
                {
                    case NoticeType.AgentPushUrl:
                        smsEvent.Type = SmsEventType.NoticeInfoPushUrl;
                        break;
                    case NoticeType.TypingStarted:
                        smsEvent.Type = SmsEventType.NoticeInfoTypingStarted;
                        break;
                    case NoticeType.TypingStopped:
                        smsEvent.Type = SmsEventType.NoticeInfoTypingStopped;
                        break;
                    case NoticeType.IdleControlAlert:
                        // The three idle-control notices replace the plain entry with a notice
                        // entry that carries the notice text. The Type set next goes on that new
                        // object.
                        smsEvent = new SmsNoticeInfoEvent
                        {
                            Date = smsEvent.Date,
                            Visibility = smsEvent.Visibility,
                            UserId = smsEvent.UserId,
                            Party = smsEvent.Party,
                            MessageText = noticeEvent.NoticeText
                        };
                        smsEvent.Type = SmsEventType.NoticeInfoIdleControlAlert;
                        break;
                    case NoticeType.IdleControlClose:
                        smsEvent = new SmsNoticeInfoEvent
                        {
                            Date = smsEvent.Date,
                            Visibility = smsEvent.Visibility,
                            UserId = smsEvent.UserId,
                            Party = smsEvent.Party,
                            MessageText = noticeEvent.NoticeText
                        };
                        smsEvent.Type = SmsEventType.NoticeInfoIdleControlClose;
                        break;
                    case NoticeType.IdleControlSet:
                        smsEvent = new SmsNoticeInfoEvent
                        {
                            Date = smsEvent.Date,
                            Visibility = smsEvent.Visibility,
                            UserId = smsEvent.UserId,
                            Party = smsEvent.Party,
                            MessageText = noticeEvent.NoticeText
                        };
                        smsEvent.Type = SmsEventType.NoticeInfoIdleControlSet;
                        break;
                    default:
                        smsEvent.Type = SmsEventType.Unknown;
                        break;
                }
            }
            else
            {
                smsEvent.Type = SmsEventType.Unknown;
            }

            return smsEvent;
        }

        /// <summary>
        /// A marker entry with only its type set: it has no party, user or date.
        /// </summary>
        private ISmsEvent CreateDisconnectedSmsEvent()
        {
            return new SmsEvent() { Type = SmsEventType.SessionDisconnected };
        }

        #endregion Transcript

        #region Release
        /// <summary>
        /// Detaches the session channel first. Setting the property to null unsubscribes the
        /// handlers, so the later close does not run smsSessionChannel_Closed on a released
        /// interaction. The captured channel is then passed to the asynchronous disconnect chain.
        /// Transcript and party formatters are freed before base.Release.
        /// </summary>
        public override void Release()
        {
            IClientChannel smsChannel;
            if (SmsSessionChannel != null)
            {
                // CommandCompleted is always null at this point, so the ?? always creates the
                // callback that completes the disconnect chain with EndExecute.
                AsyncCallback CommandCompleted = null;
                {
                    smsChannel = SmsSessionChannel;
                    SmsSessionChannel = null;
                    var disconnectChatSessionChannelCommand = container.Resolve<Torravan.Desktop.Infrastructure.Commands.ICommandManager>().
                        GetChainOfCommandByName("InteractionSmsDisconnectSmsSessionChannel");
                    if (disconnectChatSessionChannelCommand != null)
                    {
                        disconnectChatSessionChannelCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", smsChannel } },
                            CommandCompleted ?? (CommandCompleted = ar =>
                            {
                                disconnectChatSessionChannelCommand.EndExecute(ar);
                            }),
                            null);
                    }
                }
            }
            Transcript.Clear();
            {

                // Each stored party's formatter is released once and then set to null, so nothing
                // later can use a released formatter through these parties.
                lock (((ICollection)smsParties).SyncRoot)
                {
                    foreach (var smsParty in smsParties.Values)
                    {
                        if (smsParty.FormattedObject != null)
                        {
                            smsParty.FormattedObject.Release();
                            smsParty.FormattedObject = null;
                        }
                    }
                    smsParties.Clear();
                }
            }
            base.Release();
        }
        #endregion Release
    }
}
