/*
 * View model for the login view. It exposes the agent whose password the view syncs, and the
 * configuration service that receives the chosen host and port. Observable host and port lists are
 * filled from the PossibleConfigServers map. The release version and the initial expander state
 * are set in the constructor, and KeepRecentPlace reads and writes the shared WindowsOptions
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Update;
using Microsoft.Practices.Composite.Wpf.Commands;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    internal class MainLoginViewModel : IMainLoginViewModel, INotifyPropertyChanged
    {
        #region Fields

        private readonly IAgent agent;

        private string version;
        private readonly IConfigurationService configurationService;
        /// <summary>
        /// Both lists are created once in the constructor and never replaced, so controls bound to
        /// them keep seeing the same instances while entries are added.
        /// </summary>
        private ObservableCollection<string> configurationServerPorts;

        private ObservableCollection<string> configurationServerHosts;
        private IDictionary<string, string> posConfigServers;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Of the three version strings from the update manager, only the release string is kept,
        /// as Version.
        /// </summary>
        public MainLoginViewModel(IAgent agent, IConfigurationService configurationService, IUpdateManager updateManager)
        {
            this.agent = agent;
	    this.configurationService = configurationService;

            string temp;
            string tempDate;
            string release;
            updateManager.GetApplicationVersions(out temp, out tempDate, out release);
            Version = release; 
            
            // support for command line argument MoreOptionsIsExpanded
            string[] commandArgs = Environment.GetCommandLineArgs();
            // Looks for an exact, case-sensitive match of the argument anywhere in the command
            // line array.
            if (commandArgs != null
                && Array.IndexOf(commandArgs, "MoreOptionsIsExpanded") != -1)
            {
                MoreOptionsIsExpanded = true;
            }

            this.configurationServerPorts = new ObservableCollection<string>();
            this.configurationServerHosts = new ObservableCollection<string>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// False when no recent place is found or when it equals the special marker string; true
        /// otherwise.
        /// </summary>
        public bool DisplayRecentPlace
        {
            get
            {
                string recentPlace = WindowsOptions.Default.DiscoverRecentPlace();
                if (recentPlace == "#IsOnlyDataCenterSipClusterEnvironment#")
                {
                    return false;
                }
                return ! String.IsNullOrEmpty(recentPlace);
            }
        }

        public bool MoreOptionsIsExpanded { get; set; }

        /// <summary>
        /// Reads and writes the shared options object; the setter changes it and raises a
        /// notification only when the value differs.
        /// </summary>
        public bool KeepRecentPlace
        {
            get { return WindowsOptions.Default.LoginKeepRecentPlace; }
            set
            {
                if (value != WindowsOptions.Default.LoginKeepRecentPlace)
                {
                    WindowsOptions.Default.LoginKeepRecentPlace = value;
                    OnPropertyChanged("KeepRecentPlace");
                }
            }
        }

        public DelegateCommand<object> ConnectCommand { get; set; }

        public DelegateCommand<object> CancelConnectionCommand { get; set; }
        public IAgent Agent
        {
            get
            {
                return agent;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
            // Raises a change notification only when the value actually changes.
            private set
            {
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        public IConfigurationService ConfigurationService
        {
            get { return configurationService; }
        }
        
        /// <summary>
        /// Each assignment appends to the existing lists without clearing them. Ports are added
        /// only when non-empty and not already present, while every key is added as a host. For
        /// example, {"h1":"2020","h2":"2020","h3":""} adds the ports ["2020"] and the hosts
        /// ["h1","h2","h3"].
        /// </summary>
        public IDictionary<string, string> PossibleConfigServers
        { 
            get { return posConfigServers; }
            set
            {
                posConfigServers = value;
                foreach (var configServerPort in PossibleConfigServers.Values)
                {
                    if (!string.IsNullOrEmpty(configServerPort) && !configurationServerPorts.Contains(configServerPort))
                        configurationServerPorts.Add(configServerPort);
                }

                foreach (var configServerHost in PossibleConfigServers.Keys)
                {
                   configurationServerHosts.Add(configServerHost);
                }
            }
        }
        
        public ObservableCollection<string> PossibleConfigServerHosts
        {
            get { return configurationServerHosts; }
        }


         public ObservableCollection<string> PossibleConfigServerPorts
        {
           get { return configurationServerPorts; }
        }
        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


    }
}
