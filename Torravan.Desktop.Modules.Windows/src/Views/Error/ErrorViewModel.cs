/*
 * Exposes one named alert section from the shared alert manager for binding, along with a count
 * and a flag telling whether any alert in it is not an AlertInformation. Setting AlertSection
 * raises this object's own PropertyChanged. Its handler fetches or creates the section's
 * collection in the manager, attaches to it through Section, and recomputes both values. Later
 * collection changes recompute them again. Closing an alert removes it from the shared collection,
 * so every view model attached to the same section name sees the removal. Unload breaks the
 * self-subscription and detaches the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
    /// <summary>
    /// View model exposing the alerts of one alert section.
    /// </summary>
    internal class ErrorViewModel : IErrorViewModel
    {
        #region Member variables

        /// <summary>
        /// Holds AlertsBySectionName, the map whose collections are shared by every view model
        /// using the same section name.
        /// </summary>
        private readonly IAlertManager alertManager;
        private int countItem;
        private string alertSection;
        private readonly DelegateCommand<object> closeAlertCommand;
        private bool closedAlert;
        private bool isNotOnlyAlertInformationValue = false;
        /// <summary>
        /// The collection whose CollectionChanged event is currently subscribed; only the Section
        /// setter changes it, so the subscription moves with it.
        /// </summary>
        private ObservableCollection<Alert> section;
        private bool textFocusable;

        #endregion Member variables

        #region Constructors
        public ErrorViewModel(IAlertManager alertManager)
        {
            this.alertManager = alertManager;
            // Listening to its own event is how an AlertSection assignment loads the section;
            // Unload removes this subscription.
            PropertyChanged += this.MyErrorViewModel_PropertyChanged;
            // Routes through a virtual method, so a subclass override decides what closing an
            // alert does.
            this.closeAlertCommand = new DelegateCommand<object>(this.CloseAlertCommandHandler);
        }
        #endregion Constructors

        private void MyErrorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // AlertSection raises the event only when the name actually changes, so assigning the
            // same name twice does not reload.
            if ("AlertSection".Equals(e.PropertyName))
            {
                ObservableCollection<Alert> alerts;
                // A missing name gets an empty collection stored under it, so this view model and
                // any later one with that name share one collection.
                if (!this.alertManager.AlertsBySectionName.TryGetValue(this.AlertSection, out alerts))
                {
                    this.alertManager.AlertsBySectionName[this.AlertSection] = new ObservableCollection<Alert>();
                }
                // Read back through the indexer after the possible insert, so Section is always
                // the stored instance.
                this.Section = this.alertManager.AlertsBySectionName[this.AlertSection];
                this.SetInformationsAlert();
            }
        }

        /// <summary>
        /// The Section setter attaches this method, so an override replaces the recount for every
        /// collection change.
        /// </summary>
        protected virtual void ErrorPresentationModel_CollectionChanged(object sender,
                                                                     System.Collections.Specialized.
                                                                         NotifyCollectionChangedEventArgs e)
        {
            this.SetInformationsAlert();
        }

        private void SetInformationsAlert()
        {
            // Example: a section holding three AlertInformation items gives CountItem 3 and, after
            // the loop, IsNotOnlyAlertInformation false.
            this.CountItem = this.Section.Count;
            foreach (var alert in this.Section)
            {
                // The first alert that is not an AlertInformation sets the flag and ends the scan.
                if (!(alert is AlertInformation))
                {
                    this.IsNotOnlyAlertInformation = true;
                    return;
                }
            }
            // Also reached for an empty section, which gives a count of 0 and false.
            this.IsNotOnlyAlertInformation = false;
        }

        #region Public properties

        public bool IsNotOnlyAlertInformation
        {
            get
            {
                return this.isNotOnlyAlertInformationValue;
            }
            set
            {
                if (value != this.isNotOnlyAlertInformationValue)
                {
                    this.isNotOnlyAlertInformationValue = value;
                    OnPropertyChanged("IsNotOnlyAlertInformation");
                }
            }
        }

        public virtual bool IsClosedAlert
        {
            get
            {
                return this.closedAlert;
            }
            set
            {
                if (value != this.closedAlert)
                {
                    this.closedAlert = value;
                    OnPropertyChanged("IsClosedAlert");
                }
            }
        }

        public ICommand CloseAlertCommand
        {
            get { return this.closeAlertCommand; }
        }

        public double Width
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }

        public ObservableCollection<Alert> Section
        {
            get { return section; }

            private set
            {
                // Assigning the same collection again does nothing, so the handler is never
                // attached twice.
                if (value != section)
                {
                    // Detach from the old collection before switching, so its later changes no
                    // longer update this view model.
                    if (section != null)
                    {
                        section.CollectionChanged -= ErrorPresentationModel_CollectionChanged;
                    }
                    section = value;
                    OnPropertyChanged("Section");

                    if (section != null)
                    {
                        section.CollectionChanged += ErrorPresentationModel_CollectionChanged;
                    }
                }
            }
        }

        public IAlertManager AlertManager
        {
            get
            {
                return this.alertManager;
            }
        }

        public int CountItem
        {
            get
            {
                return this.countItem;
            }
            set
            {
                // The event fires only on an actual change, so listeners waiting for CountItem to
                // reach 0 are notified once.
                if (this.countItem != value)
                {
                    this.countItem = value;
                    OnPropertyChanged("CountItem");
                }
            }
        }

        public string AlertSection
        {
            get
            {
                return this.alertSection;
            }
            set
            {
                if (value != this.alertSection)
                {
                    this.alertSection = value;
                    OnPropertyChanged("AlertSection");
                }
            }
        }

        public bool TextFocusable
        {
            get
            {
                return this.textFocusable;
            }
            set
            {
                if (value != this.textFocusable)
                {
                    this.textFocusable = value;
                    OnPropertyChanged("TextFocusable");
                }
            }
        }

        public virtual void Load()
        { }

        /// <summary>
        /// Detaches from the section collection and resets the counts of this view. The collection
        /// is the one shared through the alert manager, so it is left as it is for other views.
        /// </summary>
        public virtual void Unload()
        { 
            // Removed first, so a later AlertSection assignment no longer attaches a section.
            PropertyChanged -= this.MyErrorViewModel_PropertyChanged;

                // A second Unload finds Section null and leaves the values alone.
                if (Section != null)
                {
                    // Going through the setter detaches the CollectionChanged handler.
                    this.Section = null;
                    this.CountItem = 0;
                    this.IsNotOnlyAlertInformation = false;
                }
        }


        #endregion Public properties

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected Methods

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void CloseAlertCommandHandler(object parameter)
        {
            // A parameter that is not an Alert becomes null. The removal acts on the shared
            // collection and raises CollectionChanged for each view model attached to it.
            this.Section.Remove(parameter as Alert);
        }

        #endregion Protected Methods
    }
}
