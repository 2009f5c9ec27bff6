/*
 * Base for configuration-cache query engines. It holds the cache storage that subclasses query, a
 * logger and a list of registered query filters, and leaves query matching and retrieval to
 * subclasses through four abstract members. Subclasses register filters with AddQueryFilter, which
 * stamps each one with an index string built from the engine's runtime type name and a counter
 * kept per instance.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
    internal abstract class ConfQueryEngineBase : IConfCacheQueryEngine
    {
        /// <summary>
        /// Filter key names, internal so that subclasses and other types in the assembly can use
        /// them.
        /// </summary>
        internal const string FilterDbid = "dbid";
        internal const string FilterTenantDbid = "tenant_dbid";
        internal const string FilterName = "name";
        internal const string FilterState = "state";
        internal const string FilterReadFolder = "read_folder_dbid";
        internal const string FilterObjectPath = "object_path";

        protected IConfCacheStorage storage;
        protected ILogger log;
        protected ArrayList loadedFilter;

        /// <summary>
        /// The logger is created before the filter-query flag is set. It is resolved from the
        /// global container, not from a parameter.
        /// </summary>
        public ConfQueryEngineBase(IConfCacheStorage storage, Boolean isEnableFilerQuery)
        {
            this.storage = storage;
            this.loadedFilter = new ArrayList();
            this.CreateLogger();
            IsEnableFilerQuery = isEnableFilerQuery;
        }

        public abstract bool CanExecute(ICfgQuery query);
        public abstract ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject;
        public abstract T RetrieveObject<T>(CfgObjectType type, int dbid) where T : ICfgObject;
        public abstract T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject;

        private string Name
        {
            // Uses the runtime type, so logs and filter indexes show the concrete subclass name.
            get { return GetType().Name; }
        }

        protected virtual Boolean IsEnableFilerQuery
        {
            get;
            set;
        }

        /// <summary>
        /// Add QueryHashtable Filter
        /// </summary>
        /// <param name="queryFilter"></param>
        protected void AddQueryFilter(QueryHashtable queryFilter)
        {
            // The index is assigned before the filter is stored and logged, so the log line
            // already shows it.
            queryFilter.Index = this.CreateIndexqueryFilter();
            this.loadedFilter.Add(queryFilter);

            if (this.log != null && this.log.IsInfoEnabled)
                this.log.InfoFormat("QueryEngine '{0}' adds Query Filter {1}", this.Name, queryFilter);
        }


        protected void TraceUseCacheRetrieveMultipleObjects(ICfgFilterBasedQuery queryFilter)
        {
            if (this.log != null && this.log.IsDebugEnabled)
                this.log.DebugFormat("RetrieveMultipleObjects: QueryEngine '{0}' uses cache for Query Filter\n{1}", this.Name, queryFilter);
        }

        private void CreateLogger()
        {
            // Builds the logger chain PSDK, then COM, then Cache from the logger manager in the
            // global container.
            ILoggerManager manager = ContainerAccessPoint.Container.Resolve<ILoggerManager>();
            ILogger p = manager.GetLogger("PSDK");
            ILogger c = p.CreateChildLogger("COM");
            this.log = c.CreateChildLogger("Cache");
        }

        private int lastIndex;
        /// <summary>
        /// create queryfilter with index
        /// </summary>
        /// <returns>index of query filter</returns>
        private string CreateIndexqueryFilter()
        {
            // The counter starts at zero for each instance, so an engine whose type is named X
            // produces X000, then X001. After 999 the D3 format widens to X1000.
            return string.Format("{1}{0:D3}", this.lastIndex++, this.Name);
        }
    }
}
