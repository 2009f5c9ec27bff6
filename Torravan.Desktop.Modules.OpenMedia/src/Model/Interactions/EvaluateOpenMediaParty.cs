/*
 * Both lookups build a person query and pass it to one shared retrieval path. That path calls the
 * configuration service and turns any exception into a logged null result.
 */
using System;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Finds the configuration person behind a party of an open media interaction, by employee id
    /// or by DBID, in the working tenant. Null when not found or when the lookup fails.
    /// </summary>
    class EvaluateOpenMediaParty : IEvaluateOpenMediaParty
    {
        private readonly IConfigurationService configurationService;
        private readonly ILogger log;

        public EvaluateOpenMediaParty(IConfigurationService configurationService, ILogger log)
        {
            this.configurationService = configurationService;
            this.log = log.CreateChildLogger("EvaluateOpenMediaParty");
        }

        public CfgPerson EvaluteParty(string personId)
        {
            if (string.IsNullOrEmpty(personId))
                return null;
            // A null or empty id returns null before any query is sent. Otherwise the match is
            // scoped to the working tenant, read at call time.
            return Retrieve(new CfgPersonQuery { EmployeeId = personId, TenantDbid = configurationService.WorkingTenant });
        }

        public CfgPerson EvalutePartyFromDbid(string dbid)
        {
            int value;
            if (!int.TryParse(dbid, out value))
                return null;
            // This query sets no tenant. Text that is not a whole int, such as "12a", an empty
            // string or null, returns null without a lookup.
            return Retrieve(new CfgPersonQuery { Dbid = value });
        }

        private CfgPerson Retrieve(CfgPersonQuery query)
        {
            try
            {
                // A thrown exception and a person that is not found both give null, so callers
                // cannot tell them apart.
                return configurationService.RetrieveObject<CfgPerson>(query);
            }
            catch (Exception e)
            {
                log.Error("Retrieve CfgPerson, Exception", e);
                return null;
            }
        }
    }
}
