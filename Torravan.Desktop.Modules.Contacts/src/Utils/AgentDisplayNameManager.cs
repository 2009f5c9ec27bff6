using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

namespace Torravan.Desktop.Modules.Contacts.Utils
{
    /// <summary>
    /// Resolves and caches agent display names
    /// </summary>
    internal class AgentDisplayNameManager : IAgentDisplayNameManager
    {
        /// <summary>
        /// The logger
        /// </summary>
        private ILogger log;

        /// <summary>
        /// An instance of IUnityContainer
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// IConfigurationService object
        /// </summary>
        private readonly IConfigurationService configurationService = null;

        /// <summary>
        /// Dictionary: DBID, AgentDisplayName
        /// </summary>
        private IDictionary<string, IFormattedCfgAgent> agentDisplayNameFromDbid;

        /// <summary>
        /// Dictionary: EmployeeId, AgentDisplayName
        /// </summary>
        private IDictionary<string, IFormattedCfgAgent> agentDisplayNameFromEmployeeId;

        /// <summary>
        /// Dictionary Lock
        /// </summary>
        private object synchroDictionary = null;


        /// <summary>
        /// The constructor of the AgentDisplayNameManager
        /// </summary>
        /// <param name="container"></param>
        /// <param name="log"></param>
        /// <param name="configurationService"></param>
        public AgentDisplayNameManager(IUnityContainer container, ILogger log, IConfigurationService configurationService)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AgentDisplayNameManager");
            this.configurationService = configurationService;

            agentDisplayNameFromDbid = new Dictionary<string, IFormattedCfgAgent>();
            agentDisplayNameFromEmployeeId = new Dictionary<string, IFormattedCfgAgent>();
            // One lock guards both dictionaries, so a cache check and the insert that follows a
            // miss cannot interleave with another lookup.
            synchroDictionary = new object();

        }

        /// <summary>
        /// Get the DisplayName from a Dbid
        /// </summary>
        /// <param name="dbid"></param>
        /// <returns>DisplayName or null if not found</returns>
        public string GetAgentDisplayNameFromDbid(string dbid)
        {
            return GetAgentDisplayName(AgentDisplayNameSource.Dbid, dbid);
        }

        /// <summary>
        /// Get the DisplayName from an EmployeedId
        /// </summary>
        /// <param name="employeedId"></param>
        /// <returns>DisplayName or null if not found</returns>
        public string GetAgentDisplayNameFromEmployeedId(string employeedId)
        {
            return GetAgentDisplayName(AgentDisplayNameSource.EmployeeId, employeedId);
        }

        /// <summary>
        /// Get the DisplayName from a Dbid or an EmployeedId
        /// </summary>
        /// <param name="source"></param>
        /// <param name="id"></param>
        /// <returns>DisplayName or null if not found</returns>
        private string GetAgentDisplayName(AgentDisplayNameSource source, string id)
        {
            // A null id returns null without taking the lock; an empty id falls through to a
            // lookup that returns null.
            if (id == null) return null;

            // The config server query runs while the lock is held, so concurrent lookups wait; a
            // second caller for the same id then finds the entry cached instead of querying again.
            lock (synchroDictionary)
            {
                switch (source)
                {
                    case AgentDisplayNameSource.Dbid:
                        if (agentDisplayNameFromDbid.ContainsKey(id)) return agentDisplayNameFromDbid[id].FormattedString;
                        break;
                    case AgentDisplayNameSource.EmployeeId:
                        if (agentDisplayNameFromEmployeeId.ContainsKey(id)) return agentDisplayNameFromEmployeeId[id].FormattedString;
                        break;
                }

                CfgPerson person = null;
                string agentDisplayName = null;
                switch (source)
                {
                    case AgentDisplayNameSource.Dbid:
                        person = EvalutePartyFromDbid(id);
                        break;
                    case AgentDisplayNameSource.EmployeeId:
                        person = EvalutePartyFromEpmployeeId(id);
                        break;
                }

                // Misses are not cached, so an id that is not found is queried again on every
                // call.
                if (person == null) return agentDisplayName;

                // someone is found from result
                IFormattedCfgAgent formattedAgent = container.Resolve<IFormattedCfgAgent>();
                formattedAgent.LastName = person.LastName;
                formattedAgent.FirstName = person.FirstName;
                formattedAgent.EmployeeId = person.EmployeeID;
                formattedAgent.UserName = person.UserName;

                // insert the display name to the dictionary
                if (!string.IsNullOrEmpty(person.EmployeeID))
                {
                    // An empty EmployeeID is not indexed, so that person is never served from the
                    // employee id cache.
                    agentDisplayNameFromEmployeeId[person.EmployeeID] = formattedAgent;
                }
                // Both caches get the same entry, so a lookup by employee id also serves later
                // lookups by DBID. The key uses invariant digits, so DBID 1024 becomes "1024".
                agentDisplayNameFromDbid[person.DBID.ToString(CultureInfo.InvariantCulture)] = formattedAgent;
                agentDisplayName = formattedAgent.FormattedString;
                return agentDisplayName;
            }
        }

        /// <summary>
        /// Search for a person in Config Server
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        private CfgPerson EvalutePartyFromEpmployeeId(string personId)
        {
            // Returns null when not connected, without logging; exceptions are logged and also end
            // as null, which the caller treats as not found.
            if (string.IsNullOrEmpty(personId)) return null;

            try
            {
                // if we are connected to Configserver request the party list
                if (configurationService.IsConnected)
                {
                    var queryPerson = new CfgPersonQuery();
                    queryPerson.EmployeeId = personId;
                    // Query is limited to the working tenant, so people in other tenants are not
                    // found.
                    queryPerson.TenantDbid = configurationService.WorkingTenant;
                    return configurationService.RetrieveObject<CfgPerson>(queryPerson);
                }
            }
            catch (Exception e)
            {
                log.Error("EvalutePartyFromEpmployeeId  PersonId'" + personId + "', Exception", e);
            }
            return null;
        }

        /// <summary>
        /// Search for a person in Config Server
        /// </summary>
        /// <param name="dbid"></param>
        /// <returns></returns>
        private CfgPerson EvalutePartyFromDbid(string dbid)
        {
            if (string.IsNullOrEmpty(dbid)) return null;

            int idDbid = 0;
            try
            {
                // Text that is not a valid Int32, such as "abc" or the overflowing "3000000000",
                // becomes 0, and 0 is treated as not found.
                idDbid = Int32.Parse(dbid, CultureInfo.InvariantCulture);
            }
            catch
            {
                idDbid = 0;
            }
            if (idDbid == 0) return null;

            try
            {
                // if we are connected to Configserver request the party list
                if (configurationService.IsConnected)
                {
                    var queryPerson = new CfgPersonQuery();
                    queryPerson.Dbid = idDbid;
                    // Query is limited to the working tenant, so a DBID from another tenant is not
                    // found.
                    queryPerson.TenantDbid = configurationService.WorkingTenant;
                    return configurationService.RetrieveObject<CfgPerson>(queryPerson);
                }
            }
            catch (Exception e)
            {
                log.Error("EvalutePartyFromDbid  dbid'" + dbid + "', Exception", e);
            }
            return null;
        }

    }
}
