/*
 * Holds the shared agent's mode names and two helpers for the open-media classes. AddESDKProtocol
 * fills a channel's protocol map with the agent, device and openmedia command sets. It adds each
 * set only when its key is missing, so calling it again on the same channel changes nothing. A
 * null channel is ignored. ContainsTenant scans a tenant collection for a DBID.
 */
using System.Collections.Generic;


using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// Mode names for the shared agent, and helpers shared by the open-media classes.
    /// </summary>
    static class UtilsMediaOpenMedia
    {
        public const string Media = "Media";
        public const string Management = "Management";
		/// <summary>
		/// When the first media initializes, MediaOpenMediaExtension changes a mode of Management
		/// into this value.
		/// </summary>
		public const string ManagementAndMedia = "ManagementAndMedia";
        public static void AddESDKProtocol(IClientChannel channel,ILogger log)
        {
            if (channel != null)
            {
                if (!channel.EnterpriseProtocols.ContainsKey("agent"))
                {
                    channel.EnterpriseProtocols.Add("agent",
                                                    AgentProtocolRequest.CreateCommands("presence"));
                    log.Info("Add Enterprise Protocol agent");
                }
                if (!channel.EnterpriseProtocols.ContainsKey("device"))
                {
                    // The device commands are created with the CallBack media type.
                    channel.EnterpriseProtocols.Add("device",
                                                    DeviceProtocolRequest.CreateCommands("deviceControl", Torravan.Enterprise.Model.Protocol.MediaType.CallBack));
                    log.Debug("Add Enterprise Protocol device");
                }
                if (!channel.EnterpriseProtocols.ContainsKey("openmedia"))
                {
                    channel.EnterpriseProtocols.Add("openmedia",OpenMediaProtocolRequest.CreateCommands("multimediaControl"));
                    log.Debug("Add Enterprise Protocol openmedia");
                }
            }
        }

        /// <summary>
        /// Zero is never treated as a tenant DBID, and a null collection contains nothing.
        /// </summary>
        public static bool ContainsTenant( ICollection<CfgTenant> collection, int dbid )
		{
			// For example, a dbid of 0 returns false even when a tenant in the collection has DBID
			// 0.
			if ((dbid == 0) || ( collection == null ) ) return false;
			foreach (CfgTenant tenant in collection)
			{
				// Returns at the first matching tenant, so duplicates make no difference.
				if (dbid == tenant.DBID) return true;
			}
			return false;
		}
              
    }


}
