/*
 * Builds and caches a name-keyed dictionary of business attribute values from the configuration
 * server's "MediaType" enumerator, and maps a media name to its display name.
 * GetMediaControllerName fills the shared mediaControllerName field on demand. GetMediaDisplayName
 * reads that field, calling GetMediaControllerName first whenever the field is null or empty. Once
 * the field is filled, nothing in this class clears it, so it is reused for the object's lifetime;
 * an empty result is queried again on the next call.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    using System.Diagnostics;


    internal class MediaController : IMediaController
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IAgent agent;
        private readonly IConfigurationService configurationService;
        /// <summary>
        /// Lookup keyed by enumerator value Name. It is null until the first fetch and can hold a
        /// partial set if the fetch loop fails part-way.
        /// </summary>
        private IDictionary<string, IBusinessAttributeValue> mediaControllerName;

        public MediaController(
            IUnityContainer container,
            ILogger log,
            IConfigurationService configurationService,
            IAgent agent
        )
        {
            this.log = log.CreateChildLogger("MediaController");
            log.Debug("MediaController");
            this.container = container;
            this.agent = agent;
            this.configurationService = configurationService;
        }

        public IDictionary<string, IBusinessAttributeValue> GetMediaControllerName()
        {
            // Only a non-empty cache short-circuits. A disconnected server or a failed or empty
            // query leaves the dictionary empty, so every later call queries again.
            if (mediaControllerName != null && mediaControllerName.Count > 0)
            {
                return mediaControllerName;
            }

            var queryAttribute = new CfgEnumeratorQuery { TenantDbid = configurationService.WorkingTenant, Name = "MediaType" };
            // The field is replaced before querying, so on failure any entries added before the
            // exception stay in place and are returned.
            mediaControllerName = new Dictionary<string, IBusinessAttributeValue>();

            if (configurationService.IsConnected)
            {
                try
                {
                    // Two steps: first look up the enumerator itself, then use its DBID to fetch
                    // all its values. A null enumerator leaves the dictionary empty.
                    var enumerator = configurationService.RetrieveObject<CfgEnumerator>(queryAttribute);
                    if (enumerator != null)
                    {
                        var queryEnumeratorValue = new CfgEnumeratorValueQuery
                        {
                            EnumeratorDbid = enumerator.DBID,
                            TenantDbid = configurationService.WorkingTenant,
                        };

                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        }

                        ICollection<CfgEnumeratorValue> colEnumeratorValues =
                            configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(
                                queryEnumeratorValue);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                        }
                        foreach (var enumeratorValue in colEnumeratorValues)
                        {
                            var controllerName = container.Resolve<IBusinessAttributeValue>();
                            controllerName.Name = enumeratorValue.Name;
                            controllerName.DisplayName = enumeratorValue.DisplayName;
                            controllerName.Description = enumeratorValue.Description;
                            controllerName.BusinessAttributeName = "MediaType";

                            controllerName.GenerateDisplayNameAnnexValue(enumeratorValue.UserProperties,
                                configurationService.WorkingTenantName);

                            // Dictionary.Add throws ArgumentException on a duplicate Name. The
                            // catch below logs it, the values already added remain, and the later
                            // values are dropped.
                            mediaControllerName.Add(controllerName.Name, controllerName);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    log.Error("GetMediaControllerName: Exception", ex);
                }
            }
            else
            {
                log.Warn("GetMediaControllerName: the configuration server is not connected");
            }

            return mediaControllerName;
        }

        public string GetMediaDisplayName(string media)
        {
            Debug.WriteLine("[DisplayName] create MediaController.");
            if (mediaControllerName == null || mediaControllerName.Count == 0)
            {
                Debug.WriteLine("[DisplayName] create MediaController, initialize MediaController GetMediaControllerName().");
                mediaControllerName = GetMediaControllerName();
            }

            // Example: if "voice" maps to display name "Voice Calls", the result is "Voice Calls".
            // An unknown media such as "sms", or an entry whose value is null, returns the input
            // unchanged.
            if (mediaControllerName.ContainsKey(media))
            {
                var eValue = mediaControllerName[media];
                if (eValue != null)
                {
                    return eValue.DisplayName;
                }
            }
            return media;
        }
    }
}
