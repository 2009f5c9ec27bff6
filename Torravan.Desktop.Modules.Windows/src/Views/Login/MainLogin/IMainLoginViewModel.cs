/*
 * Data for the main login screen: the agent, the configuration service, the version text,
 * recent-place options, and connect and cancel commands. PossibleConfigServers is a settable
 * string-to-string dictionary. Hosts and ports come as read-only observable collections for
 * binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    public interface IMainLoginViewModel
    {
        string Version { get; }

        IAgent Agent { get; }

        IConfigurationService ConfigurationService { get; }

        bool DisplayRecentPlace { get; }

        bool KeepRecentPlace { get; set; }

        DelegateCommand<object> ConnectCommand { get; set; }

        DelegateCommand<object> CancelConnectionCommand { get; set; }

        IDictionary<string, string> PossibleConfigServers { get; set; }

        ObservableCollection<string> PossibleConfigServerHosts { get; }

        ObservableCollection<string> PossibleConfigServerPorts { get; }

        bool MoreOptionsIsExpanded { get; set; }
    }
}
