/*
 * WPF user control that shows the Team Communicator search box and contact list as a popup, bound
 * to a Team Communicator view model that it holds as its DataContext. The constructor clears the
 * model's interaction flag. On Loaded the control focuses the search box, hooks its Search event
 * and language changes, loads the memo, creates the embedded contact view, fetches active
 * consultations in the dialer context and sets the localized watermark. Unloaded reverses this
 * through Destroy, which saves the memo, detaches handlers and tears down the child views and the
 * model. Remembering search text, reopening the popup and hiding it on Escape all go through the
 * ITeamCommunicatorManager, resolved from the shared container each time it is needed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using System.Windows.Automation;
using System.Windows.Threading;
using System.ComponentModel;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction
{
    /// <summary>
    /// Interaction logic for TCPopupInteractionView.xaml
    /// </summary>
    public partial class TCPopupInteractionView : UserControl, ITCPopupInteractionView, Torravan.Desktop.Infrastructure.IView, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Raised by OnPropertyChanged whenever the ContextContactTC or ActiveConsultations
        /// wrappers are set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        private int LoopInitialized = 0;
        
        /// <summary>
        /// Backing store for ContextContactTC; Create reads it to decide whether the model acts as
        /// an interaction dialer.
        /// </summary>
        private static DependencyProperty ContextContactTCProperty = DependencyProperty.Register("Context", typeof(eContextContactTC), typeof(TCPopupInteractionView));
        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }
        
        private FrameworkElement WindowMain;


        private Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// The view model is stored as DataContext before InitializeComponent, so XAML bindings
        /// resolve against it from the start; the interaction flag is reset here and raised again
        /// only in Create.
        /// </summary>
        public TCPopupInteractionView(ITeamCommunicatorViewModel viewModel, ILogger oLog)
        {
            Model = viewModel;
            this.log = oLog.CreateChildLogger("TCPopupInteractionView"); ;
            log.Debug("TCPopupInteractionView()");
            TeamCommunicatorViewModel teamCommunicatorViewModel = Model as TeamCommunicatorViewModel;
            if (teamCommunicatorViewModel != null)
            {
                teamCommunicatorViewModel.IsModelInteraction = false;
            }
            InitializeComponent();
        }


        /// <summary>
        /// Cached concrete view model, null until Create runs or when the model is not a
        /// TeamCommunicatorViewModel; LoadMemo, SaveMemo and Destroy all go through it.
        /// </summary>
        TeamCommunicatorViewModel teamCommunicatorViewModel;
        public TeamCommunicatorViewModel GetTeamCommunicatorViewModel()
        {
            return teamCommunicatorViewModel;
        }

        public object Context { get; set; }
        
        /// <summary>
        /// Refreshes the watermark when LanguageContext reports a new culture or dictionary; other
        /// property names are ignored.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                LoadLabelSearch();
            }
        }
        
        /// <summary>
        /// Create assigns the cached view model, so it must run before anything that uses it,
        /// including Destroy on Unloaded.
        /// </summary>
        private void TCPopupInteractionView_Loaded(object sender, RoutedEventArgs e)
        {
            InitialFocus();
            Create();
            LoadLabelSearch();
        }

        public void HideSearchTextBox()
        {
            this.SearchTextBox.Visibility = Visibility.Hidden;
        }

        public void ShowSearchTextBox()
        {
            this.SearchTextBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the search box and the button border keep their
        /// layout space; any exception is only written to the console.
        /// </summary>
        public void ShowOnlyActiveConsultations()
        {
            try
            {
                this.SearchTextBox.Visibility = Visibility.Hidden;
                MyContactTCView.borderButtonsAllFavoriteRecent.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        
        private void TCPopupInteractionView_Unloaded(object sender, RoutedEventArgs e)
        {
            Destroy();
        }

        /// <summary>
        /// Gives the search box both logical and keyboard focus and makes it its own focus scope,
        /// then attaches SearchTextBox_Search, which Destroy detaches again.
        /// </summary>
        public void InitialFocus()
        {
            //Send the focus to the SearchTextBox on load
            SearchTextBox.Focus();
            Keyboard.Focus(SearchTextBox);
            FocusManager.SetIsFocusScope(SearchTextBox, true);

            this.SearchTextBox.Search += new RoutedEventHandler(SearchTextBox_Search);
        }

        public void ClearTextWithoutActivatePopup()
        {
            this.SearchTextBox.ClearTextWithoutActivatePopup();
        }
        
        /// <summary>
        /// Reopens the popup last closed through the manager, passing the last non-empty search
        /// text recorded by SearchTextBox_Search.
        /// </summary>
        public void ActivateSearchTextBox()
        {
            ITeamCommunicatorManager tcMan = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
            if (tcMan != null)
            {
                tcMan.OpenLastPopupClosed(tcMan.LastSearch);
            }
        }

        /// <summary>
        /// The language subscription made here is removed in Destroy, which keeps the static
        /// LanguageContext from holding this control after unload.
        /// </summary>
        public void Create()
        {
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            teamCommunicatorViewModel = Model as TeamCommunicatorViewModel;
            // Only the InteractionDialer context turns the model into an interaction model;
            // otherwise the flag keeps the false set in the constructor unless something else
            // changes it.
            if (teamCommunicatorViewModel != null && ContextContactTC == eContextContactTC.InteractionDialer)
            {
                teamCommunicatorViewModel.IsModelInteraction = true;
            }
            // LoadMemo dereferences the cached view model, so this step expects Model to be a
            // TeamCommunicatorViewModel.
            LoadMemo();
            if (this.SearchTextBox != null)
            {
                ContactTCView contactTCView;
                contactTCView = this.SearchTextBox.GetContactTCView();
                if (contactTCView != null)
                {
                    contactTCView.Create();
                }
            }
            // Active consultations are fetched only for interaction models, that is, in the
            // InteractionDialer context.
            if (teamCommunicatorViewModel != null && teamCommunicatorViewModel.IsModelInteraction)
            {
                ActiveConsultations = this.Model.GetActiveConsultation();
            }
        }

        /// <summary>
        /// Stores the text as the manager's LastSearch only when it is non-empty: searching "ann"
        /// and then searching with an empty box leaves LastSearch as "ann", which
        /// ActivateSearchTextBox later reopens with.
        /// </summary>
        void SearchTextBox_Search(object sender, RoutedEventArgs e)
        {
            ITeamCommunicatorManager tcMan = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
            if (tcMan != null && this.SearchTextBox.Text.Length > 0)
            {
                tcMan.LastSearch = this.SearchTextBox.Text;
            }
        }
        
        /// <summary>
        /// Thin wrapper over DataContext, so replacing the model also changes the binding source
        /// for the whole control; the getter returns null if the DataContext is some other type.
        /// </summary>
        public ITeamCommunicatorViewModel Model
        {
            get
            {
                return this.DataContext as ITeamCommunicatorViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Setting this also raises PropertyChanged; it must be set before Loaded for Create to see
        /// the dialer context.
        /// </summary>
        public eContextContactTC ContextContactTC
        {
            get
            {
                return (eContextContactTC)GetValue(ContextContactTCProperty);
            }
            set
            {
                this.SetValue(ContextContactTCProperty, value);
                this.OnPropertyChanged("ContextContactTC");
            }
        }
                
        void SaveMemo(bool isActiveConsultationActive)
        {
            teamCommunicatorViewModel.SaveMemo(isActiveConsultationActive);
        }
        void LoadMemo()
        {
            teamCommunicatorViewModel.LoadMemo();
        }

        /// <summary>
        /// Looks the button up by name in the contact view's name scope and gives it logical and
        /// keyboard focus; nothing happens when no element has that name.
        /// </summary>
        public void PutFocusToFirstControlPopup()
        {
            if (MyContactTCView != null)
            {
                Control control = MyContactTCView.FindName("buttonSearchInAllContact") as Control;
                Button myButton = Torravan.Desktop.WPFCommon.Utils.FindVisualChildByName<Button>(MyContactTCView, "buttonSearchInAllContact");

                if (control != null)
                {
                    control.Focus();
                    Keyboard.Focus(control);
                }
            }
        }

        /// <summary>
        /// Undoes Loaded and Create, saving the memo with false for isActiveConsultationActive.
        /// Handlers removed with new delegate instances still match the ones added, since delegate
        /// equality compares target and method.
        /// </summary>
        public void Destroy()
        {
            log.Debug("Destroy TCPopupIntera...nView.xaml.cs");
            SaveMemo(false);
            this.SearchTextBox.Search -= new RoutedEventHandler(SearchTextBox_Search);
            this.SearchTextBox.Destroy();
            // Tells the garbage collector not to run the search box's finalizer once its Destroy
            // call has run.
            GC.SuppressFinalize(this.SearchTextBox);
            MyContactTCView.Destroy();
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
            if (teamCommunicatorViewModel != null)
            {
                teamCommunicatorViewModel.Unload();
            }
        }

        /// <summary>
        /// Uses the "Quick Search" watermark by default and the plain "Search" text when the
        /// control sits inside a GadgetWindow; the English strings are fallbacks when the
        /// dictionary lacks the keys. A failed lookup is logged at Info and leaves the label
        /// unchanged.
        /// </summary>
        private void LoadLabelSearch()
        {
            try
            {
                LanguageDictionary languageDictionnary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                string QuickSearch = languageDictionnary.Translate("TeamCommunicator.TeamCommunicatorView.WatermarkQuickSearch", "String", "Quick Search", typeof(string)) as string;

                GadgetWindow g = Windows.Common.DimSize.ToolsWindow.FindParent<GadgetWindow>(this);
                if (g != null && g != null)
                {
                    QuickSearch = languageDictionnary.Translate("TeamCommunicator.TeamCommunicatorView.WatermarkSearch", "String", "Search", typeof(string)) as string;
                }
                this.SearchTextBox.LabelText = QuickSearch;
            }
            catch (Exception ex)
            {
                log.Info("LoadLabelSearch WatermarkSearch not found" + ex.ToString());
            }
        }


        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Filled by Create from the model for interaction models; setting it raises
        /// PropertyChanged for "ActiveConsultations".
        /// </summary>
        public IActiveConsultations ActiveConsultations
        {
            get
            {
                return (IActiveConsultations)GetValue(ActiveConsultationsProperty);
            }
            set
            {
                this.SetValue(ActiveConsultationsProperty, value);
                this.OnPropertyChanged("ActiveConsultations");
            }
        }

        private static DependencyProperty ActiveConsultationsProperty = DependencyProperty.Register("ActiveConsultations", typeof(IActiveConsultations), typeof(TCPopupInteractionView));
        /// <summary>
        /// Escape hides the popup through the manager and skips the base handler; e.Handled stays
        /// false, so the preview event still tunnels on to child elements.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ITeamCommunicatorManager tcMan = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
                if (tcMan != null)
                {
                    tcMan.HiddenPopup();
                }
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
