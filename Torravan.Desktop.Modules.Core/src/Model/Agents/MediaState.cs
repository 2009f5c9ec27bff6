/*
 * Holds the state of one media or bundle: a status, a not-ready action code, a DND status and an
 * active flag, each raising PropertyChanged when it changes (status as "MediaStatus", DND as
 * "Dnd"). It also measures how long the current state has lasted. A shared second timer calls the
 * tick handler, which publishes StateDuration from a start date. The start date is reset when
 * status, action code or DND change, or when the active-interaction count is refreshed. While
 * interactions are active the start date is cleared and the duration stays zero.
 */
using System.ComponentModel;
using System.Text;
using Torravan.Desktop.Modules.Core.Utils;
using System;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    internal class MediaState : IMediaState
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MediaState(ISecondTimer secondTimer)
        {
            // Starts as Unknown with an empty action code, and the start date is the sentinel, so
            // the first tick starts the clock.
            dndStatus = DndStatus.Unknown;
			actionCode = "";
			IsActive = true;
			state = Status.Unknown;

            durationTimer = secondTimer;
            durationTimer.Register(dispatcherTimer_Tick);

            startDate = TheBigBang;
        }

	    #endregion

        ~MediaState()
        {
            durationTimer.Unregister(dispatcherTimer_Tick);
        }

        #region IMediaState Members
        /// <summary>
        /// Status property
        /// </summary>
        public Status State
        {
            get
            {
                return state;
            }
            set
            {
                // Setting PartialReady again passes this test and raises MediaStatus again but
                // keeps the start date, so the duration keeps running. Repeating any other value
                // does nothing.
                if (state != value || (Status.PartialReady == state && Status.PartialReady == value))
                {
                    if (!(Status.PartialReady == value && Status.PartialReady == state))
                    {
                        ResetStartDate();
                    }
                    state = value;
                    OnPropertyChanged("MediaStatus");
                }
            }
        }

        /// <summary>
        /// ActionCode property
        /// </summary>
        public String ActionCode
        {
            get
            {
                return actionCode;
            }
            set
            {
                // Setting the same code again changes nothing and leaves the duration running.
                if (actionCode != value)
                {
                    actionCode = value;
                    ResetStartDate();
                    OnPropertyChanged("ActionCode");
                }
            }
        }

        /// <summary>
        /// DndStatus property
        /// </summary>
        public DndStatus DndStatus
        {
            get
            {
                return dndStatus;
            }
            set
            {
                if (dndStatus != value)
                {
                    dndStatus = value;
                    ResetStartDate();
                    OnPropertyChanged("Dnd");
                }
            }
        }

        /// <summary>
        /// IsActiv property
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        #endregion

        #region State duration
        public TimeSpan StateDuration
        {
            get { return stateDuration; }
            protected set
            {
                // The condition holds for every value, so each set raises StateDuration, and a set
                // happens once per timer tick.
                if (stateDuration != value || value == stateDuration)
                {
                    stateDuration = value;
                    OnPropertyChanged("StateDuration");
                }   
            }
        }
        #endregion

        #region Timer action
        /// <summary>
        /// Event trigged by the dispatcher timer. Used to compute the state duration.
        /// </summary>
        /// <param name="stateOject"></param>
        private void dispatcherTimer_Tick(Object stateOject)
        {
            // A null start date means interactions are active, and the duration is held at zero.
            if (startDate != null)
            {
                // The constructor's sentinel is replaced on the first tick, so timing starts at
                // that tick rather than at construction.
                if (startDate == TheBigBang)
                {
                    startDate = DateTime.Now;
                }
                TimeSpan timeSpan = DateTime.Now - startDate.Value;
                if(timeSpan.TotalSeconds < 0)
                {
                    // in the past!
                    startDate = DateTime.Now;
                    StateDuration = TimeSpan.Zero;
                }
                else
                {
                    StateDuration = timeSpan;
                }
            }
            else
            {
                StateDuration = Zero;
            }
        }

        private static readonly TimeSpan Zero = TimeSpan.Zero;
        private static readonly DateTime TheBigBang = new DateTime(0);

        private void ResetStartDate()
        {
            // Example: RefreshNumberActiveInteraction(2) clears the start date and ticks then
            // report zero; a later count of 0 restarts timing from that moment.
            if (activeInteractions == 0)
            {
                startDate = DateTime.Now;
            }
            else
            {
                startDate = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Transform to a string
        /// </summary>
        /// <returns>String</returns>
        public override String ToString()
        {
            StringBuilder str = new StringBuilder();
            str.AppendLine(string.Format("\tState:{0,-30}", State));
            str.AppendLine(string.Format("\tActionCode:{0,-30}", ActionCode));
            str.AppendLine(string.Format("\tDndStatus:{0,-30}", DndStatus));
            str.AppendLine(string.Format("\tIsActive:{0,-30}", IsActive));
            return str.ToString();
        }
        #endregion//Methods

        #region Members
        private Status state;
        private String actionCode;
        private DndStatus dndStatus;
	    private DateTime? startDate;
        private TimeSpan stateDuration;
	    private ISecondTimer durationTimer;

        private int activeInteractions;

        /// <summary>
        /// Each call resets the start date, even when the count is unchanged.
        /// </summary>
        public void RefreshNumberActiveInteraction(int count)
        {
            this.activeInteractions = count;
            ResetStartDate();
        }

        public int ActiveInteractions { get { return activeInteractions; } }

        private bool isActive;

        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        #region events
        /// <summary>
        /// Property changed event raise
        /// </summary>
        /// <param name="info">Property changed parameter</param>
        protected void OnPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion events
    }
}
