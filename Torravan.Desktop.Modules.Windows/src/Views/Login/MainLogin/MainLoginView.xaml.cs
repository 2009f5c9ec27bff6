/*
 * Code-behind for a WPF login view that syncs a PasswordBox with the view model's agent, keeps the
 * "more options" expander and its header text in step with the model, and writes host and port
 * edits from editable combo boxes into the configuration service. The view model is held as the
 * DataContext and read back through Model, so handlers that touch it check it for null first,
 * except SetExpenderHeaderText and Create. The constructor attaches control-level handlers, and
 * Unloaded detaches them. Create subscribes to language changes, the theme manager and
 * ConnectionEvent, and Destroy must be called to undo those subscriptions.
 */
using System.Reflection;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Views.Common.Help;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    /// <summary>
    /// Interaction logic for MainLoginView.xaml
    /// </summary>
    public partial class MainLoginView : UserControl, IMainLoginView, IView, INotifyPropertyChanged
    {
        #region Fields

        private IEventAggregator eventAggregator;
        /// <summary>
        /// Token returned by the ConnectionEvent subscription in Create; Destroy passes it back to
        /// Unsubscribe, so Create must run before Destroy.
        /// </summary>
        private SubscriptionToken subscriptionToken;
        private IHelpController helpController;
        
        private readonly IUnityContainer _container;

        private readonly IViewManager _viewManager;

        #endregion

        #region Constructors


        /// <summary>
        /// Model is assigned before InitializeComponent, so the view model is already the
        /// DataContext when the XAML bindings are created.
        /// </summary>
        public MainLoginView(
            IUnityContainer container,
            IMainLoginViewModel mainLoginViewModel,
            IEventAggregator eventAggregator,
            IHelpController helpController,
            IViewManager viewManager)
        {
            _container = container;
	        this.eventAggregator = eventAggregator;
            Model = mainLoginViewModel;
            this.helpController = helpController;
            _viewManager = viewManager;
            
            InitializeComponent();
            // NaN width and height let WPF size the control to its content; MaxHeight keeps it 20
            // units below the work area height.
            Width = double.NaN;
            Height = double.NaN;
            MaxHeight = SystemParameters.WorkArea.Height - 20.0;
            Loaded += MainLoginView_Loaded;
            DataContextChanged +=
                MainLoginView_DataContextChanged;
            passwordBoxPassword.PasswordChanged += passwordBoxPassword_PasswordChanged;
            Unloaded += MainLoginView_Unloaded;

            // With fonts scaled above 1.5 times, the More panel is capped at 130 units high and
            // given 5 units of right padding.
            if (WindowsOptions.Default.GUIFontSizeRatio > 1.5)
            {
                More.MaxHeight = 130;
                More.Padding = new Thickness(0, 0, 5, 0);
            }
        }

        /// <summary>
        /// Removes the handlers that the constructor attached, including this one. The language,
        /// theme and event subscriptions made in Create are left for Destroy.
        /// </summary>
        void MainLoginView_Unloaded(object sender, RoutedEventArgs e)
        {
            Loaded -= MainLoginView_Loaded;
            DataContextChanged -=
                MainLoginView_DataContextChanged;
            passwordBoxPassword.PasswordChanged -= passwordBoxPassword_PasswordChanged;
            Unloaded -= MainLoginView_Unloaded;
            
        }

        /// <summary>
        /// On a language change, notifies bindings so KeepRecentPlaceLabelText is re-read with the
        /// new translation, and re-translates the expander header.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("KeepRecentPlaceLabelText");
            SetExpenderHeaderText();

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound, so the agent's
        /// password is copied into the box by hand whenever the model changes.
        /// </summary>
        private void MainLoginView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Model != null) { passwordBoxPassword.Password = Model.Agent.Password; }
        }

        /// <summary>
        /// Reverse direction of the password sync: each edit is written to the agent, then the
        /// box's automation name is refreshed from the label text.
        /// </summary>
        void passwordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (Model != null) { Model.Agent.Password = passwordBoxPassword.Password; }
              PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(passwordLabel.Content as string, passwordBoxPassword);
        }

        /// <summary>
        /// Focus goes to the user name when it is empty and to the password otherwise. The expander
        /// is opened when the config server host or the application name is missing, so the user
        /// can fill them in.
        /// </summary>
        void MainLoginView_Loaded(object sender, RoutedEventArgs e)
        {
            SetExpenderHeaderText();
            comboBoxLanguage.SelectedValue = LanguageContext.Instance.Culture;
            if (string.IsNullOrEmpty(UserName.Text))
            {
                UserName.Focus();
                Keyboard.Focus(UserName);
            }
            else
            {
                passwordBoxPassword.Focus();
                Keyboard.Focus(passwordBoxPassword);
            }

            if (Model != null)
            {
                if (string.IsNullOrEmpty(Model.ConfigurationService.ConfigServerHost) || string.IsNullOrEmpty(Model.ConfigurationService.ApplicationName))
                {
                    Expander.IsExpanded = true;
                }
            }

            // Looks up the LoginError view in LoginErrorRegion; if one is there and it is an
            // IErrorView, its text is made focusable.
            var errorView  = _viewManager.GetViewInRegion(null, "LoginErrorRegion", "LoginError") as Error.IErrorView;
           
            if (errorView != null)
            {
                errorView.Model.TextFocusable = true; 
            }

        }

        private void comboBoxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Needs both an added and a removed item, so it only reacts to a switch from one
            // language to another, not to the first selection.
            if ((e.AddedItems.Count > 0) && (e.RemovedItems.Count > 0))
            {
                // set isSelected only when user do it, not when is called loadResource
                (e.AddedItems[0] as Language).IsSelected = true;

                // Focus passes through the user name when it has text, then the password box, and
                // ends on the language combo.
                if (UserName.Text != String.Empty)
                {
                    UserName.Focus();
                }
                passwordBoxPassword.Focus();
                comboBoxLanguage.Focus();
            }
        }

        /// <summary>
        /// When a known host is selected, its mapped port is selected in the port combo; for
        /// example, host "h1" mapped to "2020" selects "2020". Text that is not a key is ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 1 && (Model != null && Model.PossibleConfigServers.ContainsKey(e.AddedItems[0] as string)))
            {
                var selectedkey = e.AddedItems[0] as string;
                if (this.ComboBoxPort != null) this.ComboBoxPort.SelectedValue = Model.PossibleConfigServers[selectedkey];
            }
        }

        /// <summary>
        /// Opens the drop-down and closes it again straight away, once the combo has loaded.
        /// </summary>
        private void comboBoxLanguage_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxLanguage.IsDropDownOpen = true;
            comboBoxLanguage.IsDropDownOpen = false;
        }


        /// <summary>
        /// Marks the mouse-down as handled while Ctrl, Alt or Shift is held, so a modified click is
        /// consumed here rather than by the logo's normal handling.
        /// </summary>
        private void imageLogo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = (Keyboard.Modifiers & ModifierKeys.Control) != 0 || (Keyboard.Modifiers & ModifierKeys.Alt) != 0 || (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
        }

        /// <summary>
        /// A logo click released with Ctrl, Alt or Shift held opens the About dialog through the
        /// help controller.
        /// </summary>
        private void imageLogo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 || (Keyboard.Modifiers & ModifierKeys.Alt) != 0 || (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                helpController.ShowAboutCommand.Execute(null);
            }
        }
        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }
        /// <summary>
        /// Restores the expander from the model's saved state, then subscribes. The ConnectionEvent
        /// subscription runs on the publisher thread and keeps a strong reference to this view, so
        /// it stays alive until Destroy unsubscribes it.
        /// </summary>
        public void Create()
        {
            Expander.IsExpanded = Model.MoreOptionsIsExpanded;
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            _container.Resolve<IThemeManager>().Register(this);
            subscriptionToken = eventAggregator.GetEvent<ConnectionEvent>().Subscribe(ConnectionEventHandler, Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread, true);
            if (string.IsNullOrEmpty(UserName.Text))
            {
                UserName.Focus();
                Keyboard.Focus(UserName);
            }
            else
            {
                passwordBoxPassword.Focus();
                Keyboard.Focus(passwordBoxPassword);
            }
        }
        public void Destroy()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            _container.Resolve<IThemeManager>().Unregister(this);
            eventAggregator.GetEvent<ConnectionEvent>().Unsubscribe(subscriptionToken);
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Backed by DataContext; returns null when the DataContext is not an IMainLoginViewModel.
        /// </summary>
        public IMainLoginViewModel Model
        {
            get { return DataContext as IMainLoginViewModel; }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// Puts the discovered recent place into the translated KeepPlace template; it is
        /// recomputed on each read and refreshed by Instance_PropertyChanged.
        /// </summary>
        public string KeepRecentPlaceLabelText
        {
            get { return string.Format(LanguageDictionary.Current.Translate<string>("Windows.MainLoginView.KeepPlace", "Text"), WindowsOptions.Default.DiscoverRecentPlace()); }
        }

        /// <summary>
        /// The alert decides whether the connection settings expander is open.
        /// </summary>
        private void ConnectionEventHandler(IConnectionAlert alert)
        {
            Expander.IsExpanded = alert.ExpandConnectionInformation; 
        }

        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region More Options
        /// <summary>
        /// Saves the current expander state to the model first, so Create can restore it later,
        /// then shows "Less options" when open and "More options" when closed. It needs a non-null
        /// Model.
        /// </summary>
        protected void SetExpenderHeaderText()
        {
            Model.MoreOptionsIsExpanded = Expander.IsExpanded;
            if (Expander.IsExpanded)
            {
                ExpanderHeaderText.Text = LanguageDictionary.Current.Translate<string>("Windows.Common.Text.LessOptions", "Text");
            }
            else
            {
                ExpanderHeaderText.Text = LanguageDictionary.Current.Translate<string>("Windows.Common.Text.MoreOptions", "Text");
            }           
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            SetExpenderHeaderText();
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            SetExpenderHeaderText();
        }
        #endregion

        #region LostFocus events

        /// <summary>
        /// SelectedIndex -1 means the typed text matches no list item, so it is used directly as
        /// the host. A selected entry that is not a known server key is put at the front of the
        /// host list before being applied.
        /// </summary>
        private void ComboBoxHost_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Model != null && this.ComboBoxHost != null)
            {
                if (ComboBoxHost.SelectedIndex == -1)
                {
                    Model.ConfigurationService.ConfigServerHost = ComboBoxHost.Text;
                }
                else
                {
                    if (!Model.PossibleConfigServers.ContainsKey(ComboBoxHost.Text))
                    {
                        Model.PossibleConfigServerHosts.Insert(0, ComboBoxHost.Text);
                    }
                    Model.ConfigurationService.ConfigServerHost = ComboBoxHost.Text;
                }
            }
        }

        /// <summary>
        /// Enter applies the host exactly as leaving the field does, so the value is committed
        /// without moving focus.
        /// </summary>
        private void ComboBoxHost_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsDown)
            {
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return))
                {
                    if (Model != null && this.ComboBoxHost != null)
                    {
                        if (ComboBoxHost.SelectedIndex == -1)
                        {
                            Model.ConfigurationService.ConfigServerHost = ComboBoxHost.Text;
                        }
                        else
                        {
                            if (!Model.PossibleConfigServers.ContainsKey(ComboBoxHost.Text))
                            {
                                Model.PossibleConfigServerHosts.Insert(0, ComboBoxHost.Text);
                            }
                            Model.ConfigurationService.ConfigServerHost = ComboBoxHost.Text;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non-empty text not yet in the port list is inserted at index 0, whether or not an item
        /// is selected. For example, "3000" typed with ["2020"] gives ["3000","2020"]. The port is
        /// then set from the text, even when the text is empty.
        /// </summary>
        private void ComboBoxPort_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Model != null && this.ComboBoxPort != null)
            {
                if (!string.IsNullOrEmpty(ComboBoxPort.Text))
                {
                    if (ComboBoxPort.SelectedIndex == -1)
                    {
                        if (!Model.PossibleConfigServerPorts.Contains(ComboBoxPort.Text))
                        {
                            Model.PossibleConfigServerPorts.Insert(0, ComboBoxPort.Text);
                        }
                    }
                    else
                    {
                        if (!Model.PossibleConfigServerPorts.Contains(ComboBoxPort.Text))
                        {
                            Model.PossibleConfigServerPorts.Insert(0, ComboBoxPort.Text);
                        }
                    }
                }
                Model.ConfigurationService.ConfigServerPort = ComboBoxPort.Text;

            }

        }

        /// <summary>
        /// Enter applies the port the same way as losing focus.
        /// </summary>
        private void ComboBoxPort_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsDown)
            {
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return))
                {
                    if (Model != null && this.ComboBoxPort != null)
                    {
                        if (!string.IsNullOrEmpty(ComboBoxPort.Text))
                        {
                            if (ComboBoxPort.SelectedIndex == -1)
                            {
                                if (!Model.PossibleConfigServerPorts.Contains(ComboBoxPort.Text))
                                {
                                    Model.PossibleConfigServerPorts.Insert(0, ComboBoxPort.Text);
                                }
                            }
                            else
                            {
                                if (!Model.PossibleConfigServerPorts.Contains(ComboBoxPort.Text))
                                {
                                    Model.PossibleConfigServerPorts.Insert(0, ComboBoxPort.Text);
                                }
                            }
                        }
                        Model.ConfigurationService.ConfigServerPort = ComboBoxPort.Text;
                    }
                }
            }
        }
        #endregion
    }
}
