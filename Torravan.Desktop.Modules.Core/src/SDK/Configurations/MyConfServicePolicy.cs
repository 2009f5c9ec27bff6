/*
 * Answers the cache questions of IConfServicePolicy, and each answer depends only on the runtime
 * type of the object or query passed in. Link resolution and caching on save are enabled for
 * everything. Caching on retrieve, overwriting cached copies and consulting the cache for queries
 * are each limited to a fixed type list, so adding a configuration type to caching means editing
 * the matching method. The lists differ between methods, so a type cached on retrieve is not
 * necessarily overwritten or served from the cache.
 */
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    [ExcludeFromCodeCoverage]
    internal class MyConfServicePolicy : IConfServicePolicy
    {
        /// <summary>
        /// Whether or not the caller want to intentionally choose not to validate the
        /// object before it is saved. Note that we can't expose validateBeforeSave
        /// from the ConfServicePolicy because the low level ConfService also reads
        /// the same flag. If the caller sets ConfServicePolicy.ValidateBeforeSave = false
        /// but ConfService.ValidateBeforeSave = true (default), we'll currently
        /// miss validating an object that the caller expects to be validated.
        /// </summary>
        private bool validateBeforeSave = true;

        /// <summary>
        /// The setter stores only a changed value. The flag starts true, so validation stays on
        /// unless a caller turns it off.
        /// </summary>
        public Boolean ValidateBeforeSave
        {
            get
            {
                return validateBeforeSave;
            }
            set
            {
                if (validateBeforeSave != value)
                {
                    validateBeforeSave = value;
                }
            }
        }




        /// <summary>
        /// Any object type may have its links resolved through the cache; the type argument is
        /// ignored.
        /// </summary>
        public Boolean AttemptLinkResolutionThroughCache(CfgObjectType objectType)
        {
            return true;
        }




        /// <summary>
        /// Types outside this list are not cached when retrieved, although CacheOnSave accepts
        /// every object.
        /// </summary>
        public Boolean CacheOnRetrieve(ICfgObject obj)
        {
            if (obj is CfgTenant || obj is CfgHost || obj is CfgSwitch ||
                obj is CfgApplication || obj is CfgEnumerator || obj is CfgEnumeratorValue ||
                obj is CfgTransaction || obj is CfgScript || obj is CfgSwitch ||
                obj is CfgAgentLogin || obj is CfgPerson || obj is CfgPlace ||
                obj is CfgAgentGroup || obj is CfgDN || obj is CfgCallingList ||
                obj is CfgTableAccess || obj is CfgField || obj is CfgFormat ||
                obj is CfgSkill || obj is CfgPlaceGroup)
            {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Every saved object is cached regardless of type, unlike retrieval.
        /// </summary>
        public Boolean CacheOnSave(ICfgObject obj)
        {
            return true;
        }




        /// <summary>
        /// Returns false for several types that CacheOnRetrieve accepts, such as CfgTenant,
        /// CfgHost, CfgSwitch, CfgPlace, CfgAgentLogin and CfgCallingList. Retrieving one of those
        /// does not ask for an already cached copy to be overwritten.
        /// </summary>
        public Boolean OverwriteCachedVersionOnRetrieve(ICfgObject newObj)
        {
            if (newObj is CfgApplication)
            {
                return true;
            }
            else if (newObj is CfgEnumerator)
            {
                return true;
            }
            else if (newObj is CfgEnumeratorValue)
            {
                return true;
            }
            else if (newObj is CfgTransaction)
            {
                return true;
            }
            else if (newObj is CfgPerson)
            {
                return true;
            }
            else if (newObj is CfgAgentGroup)
            {
                return true;
            }
            else if (newObj is CfgScript)
            {
                return true;
            }
            else if(newObj is CfgScript)
            {
                return true;
            }
            else if(newObj is CfgSkill)
            {
                return true;
            }
            else if (newObj is CfgDN)
            {
                return true;
            }
            else if (newObj is CfgField)
            {
                return true;
            }else if (newObj is CfgPlaceGroup)
            {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Single-object retrieval consults the cache only for these query types.
        /// CfgEnumeratorQuery, which MediaController passes to RetrieveObject, is one of them.
        /// </summary>
        public Boolean QueryCacheOnRetrieve(ICfgQuery query)
        {
            if (query is CfgTenantQuery)
            {
                return true;
            }
            else if (query is CfgEnumeratorQuery)
            {
                return true;
            }
            else if (query is CfgEnumeratorValueQuery)
            {
                return true;
            }
            else if (query is CfgTransactionQuery)
            {
                return true;
            }
            else if (query is CfgScriptQuery)
            {
                return true;
            }
            else if (query is CfgSwitchQuery)
            {
                return true;
            }
            else if (query is CfgAgentLoginQuery)
            {
                return true;
            }
            else if (query is CfgPersonQuery)
            {
                return true;
            }
            else if (query is CfgPlaceQuery)
            {
                return true;
            }
            else if (query is CfgDNQuery)
            {
                return true;
            }
            else if (query is CfgHostQuery)
            {
                return true;
            }
            else if (query is CfgAgentGroupQuery)
            {
                return true;
            }
            else if (query is CfgSkillQuery)
            {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Multi-object retrieval uses a different list. CfgEnumeratorQuery, CfgSwitchQuery,
        /// CfgHostQuery, CfgAgentLoginQuery, CfgPlaceQuery and CfgSkillQuery return true above but
        /// false here. CfgCallingListQuery and CfgPlaceGroupQuery return true only here.
        /// CfgEnumeratorValueQuery, which MediaController passes to RetrieveMultipleObjects, is
        /// accepted.
        /// </summary>
        public Boolean QueryCacheOnRetrieveMultiple(ICfgQuery query)
        {
            if (query is CfgTenantQuery)
            {
                return true;
            }
            else if (query is CfgEnumeratorValueQuery)
            {
                return true;
            }
            else if (query is CfgAgentGroupQuery)
            {
                return true;
            }
            else if (query is CfgDNQuery)
            {
                return true;
            }
            else if (query is CfgPersonQuery)
            {
                return true;
            }
            else if (query is CfgCallingListQuery)
            {
                return true;
            }
            else if (query is CfgScriptQuery)
            {
                return true;
            }
            else if (query is CfgTransactionQuery)
            {
                return true;
            }
            else if (query is CfgPlaceGroupQuery)
            {
                return true;
            }
            return false;
        }
    }
}
