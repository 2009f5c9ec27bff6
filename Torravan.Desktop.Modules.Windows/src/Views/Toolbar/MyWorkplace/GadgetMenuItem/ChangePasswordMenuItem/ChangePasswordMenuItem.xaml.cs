/*
 * Opens the change-password dialog for the current agent from a toolbar menu entry. Create makes
 * the entry visible only when the agent reports that a password change is possible. The click
 * handler checks that flag again. It then asks the view manager, resolved from the container, to
 * build a shell, passing one parameter that selects the mode that prompts for the old password. If
 * the resulting view is a Window, it is shown modally over the application's main window.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangePasswordMenuItem
{
    /// <summary>
    /// Interaction logic for ChangePasswordMenuItem.xaml
    /// </summary>
    public partial class ChangePasswordMenuItem : MenuItem, IChangePasswordMenuItem
    {
        /// <summary>
        /// Read in both Create and the click handler, so visibility and action follow the same
        /// flag.
        /// </summary>
        private readonly IAgent agent;
        private readonly IUnityContainer container;

        public ChangePasswordMenuItem(
            IAgent agent,
            IUnityContainer container)
            : base()
        {
            this.agent = agent;
            this.container = container;
            InitializeComponent();
        }

        /// <summary>
        /// Default ordering value; SetSortIndex replaces it and notifies listeners.
        /// </summary>
        private int sortIndex = 1100;
        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        /// <summary>
        /// Only ever sets the item to Visible; when the flag is false the item keeps the Visibility
        /// its XAML gave it.
        /// </summary>
        public void Create()
        {
            if (agent.IsItPossibleToChangePassword)
            {
                this.Visibility = Visibility.Visible;
            }
        }

        public void Destroy()
        {
        }

        public object Context { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local before the null test, so a handler removed between
            // the test and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Checked again at click time, so a click does nothing if the flag is false at that
            // moment.
            if (agent.IsItPossibleToChangePassword)
            {
                // The only parameter handed to the shell: the mode that asks for the old password
                // before the new one.
                var parameters = new Dictionary<string, object>
                {
                    {"AuthentificationChangePasswordMode",
                        AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword}
                };

                var authenticationChangePasswordView =
                    container.Resolve<IViewManager>().InstantiateShell(
                        "RootAuthenticationChangePasswordRegion",
                        "AuthenticationChangePasswordWindow",
                        "AuthenticationChangePasswordWindow",
                        parameters).View as IAuthenticationChangePasswordWindow;

                // Both as-casts yield null when the view is not a Window, and then no dialog is
                // shown.
                var authenticationChangePasswordWindow = authenticationChangePasswordView as Window;
                if (authenticationChangePasswordWindow != null)
                {
                    // With the main window as Owner, the dialog stays above it, and ShowDialog
                    // blocks until the dialog closes.
                    authenticationChangePasswordWindow.Owner = Application.Current.MainWindow;
                    authenticationChangePasswordWindow.ShowDialog();
                }
            }
        }
    }
}
