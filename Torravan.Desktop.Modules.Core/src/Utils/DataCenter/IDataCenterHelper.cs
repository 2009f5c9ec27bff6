using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.Utils.DataCenter
{
    /// <summary>
    /// Reads the "data-center.&lt;location&gt;.location" host:port settings of an application.
    /// </summary>
    public interface IDataCenterHelper
    {
        string GetLocationInformation(CfgApplication application, string location);

        bool IsEnableLocation(string locationInformation);

        IDataCenterEndPoint GetEndPoint(string locationInformation);
    }

    /// <summary>
    /// A host and port taken from a data center location.
    /// </summary>
    public interface IDataCenterEndPoint
    {
        string HostName { get; set; }

        int Port { get; set; }
    }
}
