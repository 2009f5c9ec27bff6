/*
 * Models the consultation side of a chat, such as a supervisor's or helper's view, as an
 * open-media interaction tied to a main chat interaction. Update is the central path: each event
 * envelope refreshes the caller's user id, join date and visibility from the transcript. On
 * session-info events it rebuilds the set of connected agent parties, prunes parties no longer
 * reported, and derives State. It then recomputes the action flags in RefreshPossibles and appends
 * the transcript to ChatEvents. MainInteraction should be assigned before chat events arrive,
 * because Update and RefreshPossibles read it, in places without a null check. A reconnect of the
 * main interaction empties the party collections so the next session-info event rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Core.Envelope;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Torravan.Enterprise.Services;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
  /// <summary>
  /// This class represents the data for the consult chat interaction case.
  /// </summary>
  /// <ingroup InteractionDataModel
  /// @nosubgrouping
  /// </ingroup>
  class InteractionChatConsult : InteractionOpenMedia,  IInteractionChatConsult
  {
    #region Internal objects -----------------------------------------------

    /// <summary>
    /// Parties shown in this consult, keyed by the id from Translate(DnNumber); each value is also
    /// in InteractionParties, and Update and the reconnect handler change both collections
    /// together.
    /// </summary>
    private Dictionary<string, IChatParty> currentParties;
    /// <summary>
    /// Ids confirmed present by the latest session-info event; it is cleared only when such an
    /// event starts. It drives both the pruning of currentParties and State: an empty list makes
    /// Update set State to Release.
    /// </summary>
    private List<string> alwaysConnectedParties;

    /// <summary>
    /// Placeholder main-party formatted object; Update compares MainPartyFormattedObject to it by
    /// reference to know whether a real agent party has replaced it yet.
    /// </summary>
    private IFormattedParty initialFormattedParty;

    /// <summary>
    /// This class represents the data to access to the interaction chat main.
    /// </summary>
    public IInteractionChat mainInteraction;

    #endregion Internal objects --------------------------------------------

    ///@name Constructors and Destructor modifier
    ///@{

    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="container">The unity container.</param>
    /// <param name="log">The log system.</param>
    /// <param name="interactionManager">The interaction manager.</param>
    /// <param name="entrepriseService">The entreprise framework service.</param>
    /// <param name="agent">The agents data.</param>
    /// <param name="configManager">The configuration manager.</param>
    /// <param name="configAttachedDataManager">The manager that allow retrieve attached data configuration.</param>
    public InteractionChatConsult( IUnityContainer container,
                                   ILogger log,
                                   IInteractionManager interactionManager,
                                   IEnterpriseServiceProvider entrepriseService,
                                   IAgent agent,
                                   IConfigManager configManager,
                                   IConfigAttachedDataManager configAttachedDataManager,
                                   ISecondTimer secondTimer)
      : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
    {
      this.log = log.CreateChildLogger("InteractionChatConsult");
      this.log.Debug("InteractionChatConsult()");

      // The config manager is set before the object is stored, so FormattedInteractionChat (a cast
      // of FormattedObject) sees a configured instance from the start.
      IFormattedInteractionChat formattedObject = container.Resolve<IFormattedInteractionChat>();
      ((IFormattedObject)formattedObject).ConfigManager = ContextualConfigManager;
      FormattedObject = formattedObject;
      FormattedObject.Id = InteractionId;

      this.initialFormattedParty = container.Resolve<IFormattedParty>();
      // The main party starts as the placeholder until Update finds an agent with a configuration
      // person.
      FormattedInteractionChat.MainPartyFormattedObject = initialFormattedParty;

      this.currentParties = new Dictionary<string, IChatParty>();
      this.alwaysConnectedParties = new List<string>();
      // Each entry is one transcript collection added by one Update call, so the collection grows
      // by one per event that carries a non-empty transcript.
      ChatEvents = new ObservableCollection<ICollection<IChatEvent>>();

    }

    /// <summary>
    /// Returns no formatted object; the parties of this class get their formatted objects inside
    /// Update instead.
    /// </summary>
    public override IFormattedObject EvaluateParty(IParty party)
    {
      return null;

    }

    public ObservableCollection<ICollection<IChatEvent>> ChatEvents { get; private set; }

    ///@}
    #region Release Method

    public override void Release()
    {
      // The base release runs first, then the placeholder and each party's formatted object. A
      // party's object that became the main party is released through the loop, not separately.
      base.Release();
      initialFormattedParty.Release();
      // The loop casts to ChatParty, which matches the only type Update stores in currentParties.
      foreach (ChatParty party in currentParties.Values)
      {
        if (party.FormattedObject != null)
        {
          party.FormattedObject.Release();
        }
      }
      currentParties.Clear();
      ChatEvents.Clear();
    }

    #endregion Release Method

    #region Public Properties

    /// <summary>
    /// Gets the formatted interaction chat.
    /// </summary>
    /// <value>The formatted interaction chat.</value>
    private IFormattedInteractionChat FormattedInteractionChat { get { return FormattedObject as IFormattedInteractionChat; } }

    /// <summary>
    /// Backing field for the copy of the main interaction's monitoring flag taken when
    /// MainInteraction is assigned.
    /// </summary>
    private bool isMainInteractionMonitoredByMe;

    /// <summary>
    /// Gets or sets the main chat interaction.
    /// </summary>
    /// <value>The main chat interaction.</value>
    public IInteractionChat MainInteraction {
      get
      {
        return mainInteraction;
      }
      set
      {
        // The reconnect handler is detached when the property is cleared to null while a main
        // interaction is set.
        if ((null == value) && (mainInteraction != null))
        {
          mainInteraction.ReconnectedEvent -= mainInteraction_ReconnectedEvent;
        }
        
        mainInteraction = value;
        {
          // Clearing the main interaction also clears the current enterprise interaction and the
          // monitoring flag, and returns before any handler is attached.
          if (mainInteraction == null)
          {
            EntrepriseInteractionCurrent = null;
            IsMainInteractionMonitoredByMe = false;
            return;
          }
          // The flag is copied once at assignment; Update reads mainInteraction.IsMonitoredByMe
          // directly rather than this copy.
          IsMainInteractionMonitoredByMe = mainInteraction.IsMonitoredByMe;
          mainInteraction.ReconnectedEvent += mainInteraction_ReconnectedEvent;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether [is main interaction monitored by me]
    /// </summary>
    /// <value><c>true</c> if [is main interaction monitored by me]; otherwise, <c>false</c>.</value>
    public bool IsMainInteractionMonitoredByMe
    {
      get
      {
        return isMainInteractionMonitoredByMe;
      }
      private set
      {
        // Change notification is raised only on an actual change, so repeated assignments of the
        // same value are silent.
        if (isMainInteractionMonitoredByMe != value)
        {
          isMainInteractionMonitoredByMe = value;
          OnPropertyChanged("IsMainInteractionMonitoredByMe");
        }
      }
    }

    /// <summary>
    /// The interaction type.
    /// @return The type of interaction.
    /// </summary>
    public override string Type
    {
      get
      {
        return "InteractionChatConsult";
      }
    }

    /// <summary>
    /// Chat is always online
    /// </summary>
    /// <value><c>true</c> if this instance is online; otherwise, <c>false</c>.</value>
    public override bool IsOnline
    {
      get { return true; }
      // The setter ignores its value, so assignments made through the base class cannot take a
      // consult offline.
      protected set { }
    }

    private bool isItPossibleToReleaseChatConsult;

    /// <summary>
    /// Computed by RefreshPossibles: true only while the consult is not idle and an eligible other
    /// party is present.
    /// </summary>
    public virtual bool IsItPossibleToReleaseChatConsult
    {
      get { return isItPossibleToReleaseChatConsult; }
      set
      {
        if (isItPossibleToReleaseChatConsult != value)
        {
          isItPossibleToReleaseChatConsult = value;

          OnPropertyChanged("IsItPossibleToReleaseChatConsult");
        }
      }
    }

    private bool isItPossibleToCancelStartConference;

    /// <summary>
    /// RefreshPossibles resets this to false on every run that is not short-circuited by attempts
    /// or restoring.
    /// </summary>
    public virtual bool IsItPossibleToCancelStartConference
    {
      get { return isItPossibleToCancelStartConference; }
      set
      {
        if (isItPossibleToCancelStartConference != value)
        {
          isItPossibleToCancelStartConference = value;

          OnPropertyChanged("IsItPossibleToCancelStartConference");
        }
      }
    }

    public IChatInteraction EntrepriseChatInteractionCurrent
    {
      // Null when no current interaction is set or it is not a chat interaction; Update treats
      // null as "not initialized yet".
      get { return EntrepriseInteractionCurrent as IChatInteraction; }
    }


    private DateTime? myJoinedDate;

    /// <summary>
    /// Set by Update to the session start, converted to local time, plus the TimeShift seconds of
    /// this user's own NewParty transcript event.
    /// </summary>
    public DateTime? MyJoinedDate
    {
      get { return myJoinedDate; }
      set
      {
        if (myJoinedDate != value)
        {
          myJoinedDate = value;

          OnPropertyChanged("MyJoinedDate");
        }
      }
    }

    /// <summary>
    /// Updates the current data with te new tsp data.
    /// </summary>
    /// <param name="tsp">The event data.</param>
    public override void Update(IEnvelope<IInteraction> tsp)
    {
      base.Update(tsp);

      var isSessionInfoEvent = false;

      // Used only for the debug log, so an envelope without header, context or message still logs
      // a readable name.
      var name = "uncomplete event";
      if ((null != tsp.Header) && (null != tsp.Header.CurrentContext))
      {
        var msg = tsp.Header.CurrentContext.msg;
        if (msg != null)
        {
          name = msg.Name;

          // Only the message name identifies a session-info event, and only such events rebuild
          // the party set.
          if ("EventSessionInfo" == msg.Name)
          {
            isSessionInfoEvent = true;
          }
        }
      }

      if (log.IsDebugEnabled)
      {
        log.DebugFormat("[InteractionEvent][.Update.] msg:'{0}', {1}", name, this);
      }

      if (null != EntrepriseChatInteractionCurrent)
      {
        // An empty UserId in an event leaves the previously known id in place.
        if (!string.IsNullOrEmpty(EntrepriseChatInteractionCurrent.UserId))
        {
          MyUserId = EntrepriseChatInteractionCurrent.UserId;
        }

        if (EntrepriseChatInteractionCurrent.Transcript != null)
        {
          // The whole transcript is scanned on each event, so a later matching entry overwrites
          // what an earlier one set within the same transcript.
          foreach (IChatEvent chatEvent in EntrepriseChatInteractionCurrent.Transcript)
          {
            if (chatEvent is INewParty)
            {
              // NewParty event
              if (MyUserId == chatEvent.UserId)
              {
                //calcul my join date
                DateTime date = MainInteraction.SessionStartDate;
                // ToLocalTime treats an Unspecified kind as UTC. Example: a UTC start of 10:00:00
                // with TimeShift 90 gives the local equivalent of 10:01:30.
                if (date.Kind != DateTimeKind.Local) date = MainInteraction.SessionStartDate.ToLocalTime();

                MyJoinedDate = date.Add(new TimeSpan(0, 0, chatEvent.TimeShift));
              }
            }
            else if (chatEvent is IReenterInfo)
            {
              // Reenter event
              if (MyUserId == chatEvent.UserId)
              {
                // The old visibility is saved before the overwrite, so MyPreviousVisibility holds
                // the value from before the latest reenter event.
                MyPreviousVisibility = MyVisibility;
                MyVisibility = chatEvent.Visibility;
              }
            }

          }
        }

        if (isSessionInfoEvent)
        {
          // A session-info event restarts the connected list from empty; non-session-info events
          // prune against the list from the last session-info event.
          alwaysConnectedParties.Clear();
        }

        var request = false;
        var env = tsp as Envelope<IInteraction>;
        env = tsp as Envelope<IInteraction>;
        // Envelopes answering RequestChangeProperties skip party building and pruning entirely,
        // but still go through the state and flag computation below.
        if ((null != env) && (env.request != null) && (env.request.Msg != null) && env.request.Msg.Name == "RequestChangeProperties")
        {
          request = true;
        }

        if (false == request)
        {
          if (EntrepriseChatInteractionCurrent.Parties != null)
          {
            foreach (var party in EntrepriseChatInteractionCurrent.Parties)
            {
              // DisplayParty receives every reported party, whether or not this is a session-info
              // event.
              DisplayParty("", party);

              if (isSessionInfoEvent)
              {
                // Parties without a DN number id, the caller's own id, and parties without a role
                // are skipped.
                var id = party.Translate(PartyTranslationType.DnNumber);

                //if id is null, it is a sipEp thus it is irrelevant for our purposes
                if (!string.IsNullOrEmpty(id) && (MyUserId != id) && (null != party.Role))
                {
                  // Only Agent and BargeInAgent roles become parties of this consult.
                  if ((PartyType.Agent == party.Role.RoleProfile) || (PartyType.BargeInAgent == party.Role.RoleProfile))
                  {
                    if (false == currentParties.ContainsKey(id))
                    {

                      //Compute if party have to be added
                      var havetobeadded = false;
                      // When not monitoring, a new party is added if either the caller or that
                      // party is visible to all. When monitoring, Coaching adds any Agent role,
                      // and BargeIn adds an Agent role only with All visibility; a BargeInAgent
                      // role is not added in either monitoring mode.
                      if (false == mainInteraction.IsMonitoredByMe)
                      {
                        if ((Visibility.All == MyVisibility) || (Visibility.All == party.Role.Visibility))
                        {
                          havetobeadded = true;
                        }
                      }
                      else
                      {
                        if ((SupervisorMode.Coaching == mainInteraction.MonitoringMode) && (PartyType.Agent == party.Role.RoleProfile))
                        {
                          havetobeadded = true;
                        }
                        if ((SupervisorMode.BargeIn == mainInteraction.MonitoringMode) && (Visibility.All == party.Role.Visibility) && (PartyType.Agent == party.Role.RoleProfile))
                        {
                          havetobeadded = true;
                        }
                      }

                      if (havetobeadded)
                      {
                        // The id is recorded as connected before the party object is built, so the
                        // pruning below keeps it.
                        alwaysConnectedParties.Add(id);

                        var p = new ChatParty();
                        p.NickName = party.DisplayName;
                        p.Name = party.Translate(PartyTranslationType.DnNumber);
                        p.PersonId = party.Translate(PartyTranslationType.AgentLogin);

                        // The agent login is looked up as a configuration person; a match gives an
                        // agent formatted object carrying the person's names, and a miss falls
                        // back to a generic party.
                        var cfgperson = container.Resolve<IEvaluateOpenMediaParty>().EvaluteParty(party.Translate(PartyTranslationType.AgentLogin));
                        if (null != cfgperson)
                        {
                          var formattedObject = container.Resolve<IFormattedChatAgentParty>();
                          formattedObject.RelatedInteraction = this;
                          formattedObject.LastName = cfgperson.LastName;
                          formattedObject.FirstName = cfgperson.FirstName;
                          formattedObject.EmployeeId = cfgperson.EmployeeID;
                          formattedObject.UserName = cfgperson.UserName;
                          formattedObject.Nickname = party.DisplayName;
                          p.AssociatedAgent = cfgperson;
                          p.InteractionPartyType = InteractionPartyType.Agent;
                          p.FormattedObject = formattedObject;
                          // Only a BargeInAgent role marks a party as supervisor, and under the
                          // rules above that happens only when the main interaction is not
                          // monitored by the caller.
                          if (PartyType.BargeInAgent == party.Role.RoleProfile)
                          {
                            p.IsSupervisor = true;
                          }

                          // Only the first configured agent party replaces the placeholder; later
                          // ones leave the main party unchanged.
                          if (FormattedInteractionChat.MainPartyFormattedObject == initialFormattedParty)
                          {
                            FormattedInteractionChat.MainPartyFormattedObject = formattedObject;
                          }
                        }
                        else
                        {
                          var formattedObject = container.Resolve<IFormattedParty>();
                          formattedObject.RelatedInteraction = this;
                          p.FormattedObject = formattedObject;
                          // The fallback object shows the party's display name, since no
                          // configuration person is known.
                          formattedObject.DisplayName = p.NickName;
                        }
                        p.RelatedInteraction = this;
                        p.Visibility = party.Role.Visibility;
                        InteractionParties.Add(p);
                        // Adding to both collections keeps them in step; the earlier ContainsKey
                        // check prevents a duplicate-key exception here.
                        currentParties.Add(id, p);

                        log.InfoFormat("Add party: {0} {1}", p, this);
                      }
                    }
                    else
                    {
                      //modify visibility
                      if (null != party.Role)
                      {
                        // An existing party gets its visibility refreshed on each session-info
                        // event.
                        currentParties[id].Visibility = party.Role.Visibility;
                      }

                      //Compute if party have to be keep connected
                      if (false == mainInteraction.IsMonitoredByMe)
                      {
                        if ((Visibility.All == MyVisibility) || (Visibility.All == party.Role.Visibility))
                        {
                          alwaysConnectedParties.Add(id);
                        }
                      }
                      else
                      {
                        if (SupervisorMode.Coaching == mainInteraction.MonitoringMode)
                        {
                          alwaysConnectedParties.Add(id);
                        }
                        if ((SupervisorMode.BargeIn == mainInteraction.MonitoringMode) && (Visibility.All == party.Role.Visibility) && (PartyType.Agent == party.Role.RoleProfile))
                        {
                          alwaysConnectedParties.Add(id);
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          //Remove party not anymore connected
          if (alwaysConnectedParties.Count != 0)
          {
            // The keys are copied with ToArray so entries can be removed while looping. Pruning is
            // skipped when the list is empty, so a session-info event reporting nobody leaves the
            // parties in place while State still becomes Release.
            var items = currentParties.Keys.ToArray();
            if (items != null)
            {
              foreach (var cc in items)
              {
                if (!alwaysConnectedParties.Contains(cc))
                {
                  if (currentParties.ContainsKey(cc))
                  {
                    // The party is removed from both the map and InteractionParties so the shown
                    // list matches the confirmed ids.
                    var p = currentParties[cc];
                    currentParties.Remove(cc);
                    if (p != null)
                    {
                      InteractionParties.Remove(p);
                      log.InfoFormat("Remove party: {0} {1}", p, this);
                    }
                  }
                }
              }
            }
          }
        }

        // Example: after a session-info event listing two eligible agents, State follows the
        // enterprise state; after one listing none, State is Release even if the enterprise
        // interaction is active.
        if (alwaysConnectedParties.Count != 0)
        {
          State = EntrepriseInteractionCurrent.State;
        }
        else
        {
          State = InteractionStateType.Release;
        }

        // A held enterprise interaction is no longer pending.
        if (EntrepriseInteractionCurrent.State == InteractionStateType.Held)
        {
          IsPending = false;
        }

        // Flags are recomputed before they are logged, and before IsIdle is read below, because
        // RefreshPossibles sets IsIdle.
        RefreshPossibles(State);
        DisplayPossibles("Event");


        // When RefreshPossibles returns early during attempts or restoring, IsIdle keeps its
        // previous value and the timer follows that value.
        if (IsIdle)
        {
          StopDurationTimer();
        }
        else
        {
          StartDurationTimer();
        }

        //update parties result list
        foreach (var partyi in this.InteractionParties)
        {
          // Supervisors can never be released from the conference; other parties can be only while
          // the consult is active.
          if (!((IChatParty)partyi).IsSupervisor)
          {
            ((IChatParty)partyi).IsItPossibleToReleasePartyFromConference = !IsIdle;
          }
          else
          {
            ((IChatParty)partyi).IsItPossibleToReleasePartyFromConference = false;
          }
        }

        // The status uses the computed State, which may be Release, instead of the enterprise
        // state.
        FormattedInteraction.SetInteractionStatus(EntrepriseInteractionCurrent.IdType, State, EntrepriseInteractionCurrent.Profile, IsMarkedConsultation);

        if ((null != EntrepriseChatInteractionCurrent.Transcript) && (EntrepriseChatInteractionCurrent.Transcript.Count > 0))
        {
          // The SyncRoot lock guards additions against other code that locks the same root while
          // reading ChatEvents.
          lock (((ICollection)ChatEvents).SyncRoot)
          {
            ChatEvents.Add(EntrepriseChatInteractionCurrent.Transcript);
          }
        }

      }
      else
      {
        //not initialized yet
        this.IsPending = true;
      }
      
      // Notify anyone who might need to know about this interaction's event
      OnInteractionEvent(tsp);
    }

    public override string GetIWCallType()
    {
      // Returns "Coaching" only for a coaching main interaction; every other case, including no
      // main interaction, gives an empty string.
      if (MainInteraction != null)
      {
        if (MainInteraction.MonitoringMode == SupervisorMode.Coaching)
        {
          return "Coaching";
        }
      }

      return "";
    }

    /// <summary>
    /// Gets or sets the supervisor nick name
    /// </summary>
    public string MyNickName { get; set; }

    /// <summary>
    /// Gets or sets the supervisor person id
    /// </summary>
    public string MyPersonId { get; set; }

    /// <summary>
    /// Gets the supervisor user id
    /// </summary>
    public string MyUserId { get; private set; }

    /// <summary>
    /// Starts Hidden until a reenter transcript event reports the caller's visibility.
    /// </summary>
    private Visibility myVisibility = Visibility.Hidden;
    /// <summary>
    /// Gets or sets the supervisor visibility
    /// </summary>
    public Visibility MyVisibility 
    { 
      get
      { 
        return myVisibility; 
      }
      set
      {
        if (value != myVisibility)
        {
          myVisibility = value;
          OnPropertyChanged("MyVisibility");
        }
      }
    }

    private Visibility myPreviousVisibility = Visibility.Hidden;
    /// <summary>
    /// Gets or sets the supervisor visibility
    /// </summary>
    public Visibility MyPreviousVisibility
    {
      get
      {
        return myPreviousVisibility;
      }
      set
      {
        if (value != myPreviousVisibility)
        {
          myPreviousVisibility = value;
          OnPropertyChanged("MyPreviousVisibility");
        }
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Delegate method.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IChatParty GetChatParty(string id)
    {
      // Forwards to the main interaction, so MainInteraction must be set before this is called.
      return MainInteraction.GetChatParty(id);
    }

    /// <summary>
    /// Delegate
    /// </summary>
    public DateTime SessionStartDate
    {
      get
      {
        return MainInteraction.SessionStartDate;
      }
    }
    private bool isInProgressAttemps;

    public virtual bool IsInProgressAttemps
    {
      get { return isInProgressAttemps; }
      set
      {
        // On a change, a disconnected main interaction forces State to Release before the flags
        // are recomputed.
        if (isInProgressAttemps != value)
        {
          isInProgressAttemps = value;

          if (mainInteraction != null && MainInteraction.IsDisconnected)
          {
            State = InteractionStateType.Release;
          }
          RefreshPossibles(State);
          DisplayPossibles("Attemps");

          OnPropertyChanged("IsInProgressAttemps");
        }
      }
    }

  private bool isOpenedOneTime;

    public virtual bool IsOpenedOneTime
    {
      get { return isOpenedOneTime; }
      set
      {
        // Same rule as IsInProgressAttemps: a change forces Release when the main interaction is
        // disconnected, then refreshes the flags.
        if (isOpenedOneTime != value)
        {
          isOpenedOneTime = value;

          if (mainInteraction != null && MainInteraction.IsDisconnected)
          {
            State = InteractionStateType.Release;
          }

          RefreshPossibles(State);
          DisplayPossibles("IsOpenedOneTime");

          OnPropertyChanged("IsOpenedOneTime");
        }
      }
    }


    /// <summary>
    /// Sets a value that indicates whether agent is restoring interaction
    /// </summary>
    public override bool IsRestoring
    {
      get
      {
        return isRestoring;
      }
      set
      {
        // Changing the restoring state re-runs RefreshPossibles, which disables the release and
        // completion actions while restoring is true.
        if (isRestoring != value)
        {
          isRestoring = value;

          RefreshPossibles(State);
          DisplayPossibles("IsRestoring");

          OnPropertyChanged("IsRestoring");
        }
      }
    }

    /// <summary>
    /// Set the attached data associated with an group of an interaction.
    /// </summary>
    /// <param name="attacheddata"></param>
    /// <returns></returns>
    public override bool SetAttachedData(KeyValueCollection attacheddata)
    {
      // Attached data cannot be written through a consult; both setters and RemoveAttachedData
      // report failure.
      return false;
    }

    /// <summary>
    /// Set the attached data associated with an group of an interaction.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public override bool SetAttachedData(string key, object value)
    {
      return false;
    }

    /// <summary>
    /// Gets the attached data associated with an group of an interaction.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override object GetAttachedData(string key)
    {
      // The data comes from the open-media service for the current interaction; the result is null
      // when the service or interaction is absent, or when the service returns no collection.
      if ((null != openMediaService) && (null != EntrepriseInteractionCurrent))
      {
        KeyValueCollection attachedData = openMediaService.GetAttachedData(EntrepriseOpenMediaInteractionCurrent);
        return attachedData == null ? null : attachedData[key];
      }
      return null;
    }

    /// <summary>
    /// Gets the attached data associated with an group of an interaction.
    /// </summary>
    public override KeyValueCollection GetAllAttachedData()
    {
      if ((null != openMediaService) && (null != EntrepriseInteractionCurrent))
      {
        try
        {
          // Unlike the single-key getter, a failure here is logged and turns into a null result.
          return openMediaService.GetAttachedData(EntrepriseOpenMediaInteractionCurrent);
        }
        catch (Exception ex)
        {
          log.Error("Cannot get the AttachedData", ex);
        }
      }
      return null;
    }

    /// <summary>
    /// Sets the attached data.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public override bool RemoveAttachedData(string key)
    {
      return false;
    }

    #endregion Public Methods

    #region Internals Methods

    protected override void SetInteractionStatus()
    {
      if (null != EntrepriseInteractionCurrent)
      {
        // set the right status depending of the monitoring mode
        if (MyVisibility == Visibility.All)
        {
          if (MonitoringMode == SupervisorMode.Coaching)
          {
            FormattedInteraction.SetInteractionStatusCoaching();
          }
          else
          {
            FormattedInteraction.SetInteractionStatus(EntrepriseInteractionCurrent.IdType,
                                                      EntrepriseInteractionCurrent.State,
                                                      ProfileType.Consult,
                                                      IsMarkedConsultation);
          }
        }
        else if ((MyVisibility == Visibility.Internal) && (MonitoringMode == SupervisorMode.Monitoring))
        {
          FormattedInteraction.SetInteractionStatusSilentMonitoring();
        }
        else
        {
          FormattedInteraction.SetInteractionStatus(EntrepriseInteractionCurrent.IdType,
                                                    EntrepriseInteractionCurrent.State,
                                                    EntrepriseInteractionCurrent.Profile,
                                                    IsMarkedConsultation);
        }
      }
    }

    /// <summary>
    /// Determines whether [is it possible] [the specified state].
    /// </summary>
    /// <param name="state">The state.</param>
    private void RefreshPossibles(InteractionStateType state)
    {
      // During attempts or restoring, only the done, release and main two-step completion actions
      // are turned off; IsIdle and the other flags keep their previous values.
      if (IsInProgressAttemps || IsRestoring)
      {
        IsItPossibleToMarkDone = false;
        IsItPossibleToReleaseChatConsult = false;
        mainInteraction.IsItPossibleToCompleteTransferActiveConsultation = false;
        mainInteraction.IsItPossibleToCompleteConferenceActiveConsultation = false;
        return;
      }

      IsItPossibleToCancelStartConference = false;

      // None, Held and Release count as idle, and only idle consults can be marked done.
      IsIdle = (state == InteractionStateType.None ||
                state == InteractionStateType.Held ||
                state == InteractionStateType.Release);

      IsItPossibleToMarkDone = IsIdle;

      var isOtherParty = false;

      if (IsIdle)
      {
        IsItPossibleToReleaseChatConsult = false;
      }
      else
      {
        // A party counts as an "other party" if it is not a supervisor, or if it is a supervisor
        // whose PersonId the main interaction holds in PersonIdsOnEventInvite. Example: a lone
        // supervisor party listed there still enables release.
        foreach (var party in InteractionParties)
        {
          if (!party.IsSupervisor)
          {
            isOtherParty = true;
            break;
          }

          if (mainInteraction != null && mainInteraction.PersonIdsOnEventInvite.Contains(((IChatParty)party).PersonId))
          {
            isOtherParty = true;
            break;
          }

        }
        IsItPossibleToReleaseChatConsult = isOtherParty;
      }

      //// Check if we can transfer the main interaction
      if (mainInteraction != null)
      {
        // Two-step transfer and conference of the main interaction are offered only when the
        // caller is a Presenter, another party exists, and the matching task option is granted.
        if ((MyVisibility == Visibility.Presenter))
        {
          mainInteraction.IsItPossibleToCompleteTransferActiveConsultation = isOtherParty && openMediaOptions.Task["InteractionWorkspace.Chat.canTwoStepTransfer"];
          mainInteraction.IsItPossibleToCompleteConferenceActiveConsultation =  isOtherParty && openMediaOptions.Task["InteractionWorkspace.Chat.canTwoStepConference"];
        }
        else
        {
          mainInteraction.IsItPossibleToCompleteTransferActiveConsultation = false;
          mainInteraction.IsItPossibleToCompleteConferenceActiveConsultation = false;
        }
      }
    }

    private void DisplayPossibles(string source)
    {
      // The flag summary is built only when debug logging is on, so this costs nothing otherwise.
      if (log.IsDebugEnabled)
      {
        var possibles = new StringBuilder();
        AddIsPossibleToString("IsItPossibleToReleaseChatConsult", possibles);
        AddIsPossibleToString("IsItPossibleToMarkDone", possibles);
        AddIsPossibleToString("IsPending", possibles);
        AddIsPossibleToString("IsInProgressAttemps", possibles);
        AddIsPossibleToString("IsRestoring", possibles);
        log.DebugFormat("Computed possibles, source:'{0}' Interaction:'{1}': {2}", source, this, possibles.ToString());
      }
    }

    #endregion Internals Methods

    private void mainInteraction_ReconnectedEvent(object sender, EventArgs e)
    {
      // After the main interaction reconnects, both party collections are emptied, and the next
      // session-info event in Update adds the parties again.
      currentParties.Clear();
      this.InteractionParties.Clear();
    }
    
  }
}
