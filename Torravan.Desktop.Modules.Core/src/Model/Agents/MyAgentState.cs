using System;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Utils;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Description of MyAgentState.
    /// </summary>
    internal class MyAgentState : IMyAgentState
    {
        private IPlace place;

        public bool IsActive { get; set; }

        private Status state;
        private string actionCode;
        private IUnityContainer container;
        private bool isPossibleToLogOnValue;
        private bool isPossibleToLogOffValue;
        private TimeSpan stateDuration;
        private readonly static TimeSpan Zero = TimeSpan.Zero;
        private readonly Object lockComputeAgentStatus = new Object();
        private ISecondTimer durationTimer;
        private DateTime? stateStartDate;
        private int activeInteractions;

        private ILogger log;

        /// <param name="container"></param>
        /// <param name="secondTimer"></param>
        /// <param name="log"></param>
        public MyAgentState(IUnityContainer container, ISecondTimer secondTimer, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("MyAgentState");

            IsActive = true;
            // timer aimed to refresh the duration of state
            durationTimer = secondTimer;
            // The callback is registered before Place is set. Until a start date exists, each tick
            // reports a zero duration.
            durationTimer.Register(dispatcherTimer_Tick); // Starts to work every second

            // track the number of active interactions to be able to update the state start date
            IStateDurationHelper durationHelper = container.Resolve<IStateDurationHelper>();
            durationHelper.ActiveInteractionEvent += this.MyAgentState_ActiveInteractionEvent;
        }

        ~MyAgentState()
        {
            // This unregisters the tick callback when the object is collected; Dispose does not.
            durationTimer.Unregister(dispatcherTimer_Tick);
        }
        ///<summary>
        /// State of agent. Should be of the enumeration Status
        ///</summary>
        public Status State
        {
            get
            {
                return state;
            }

            set
            {
                // if the status is "PartialReady", the state change must always happen, because the action code has changed
                if (state != value || Status.PartialReady == value)
                {
                    // Refreshing the start date is skipped for three changes: Ready to
                    // PartialReady, PartialReady to Ready, and PartialReady to PartialReady. The
                    // duration therefore keeps counting while some media stay ready. Example:
                    // NotReady to PartialReady restarts it, but Ready to PartialReady does not.
                    if (!((Status.PartialReady == value) && (Status.Ready == state)))
                    {
                        if (!((Status.PartialReady == state) && (Status.Ready == value)))
                        {
                            if (!((Status.PartialReady == state) && (state == value)))
                            {
                                OnRefreshStateStartDate();
                            }
                        }
                    }
                    state = value;
                    // Because PartialReady always enters this block, every recompute that lands on
                    // PartialReady raises State and plays the bell again, even when nothing
                    // changed.
                    OnPropertyChanged("State");

                    // Play a sound when agent state changes 
                    this.container.Resolve<IJukebox>().PlaySong(CoreOptions.Default.AccessibilityAgentStateChangeBell, true);
                }
            }
        }

        public TimeSpan StateDuration
        {
            get
            {
                return stateDuration;
            }

            protected set
            {
                // This condition always holds, so StateDuration is raised on every timer tick,
                // even when the value is unchanged.
                if (stateDuration != value || value == stateDuration)
                {
                    stateDuration = value;
                    OnPropertyChanged("StateDuration");
                }
            }
        }

        public string ActionCode
        {
            get { return actionCode; }
            set
            {
                if (actionCode != value)
                {
                    actionCode = value;
                    OnPropertyChanged("ActionCode");

                    OnRefreshStateStartDate();

                    // Play a sound when agent action code is changed 
                    this.container.Resolve<IJukebox>().PlaySong(CoreOptions.Default.AccessibilityAgentStateChangeBell, true);
                }
            }
        }

        public bool IsPossibleToLogOn
        {
            get
            {
                return isPossibleToLogOnValue;
            }

            protected set
            {
                if (value != isPossibleToLogOnValue)
                {
                    isPossibleToLogOnValue = value;
                    OnPropertyChanged("IsPossibleToLogOn");
                }
            }
        }

        public bool IsPossibleToLogOff
        {
            get
            {
                return isPossibleToLogOffValue;
            }

            protected set
            {
                if (value != isPossibleToLogOffValue)
                {
                    isPossibleToLogOffValue = value;
                    OnPropertyChanged("IsPossibleToLogOff");
                }
            }
        }

        public IPlace Place
        {
            get { return place; }

            set
            {
                // Caution : this assumes that the place is never changed.
                if (place != value)
                {
                    // value must not be null. The status is recomputed only after place points to
                    // the new value, because ComputeAgentStatus reads the field.
                    value.ListOfMedia.CollectionChanged += ListOfMedia_CollectionChanged;

                    foreach (IMedia media in value.ListOfMedia)
                    {
                        media.MediaState.PropertyChanged += MediaState_PropertyChanged;
                    }

                    if (place != null)
                    {
                        place.ListOfMedia.CollectionChanged -= ListOfMedia_CollectionChanged;
                    }

                    place = value;

                    ComputeAgentStatus();
                }
            }
        }

        private void ListOfMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset recompute. Replace and Move change no handlers and leave
            // the state as it was.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                foreach (var item in e.NewItems)
                {
                    var media = item as IMedia;
                    log.DebugFormat("New Media {0}", media);
                    media.MediaState.PropertyChanged += MediaState_PropertyChanged;
                }
                ComputeAgentStatus();
            }
            else if (NotifyCollectionChangedAction.Remove.Equals(e.Action))
            {
                // OldItems could be null if an item was removed.
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var media = item as IMedia;
                        log.DebugFormat("Remove Media {0}", media);
                        media.MediaState.PropertyChanged -= MediaState_PropertyChanged;
                    }
                }
                ComputeAgentStatus();
            }
            else if (NotifyCollectionChangedAction.Reset.Equals(e.Action))
            {
                // OldItems is checked because a Reset may not carry the removed items.
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var media = item as IMedia;
                        log.DebugFormat("Reset Remove Media {0}", media);
                        media.MediaState.PropertyChanged -= MediaState_PropertyChanged;
                    }
                }
                ComputeAgentStatus();
            }
        }

        /// <summary>
        /// Activate or deactivate action buttons. 
        /// The status is computed according to the media status.
        /// 
        /// Plus the media State have the following behaviors
        /// - NotReady state is maintain whatever the ActionCode value
        /// - ActionCode has to be set once a user real change his action code (login or on action code button return)
        /// - ActionCode is null when it is sent by the configuration server thought propertyChange
        /// - If the action code is set on after call , a not ready state is raised because ringing is not over
        /// 
        /// In order to suffer less perturbation with open media, the processing of ActionCode and DndOff should be separate
        /// </summary>
        protected void ComputeAgentStatus()
        {
            // The lock is held while properties are set, so PropertyChanged handlers and the bell
            // run inside it. A handler that recomputes on the same thread re-enters, because
            // Monitor locks are reentrant.
            lock (lockComputeAgentStatus)
            {
                // Default value is false, but it may turn to true if a media provides it.
                IsPossibleToLogOn = false;

                // Agent login (open media server)
                if (place.ListOfMedia.Count == 0)
                {
                    // This check must stay first. With no media, every IsAll helper below returns
                    // true vacuously, so an empty place would otherwise come out as OutOfService.
                    State = Status.Logout;
                    return;
                }

                foreach (IMedia media in place.ListOfMedia)
                {
                    if (media.MediaState.IsActive && media.IsPossibleLogOn)
                    {
                        // At least one media is possible to log on so the action must be activable.
                        IsPossibleToLogOn = true;
                        break;
                    }
                }

                // If the agent is out of service
                if (IsAllOutOfServiceState())
                {
                    // This is tested before logout because IsAllLogoutState also accepts
                    // OutOfService and Unknown media. If every media is inactive this branch wins,
                    // since no active media objects.
                    State = Status.OutOfService;
                    IsPossibleToLogOff = false;
                    return;
                }

                // Agent logout
                if (IsAllLogoutState())
                {
                    // As a side effect, IsAllLogoutState has already set IsPossibleToLogOn to true
                    // if any active media is Logout, OutOfService or Unknown.
                    State = Status.Logout;
                    IsPossibleToLogOff = false;

                    if (IsAllLogoutDndOn())
                    {
                        State = Status.LogoutDndOn;
                    }
                    return;
                }

                // Before this line agent is logged
                IsPossibleToLogOff = true;

                // Just DND
                if (IsAllDndOn())
                {
                    // DnD is tested before Ready. A ready media with DnD on does not count in
                    // IsAllReadyState, so here it makes the agent DndOn, provided every other
                    // active media is logged out, out of service or in DnD too.
                    State = Status.DndOn;
                    return;
                }

                // Agent Ready
                if (IsAllReadyState())
                {
                    State = Status.Ready;
                    return;
                }

                // If no call on phone call and all phones are not ready, the overall is NotReadyAfterCallWork
                if (IsAllNotReadyAfterCallWork())
                {
                    State = Status.NotReadyAfterCallWork;
                    return;
                }

                // If all media agrees on some pause for the same pause code (ie NRDY / Break), the agent state is equals to this state
                foreach (IMedia media in place.ListOfMedia)
                {
                    if (media.MediaState.IsActive)
                    {
                        Status s = media.MediaState.State;
                        if (s == Status.NotReadyActionCode && IsAllNotReadyActionCode(media.MediaState.ActionCode))
                        {
                            // The first active media in NotReadyActionCode supplies the candidate
                            // code. The agent takes that code only if every other active media is
                            // logged out or shows the same code with DnD off. When only the code
                            // changes, the State setter does nothing, so this assignment alone
                            // restarts the duration and plays the bell.
                            ActionCode = media.MediaState.ActionCode;
                            State = media.MediaState.State;
                            return;
                        }
                    }
                }

                // If at least one media is ready, the state will be set to partial ready but the action code will be set to blank.
                // This means the state of the agent is not clear.
                if (IsPartialReadyState())
                {
                    // This is reached only when no all-ready result was possible: at least one
                    // active media is ready without DnD while another active media is not.
                    ActionCode = "";
                    State = Status.PartialReady;
                    return;
                }

                // In every other case the agent is flagged as "Not Ready" with no action code.
                ActionCode = "";
                State = Status.NotReady;
            }
        }

        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as strings, so they must stay in step with the MediaState
            // property names. Other property changes do not trigger a recompute.
            if ("MediaStatus".Equals(e.PropertyName)
                || "ActionCode".Equals(e.PropertyName)
                || "Dnd".Equals(e.PropertyName)
                || "IsActive".Equals(e.PropertyName)
                )
            {
                ComputeAgentStatus();
            }
        }

        public void Dispose()
        {
            // Place must have been set before Dispose, since place is read without a null check.
            foreach (IMedia media in place.ListOfMedia)
            {
                media.MediaState.PropertyChanged -= MediaState_PropertyChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Returns true if all active media are in Logout state
        /// </summary>
        /// <returns></returns>
        protected bool IsAllLogoutState()
        {
            // you are logged out if and only if all active medias are logged out
            bool retour = true;
            foreach (IMedia media in place.ListOfMedia)
            {
                if (media.MediaState.IsActive)
                {
                    if (!(Status.Logout.Equals(media.MediaState.State)
                        || Status.OutOfService.Equals(media.MediaState.State)
                        || Status.Unknown.Equals(media.MediaState.State)
                        ))
                    {
                        retour = false;
                    }
                    else
                    {
                        // The Logout state is encompassing the out of service and unknown states.
                        IsPossibleToLogOn = true;
                    }
                }
            }

            return retour;
        }

        /// <summary>
        /// Returns true if all active media are in OutOfService or Unknown state
        /// </summary>
        /// <returns></returns>
        protected bool IsAllOutOfServiceState()
        {
            // all medias are OoS or Unknown
            foreach (IMedia media in place.ListOfMedia)
            {
                if (media.MediaState.IsActive && !(Status.OutOfService.Equals(media.MediaState.State)
                    || Status.Unknown.Equals(media.MediaState.State)
                    ))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true if all media are in theState
        /// </summary>
        /// <param name="theState"></param>
        /// <returns></returns>
        protected bool IsAllState(Status theState)
        {
            // all medias are in the state theState
            foreach (IMedia media in place.ListOfMedia)
            {
                if (media.MediaState.IsActive && !theState.Equals(media.MediaState.State))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true if all media are in Not Ready and action code theActionCode state
        /// </summary>
        /// <param name="theActionCode"></param>
        /// <returns></returns>
        protected bool IsAllNotReadyActionCode(string theActionCode)
        {
            // all medias are NotReady + theActionCode and at least one media is NotReady + theActionCode
            bool isMandatory = false;
            foreach (IMedia media in place.ListOfMedia)
            {
                // Here && binds tighter than ||. A Logout media passes whatever its code or DnD,
                // while a NotReadyActionCode media must match theActionCode and have DnD off.
                // theActionCode may be null, so the static string.Equals is used to compare it.
                if (!media.MediaState.IsActive
                    || (Status.Logout.Equals(media.MediaState.State)
                        || Status.NotReadyActionCode.Equals(media.MediaState.State) && string.Equals(theActionCode, media.MediaState.ActionCode) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus)
                    )
                )
                {
                    // This is fine so far, but no information is available about the mandatory presence of at least one tested media.
                }
                else
                {
                    // Typical case is a media being in not ready status with an action code that is not the target
                    return false;
                }

                // Only an active media actually holding the code makes the result true. A place
                // where every active media is logged out returns false.
                if (!isMandatory && media.MediaState.IsActive && Status.NotReadyActionCode.Equals(media.MediaState.State) && string.Equals(theActionCode, media.MediaState.ActionCode))
                {
                    isMandatory = true;
                }
            }
            return isMandatory;
        }

        /// <summary>
        /// Returns true if at least one call is after call work on the phone and all medias are not ready
        /// </summary>
        /// <returns></returns>
        protected bool IsAllNotReadyAfterCallWork()
        {
            bool isMandatory = false;
            // all medias "not ready" and at least one media is NotReadyAfterCallWork
            foreach (IMedia media in place.ListOfMedia)
            {
                if (!media.MediaState.IsActive)
                {
                    // This is fine so far, but no information is available about the mandatory presence of at least one tested phone media in after call work status.
                }
                else if ("MediaVoice".Equals(media.Type))
                {
                    // Only media of Type "MediaVoice" can count as after-call work; other media
                    // must be logged out, or NotReady without DnD. Example: voice in ACW plus chat
                    // in NotReady gives true, while chat alone in NotReady gives false.
                    if (Status.Logout.Equals(media.MediaState.State)
                        || Status.NotReadyAfterCallWork.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus)
                        )
                    {
                        // This is fine so far, the agent needs to be either logged out or in after call status.
                    }
                    else
                    {
                        // Typical case is a media being in a status different of logout or after call.
                        return false;
                    }

                    if (!isMandatory && Status.NotReadyAfterCallWork.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                        isMandatory = true;
                }
                else if (Status.Logout.Equals(media.MediaState.State)
                    || Status.NotReady.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus)
                )
                {
                    // This is fine so far, the agent needs to be either logged out or in not ready state (and maybe a more precise reason code fitting regular not ready states).
                }
                else
                {
                    // Typical case is a media being in a status different of logout or not ready (with reason code).
                    return false;
                }
            }
            // At least one media was in after call
            return isMandatory;
        }

        /// <summary>
        /// Returns true if at least one active logged out media is dndon and all active logged out medias are dndon
        /// </summary>
        /// <returns></returns>
        protected bool IsAllLogoutDndOn()
        {
            bool isMandatory = false;
            foreach (IMedia media in place.ListOfMedia)
            {
                // Only Logout media are checked and out-of-service or Unknown media are ignored,
                // so one logged-out media with DnD on is enough.
                if (media.MediaState.IsActive
                    && !Status.OutOfService.Equals(media.MediaState.State)
                    && Status.Logout.Equals(media.MediaState.State)
                    )
                {
                    if (!DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                    {
                        // Typical case is a logged out media not being in dndon status.
                        return false;
                    }
                    isMandatory = true;
                }
            }
            // At least one logged out media was in DndOn state
            return isMandatory;
        }

        /// <summary>
        /// Returns true if at least one phone is dndon and rest of media are not logout
        /// </summary>
        /// <returns></returns>
        protected bool IsAllDndOn()
        {
            bool isMandatory = false;
            foreach (IMedia media in place.ListOfMedia)
            {
                // An active, logged-in media with DnD on counts whatever its state. Inactive,
                // logged-out and out-of-service media are neutral, and any other active media
                // fails. Example: voice Ready with DnD on plus chat logged out gives true.
                if (media.MediaState.IsActive
                    && !Status.OutOfService.Equals(media.MediaState.State)
                    && !Status.Logout.Equals(media.MediaState.State)
                    && DndStatus.DndOn.Equals(media.MediaState.DndStatus)
                )
                {
                    isMandatory = true;
                }
                else if (!media.MediaState.IsActive
                    || Status.Logout.Equals(media.MediaState.State)
                    || Status.OutOfService.Equals(media.MediaState.State)
                )
                {
                    // This is fine so far, the agent needs to be either logged out or in ready state.
                }
                else
                {
                    // Typical case is a media being in ready status and not dndon.
                    return false;
                }
            }
            // At least one media was in DndOn state
            return isMandatory;
        }

        /// <summary>
        /// Returns true if at least one call is ready on the phone and all medias are ready
        /// </summary>
        /// <returns></returns>
        protected bool IsAllReadyState()
        {
            bool isMandatory = false;
            // all medias "ready" and at least one media is Ready
            foreach (IMedia media in place.ListOfMedia)
            {
                if (!media.MediaState.IsActive)
                {
                    // This is fine so far, but no information is available about the mandatory presence of one media in ready status.
                }
                else
                {
                    if (Status.Logout.Equals(media.MediaState.State)
                    || Status.Ready.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus)
                    )
                    {
                        // This is fine so far, the agent needs to be either logged out or in ready status.
                    }
                    else
                    {
                        // Typical case is a media being in a status different of logout or ready.
                        return false;
                    }

                    // A Ready media with DnD on has already returned false above, so only Ready
                    // media with DnD off reach this line.
                    if (!isMandatory && Status.Ready.Equals(media.MediaState.State))
                        isMandatory = true;
                }
            }
            // At least one media was ready
            return isMandatory;
        }

        /// <summary>
        /// Returns true if at least one active media is ready and not dndon
        /// </summary>
        /// <returns></returns>
        protected bool IsPartialReadyState()
        {
            foreach (IMedia media in place.ListOfMedia)
            {
                if (media.MediaState.IsActive && !Status.Logout.Equals(media.MediaState.State) && Status.Ready.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                {
                    return true;
                }
            }
            return false;
        }

        #region Timer

        /// <summary>
        /// Callback of the timer, time is refreshed by this method
        /// </summary>
        /// <param name="stateObject"></param>
        public void dispatcherTimer_Tick(object stateObject)
        {
            if (stateStartDate.HasValue)
            {
                TimeSpan duration = DateTime.Now - stateStartDate.Value;
                // The clock was set back past the start date; restarting from now keeps the
                // duration from going negative.
                if (duration.TotalSeconds < 0.0)
                {
                    // Can happen if system date before system date change
                    stateStartDate = DateTime.Now;
                    StateDuration = TimeSpan.Zero;
                } 
                else
                {
                    StateDuration = duration;
                }
            }
            else
            {
                // There is no start date while interactions are active or before the first
                // refresh, so the duration shows zero.
                StateDuration = Zero;
            }
        }

        #endregion

        #region event handlers

        private void MyAgentState_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e)
        {
            // Every event restarts or clears the start date, even when TotalActive has not
            // changed.
            activeInteractions = e.TotalActive;
            OnRefreshStateStartDate();
        }

        #endregion

        #region methods

        private void OnRefreshStateStartDate()
        {
            // While any interaction is active the start date is cleared. Once the count is zero,
            // every refresh restarts counting from now.
            if (activeInteractions == 0)
            {
                stateStartDate = DateTime.Now;
            }
            else
            {
                stateStartDate = null;
            }
        }

        #endregion
    }
}
