/*
 * Extends the section view model so that only the most recent alert is shown as a banner, with
 * optional automatic closing by a Windows Forms timer. On each Add to the section, the new item
 * becomes LastAlert and the banner is shown. The alert's own ClosedAutomatically decides whether
 * the timer exists, and an existing timer is restarted. A tick, the close command or
 * CloseLastAlertMessage each remove that alert from the shared section and hide the banner. Load
 * creates the timer; Unload closes any shown banner, detaches through the base and disposes the
 * timer.
 */
using System;
using System.Collections.Specialized;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Microsoft.Practices.Composite.Wpf.Commands;
using Timer = System.Windows.Forms.Timer;

namespace Torravan.Desktop.Modules.Windows.Views.Error.Last
{
    /// <summary>
    /// View model exposing the most recent alert of an alert section.
    /// </summary>
    internal class LastAlertErrorViewModel : ErrorViewModel, ILastAlertErrorViewModel
    {
        #region Member variables

        /// <summary>
        /// Kept after the banner is hidden; HasLastAlert tells whether it is currently shown.
        /// </summary>
        private Alert lastAlertMessage;
        private bool hasLastAlertMessage;
        /// <summary>
        /// Starts true, so Load creates the timer before the first alert arrives.
        /// </summary>
        private bool closedAutomatically = true;
        /// <summary>
        /// Null when the current alert is not closed automatically, or after Unload.
        /// </summary>
        private Timer timeoutAlertMessage;
        private bool isAlertInformationValue;

        #endregion Member variables

        public LastAlertErrorViewModel(IAlertManager alertManager)
            : base(alertManager)
        {

        }

        protected override void ErrorPresentationModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This override replaces the base recount, so IsNotOnlyAlertInformation is not
            // recomputed here; only CountItem follows the collection.
            this.CountItem = Section.Count;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first new item is taken; a single Add on an ObservableCollection
                    // carries exactly one.
                    this.LastAlert = e.NewItems[0] as Alert;
                    this.HasLastAlert = true;
                    // Set before the restart below: going back from a manually closed alert to an
                    // automatic one recreates the timer, so it exists in time to be started.
                    this.ClosedAutomatically = this.LastAlert.ClosedAutomatically;
                    if (this.timeoutAlertMessage != null)
                    {
                        // Stop then Start restarts the countdown, so each new alert gets the full
                        // interval.
                        this.timeoutAlertMessage.Stop();
                        this.timeoutAlertMessage.Start();
                    }
                    if (this.LastAlert is AlertInformation)
                    {
                        this.IsAlertInformation = true;
                    }
                    else
                    {
                        this.IsAlertInformation = false;
                    }
                    break;
                // Remove, Replace and Move only refresh CountItem and leave the banner as it is.
                case NotifyCollectionChangedAction.Reset:
                    // A Reset (for example from ResetSection) stops the timer and hides the
                    // banner; the removal finds nothing in the emptied collection.
                    this.CloseAlertMessage(this.LastAlert);
                    break;
            }
        }

        private void CloseAlertMessage(Alert alert)
        {
            if (this.timeoutAlertMessage != null)
            {
                // Stopped first, so a pending tick cannot close a second time.
                this.timeoutAlertMessage.Stop();
            }
            // An alert that is not in the section, or null, is simply not found.
            Section.Remove(alert);
            HasLastAlert = false;
        }

        private void TimeoutClosedAlertEvent(Object myObject, EventArgs myEventArgs)
        {
            // Closes whatever LastAlert is at tick time; after a restart this is the newest alert.
            this.CloseAlertMessage(this.LastAlert);
        }

        #region Protected Methods

        protected override void CloseAlertCommandHandler(object parameter)
        {
            // Replaces the base's plain removal so the command also stops the timer and hides the
            // banner.
            this.CloseAlertMessage(parameter as Alert);
        }

        #endregion Protected Methods

        #region Public properties

        public bool IsAlertInformation
        {
            get
            {
                return this.isAlertInformationValue;
            }
            private set
            {
                if (value != this.isAlertInformationValue)
                {
                    this.isAlertInformationValue = value;
                    OnPropertyChanged("IsAlertInformation");
                }
            }
        }

        public Alert LastAlert
        {
            get
            {
                return this.lastAlertMessage;
            }
            set
            {
                if (this.lastAlertMessage != value)
                {
                    this.lastAlertMessage = value;
                    OnPropertyChanged("LastAlert");
                }
            }
        }

        public bool HasLastAlert
        {
            get { return this.hasLastAlertMessage; }
            set
            {
                if (this.hasLastAlertMessage != value)
                {
                    this.hasLastAlertMessage = value;
                    OnPropertyChanged("HasLastAlert");
                }
            }
        }

        private bool ClosedAutomatically
        {
            get
            {
                return this.closedAutomatically;
            }
            set
            {
                if (this.closedAutomatically != value)
                {
                    this.closedAutomatically = value;
                    // The setter manages the timer's lifetime: true creates or reuses it, false
                    // disposes it.
                    if (this.closedAutomatically)
                    {
                        this.InitializeTimer();
                    }
                    else
                    {
                        this.DisposeTimer();
                    }
                    OnPropertyChanged("ClosedAutomatically");
                }
            }
        }

        private void InitializeTimer()
        {
            if (this.timeoutAlertMessage == null)
            {
                this.timeoutAlertMessage = new Timer();
            }
            
            // TimeoutAlertMessage is an option expressed in Second
            int interval = 0;
            // False keeps the interval at 0, so no Tick handler is attached.
            if (this.ClosedAutomatically)
            {
                interval = WindowsOptions.Default.TimeoutAlertMessage;
            }
            
            // Example: an option value of 5 gives an Interval of 5000 ms. Zero or a negative value
            // leaves Interval unchanged and attaches no handler.
            if (interval > 0)
            {
                this.timeoutAlertMessage.Tick += new EventHandler(TimeoutClosedAlertEvent);
                this.timeoutAlertMessage.Interval = interval * 1000;
            }
        }

        private void DisposeTimer()
        {
            if (this.timeoutAlertMessage != null)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // handler that was added.
                this.timeoutAlertMessage.Tick -= new EventHandler(TimeoutClosedAlertEvent);
                this.timeoutAlertMessage.Dispose();
                // Clearing the field makes Add skip the restart and makes InitializeTimer build a
                // fresh timer.
                this.timeoutAlertMessage = null;
            }
        }

        #endregion Public properties

        #region IErrorViewModel Members

        /// <summary>
        ///     Loads this instance.
        /// </summary>
        public override void Load()
        {
            base.Load();
            // The timer is created here but only started by the first Add.
            this.InitializeTimer();
        }

        /// <summary>
        ///     Unloads this instance.
        /// </summary>
        public override void Unload()
        {
            // A banner still shown is closed while the section is attached, so its alert leaves
            // the shared section and a later CloseLastAlertMessage finds nothing to close.
            if (this.HasLastAlert)
            {
                this.CloseAlertMessage(this.LastAlert);
            }
            // The base detaches the section first, so no later alert restarts the timer.
            base.Unload();
                this.DisposeTimer();
        }

        public void CloseLastAlertMessage()
        {
            // Without a shown banner, nothing is removed from the section.
            if (this.HasLastAlert)
            {
                this.CloseAlertMessage(this.LastAlert);
            }
        }

        #endregion
    }
}
