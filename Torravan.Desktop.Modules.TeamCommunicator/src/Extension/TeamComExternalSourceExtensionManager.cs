/*
 * Maps selector-filter strings to the external source extensions registered in the Unity
 * container. The first public call that passes its argument check runs Initialize, which under a
 * lock resolves every extension and records each nonempty filter for the first extension that
 * declares it. After that the public methods list the filters, test one filter, or return the
 * extension bound to it, all from that map.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.TeamCommunicator.Extension
{
    class TeamComExternalSourceExtensionManager : ITeamComExternalSourceExtensionManager
    {
        public TeamComExternalSourceExtensionManager(IUnityContainer container, ILogger log)
        {
            this.container = container;

            this.log = log.CreateChildLogger("TeamComExternalSourceExtensionManager");

            extensions = new Dictionary<string, ITeamComExternalSourceExtension>();
        }

        /// <summary>
        /// The flag is set only at the end, so if resolving or reading an extension throws, the
        /// next call tries again; entries added before the failure stay, and the ContainsKey check
        /// keeps them from being replaced.
        /// </summary>
        private void Initialize()
        {
            lock (initLock)
            {
                if (!initialized)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("Initialize");
                    }

                    // => read extension
                    //
                    List<ITeamComExternalSourceExtension> allExt = new List<ITeamComExternalSourceExtension>();

                    var reExt = container.ResolveAll<ITeamComExternalSourceExtension>();

                    if (reExt != null)
                    {
                        // => work with a Array
                        allExt.AddRange(reExt);

                        foreach (var oneExt in allExt)
                        {
                            if (oneExt.SelectorFilters != null)
                            {
                                foreach (var oneSelFilter in oneExt.SelectorFilters)
                                {
                                    // When two extensions declare the same filter the first one
                                    // resolved keeps it and the later one is ignored without a log
                                    // entry.
                                    if (!string.IsNullOrEmpty(oneSelFilter) && !extensions.ContainsKey(oneSelFilter))
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat(@"Add ITeamComSourceExtension '{0}/{1}'", oneSelFilter, oneExt.GetType());
                                        }

                                        extensions[oneSelFilter] = oneExt;
                                    }
                                }
                            }
                        }
                    }

                    // => complete
                    initialized = true;
                }
            }
        }

        /// <summary>
        /// Returns a new list, so the caller cannot change the map through it.
        /// </summary>
        public IList<string> GetSearchFilters()
        {
            Initialize();

            return extensions.Keys.ToList();
        }

        public bool IsSearchFilters(string searchFilter)
        {
            // A null or empty filter returns false without running Initialize.
            if (string.IsNullOrEmpty(searchFilter))
            {
                return false;
            }

            Initialize();

            return (extensions.Keys.Contains(searchFilter));
        }

        /// <summary>
        /// Returns null for an empty filter or one that no extension declares.
        /// </summary>
        public ITeamComExternalSourceExtension GetExtension(string searchFilter)
        {
            if (string.IsNullOrEmpty(searchFilter))
            {
                return null;
            }

            Initialize();

            if (extensions.ContainsKey(searchFilter))
            {
                return extensions[searchFilter];
            }

            return null;
        }


        Microsoft.Practices.Unity.IUnityContainer container;
        readonly Torravan.Platform.Commons.Logging.ILogger log;
        IDictionary<string, ITeamComExternalSourceExtension> extensions;    // key => selectorFilters, value => extension

        bool initialized;    // initialized ITeamComExternalSourceExtension

        object initLock = new object();
    }
}
