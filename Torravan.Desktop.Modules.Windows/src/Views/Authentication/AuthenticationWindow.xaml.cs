/*
 * Login window shown over the application. The constructor hides the main window, saves the
 * application core's display flags and clears them, centres itself, and can put the agent in a
 * not-ready state. Create and Destroy, called as the view's lifecycle, register the theme and fill
 * or empty the caps lock and SSO information regions. Any close, including the one the
 * Authenticate button triggers, runs authentication in OnClosing. A failure cancels the close and
 * shows the error, except a must-change-password failure that is resolved through a modal
 * change-password dialog. On success, ShowMainWindow restores the saved flags and the main window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Platform.Configuration.Protocols.Types;
using System.Windows.Interop;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication
{
    /// <summary>
    /// Interaction logic for AuthenticationWindow.xaml
    /// </summary>
    public partial class AuthenticationWindow : IAuthenticationWindow
    {
        /// <summary>
        /// These Win32 imports are used only by the SourceInitialized handler to remove entries
        /// from this window's system menu.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, int revert);

        [DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hmenu);

        [DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hmenu, int npos, int wflags);

        [DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hwnd);

        private const int MF_BYPOSITION = 0x400;
        private const int MF_DISABLED = 0x2;

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IAgent agent;
        private readonly IInactivityTimer inactivityTimer;
        private readonly IApplicationCore applicationCore;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// These four fields hold the application core's display flags as they were before login,
        /// so that ShowMainWindow can restore them afterwards.
        /// </summary>
        private bool isItPossibleToShowMain;
        private bool isItPossibleToShowGadget;
        private bool isAlwaysOnTopMenuVisible;
        private bool isGadgetStatisticsDisplayed;
        /// <summary>
        /// This flag is true when the caps lock warning is reset and may be published again. It
        /// keeps the warning from being republished on every key press while caps lock stays on.
        /// </summary>
        private bool isResetCapsLock;

        #region Constructors

        public AuthenticationWindow(
            IUnityContainer container, 
            IAuthenticationViewModel viewModel, 
            ILogger log, 
            IInactivityTimer inactivityTimer,
            IApplicationCore applicationCore, 
            IAgent agent,
            IViewManager viewManager,
            IEventAggregator eventAggregator)
        {
            this.container = container;
            this.agent = agent;
            Model = viewModel;
            this.viewManager = viewManager;
            this.log = log;
            this.applicationCore = applicationCore;
            this.inactivityTimer = inactivityTimer;
            this.eventAggregator = eventAggregator;

            // The XAML controls exist only after InitializeComponent, so the password box can be
            // focused only at the end of the constructor.
            InitializeComponent();

            // The backing field starts as null, so assigning "" counts as a change and clears any
            // displayed error. Because the string is empty, no bell is played.
            Model.ErrorMessage = "";
 
            log.Debug("AuthenticationWindow");

            HideMainWindows();

            LoadWindowState();

            // An already initialized agent means this login follows an earlier session, so the
            // public alert area shows a warning with the inactivity timeout text.
            if (agent.IsInitialized)
            {
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                {
                    Id = "Agent.Inactivity.Timeout",
                    Target = "Text",
                    Parameters = new object[0]
                });

            }

            SetInactivityNotReadyReason();

            // The native window handle exists only once the source is initialized, so the system
            // menu can be trimmed only in this handler and not in the constructor.
            SourceInitialized += AuthenticationWindow_SourceInitialized;
            passwordBoxPassword.Focus();
        }

        #endregion Constructors

        #region DLL method
        private void AuthenticationWindow_SourceInitialized(object sender, EventArgs e)
        {
            var wndHelper = new WindowInteropHelper(this);
            var handle = wndHelper.Handle;
            var sysMenu = GetSystemMenu(handle, 0);

            var menuItemCount = GetMenuItemCount(sysMenu);

            // The last entry is removed first so that the index count - 2 still points to the
            // entry that was second to last. Removing them in the other order would shift the
            // positions and remove the wrong entry.
            RemoveMenu(sysMenu, menuItemCount - 1, MF_BYPOSITION | MF_DISABLED);
            RemoveMenu(sysMenu, menuItemCount - 2, MF_BYPOSITION | MF_DISABLED);

            DrawMenuBar(handle);

            // The handler unsubscribes itself, so the menu is trimmed only once for each window
            // instance.
            SourceInitialized -= AuthenticationWindow_SourceInitialized;
        }
        #endregion DLL method

        #region Private methods

        private void HideMainWindows()
        {
            Application.Current.MainWindow.Visibility = Visibility.Collapsed;

            // The current flags are saved before they are cleared. IsItPossibleShowMainView is
            // saved but not changed here, and ShowMainWindow writes it back later.
            isItPossibleToShowGadget = applicationCore.IsItPossibleShowGadgetView;
            isAlwaysOnTopMenuVisible = applicationCore.IsAlwaysOnTopMenuVisible;
            isItPossibleToShowMain = applicationCore.IsItPossibleShowMainView;
            isGadgetStatisticsDisplayed = applicationCore.ShowGadgetStatistics;

            applicationCore.IsItPossibleShowGadgetView = false;
            applicationCore.IsAlwaysOnTopMenuVisible = false;
            applicationCore.ShowGadgetStatistics = false;
            applicationCore.IsEnabled = false;
        }

        private void SetInactivityNotReadyReason()
        {
            // Nothing happens unless the option is enabled and the agent has a place.
            if (!WindowsOptions.Default.InactivitySetAgentNotReady || agent.Place == null)
                return;

            var notReadyReasonCode = "";
            var reason = WindowsOptions.Default.InactivityNotReadyReason;
            var actionCodes = agent.NotReadyActionCodes;

            if (!string.IsNullOrEmpty(reason) && agent.NotReadyActionCodes != null && agent.NotReadyActionCodes.Count > 0)
            {
                // If the configured reason is "Break" and the codes are {Lunch, 1} and {Break, 2},
                // notReadyReasonCode becomes "2". If several codes share that name, the last one
                // wins.
                foreach (var actionCode in actionCodes)
                {
                    if (actionCode.Name == reason)
                        notReadyReasonCode = actionCode.Code;
                }
            }

            // When no code matches, or no reason is configured, the agent is set not ready without
            // a reason code.
            if (!string.IsNullOrEmpty(notReadyReasonCode))
            {
                agent.NotReady(notReadyReasonCode, false);
            }
            else
            {
                agent.NotReady(false);
            }
        }

        #endregion Private methods

        #region Private methods

        /// <summary>
        /// Centers the window on the primary screen
        /// </summary>
        private void LoadWindowState()
        {
            try
            {
                var screen = System.Windows.Forms.Screen.PrimaryScreen;
                // This centres the window on the primary screen. A 1920-wide screen and a 400-wide
                // window give left = (1920 - 400) / 2 = 760. A window wider than the screen is
                // clamped to 0.
                var left = Math.Max(0, (screen.Bounds.Width - this.Width) / 2);
                var top = Math.Max(0, (screen.Bounds.Height - this.Height) / 2);

                //This update the left and top from the screen area size
                WindowHelper.CheckAndFixWindowPosition(this, left, top);
            }
            catch (Exception e)
            {
                // A failure while positioning is only logged, so the window opens at its default
                // position instead of aborting the login.
                log.DebugFormat("Error will getting the toolbarWindowLocation: {0}", e.ToString());
            }
        }

        #endregion Private methods

        #region IView Members

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        public void Create()
        {
            container
                .Resolve<IThemeManager>()
                .Register(this);

            // The regions must be filled before the lookups below, which find their views by
            // region and view name.
            viewManager.InstantiateViewsInRegion(this, "CapsLockRegion");
            viewManager.InstantiateViewsInRegion(this, "SsoInformationRegion");

            // The view lookup may return null or a view that is not an IErrorView, so each
            // configuration step is skipped in that case.
            IErrorView capsLockView = viewManager.GetViewInRegion(this, "CapsLockRegion", "CapsLockView") as IErrorView;
            if (capsLockView != null)
            {
                capsLockView.Model.AlertSection = AlertSection.CapsLock;
            }

            IErrorView informationView = viewManager.GetViewInRegion(this, "SsoInformationRegion", "InformationView") as IErrorView;
            if (informationView != null)
            {
                // The SSO section is reset first, so only one information alert is shown even if
                // Create runs again. The alert text receives the agent's formatted name.
                eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.AuthenticationSSO);
                eventAggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.AuthenticationSSO)
                {
                    Id = "Windows.Authentication.Kerberos.Information",
                    Target = "Text",
                    Parameters = new object[] { agent.FormattedAgent.FormattedString },
                });
                informationView.Model.AlertSection = AlertSection.AuthenticationSSO;
            }

            // Clearing the stored password makes each login require the password to be typed
            // again.
            if (Model != null)
            {
                Model.Agent.Password = null;
            }

            // Init resets the caps lock section and allows a new warning, so the following refresh
            // shows the warning right away if caps lock is already on.
            InitRefreshCapsLock();
            RefreshCapsLock();
        }

        public void Destroy()
        {
            container
               .Resolve<IThemeManager>()
               .Unregister(this);

            viewManager.RemoveAllViewsInRegion(this, "CapsLockRegion");
            viewManager.RemoveAllViewsInRegion(this, "SsoInformationRegion");

            // The command set on the Cancel button is cleared so the button no longer holds a
            // reference to it once the view is destroyed.
            ButtonCancel.ClearValue(Button.CommandProperty);
        }

        #endregion IView Members


        // ViewModel Shortcut 
        public IAuthenticationViewModel Model
        {
            // This returns null whenever DataContext is not an IAuthenticationViewModel, which is
            // why the callers check Model for null.
            get { return DataContext as IAuthenticationViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The password is copied into the agent on every keystroke, so AuthenticateEx in OnClosing
        /// sees what is currently typed. The automation name is then updated to match the label.
        /// </summary>
        private void passwordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (Model != null)
            {
                Model.Agent.Password = passwordBoxPassword.Password;
            }
            PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(passwordBoxLabel.Content as string, passwordBoxPassword);
        }

        /// <summary>
        /// This only closes the window. The authentication itself runs in OnClosing, which cancels
        /// the close when authentication fails.
        /// </summary>
        void ButtonAuthenticate_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The inactivity timer is restarted so that the time spent on the login screen does not
        /// count toward the next timeout.
        /// </summary>
        private void ShowMainWindow()
        {
            inactivityTimer.Restart();

            applicationCore.IsItPossibleShowGadgetView = isItPossibleToShowGadget;
            applicationCore.IsAlwaysOnTopMenuVisible = isAlwaysOnTopMenuVisible;
            applicationCore.IsItPossibleShowMainView = isItPossibleToShowMain;
            applicationCore.ShowGadgetStatistics = isGadgetStatisticsDisplayed;
            applicationCore.IsEnabled = true;

            Application.Current.MainWindow.Visibility = Visibility.Visible;

            // Setting each dimension one unit larger and then back, based on the actual size,
            // makes the shown main window go through a size change.
            if (applicationCore.ShowMain)
            {
                var height = Application.Current.MainWindow.ActualHeight;
                var width = Application.Current.MainWindow.ActualWidth;
                Application.Current.MainWindow.Height = height + 1;
                Application.Current.MainWindow.Height = height;
                Application.Current.MainWindow.Width = width + 1;
                Application.Current.MainWindow.Width = width;
            }
        }

        #region Overrides of Window

        /// <summary>
        /// Every attempt to close the window authenticates the agent. The result decides whether
        /// the close goes ahead.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base call raises the Closing event before authentication runs.
            base.OnClosing(e);

            // The error message is updated right away, so a failed attempt shows its description
            // and plays the bell through the view model, and a successful one clears it.
            var result = agent.AuthenticateEx();
            if (result.IsError)
            {
                log.ErrorFormat("Authenticate returns {0} Description:'{1}' CfgErrorType:'{2}'", result.IsError, result.Description, result.CfgErrorType.HasValue ? result.CfgErrorType.Value.ToString() : "?");
                
                Model.ErrorMessage = result.Description;
            }
            else
            {
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("Authenticate returns {0}", result.IsError);
                }

                Model.ErrorMessage = "";
            }

            bool? updateSuccess = null;
            // Only the must-change-password error opens the change-password dialog; every other
            // error goes straight to the close being cancelled.
            if (result.IsError && result.CfgErrorType != null && result.CfgErrorType == CfgErrorType.CFGUserMustChangePassword)
            {
                // The login window is hidden while the change-password dialog is open.
                this.Visibility = Visibility.Hidden;              //main windows

                IAuthenticationChangePasswordWindow view = container.Resolve<IViewManager>().InstantiateShell(
                            "RootAuthenticationChangePasswordRegion",
                            "AuthenticationChangePasswordWindow",
                            "AuthenticationChangePasswordWindow",
                            new Dictionary<string, object>()
                            {
                                { "AuthentificationChangePasswordMode", AuthentificationChangePasswordMode.ChangePassword }
                            }).View as IAuthenticationChangePasswordWindow;

                Window capwin = view as Window;
                if (capwin != null)
                {
                    capwin.Owner = this;                                 //authentication StartUp
                    // ShowDialog blocks until the dialog closes. Its true, false or null result
                    // decides the outcome. If the resolved view is not a Window, updateSuccess
                    // stays null.
                    updateSuccess = capwin.ShowDialog();
                }
            }

            // A dialog that ran restarts the timer whatever its result. Only a true result lets
            // the close proceed, even though the original authentication reported an error.
            if (updateSuccess != null)
            {
                container.Resolve<IInactivityTimer>().Restart();

                if (updateSuccess.Value)
                {
                    e.Cancel = false;
                    ShowMainWindow();
                    return;
                }
            }

            // The login phase may have failed for some other reason ...
            if (!result.IsError)
            {
                // A successful login allows the close and shows the main window again.
                e.Cancel = false;
                ShowMainWindow();
            }
            else
            {
                // Cancelling keeps the login window open so the user can correct the input and try
                // again.
                e.Cancel = true;
            }
        }

        #endregion Overrides of Window

        #region RefreshCapsLock

        private void InitRefreshCapsLock()
        {
            eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            isResetCapsLock = true;
        }

        /// <summary>
        /// Shows or resets the caps lock warning depending on the caps lock state.
        /// </summary>
        private void RefreshCapsLock()
        {
            // The warning is published only on the change to caps lock on. Each key press while
            // caps lock is off resets the section and re-arms the flag.
            if (Console.CapsLock)
            {
                if (isResetCapsLock)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.CapsLock)
                    {
                        Id = "Windows.CapsLock",
                        Target = "Text",
                    });
                    isResetCapsLock = false;
                }
            }
            else
            {
                isResetCapsLock = true;
                eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            }
        }

        #endregion RefreshCapsLock

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Model.ErrorMessage = "";
        }

        /// <summary>
        /// The caps lock state is checked on every key. Escape is consumed and clears the error,
        /// while any other key is left unhandled so it still reaches the focused control.
        /// </summary>
        private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
        {
            RefreshCapsLock();
            switch (e.Key)
            {
                case Key.Escape:
                    e.Handled = true;
                    Model.ErrorMessage = "";
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        /// <summary>
        /// Once the window has closed, its shell entry is removed from the view manager.
        /// </summary>
        private void authenticationWindow_Closed(object sender, EventArgs e)
        {
            container.Resolve<IViewManager>().RemoveShell("AuthenticationWindow");
        }

        /// <summary>
        /// Focus events also re-check caps lock, because its state can change while the window is
        /// not in use.
        /// </summary>
        private void authenticationWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            RefreshCapsLock();
        }

        private void authenticationWindow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            RefreshCapsLock();
        }
    }
}
