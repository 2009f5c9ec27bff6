using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /*
      Example of configuration:

        cfgApplication.ServerInfo ---------> HOST1:4900 (Primary)
               |                  |
               |                   ---------> HOST2:4900 (Backup)
               |
                ----------------------------> HOST2:4900 (Backup)
     */

    public interface IHostHelper
    {
        /// <summary>
        /// Maps a configuration host to the host name and IP form used for connections.
        /// </summary>
        IServerHost GetHost(CfgHost cfgHost);
    }
}
