/*
 * Gives typed, named access to the statistics module's settings, each kept under a string key in
 * the IConfigManager passed to the base Options constructor. CreateInstance builds the shared
 * Default object. Every getter asks the config manager again on each access, so nothing is cached
 * in this class. Read-only properties pass a fallback argument along with the key, and the four
 * writable ones store their value back as a string under the same key they read.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Statistics
{
    public class StatisticsOptions : Options
    {
        #region INSTANCE
        /// <summary>
        /// Gets the default configuration options.
        /// </summary>
        /// <value>The default options.</value>
        public static StatisticsOptions Default
        {
            get;
            private set;
        }

        /// <summary>
        /// Create options the default options to specified IConfigManager
        /// </summary>
        private StatisticsOptions(IConfigManager configManager) : base(configManager)
        {
        }
        /// <summary>
        /// Each call replaces Default with a new instance over the given manager; before the first
        /// call Default is null, so reading any option through it throws a NullReferenceException.
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            Default = new StatisticsOptions(theConfigManager);
        }
        #endregion INSTANCE


        #region PROPERTIES

        public string[] DisplayedKPIs
        {
            get
            {
                // Null is passed as the default argument, as for every other string-array option
                // in this class.
                return configManager.GetValueAsStringArray("kpi.displayed-kpis", null);
            }
        }

        public int KPIRefreshTime
        {
            get
            {
                // 10 is the fallback argument; CallCenterStatsRefreshTime uses the same value
                // under its own key.
                return configManager.GetValueAsInt("kpi.refresh-time", 10);
            }
        }

        public bool ShowAgentGroups
        {
            get
            {
                return configManager.GetValueAsBoolean("kpi.show-agent-groups", true);
            }
        }

        public string[] DisplayedStatistics
        {
            get
            {
                return configManager.GetValueAsStringArray("statistics.displayed-statistics", null);
            }
        }

        public string[] QueueIdsForStatistics
        {
            get
            {
                return configManager.GetValueAsStringArray("statistics.queues", null);
            }
        }

        public string[] RoutingPointIdsForStatistics
        {
            get
            {
                return configManager.GetValueAsStringArray("statistics.routing-points", null);
            }
        }

        public int CallCenterStatsRefreshTime
        {
            get
            {
                return configManager.GetValueAsInt("statistics.refresh-time", 10);
            }
        }

        public bool GadgetStatisticsShow
        {
            get
            {
                return configManager.GetValueAsBoolean("gadget-statistics.show", true);
            }
            set
            {
                // Stored as bool.ToString(), that is "True" or "False", under the key the getter
                // parses.
                configManager["gadget-statistics.show"] = value.ToString();
            }
        }

        public bool GadgetStatisticsIsTopmost
        {
            get
            {
                return configManager.GetValueAsBoolean("gadget-statistics.topmost", false);
            }
            set
            {
                configManager["gadget-statistics.topmost"] = value.ToString();
            }
        }

        public string GadgetStatisticsWindowLocation
        {
            get
            {
                // The "as" cast turns a stored value of another type into null instead of
                // throwing.
                return configManager["gadget-statistics.window-location"] as string;
            }
            set
            {
                // The value is stored as given, null included, with no format check.
                configManager["gadget-statistics.window-location"] = value;
            }
        }

        public string[] GadgetDisplayedKPIs
        {
            get
            {
                return configManager.GetValueAsStringArray("gadget-statistics.displayed-kpis", null);
            }
        }

        public string[] GadgetDisplayedCallCenterStatistics
        {
            get
            {
                return configManager.GetValueAsStringArray("gadget-statistics.displayed-call-center-statistics", null);
            }
        }

        public int NbTaggedStatisticsPerPage
        {
            get
            {
                // Out-of-range values are replaced by 5: a configured 0 or 11 gives 5, while 1
                // through 10 pass unchanged.
                int nbStatsPerPage = configManager.GetValueAsInt("gadget-statistics.nb-tagged-stats-per-page", 5);
                if (nbStatsPerPage < 1 || nbStatsPerPage > 10)
                {
                    nbStatsPerPage = 5;
                }
                return nbStatsPerPage;
            }
        }

        public string[] NonScrollingStats
        {
            get
            {
                return configManager.GetValueAsStringArray("gadget-statistics.non-scrolling-stats", null);
            }
            set
            {
                // Null is written as an empty string, so the key is overwritten rather than
                // keeping its earlier list.
                if (value == null)
                {
                    configManager["gadget-statistics.non-scrolling-stats"] = "";
                }
                else
                {
                    // Elements are joined with commas, e.g. {"Q1","Q2"} becomes "Q1,Q2", which the
                    // getter reads back from the same key.
                    configManager["gadget-statistics.non-scrolling-stats"] = String.Join(",", value);
                }
            }
        }

        public int NbMillisecondsBetweenStatsOpening
        {
            get
            {
                // 100 is the fallback argument passed with the key.
                return configManager.GetValueAsInt("statistics.nb-milliseconds-between-stats-opening", 100);
            }
        }
        #endregion PROPERTIES     

    }
}
