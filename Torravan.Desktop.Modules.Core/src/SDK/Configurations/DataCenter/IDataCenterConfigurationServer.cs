/*
 * Describes one configuration server by location and URL, with a settable flag recording whether
 * it is available.
 */
using Torravan.Platform.Configuration.Protocols;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter
{
    public interface IDataCenterConfigurationServer
    {
        string Location { get;  set; }

        string URL { get;  set; }

        bool IsAvailable { get;  set; }
    }
}
