/*
 * Holds the state of one outbound campaign for data binding. Most setters compare the new value
 * with the stored one and raise PropertyChanged only when it differs. The class also owns two
 * disposable resources, both released by Dispose: a ManualResetEvent created at construction and
 * an unload timer assigned by outside code. Clearing the unload time releases the timer early.
 */
using System;
using System.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Threading;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign
{
    public class IWCampaign : IDisposable, INotifyPropertyChanged
    {
        public IWCampaign()
        {
            // Starts unsignaled, so any thread that waits on it blocks until some other code calls
            // Set.
            RequestLogoutTimeSynchroEvent = new ManualResetEvent(false);
        }

        #region Properties
        /// <summary>
        /// Because of the equality guard, assigning the same name twice raises PropertyChanged only
        /// once.
        /// </summary>
        public string Name { get { return name; } set { if (name != value) { name = value; OnPropertyChanged("Name"); } } }
        public string Description { get { return description; } set { if (description != value) { description = value; OnPropertyChanged("Description"); } } }
        /// <summary>
        /// Lifted equality treats two nulls as equal, and null versus any mode as different, so
        /// going from no mode to a mode notifies.
        /// </summary>
        public CampaignMode? Mode { get { return mode; } set { if (mode != value) { mode = value; OnPropertyChanged("Mode"); } } }
        public CampaignMode? ModeBeforeStopped { get { return modeBeforeStopped; } set { if (modeBeforeStopped != value) { modeBeforeStopped = value; OnPropertyChanged("ModeBeforeStopped"); } } }
        public CampaignState State { get { return state; } set { if (state != value) { state = value; OnPropertyChanged("State"); } } }
        public string DateStr { get { return dateStr; } set { if (dateStr != value) { dateStr = value; OnPropertyChanged("DateStr"); } } }
        #region LogoutTime
        public int? LogoutTime { get { return logoutTime; } set { if (logoutTime != value) { logoutTime = value; OnPropertyChanged("LogoutTime"); } } }
        public DateTime? CampaignUnloadedTime 
        { 
            get { 
                return campaignUnloadedTime;
            } 
            set { 
                if (campaignUnloadedTime != value) { 
                    campaignUnloadedTime = value;

                    // Unlike the other setters, this one raises no PropertyChanged; setting null
                    // stops and releases any pending timer, while a non-null value leaves an
                    // existing timer in place.
                    if (!campaignUnloadedTime.HasValue)
                    {
                        disposeCampaignUnloadedTimer();
                    }

                } 
            } 
        }
        /// <summary>
        /// This class never creates the timer; it only stops and disposes it through
        /// disposeCampaignUnloadedTimer.
        /// </summary>
        public Timer CampaignUnloadedTimer
        {
            get;
            set;
        }
        private void disposeCampaignUnloadedTimer()
        {
            if (CampaignUnloadedTimer != null)
            {
                // Disarms both the due time and the period before disposal; the reference is then
                // cleared, so a later call, such as Dispose after the unload time was nulled,
                // finds nothing to do.
                CampaignUnloadedTimer.Change(Timeout.Infinite, Timeout.Infinite);
                CampaignUnloadedTimer.Dispose();
                CampaignUnloadedTimer = null;
            }
        }
        #endregion
        public ICampaign ESdkCampaign { get { return eSdkCampaign; } set { if (eSdkCampaign != value) { eSdkCampaign = value; OnPropertyChanged("ESdkCampaign"); } } }
        /// <summary>
        /// Plain auto-property, so changing it notifies no one.
        /// </summary>
        public IMedia Media { get; set; }
        #region IsItPossibleToRequestLogout
        public bool IsItPossibleToRequestLogout { get { return isItPossibleToRequestLogout; } set { if (isItPossibleToRequestLogout != value) { isItPossibleToRequestLogout = value; OnPropertyChanged("IsItPossibleToRequestLogout"); } } }
        public ManualResetEvent RequestLogoutTimeSynchroEvent
        {
            get;
            private set;
        }
        #endregion

        #endregion Properties

        public void Dispose()
        {
            // Releases the event's wait handle, then the timer, through the same path the
            // CampaignUnloadedTime setter uses.
            RequestLogoutTimeSynchroEvent.Dispose();
            RequestLogoutTimeSynchroEvent = null;

            disposeCampaignUnloadedTimer();
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        { 
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null) 
            { 
                PropertyChanged(this, new PropertyChangedEventArgs(info)); 
            } 
        } 
        #endregion

        #region Data
        private string name;
        private string description;
        private CampaignMode? mode;
        private CampaignMode? modeBeforeStopped;
        private CampaignState state;
        private string dateStr;
        private int? logoutTime;
        private DateTime? campaignUnloadedTime;
        private ICampaign eSdkCampaign;
        private bool isItPossibleToRequestLogout;
        #endregion
    }
    /// <summary>
    /// Carries one media item with an event; Media cannot change after construction because its
    /// setter is private.
    /// </summary>
    public class CampaignMediaEventArgs : EventArgs
    {
        public CampaignMediaEventArgs(IMedia media)
        {
            Media = media;
        }

        public IMedia Media
        {
            get;
            private set;
        }
    }
}
