/*
 * Acts as the view model for one case: it holds the current ICase, exposes bindable flags through
 * INotifyPropertyChanged, and gives the case header view this instance as its model in the
 * constructor. Load subscribes to AlertEvent and creates the header. Unload reverses that: it
 * unsubscribes, detaches the case, destroys the header and clears the bundle controller map, so
 * Load must come before Unload and Header is null afterwards. Error alerts whose section equals
 * the case id set IsCaseError, and a MainInteraction change on the case is raised again as a
 * Header change. CloseCase hands work to a named command chain, and SharedInformation publishes a
 * GenericViewEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// CaseView
    /// </summary>
    internal class CaseViewModel : ICaseViewModel, INotifyPropertyChanged
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CaseViewModel"/> class
        /// </summary>
        /// <param name="container">Thebootstrap unity container</param>
        /// <param name="log">Log trace</param>
        /// <param name="viewManager">The view manager</param>
        /// <param name="headerView">The header view</param>
        /// <param name="regionManager">Thes region manager</param>
        /// <param name="interactionManager">The interaction manager</param>
        /// <param name="eventAggregator">The event aggregator</param>
        public CaseViewModel(
            IUnityContainer container,
            ILogger log, 
            IViewManager viewManager,
            ICaseHeaderView headerView,
            Microsoft.Practices.Composite.Regions.IRegionManager regionManager, 
            IInteractionManager interactionManager,
            IAlertManager alertManager,
            IEventAggregator eventAggregator)
        {
            this.container = container;
            this.log = log.CreateChildLogger("CaseViewModel");
            this.log.Debug("CaseViewModel()");
            this.viewManager = viewManager;
            this.headerView = headerView;
            // The header view receives this instance as its model before any case is assigned.
            this.headerView.Model = this;

            this.interactionManager = interactionManager;
            this.alertManager = alertManager;
            this.eventAggregator = eventAggregator;

            // These go through the private setters, which raise PropertyChanged, but nothing can
            // be subscribed yet, so only the backing fields change.
            IsDisplayedCaseDataInformation = true;
            IsCaseInteractionPanelToggleBtnEnabled = true;

            // Creates and initializes the bundleControllerByBundleId
            BundleControllerByBundleId = new Dictionary<string, IBundleController>();
        }

        #endregion

        #region Alert exception management

        /// <summary>
        /// Gets or sets a value indicating whether if case view is in error or not.
        /// </summary>
        /// <value>True for having an error. Otherwise, it is false.</value>
        public bool IsCaseError
        {
            get { return this.isCaseError; }

            private set
            {
                // Notification happens only on a real change. This class only ever assigns true,
                // from AlertEventHandler, so once set the flag stays set for the life of the view
                // model.
                if (this.isCaseError != value)
                {
                    this.isCaseError = value;
                    this.OnPropertyChanged("IsCaseError");
                }
            }
        }

        #endregion

        #region View management

        /// <summary>
        /// Loads the case
        /// </summary>
        public void Load()
        {
            // The final true makes the aggregator hold a strong reference to AlertEventHandler,
            // and PublisherThread runs it synchronously on whichever thread publishes. Because the
            // reference is strong, Unload must unsubscribe or the aggregator keeps this instance
            // alive.
            eventAggregator.GetEvent<AlertEvent>().Subscribe(
                AlertEventHandler,
                Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread,
                true);

            headerView.Create();
        }

        /// <summary>
        /// Unloads the case
        /// </summary>
        public void Unload()
        {
            // Unsubscribing comes first so that no alert reaches AlertEventHandler after Case
            // becomes null below, since the handler reads Case.CaseId.
            eventAggregator.GetEvent<AlertEvent>().Unsubscribe(AlertEventHandler);

            // Going through the setter detaches CaseViewModel_PropertyChanged from the old case
            // and raises Case and Header.
            this.Case = null;

            this.headerView.Destroy();
            // From here on Header returns null.
            this.headerView = null;

            BundleControllerByBundleId.Clear();
        }

        /// <summary>
        /// Gets the header view.
        /// </summary>
        public ICaseHeaderView Header
        {
            get { return this.headerView; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets referenced case
        /// </summary>
        public ICase Case
        {
            get { return this.@case; }
            
            set 
            {
                // This is a reference comparison, so assigning the same case again does nothing
                // and raises no notifications.
                if (this.@case != value)
                {
                    if (this.@case != null)
                    {
                        // The previous case is detached first so it no longer forwards its
                        // MainInteraction changes into this view model.
                        this.@case.PropertyChanged -= this.CaseViewModel_PropertyChanged;
                    }

                    this.@case = value;

                    if (this.@case != null)
                    {
                        this.@case.PropertyChanged += this.CaseViewModel_PropertyChanged;

                        // AlertSection follows the case id only when LastAlertErrorViewModel was
                        // assigned before the case. If it is assigned later, this class leaves
                        // AlertSection untouched.
                        if (this.errorViewModel != null)
                        {
                            this.errorViewModel.AlertSection = this.@case.CaseId;
                        }
                    }

                    this.OnPropertyChanged("Case");
                    // Header is raised together with Case so that bindings going through Header
                    // refresh when the case changes.
                    this.OnPropertyChanged("Header");
                }
            }
        }

        [Obsolete("Since 8.1")]
        public bool IsDisplayedCaseDataInformation
        {
            get { return this.isDisplayedCaseDataInformation; }

            private set
            {
                if (value != this.isDisplayedCaseDataInformation)
                {
                    this.isDisplayedCaseDataInformation = value;
                    this.OnPropertyChanged("IsDisplayedCaseDataInformation");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether if case interaction panel is visible.
        /// </summary>
        /// <value>True for visible. Otherwise, it is false.</value>
        public bool IsCaseInteractionPanelVisible
        {
            get { return this.isCaseInteractionPanelVisible; }

            set
            {
                if (value != this.isCaseInteractionPanelVisible)
                {
                    this.isCaseInteractionPanelVisible = value;
                    this.OnPropertyChanged("IsCaseInteractionPanelVisible");
                }
            }
        }

        public bool IsCaseInteractionPanelToggleBtnEnabled
        {
            get { return this.isCaseInteractionPanelToggleBtnEnabled; }

            set
            {
                if (value != this.isCaseInteractionPanelToggleBtnEnabled)
                {
                    this.isCaseInteractionPanelToggleBtnEnabled = value;
                    this.OnPropertyChanged("IsCaseInteractionPanelToggleBtnEnabled");
                }
            }
        }

        [Obsolete("Since 8.1")]
        public bool IsSharedInformation
        {
            get { return this.isSharedInformation; }
            private set 
            {
                if (value != this.isSharedInformation)
                {
                    this.isSharedInformation = value;
                    this.OnPropertyChanged("IsSharedInformation");
                }
            }
        }

        [Obsolete("Since 8.1")]
        public void SharedInformation()
        {
            // Publication happens only when every step holds: a case with a main interaction,
            // attached data present, a SharedInformation entry that is itself a
            // KeyValueCollection, and a UserData key inside that entry. If any step fails, the
            // method returns silently.
            if (this.Case != null &&
                this.Case.MainInteraction != null)
            {
                KeyValueCollection attachedKvc = this.Case.MainInteraction.GetAllAttachedData();
                if (attachedKvc != null)
                {
                    if (attachedKvc.ContainsKey("SharedInformation"))
                    {
                        if (attachedKvc.GetAsKeyValueCollection("SharedInformation") != null)
                        {
                            if ((attachedKvc["SharedInformation"] as KeyValueCollection).ContainsKey("UserData"))
                            {
                                // The event uses the case id as both target and context. It
                                // carries one action named SharedInformation whose single
                                // parameter is the whole nested collection, not only its UserData
                                // entry.
                                this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                {
                                    TargetId = this.Case.CaseId,
                                    Context = this.Case.CaseId,
                                    Action = new GenericAction[]{
                                        new GenericAction() 
                                        { 
                                            Action = "SharedInformation",
                                            Parameters = new object[]{ attachedKvc["SharedInformation"] } 
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Gets the case data view model
        /// </summary>
        public ICaseDataViewModel CaseDataViewModel
        {
            get { return this.caseDataViewModel;}
            set { this.caseDataViewModel = value; }
        }

        /// <summary>
        /// Gets the last alert error view model
        /// </summary>
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return this.errorViewModel;
            }
            set
            {
                this.errorViewModel = value;
                // Each newly assigned error view model starts with its alert closed, so the value
                // must be non-null.
                this.errorViewModel.IsClosedAlert = true;

            }
        }

        /// <summary>
        /// Gets the controller by its bundle id
        /// </summary>
        public IDictionary<string, IBundleController> BundleControllerByBundleId { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// This checks the given key against BundleControllerByBundleId. The class never adds
        /// entries itself; it only clears the map in Unload.
        /// </summary>
        public bool HasBundleId(string caseId)
        {
            return this.BundleControllerByBundleId.ContainsKey(caseId);
        }

        public IBundleController GetBundleControllerByBundleId(string bundleId)
        {
            IBundleController bundleController;

            // Null is checked before TryGetValue because Dictionary throws on a null key. A null
            // id and an unknown id both return null.
            if (bundleId != null && this.BundleControllerByBundleId.TryGetValue(bundleId, out bundleController))
            {
                return bundleController;
            }

            return null;
        }

        #region Commands

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void CloseCase()
        {
            // Case must be set, because its CaseId is both logged and passed to the chain.
            this.log.WarnFormat("[ForceToClose] Force to close the caseId {0}", this.Case.CaseId);
            // The command manager is resolved from the container on each call rather than kept in
            // a field.
            ICommandManager commandManager = this.container.Resolve<ICommandManager>();
            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("ForceToCloseCase");

            // If no chain named ForceToCloseCase is registered, the close request ends after the
            // warning.
            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(this.Case.CaseId);
            }
        }
        #endregion

        #endregion

        #region Members

        /// <summary>
        /// Represents the virtual time value.
        /// </summary>
        public System.String Time
        {
            get { return this.timeValue; }
            protected set
            {
                // Unlike the other setters, this one raises Time on every assignment, even when
                // the value is unchanged.
                this.timeValue = value;
                this.OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// Declares the Property Changed event handler type
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="info">The info.</param>
        protected void OnPropertyChanged(string info)
        {
            // With no subscribers the delegate is null, so the event is invoked only when a
            // handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Members

        #region Events management

        void CaseViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a MainInteraction change on the case matters here. It is raised again as Header
            // on this view model so header bindings refresh, and every other case property is
            // ignored.
            if (e.PropertyName == "MainInteraction")
            {
                this.OnPropertyChanged("Header");
            }
        }

        void AlertEventHandler(Alert alert)
        {
            // Only Error severity alerts addressed to this case's id set the flag. Other
            // severities and other sections leave it unchanged. Case must be non-null while
            // subscribed, which Unload ensures by unsubscribing before clearing it.
            if (alert.Section == this.Case.CaseId && alert.Severity == SeverityType.Error)
            {
                this.IsCaseError = true;
            }
        }

        #endregion

        #region Attributes
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private readonly IInteractionManager interactionManager;
        private readonly IAlertManager alertManager;
        private readonly IEventAggregator eventAggregator;

        private ObservableCollection<IInteraction> interactionsList = new DispatchedObservableCollection<IInteraction>();
        private ObservableCollection<IInteraction> childInteractionsList = new DispatchedObservableCollection<IInteraction>();

        private ICaseDataViewModel caseDataViewModel;
        private ILastAlertErrorViewModel errorViewModel;

        /// <summary>
        /// This is not readonly because Unload sets it to null.
        /// </summary>
        private ICaseHeaderView headerView;
        /// <summary>
        /// The @ prefix lets the C# keyword case serve as the field name.
        /// </summary>
        private ICase @case;
        
        private bool isCaseError;

        // Represents the time value in the view, read-only
        private String timeValue;

        private bool isDisplayedCaseDataInformation;
        private bool isCaseInteractionPanelVisible;
        private bool isCaseInteractionPanelToggleBtnEnabled;
        private bool isSharedInformation;

        #endregion
    }
}
