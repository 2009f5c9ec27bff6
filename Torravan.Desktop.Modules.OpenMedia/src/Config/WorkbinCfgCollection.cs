/*
 * Builds a sorted set of workbin descriptions keyed by CfgScript name for the logged-in agent and
 * for each monitored person. It does this once, at construction. The constructor first loads the
 * agent's agent groups and the place groups that hold the agent's place, because GetDefaultGroup
 * reads both while AddWorkbinInfos creates each WorkbinInfo from the configured option dictionary.
 * A bin already held under the same script name is reused and only gains media, so each script
 * yields one entry. Callers then read entries through Get, GetBins or tryToGetByScriptName.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Config
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using System.Collections;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;

    class WorkbinCfgCollection : IWorkbinCfgCollection
    {

        private readonly ILogger log;

        public List<CfgPerson> MonitoredAgents { get; set; }
        public List<CfgAgentGroup> AgentGroups { get; set; }
        public List<CfgPlaceGroup> PlaceGroups { get; set; }
        private SortedList<string, IWorkbinInfo> workbins;
        private IConfigurationService configurationService;
        private string type;
        private IAgent agent;

        /// <summary>
        /// Returns the configured workbin options, mapping each option key to a CfgScript name;
        /// AddWorkbinInfos reads it once per person.
        /// </summary>
        private Dictionary<string, string> getConfiguredBins_ex()
        {
            return WorkbinsOptions.Default.WorkbinsDisplayed_ex;
        }
        
        /// <summary>
        /// Chooses the default owner group for a new workbin from its type. Agent uses the person's
        /// EmployeeID, and both Place cases use the logged-in agent's place rather than cfgPerson.
        /// For the group types, the "default-group" option in the "interaction-workspace" user
        /// properties wins, then the first loaded group's name, then "" when the list is null or
        /// empty. For example, a failed place group query leaves PlaceGroups null, so a PlaceGroup
        /// bin with no option gets "".
        /// </summary>
        private string GetDefaultGroup(CfgPerson cfgPerson, WorkbinType theType)
        {
            switch (theType)
            {
                case WorkbinType.Agent:
                    return cfgPerson.EmployeeID;
                case WorkbinType.AgentGroup:
                    var defaultagentKV = cfgPerson.UserProperties["interaction-workspace"] as KeyValueCollection;
                    if (defaultagentKV != null && defaultagentKV.GetAsString("default-group") != null)
                        return defaultagentKV.GetAsString("default-group");
                    return AgentGroups == null || AgentGroups.Count == 0 ? "" : AgentGroups[0].GroupInfo.Name;
                case WorkbinType.Place:
                    return agent.Place.TechnicalPlaceName;
                case WorkbinType.PlaceGroup:
                    var defaultplaceKV = agent.Place.ConfPlace.UserProperties["interaction-workspace"] as KeyValueCollection;
                    if (defaultplaceKV != null && defaultplaceKV.GetAsString("default-group") != null)
                        return defaultplaceKV.GetAsString("default-group");
                    return PlaceGroups == null || PlaceGroups.Count == 0 ? "" : PlaceGroups[0].GroupInfo.Name;
                // AddWorkbinInfos does not catch this, so an unknown type ends in the
                // constructor's outer catch.
                default:
                    throw new Exception("System Error");
            }
        }

        /// <summary>
        /// Name is only logged and stored in type. The order matters: groups must be loaded before
        /// AddWorkbinInfos, because GetDefaultGroup reads AgentGroups and PlaceGroups. Any
        /// exception outside the place group query is logged and stops construction, leaving
        /// whatever bins were added so far.
        /// </summary>
        public WorkbinCfgCollection(string Name, IAgent agent, ILogger log, IConfigurationService configurationService)
        {
            log.DebugFormat("WorkbinCfgCollection {0}", Name);
            type = Name;
            this.agent = agent;
            
            this.log = log;
            try
            {
                MonitoredAgents = null;
                AgentGroups = null;
                PlaceGroups = null;
                this.configurationService = configurationService;
                this.workbins = new SortedList<string, IWorkbinInfo>();
                AgentGroups = agent.AgentGroupsForAgent;
                // The place group query has its own catch, so a failure only logs a warning and
                // leaves PlaceGroups null instead of stopping workbin loading.
                try
                {
                    CfgPlaceGroupQuery placegroupQuery = new CfgPlaceGroupQuery
                    {
                        TenantDbid = configurationService.WorkingTenant,
                        PlaceDbid = agent.Place.ConfPlace.DBID
                    };
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("RetrieveMultipleObjects Begin CfgPlaceGroup Place:{0}", placegroupQuery.PlaceDbid);
                    }
                    var FetchPlaceGroup = configurationService.RetrieveMultipleObjects<CfgPlaceGroup>(placegroupQuery);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("RetrieveMultipleObjects End CfgPlaceGroup Place:{0}", placegroupQuery.PlaceDbid);
                    }
                    if (FetchPlaceGroup != null)
                        PlaceGroups = FetchPlaceGroup.ToList();
                }
                catch (Exception ex)
                {
                    if (log.IsWarnEnabled)
                    {
                        log.Warn("WorkbinCfgCollection RetrieveMultipleObjects CfgPlaceGroup, Exception", ex);
                    }
                }
                // The agent's bins are added first. Monitored persons use the same option
                // dictionary, so bins already created are matched by script name and keep the
                // default group computed for the agent.
                AddWorkbinInfos(agent.ConfPerson);
                MonitoredAgents = agent.MonitoredCfgPersonAgents;

                foreach (CfgPerson person in MonitoredAgents)
                {
                    AddWorkbinInfos(person);
                }
            }
            catch (Exception ex)
            {
                log.Error("WorkbinCfgCollection, Exception", ex);
            }
        }

        /// <summary>
        /// Turns each option key with at least three dot-separated parts into a workbin; the second
        /// part names a media. For example, key "x.email.drafts" with value "DraftScript" has a
        /// third part that does not start with "displayed-columns". If no bin has that script yet,
        /// a WorkbinInfo is built, typed, given a default group, tagged with media "email" and
        /// added under its script name. Invalid bins are skipped and reported together in one
        /// warning after the loop.
        /// </summary>
        protected void AddWorkbinInfos(CfgPerson cfgPerson)
        {
            var logError = new StringBuilder();
            var dico = getConfiguredBins_ex();
            if (dico != null && dico.Count > 0)
            {
                foreach (var key in dico.Keys)
                {
                    WorkbinInfo wib = null;
                    var tab = key.Split('.');
                    if (tab != null && tab.Count() >= 3 && !tab[2].StartsWith("displayed-columns"))
                    {
                        bool found_script_name = false; 
                        IWorkbinInfo temp_wib;
                        // Reusing a bin with the same script name keeps one entry per script;
                        // SortedList.Add would throw on a duplicate name.
                        found_script_name = tryToGetByScriptName(dico[key] as string, out temp_wib);
                        if (found_script_name)
                        {
                            wib = temp_wib as WorkbinInfo;
                        }
                        if (wib == null)
                        {
                            wib = new WorkbinInfo(cfgPerson.GetTenantDBID().GetValueOrDefault(), dico[key] as string, key as string, log, this.configurationService);
                            // A bin is invalid when its script name is empty or its CfgScript is
                            // missing; it is not added, so the next person builds it again.
                            if (wib.isValid == false)
                            {
                                logError.Append(String.Format("\n\tWorkbin CfgScript is not configured or mis-configured\n\tWorkbin: {0}\n\tConfigureation option: {1}\n\tCfgScript:{2}", wib.DisplayName, wib.ConfigurationOption, wib.getScriptName()));
                                continue;
                            }
                            // setType must run before GetDefaultGroup, because the default group
                            // depends on the type detected from the script's view.
                            wib.setType();
                            wib.SetDefaultAgentGroup(GetDefaultGroup(cfgPerson, wib.getType()));
                        }
                        // Unknown media strings map to Workitem and only null maps to None, so a
                        // segment produced by Split always passes this check.
                        eMedia eMed = WorkbinInfo.StringMediaToEnumMedia(tab[1]);
                        if (eMed != eMedia.None)
                        {
                            wib.setMedia(tab[1]);
                        }
                        // Reused bins are already in the list; only new ones are added.
                        if (!found_script_name)
                        {
                            this.Add(wib.GetName(), wib);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(logError.ToString()))
                {
                    log.WarnFormat("Wrong or incomplete workbin configuration: {0}", logError.ToString());
                }
            }
        }

        /// <summary>
        /// SortedList.Add throws ArgumentException on a duplicate or null name. AddWorkbinInfos
        /// avoids both by matching script names first and by skipping invalid bins, which are the
        /// only ones with no name.
        /// </summary>
        public void Add(string name, IWorkbinInfo info)
        {
            workbins.Add(name, info);
        }
        /// <summary>
        /// The SortedList indexer throws KeyNotFoundException for an unknown name instead of
        /// returning null.
        /// </summary>
        public IWorkbinInfo Get(string Name)
        {
            return workbins[Name];
        }

        /// <summary>
        /// Scans every bin linearly and compares script names with ==, so the match is exact and
        /// case-sensitive; iw is null when nothing matches.
        /// </summary>
        public bool tryToGetByScriptName(string ScriptName, out IWorkbinInfo iw)
        {
            foreach (var w_info in workbins.Values)
            {
                if (w_info.getScriptName() == ScriptName)
                {
                    iw = w_info;
                    return true;
                }
            }
            iw = null;
            return false;
        }
        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers affect this
        /// collection.
        /// </summary>
        public SortedList<string, IWorkbinInfo> GetBins()
        {
            return workbins;
        }
    }
}
