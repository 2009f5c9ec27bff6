/*
 * Builds the filter tree from IInteractionFilterConfiguration while the multimedia agent's place
 * is logged on, and clears it on logoff or out-of-service. It also keeps a localized Header text.
 * Initialize subscribes to the agent and language events, and builds the tree at once if the agent
 * is already logged in; Release removes those subscriptions. Building and clearing share
 * lockInteractionFilters and the IsInitialized flag, so repeated logon events build the tree once
 * and repeated logoff events clear it once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    public class InteractionFiltersExplorerViewModel : IInteractionFiltersExplorerViewModel, INotifyPropertyChanged
    {
        #region construtor
        private Modules.Windows.Views.Error.Last.ILastAlertErrorViewModel errorViewModel;


        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly Modules.Core.Model.Agents.IAgent agent;
        private readonly Modules.OpenMedia.Model.Agents.IAgentMultimedia agentMultimedia;

        /// <summary>
        /// Initializes a new instance of the InteractionFiltersExplorerViewModel class.
        /// </summary>
        /// <param name="container">The current unity container.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="agent">The agent.</param>
        /// <param name="multimediaAgt">The multimedia agent.</param>
        public InteractionFiltersExplorerViewModel(IUnityContainer container, ILogger logger, Modules.Core.Model.Agents.IAgent agent, Modules.OpenMedia.Model.Agents.IAgentMultimedia multimediaAgt)
        {
            this.container = container;
            this.log = logger.CreateChildLogger(this.GetType().Name);
            if (log.IsDebugEnabled)
            {
                log.Debug("InteractionFiltersExplorerViewModel()");
            }

            this.agent = agent;
            agentMultimedia = multimediaAgt;

            // The collection instance is created once here. InitModel adds to it and ReleaseModel
            // clears it, so bindings to this instance see both changes without the property being
            // reassigned.
            ListInteractionsFilters = new SortableObservableCollection<IInteractionsFilterExplorerObject>();
            InitLabel();
        }

        private string header;
        /// <summary>
        /// Set only by InitLabel, at construction and on language changes.
        /// </summary>
        public string Header
        {
            get { return header; }
            private set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }
        #endregion construtor

        #region collection
        private SortableObservableCollection<IInteractionsFilterExplorerObject> listInteractionsFilters;

        /// <summary>
        /// Assigning replaces the whole collection and notifies bindings, even when the same
        /// instance is assigned again.
        /// </summary>
        public SortableObservableCollection<IInteractionsFilterExplorerObject> ListInteractionsFilters
        {
            get
            {
                return listInteractionsFilters;
            }
            set
            {
                listInteractionsFilters = value;
                OnPropertyChanged("ListInteractionsFilters");
            }
        }

        #region InteractionFiltersList Enabled or Not               
        private bool interactionFiltersAreAvailable;

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool InteractionFiltersAreAvailable
        {
            get
            {
                return interactionFiltersAreAvailable;
            }
            set
            {
                if (value != interactionFiltersAreAvailable)
                {
                    interactionFiltersAreAvailable = value;
                    OnPropertyChanged("InteractionFiltersAreAvailable");
                }
            }
        }

        //IsInitialized is used to know if Model has been initalized yet
        private bool isInitialized;
        /// <summary>
        /// Guard that makes InitModel and ReleaseModel do their work only once per logon/logoff
        /// cycle; read and written under lockInteractionFilters.
        /// </summary>
        public bool IsInitialized
        {
            get { return isInitialized; }
            private set
            {
                if (isInitialized != value)
                {
                    isInitialized = value;
                    OnPropertyChanged("IsInitialized");
                }
            }
        }
        #endregion InteractionFiltersList Enabled or Not

        #endregion collection

        #region init & release

        /// <summary>
        /// PlaceOutOfService shares the logoff handler, so both events clear the tree. The
        /// immediate InitModel covers an agent that is already logged in when the view is created.
        /// </summary>
        public void Initialize()
        {
            agentMultimedia.PlaceLoggedOn += new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOn);

            agentMultimedia.PlaceLoggedOff += new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOff);
            agentMultimedia.PlaceOutOfService += new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOff);

            if (agentMultimedia.IsLoggedIn)
            {
                InitModel();
            }

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        /// <summary>
        /// Removing a new delegate built from the same method and target removes the earlier
        /// subscription. The tree and IsInitialized are left as they are.
        /// </summary>
        public void Release()
        {
            agentMultimedia.PlaceLoggedOn -= new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOn);
            agentMultimedia.PlaceLoggedOff -= new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOff);
            agentMultimedia.PlaceOutOfService -= new EventHandler<global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(WorkbinsListViewModel_PlaceLoggedOff);

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);
        }
        #endregion init & release

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region event

        private void WorkbinsListViewModel_PlaceLoggedOn(object sender, global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice> e)
        {
            InitModel();
        }

        /// <summary>
        /// Shared by InitModel and ReleaseModel. The logoff handler takes it again before
        /// ReleaseModel, which is allowed because Monitor locks are re-entrant on the same thread.
        /// </summary>
        private object lockInteractionFilters = new object();

        private void WorkbinsListViewModel_PlaceLoggedOff(object sender, global::Torravan.Desktop.Infrastructure.EventArgs<Enterprise.Model.Device.IDevice> e)
        {
            lock (lockInteractionFilters)
            {
                ReleaseModel();
            }
        }
        #endregion event        

        /// <summary>
        /// Only a change of Culture or Dictionary re-translates the header; other language-context
        /// changes are ignored.
        /// </summary>
        void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((e.PropertyName.ToString() == "Culture") || (e.PropertyName.ToString() == "Dictionary"))
            {
                InitLabel();
            }
        }

        /// <summary>
        /// Inits the label.
        /// </summary>
        protected void InitLabel()
        {
            // Looks up the dictionary for the current culture. The translation is cast with "as",
            // so a result that is not a string leaves Header null.
            Tomers.WPF.Localization.LanguageDictionary dictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            Header = dictionary.Translate(
                "InteractionManagement.InteractionFiltersExplorerView.MyInteractionFiltersTabItemHeader",
                "Header",
                "My Interactions Queues",
                typeof(string)) as string;
        }

        #region init & release

        /// <summary>
        /// Builds one category node for each non-empty list. Filters without a subcategory attach
        /// directly to the category. Filters with one are grouped under a subcategory node created
        /// the first time its name appears (tracked in VS), and those nodes are appended after all
        /// direct filters. Example: category C with [A (none), B (S), D (S)] gives C: A, then S: B,
        /// D. B's ParentCategoryName is "C - S", or just "S" when the category key is empty.
        /// </summary>
        private void InitModel()
        {
            
            lock (lockInteractionFilters)
            {
                if (!IsInitialized)
                {

                    IInteractionFilterConfiguration ifc = container.Resolve<IInteractionFilterConfiguration>();

                    Dictionary<string, List<IInteractionFilterConfigurationObject>> interactionFilters = ifc.InteractionFilters;
                    if (interactionFilters != null)
                    {
                        foreach (string catInteractionFilter in interactionFilters.Keys)
                        {
                            List<IInteractionFilterConfigurationObject> lifco = interactionFilters[catInteractionFilter];
                            if (lifco != null)
                            {
                                if (lifco.Count > 0)
                                {
                                    InteractionsFilterExplorerObject ifeoParent = new InteractionsFilterExplorerObject();

                                    ifeoParent.Type = "InteractionsFilterCategory";

                                    ifeoParent.Name = catInteractionFilter;
                                    ifeoParent.Children = new SortableObservableCollection<IInteractionsFilterExplorerObject>();

                                    Dictionary<string, InteractionsFilterExplorerObject> VS = new Dictionary<string, InteractionsFilterExplorerObject>();

                                    foreach (IInteractionFilterConfigurationObject iFilterObject in lifco)
                                    {
                                        if (!string.IsNullOrEmpty(iFilterObject.Subcategory))
                                        {
                                            if (!VS.ContainsKey(iFilterObject.Subcategory))
                                            {
                                                InteractionsFilterExplorerObject ifeoSubParent = new InteractionsFilterExplorerObject();

                                                ifeoSubParent.Name = iFilterObject.Subcategory;
                                                ifeoSubParent.Type = "InteractionsFilterSubcategory";
                                                ifeoSubParent.Children = new SortableObservableCollection<IInteractionsFilterExplorerObject>();
                                                ifeoSubParent.Parent = ifeoParent;
                                                ifeoSubParent.ParentCategoryName = catInteractionFilter;
                                                VS.Add(iFilterObject.Subcategory, ifeoSubParent);
                                            }

                                            InteractionsFilterExplorerObject ifeo = new InteractionsFilterExplorerObject();
                                            ifeo.ConfigurationObject = iFilterObject;
                                            ifeo.Name = iFilterObject.DisplayName;
                                            ifeo.Type = "InteractionsFilter";
                                            ifeo.SubType = "Queue";
                                            if(string.IsNullOrEmpty(catInteractionFilter))
                                            {
                                                ifeo.ParentCategoryName = iFilterObject.Subcategory;
                                            }
                                            else
                                            {
                                                ifeo.ParentCategoryName = catInteractionFilter + " - " + iFilterObject.Subcategory; 
                                            }
                                            ifeo.Parent = VS[iFilterObject.Subcategory];
                                            VS[iFilterObject.Subcategory].Children.Add(ifeo);
                                        }
                                        else
                                        {
                                            InteractionsFilterExplorerObject ifeo = new InteractionsFilterExplorerObject();
                                            ifeo.ConfigurationObject = iFilterObject;
                                            ifeo.Name = iFilterObject.DisplayName;
                                            ifeo.Type = "InteractionsFilter";
                                            ifeo.ParentCategoryName = catInteractionFilter;
                                            ifeo.Parent = ifeoParent;
                                            ifeoParent.Children.Add(ifeo);
                                        }
                                    }

                                    foreach (InteractionsFilterExplorerObject intSubCat in VS.Values)
                                    {
                                        ifeoParent.Children.Add(intSubCat);
                                    }                

                                    if(ifeoParent.Children.Count > 0)
                                    {
                                        ListInteractionsFilters.Add(ifeoParent);
                                    }
                                }
                            }
                        }
                    }

                    // These flags are set even when InteractionFilters is null. An empty tree then
                    // counts as built, and another logon will not retry the build until a logoff
                    // clears the flag.
                    InteractionFiltersAreAvailable = true;
                    IsInitialized = true;
                }
            }
        }

        /// <summary>
        /// Empties the tree and resets both flags, so the next logon or Initialize call rebuilds it
        /// from the configuration.
        /// </summary>
        private void ReleaseModel()
        {

            lock (lockInteractionFilters)
            {
                if (IsInitialized)
                {
                    ListInteractionsFilters.Clear();
                    InteractionFiltersAreAvailable = false;
                    IsInitialized = false;
                }
            }
        }
        #endregion init & release        
    }
}
