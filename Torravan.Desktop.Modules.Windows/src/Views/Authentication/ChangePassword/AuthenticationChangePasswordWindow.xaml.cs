/*
 * A WPF dialog that collects an old, a new and a confirmation password and hands them to its view
 * model only when the window closes. Create must run after Context is set: it registers the window
 * with the theme manager, clears old alerts, sets up the error and caps-lock views in their
 * regions, reads the mode from Context, stops the inactivity timer outside registration mode and
 * lays out the controls for that mode. The PasswordChanged handlers copy the typed text into
 * private fields. OK and Escape only set isCancelAction and close, and OnClosing does the real
 * work: it either calls Model.ChangePassword or handles the cancel for each mode. Destroy undoes
 * the region and theme registration.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

#endregion Using Directives


namespace Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword
{
    /// <summary>
    /// Interaction logic for AuthenticationChangePasswordWindow.xaml
    /// </summary>
    public partial class AuthenticationChangePasswordWindow : CustomWindow, IAuthenticationChangePasswordWindow
    {
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Current text of each password box, refreshed on every PasswordChanged; a box the user
        /// never typed in leaves its field null, and that null is what reaches Model.ChangePassword
        /// (for example oldPassword when the old-password box is collapsed).
        /// </summary>
        private string oldPassword;
        private string newPassword;
        private string confirmationPassword;

        #region Logger
        private readonly ILogger log;
        #endregion Logger

        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Tells OnClosing whether the close is a submit or a cancel; it starts false, so a close
        /// that sets neither path is treated as a submit and runs ChangePassword.
        /// </summary>
        private bool isCancelAction;
        /// <summary>
        /// True while no caps-lock warning is showing; the warning is published only when this flag
        /// flips, so it is not re-sent on every key press.
        /// </summary>
        private bool isResetCapsLock;

        #region Public methods


        public AuthenticationChangePasswordWindow(IUnityContainer container, IAuthenticationChangePasswordViewModel viewModel, 
            ILogger log, IViewManager viewManager, IEventAggregator eventAggregator)
        {
            this.container = container;
            Model = viewModel;
            this.log = log.CreateChildLogger("AuthenticationChangePasswordWindow");
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;

            _maskResizeCursor = true;

            // Required to initialize variables
            InitializeComponent();

            // Width and Height must no be defined in the CustomWindow XAML definition
            // to authorise the CustomWindow to fit the content size at start
            Width = Double.NaN;
            Height = Double.NaN;

        }


        /// <summary>
        /// Expected to be an IDictionary&lt;string, object&gt; holding the mode under
        /// "AuthentificationChangePasswordMode" before Create is called; any other value leaves
        /// Model.Mode as the view model already had it and skips the caps-lock setup.
        /// </summary>
        public object Context { get; set; }

        public void Create()
        {

            container.Resolve<IThemeManager>().Register(this);

            // Clears alerts left in this section by an earlier showing, before the mode-specific
            // message is published in RefreshUI.
            eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.AuthenticationChangePassword);

            viewManager.InstantiateViewsInRegion(this, "AuthenticationChangePasswordErrorRegion");
            if (viewManager.GetViewInRegion(this, "AuthenticationChangePasswordErrorRegion", "AuthenticationChangePasswordErrorView") is IErrorView v)
            {
                v.Model.AlertSection = AlertSection.AuthenticationChangePassword;
            }
            

            viewManager.InstantiateViewsInRegion(this, "CapsLockRegion");
            // The pattern variable from the previous test is still in scope, so it is reused here
            // with an as-cast; the caps-lock view is also handled as an IErrorView, and a missing
            // view is simply skipped.
            v = viewManager.GetViewInRegion(this, "CapsLockRegion", "CapsLockView") as IErrorView;
            if (v != null)
            {
                v.Model.AlertSection = AlertSection.CapsLock;
            }

            if (Context is IDictionary<string, object> context)
            {
                if (context.ContainsKey("AuthentificationChangePasswordMode"))
                {
                    try
                    {
                        // A value that cannot be unboxed to the mode, such as a string or null,
                        // throws, and the catch falls back to Unknown, which RefreshUI turns into
                        // a Cancel-only layout.
                        var authentificationChangePasswordMode = (AuthentificationChangePasswordMode)context["AuthentificationChangePasswordMode"];
                        Model.Mode = authentificationChangePasswordMode;
                    }
                    catch
                    {
                        Model.Mode = AuthentificationChangePasswordMode.Unknown;
                    }
                }
                else
                {
                    Model.Mode = AuthentificationChangePasswordMode.Unknown;
                }
                // Starts with the flag set and the section cleared, so the following refresh shows
                // the warning at once if caps lock is already on.
                InitRefreshCapsLock();
                RefreshCapsLock();
            }

            // Only ChangePasswordRegistration keeps the inactivity timer running; every other
            // mode, Unknown included, stops it, and OnClosing restarts it only for
            // ChangePasswordPromptOldPassword.
            if (Model.Mode != AuthentificationChangePasswordMode.ChangePasswordRegistration)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Stop InactivityTimer");
                }
                container.Resolve<IInactivityTimer>().Stop();
            }

            RefreshUI();

            NewPasswordBoxPassword.Focus();
            Keyboard.Focus(NewPasswordBoxPassword);
        }

        /// <summary>
        /// Counterpart of Create: removes the views placed in both regions and unregisters from the
        /// theme manager. Clearing the Cancel button's Command drops the command binding it holds.
        /// </summary>
        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "AuthenticationChangePasswordErrorRegion");
            viewManager.RemoveAllViewsInRegion(this, "CapsLockRegion");
            container.Resolve<IThemeManager>().Unregister(this);
            ButtonCancel.ClearValue(ButtonBase.CommandProperty);
        }

        /// <summary>
        /// Stored as the DataContext so XAML bindings see the same object; the getter returns null
        /// if the DataContext is set to something that is not this view model type.
        /// </summary>
        public IAuthenticationChangePasswordViewModel Model
        {
            get
            {
                return DataContext as IAuthenticationChangePasswordViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion Public methods
 

        #region Event handling

        private void OldPasswordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            oldPassword = OldPasswordBoxPassword.Password;
            // Keeps the box's automation name in step with its label text, as the other two
            // handlers do for their boxes.
            PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(OldPasswordBoxLabel.Content as string, OldPasswordBoxPassword);
        }

        private void NewPasswordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            newPassword = NewPasswordBoxPassword.Password;
            PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(NewPasswordBoxLabel.Content as string, NewPasswordBoxPassword);
        }

        private void ConfirmPasswordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            confirmationPassword = ConfirmPasswordBoxPassword.Password;
            PasswordBoxExtension.UpdatePasswordBoxAutomationPropertyName(ConfirmPasswordBoxLabel.Content as string, ConfirmPasswordBoxPassword);
        }

        private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Checked on every key so the warning follows caps lock being toggled while typing.
            RefreshCapsLock();

            switch (e.Key)
            {
                case Key.Escape:
                    e.Handled = true;
                    // Set before Close so OnClosing takes the cancel branch instead of trying to
                    // change the password.
                    isCancelAction = true;
                    // Avoid new Key.Down to be processed later
                    Close();
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        #endregion Events

        /// <summary>
        /// On Click function on the OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // Cleared because an earlier cancel may have left it true after OnClosing kept the
            // window open; OK must always reach the ChangePassword branch.
            isCancelAction = false;
            eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.AuthenticationChangePassword);
            switch (Model.Mode)
            {
                // The reset above also removed the informational prompt shown in this mode, so it
                // is published again before validation runs in OnClosing.
                case AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword:
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                    new AlertInformation(AlertSection.AuthenticationChangePassword) { Id = "Windows.AuthenticationChangePasswordManually", Target = "Text" });
                    break;
            }

            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only marks the coming close as a cancel; this handler does not close the window
            // itself.
            isCancelAction = true;
        }


        //Move Window
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnMouseLeftButtonDown(e);
            // DragMove works only while the left button is pressed, which holds inside this
            // handler.
            DragMove();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("OnClosing Mode:{0}  IsCancelAction:{1}", Model.Mode, isCancelAction);
            }

            // Submit path: a false result sets e.Cancel so the dialog stays open with the typed
            // values for another try; success sets DialogResult to true and lets the close go
            // ahead.
            if (!isCancelAction)
            {
                if (Model.ChangePassword(oldPassword, newPassword, confirmationPassword))
                {
                    if (Model.Mode == AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("Restart InactivityTimer");
                        }
                        container.Resolve<IInactivityTimer>().Restart();
                    }
                    this.DialogResult = true;
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
                return;
            }

            // Cancel path, handled per mode. Example: Escape in ChangePassword mode with a close
            // command present runs that command and cancels this close, leaving shutdown to the
            // command; with no command it breaks out and the close proceeds with DialogResult
            // false.
            this.DialogResult = false;

            switch (Model.Mode)
            {
                case AuthentificationChangePasswordMode.ChangePassword:
                    if (Model.ApplicationCore.CloseApplicationCommand != null)
                    {
                        log.InfoFormat("AuthentificationChangePasswordMode.ChangePassword CloseApplicationCommand");
                        Model.ApplicationCore.CloseApplicationCommand.Execute();
                        e.Cancel = true;
                        return;
                    }
                    break;

                case AuthentificationChangePasswordMode.SwitchOverPasswordRegistration:
                    log.InfoFormat("AuthenticationChangePasswordWindow returns false");
                    var configurationService = container.Resolve<IConfigurationService>();
                    // Shuts the application down only once configuration reports it is initialized
                    // and a close command exists; otherwise the window just closes with
                    // DialogResult false.
                    if (configurationService.ApplicationIsInitialized && Model.ApplicationCore.CloseApplicationCommand != null)
                    {
                        log.InfoFormat("AuthentificationChangePasswordMode.SwitchOverPasswordRegistration CloseApplicationCommand");
                        Model.ApplicationCore.CloseApplicationCommand.Execute();
                        e.Cancel = true;
                        return;
                    }
                    break;
                case AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword:
                    // Undoes the Stop done in Create, as the successful submit path does for this
                    // mode.
                    container.Resolve<IInactivityTimer>().Restart();
                    e.Cancel = false;
                    break;

                default:
                    e.Cancel = false;
                    break;
            }
        }


        private void ChangePasswordWindow_Closed(object sender, EventArgs e)
        {
            // Removes this window's shell registration from the view manager once it has really
            // closed, which is not the case for closes cancelled in OnClosing.
            container.Resolve<IViewManager>().RemoveShell("AuthenticationChangePasswordWindow");
        }

        #region Manage UI

        /// <summary>
        /// Adapts the layout to Model.Mode: the prompt mode shows all three boxes with Cancel, the
        /// registration modes and ChangePassword hide the old-password box and show Exit instead of
        /// Cancel, and any other mode, Unknown included, hides every box and disables OK so that
        /// only cancelling is left.
        /// </summary>
        private void RefreshUI()
        {
            switch (Model.Mode)
            {
                case AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword:
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(
                            new AlertInformation(AlertSection.AuthenticationChangePassword) { Id = "Windows.AuthenticationChangePasswordManually", Target = "Text" });

                        ButtonCancel.Visibility = Visibility.Visible;

                        ButtonExit.Visibility = Visibility.Collapsed;
                        OldPasswordBoxPassword.Focus();
                        Keyboard.Focus(OldPasswordBoxPassword);
                    }
                    break;

                case AuthentificationChangePasswordMode.ChangePasswordRegistration:
                case AuthentificationChangePasswordMode.SwitchOverPasswordRegistration:
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(
                            new AlertWarning(AlertSection.AuthenticationChangePassword) { Id = "Windows.AuthenticationChangePasswordRequired", Target = "Text" });

                        OldPasswordBoxPassword.Visibility = Visibility.Collapsed;
                        OldPasswordBoxLabel.Visibility = Visibility.Collapsed;

                        ButtonCancel.Visibility = Visibility.Collapsed;

                        ButtonExit.Visibility = Visibility.Visible;

                        NewPasswordBoxPassword.Focus();
                        Keyboard.Focus(NewPasswordBoxPassword);
                    }
                    break;

                case AuthentificationChangePasswordMode.ChangePassword:
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(
                            new AlertWarning(AlertSection.AuthenticationChangePassword) { Id = "Windows.AuthenticationChangePasswordRequired", Target = "Text" });

                        OldPasswordBoxPassword.Visibility = Visibility.Collapsed;
                        OldPasswordBoxLabel.Visibility = Visibility.Collapsed;

                        ButtonCancel.Visibility = Visibility.Collapsed;

                        ButtonExit.Visibility = Visibility.Visible;

                        NewPasswordBoxPassword.Focus();
                        Keyboard.Focus(NewPasswordBoxPassword);
                    }
                    break;

                default:
                    OldPasswordBoxPassword.Visibility = Visibility.Collapsed;
                    OldPasswordBoxLabel.Visibility = Visibility.Collapsed;

                    NewPasswordBoxPassword.Visibility = Visibility.Collapsed;
                    NewPasswordBoxLabel.Visibility = Visibility.Collapsed;

                    ConfirmPasswordBoxPassword.Visibility = Visibility.Collapsed;
                    ConfirmPasswordBoxLabel.Visibility = Visibility.Collapsed;

                    ButtonOK.IsEnabled = false;
                    ButtonCancel.Focus();
                    Keyboard.Focus(ButtonCancel);
                    break;
            }
        }
        #endregion

        #region Process CapsLock state

        /// <summary>
        /// Clears any caps-lock alert and arms the flag so the next RefreshCapsLock can publish a
        /// fresh warning.
        /// </summary>
        private void InitRefreshCapsLock()
        {
            eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            isResetCapsLock = true;
        }

        /// <summary>
        /// Trace: caps on with the flag true publishes the warning and clears the flag, and more
        /// keys with caps still on publish nothing; turning caps off sets the flag and sends a
        /// reset, which repeats on each refresh while caps is off; turning it on again shows the
        /// warning once more.
        /// </summary>
        private void RefreshCapsLock()
        {
            if (Console.CapsLock)
            {
                if (isResetCapsLock == true)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                        new AlertWarning(AlertSection.CapsLock) { Id = "Windows.CapsLock", Target = "Text" });
                    isResetCapsLock = false;
                }
            }
            else
            {
                isResetCapsLock = true;
                eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            }
        }

        /// <summary>
        /// Caps lock may change while the window lacks focus, so the state is checked again
        /// whenever focus returns.
        /// </summary>
        private void ChangePasswordWindow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            RefreshCapsLock();
        }

        private void ChangePasswordWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            RefreshCapsLock();
        }


        #endregion
    }
}
