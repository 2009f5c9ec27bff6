/*
 * Builds and caches one server host object per configured host name, so every caller asking for
 * the same name shares a single instance. GetHost takes a configuration host, returns the cached
 * entry if one exists, and otherwise resolves a new host from the Unity container, fills in its
 * name and address, and records whether the name can be resolved through DNS. The cache dictionary
 * is the only shared state and is guarded by a lock for the whole lookup-or-create step.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Helper for a server host.
    /// </summary>
    internal class HostHelper : IHostHelper
    {
        /// <summary>
        /// log
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// The unity container
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// The hosts
        /// </summary>
        private Dictionary<string, IServerHost> hosts;

        /// <summary>
        /// Initializes a new instance of the <see cref="HostHelper" /> class.
        /// </summary>
        /// <param name="container">The unity container.</param>
        /// <param name="log">The logger.</param>
        public HostHelper(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("HostHelper");
            this.hosts = new Dictionary<string, IServerHost>();
        }

        /// <summary>
        /// Gets the host.
        /// </summary>
        /// <param name="cfgHost">The CFG host.</param>
        /// <returns></returns>
        public IServerHost GetHost(CfgHost cfgHost)
        {
            IServerHost host = null;
            if (cfgHost == null)
                return host;

            string hostName = cfgHost.Name;

            // The DNS lookup runs inside this lock, so concurrent callers wait until a new host
            // has been created and cached.
            lock (((ICollection)hosts).SyncRoot)
            {
                this.hosts.TryGetValue(hostName, out host);

                // A host created earlier is returned as is, with its stored resolve flag; the
                // lookup is not repeated.
                if (host == null)
                {
                    host = container.Resolve<IServerHost>();
                    host.Name = hostName;
                    host.Ip = cfgHost.IPaddress;
                    // With no configured address, the host counts as resolvable and no DNS query
                    // is made.
                    if (string.IsNullOrEmpty(host.Ip))
                    {
                        host.IsResolve = true;
                    }
                    else
                    {
                        try
                        {
                            // The lookup uses the host name, not the configured address; any
                            // returned address marks it resolvable, while an empty result or an
                            // exception marks it unresolvable.
                            IPAddress[] addrss = Dns.GetHostAddresses(host.Name);
                            if (addrss != null && addrss.Length > 0)
                            {
                                host.IsResolve = true;
                            }
                            else
                            {
                                host.IsResolve = false;
                            }
                        }
                        catch (Exception e)
                        {
                            this.log.Error("Impossible to resolve the host name '" + host.Name + "', Exception", e);
                            host.IsResolve = false;
                        }
                    }
                    // The host is cached whatever the lookup outcome, keyed by the same name used
                    // in the lookup above.
                    this.hosts[host.Name] = host;
                }
            }
            return host;
        }
    }
}
