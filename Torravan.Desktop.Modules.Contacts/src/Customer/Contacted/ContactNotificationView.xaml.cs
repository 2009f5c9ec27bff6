/*
 * Code-behind for a notification control that shows how many earlier interactions a contact has
 * had and lets the user open that history for the current case. Create reads the party, case and
 * container type from the Context dictionary, initializes the view model and listens for its
 * property changes. Model_PropertyChanged switches between four wording elements and the
 * more-elements marker according to the count and time frame. Destroy detaches the listener,
 * clears the Context and releases the model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;


namespace Torravan.Desktop.Modules.Contacts.Customer.Contacted
{
    /// <summary>
    /// Interaction logic for ContactNotificationView.xaml
    /// </summary>
    public partial class ContactNotificationView : UserControl, IContactNotificationView
    {
        private readonly IOpenHistoryHelper openHistoryManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Starts empty and is filled only when the Context holds a Case; the click handler does
        /// nothing while it is empty.
        /// </summary>
        private string caseId;

        private InteractionContainerType interactionContainer;

        public ContactNotificationView(IContactNotificationViewModel viewModel, IEventAggregator eventAggregator, IOpenHistoryHelper openHistoryManager)
        {
            this.openHistoryManager = openHistoryManager; 
            this.eventAggregator = eventAggregator;
            // DataContext is set before InitializeComponent, so bindings in the markup resolve
            // against the view model from the start.
            Model = viewModel;
            InitializeComponent();
            // A NaN width and height make WPF size the control to its content.
            Width = double.NaN;
            Height = double.NaN;
            caseId = "";
        }

        #region IView Members

        public object Context { get; set; }

        public IRegionManager RegionManager { get; set; }

        public void Create ()
        {
            if (!ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
                buttonContactNotification.IsEnabled = false;
            // The maximum show duration keeps the tooltip open for as long as the pointer stays on
            // the button.
            ToolTipService.SetShowDuration(buttonContactNotification, int.MaxValue);
            BundleParty bundleParty = null;
            ICase iCase = null;
            var dictionary = Context as IDictionary<string, object>;
            if (dictionary != null)
            {
                bundleParty = dictionary.TryGetValue("BundleParty") as BundleParty;
                iCase = dictionary.TryGetValue("Case") as ICase;
                if (iCase != null)
                    caseId = iCase.CaseId;
                if (dictionary.ContainsKey("InteractionContainerType"))
                {
                    // A value of another type makes the cast throw; the exception is swallowed and
                    // the container type keeps its default.
                    try { interactionContainer = (InteractionContainerType)dictionary["InteractionContainerType"]; }
                    catch { }
                }
            }

            // bundleParty is null here when the Context is not a dictionary or has no BundleParty
            // entry.
            Model.Initialize(bundleParty);
            Model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
        }

        public void Destroy()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in Create.
            Model.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
            var dictionary = Context as IDictionary<string, object>;
            if(dictionary != null)
            {
                // Clearing empties the dictionary for every holder of the same instance, not just
                // this view.
                dictionary.Clear();
            }
            Model.Release();
        }

        #endregion
        #region IViewWithViewModel<IContactNotificationViewModel> Members

        public IContactNotificationViewModel Model
        {
            get
            {
                return DataContext as IContactNotificationViewModel;
            }

            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Update element

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Application.Current == null)
                return;

            // Events raised off the UI thread are re-posted to the dispatcher at Send priority and
            // handled there with the same arguments.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged), sender, e);
                return;
            }
            
            if (e.PropertyName == "InteractionUCSCount")
            {
                // Example: a time frame of 3 with a count of 2 shows FewDays, and a time frame of
                // 1 with a count of 1 shows OneDay; a count of 0 or less collapses the whole
                // control.
                if (Model.InteractionUCSCount > 0)
                {
                    FewDay.Visibility = Visibility.Collapsed;
                    OneDay.Visibility = Visibility.Collapsed;
                    FewDays.Visibility = Visibility.Collapsed;
                    OneDays.Visibility = Visibility.Collapsed;
                    Visibility = Visibility.Visible;
                    if (Model.TimeFrame > 1)
                    {
                        if (Model.InteractionUCSCount > 1)
                            FewDays.Visibility = Visibility.Visible;
                        else
                            OneDays.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (Model.InteractionUCSCount > 1)
                            FewDay.Visibility = Visibility.Visible;
                        else
                            OneDay.Visibility = Visibility.Visible;
                    }
                    // When the history option is off, MoreElements keeps whatever visibility it
                    // already had.
                    if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
                    {
                        if(Model.MoreElements > 0)
                            MoreElements.Visibility = Visibility.Visible;
                        else
                            MoreElements.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region Events
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(caseId))
                return;
           
            openHistoryManager.OpenHistory(caseId, interactionContainer);
        }
        #endregion
    }
}
