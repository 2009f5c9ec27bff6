/*
 * Contract for moving between configuration server locations: initialize or refresh the
 * information, step through locations with next, reset and current lookups, check whether a URL
 * stands alone, and read the port mode and Addp settings.
 */
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter
{
    public interface IDataCenterConfigurationServerManager
    {
        void InitialzeConfigurationInformation();

        bool IsEnabled { get; }

        void RefreshConfigurationInformation();

        PortMode ConfigServerPortMode { get; set; }   
        
        bool IsAlone(string url);

        void ResetNextLocation();

        string GetNextLocation();

        string GetCurrentLocation();

        string GetAddpConfiguration();
    }
}
