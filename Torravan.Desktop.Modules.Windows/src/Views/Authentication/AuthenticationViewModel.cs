/*
 * View model behind the login window. It exposes the agent, the application core, the application
 * version and an error message. Version and ErrorMessage raise PropertyChanged only when their
 * value actually changes. Setting a non-empty error also plays the configured warning bell.
 * IsVisibleUserInformation resolves the configuration service on every read, so it always reflects
 * the current service principal name.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Microsoft.Practices.Unity;
using System;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication
{
    internal class AuthenticationViewModel: IAuthenticationViewModel, INotifyPropertyChanged
    {
        private readonly IAgent agent;
        private string version;
        private readonly IUnityContainer container;
        private string errorMessage;
        
        #region Constructor

        /// <summary>
        /// The constructor keeps the container so that the jukebox and the configuration service
        /// can be resolved later, when they are needed, rather than here.
        /// </summary>
        public AuthenticationViewModel(IAgent agent, IUpdateManager updateManager, IApplicationCore applicationViewModel, IUnityContainer container)
        {
            this.agent = agent;
            ApplicationCore = applicationViewModel;
            this.container = container;


            string name;
            string fullName;
            string version;
            // Of the three versions returned through the out parameters, only the last one is
            // kept; the name and the full name are discarded.
            updateManager.GetApplicationVersions(out name, out fullName, out version);
            Version = version;
        }
        #endregion Constructor


        #region Public properties

        public IApplicationCore ApplicationCore { get; private set; }

        public IAgent Agent
        {
            get { return agent; }
        }

        public string Version
        {
            get { return version; }

            private set
            {
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }

            // Notification and sound are independent. A change is raised only for a new value, but
            // the bell plays for every non-empty assignment. So setting the same error "Bad
            // password" twice rings twice and notifies once.
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    
                }
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    container.Resolve<IJukebox>().PlaySong(CoreOptions.Default.AccessibilityWarningMessageBell, true);
                }

            }
        }

        /// <summary>
        /// This returns true when no service principal name is configured, and false for any
        /// non-empty value such as "HTTP/host".
        /// </summary>
        public bool IsVisibleUserInformation
        {
            get
            {
                var configurationService = container.Resolve<IConfigurationService>();
                if (string.IsNullOrEmpty(configurationService.ServicePrincipalName))
                {
                    return true;
                }
                return false;
            }
        }

        #endregion Public properties


        #region INotifyPropoertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so that an unsubscribe between the null check and the
        /// call cannot leave a null delegate.
        /// </summary>
        void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion INotifyPropoertyChanged Members
    }
}
