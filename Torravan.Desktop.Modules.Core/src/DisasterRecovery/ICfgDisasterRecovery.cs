/*
 * Holds disaster recovery settings: a preferred host and port stored as strings, a current site,
 * preferred and reserved URLs that each have a backup, enable, validity and preferred flags, and a
 * read-only server dictionary. Init takes a CfgApplication and returns a bool, and
 * InitFromLocalUser takes a host and port directly. Three reconnect-attempt getters take the same
 * host and port inputs and return an int.
 */
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    public interface ICfgDisasterRecovery
    {
        string PreferredHost { get; set; }

        string PreferredPort { get; set; }

        string CurrentSite { get; set; }

        string PreferredURL { get; set; }

        string ReservedURL { get; set; }

        string PreferredURLbackup { get; set; }

        string ReservedURLbackup { get; set; }

        bool IsEnabled { get; set; }

        bool IsValid { get; set; }

        IDictionary<string, string> CfgServers
        {
            get;
        }

        bool IsPeferred { get; set; }

        bool Init(CfgApplication application);

        void InitFromLocalUser(string Host, string Port);

        void SetDRPair();

        int GetReconnectAttempts(string Host, string Port);

        int GetReconnectAttemptsPreferred(string Host, string Port);

        int GetReconnectAttemptsReserved(string Host, string Port);

        /// <summary>
        /// Returns the preferred-connection checker, typed as ICfgDisasterRecoveryPrefCheck, whose
        /// URL and backup URL are Uri values.
        /// </summary>
        ICfgDisasterRecoveryPrefCheck CfgPreferredConnection
        {
            get;
        }

        void PrintDRConfiguration(string tag);

        string CurrentDRPair { get; }

        string PortName { get; }
    } 
}
