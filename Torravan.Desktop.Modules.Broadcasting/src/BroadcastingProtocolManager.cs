/*
 * Turns each broadcast.dn option entry into a broadcasting protocol instance. Every DN@Switch
 * entry is split at its first '@', a protocol is resolved under the name Broadcasting, and its DN
 * and Switch are set through the endpoint interface. Entries that are empty, lack either part, or
 * throw are skipped; an entry that throws has an error logged.
 */
using System;
using System.Windows;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Broadcasting
{
	internal class BroadcastingProtocolManager : IBroadcastingProtocolManager
	{
		private readonly IUnityContainer container;

		private readonly IConfigurationService configService;

		private IAgent agent;

		private ILogger log;

		public BroadcastingProtocolManager(IUnityContainer container, IConfigurationService configService, ILogger log)
		{
			this.log = log.CreateChildLogger("BroadcastingProtocolManager");
			this.container = container;
			this.configService = configService;

			// BroadcastingOptions.CreateInstance must have run first, or Default is null here.
			string[] arrayDN = BroadcastingOptions.Default.BroadcastingDN;
			if (arrayDN != null)
			{
				foreach (string dn in arrayDN)
				{
					// format should be DN@Switch
					if (!string.IsNullOrEmpty(dn) && (dn.IndexOf('@') > 0))
					{
						try
						{
							// Example: "7001@SW1" gives DN "7001" and Switch "SW1", while
							// "7001@SW1@B" gives Switch "SW1@B" because only the first '@' splits.
							string localDN = dn.Substring(0, dn.IndexOf('@'));
							string localSwitch = dn.Substring(dn.IndexOf('@') + 1);
							if (!string.IsNullOrEmpty(localDN) && !string.IsNullOrEmpty(localSwitch))
							{
								// The name must match the one BroadcastingModule registers the
								// protocol type under; with no lifetime manager, each resolve
								// yields a new instance.
								IBroadcastProtocol broadcasting = container.Resolve<IBroadcastProtocol>("Broadcasting");
								IBroadcastingProtocolEndPoint endpoint = broadcasting as IBroadcastingProtocolEndPoint;
								if (endpoint != null)
								{
									endpoint.DN = localDN;
									endpoint.Switch = localSwitch;
								}
							}

						}
						catch (Exception exc)
						{
							log.Error("BroadcastingProtocolManager Exception ", exc);
						}
					}
				}
			}
		}
	}
}
