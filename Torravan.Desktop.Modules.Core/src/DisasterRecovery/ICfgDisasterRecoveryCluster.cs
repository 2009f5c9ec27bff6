/*
 * Declares three contracts. The cluster contract initializes either from a local configuration
 * string or from a CfgApplication together with its PortInformation, can be updated from an
 * IConfigurationService, and returns IConnectionDefinition objects for the peer site, the
 * preferred site or a named site.
 */
using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    public interface ICfgDisasterRecoveryCluster
    {
        void InitFromLocalUser(string configuration);

        void InitialConfigurationServer(CfgApplication application, PortInformation portInformation);

        void UpateConfiguration(IConfigurationService configService);

        bool IsEnabled { get; set; }

        bool IsPeferred { get; set; }

        string CurrentSite { get; set; }

        string PeerSite { get; set; }

        string PreferredSite { get; set; }

        string PreferredURL { get; set; }

        string ReservedURL { get; set; }

        string PreferredURLbackup { get; set; }

        string ReservedURLbackup { get; set; }

        IConnectionDefinition GetConnectionDefinitionPeerSite();

        IConnectionDefinition GetConnectionDefinitionPreferredSite();

        IConnectionDefinition GetConnectionDefinition(string site);
    }

     /// <summary>
     /// Init takes both addresses as strings, but the matching URL and BackupURL properties are
     /// typed Uri.
     /// </summary>
     public interface ICfgDisasterRecoveryPrefCheck
     {
        event EventHandler ServerAvailable;

        Uri URL { get; set; }

        Uri BackupURL { get; set; }

        void Init(string URL, string BackupURL);

        void Monitor();

        void Pause();

        bool PostponedStartMonitor { get; set; }
     }

     /// <summary>
     /// IsEnabled is read-only, and Initialize and Release are the only methods.
     /// </summary>
     public interface IEServicesManager
     {
        bool IsEnabled { get; }

        void Initialize();

        void Release();
     }
}
