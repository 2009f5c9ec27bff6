/*
 * Builds the list of callback types from a configuration business attribute whose name comes from
 * a module option. GetGMECallbackTypes looks up that enumerator in the working tenant and then
 * loads its values. It turns each enabled value whose "interaction-workspace" annex has a
 * non-empty service name into a callback type, with a slot duration, a formatted display name and
 * extra context pairs. The list is sorted and the position of the default entry is recorded.
 * ErrorCode is moved forward before each stage, so an empty or failing stage leaves the code that
 * names it.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    internal class GMECallbackTypeManager : IGMECallbackTypeManager
    {
        /// <summary>
        /// Used to resolve fresh response, callback type and display formatter instances on each
        /// call.
        /// </summary>
        protected readonly IUnityContainer container;
        protected IConfigurationService configurationService;
        protected ILogger log;

        public GMECallbackTypeManager(IUnityContainer container, IConfigurationService configurationService, ILogger log)
        {
            this.container = container;
            this.configurationService = configurationService;
            // The field holds a child logger for this class, separate from the logger passed in.
            this.log = log.CreateChildLogger("GMECallbackTypeManager");

            if (log.IsDebugEnabled)
            {
                log.Debug("GMECallbackTypeManager()");
            }
        }

        /// <summary>
        /// Fixed option key, used here only in the debug message that reports the attribute name.
        /// </summary>
        public string OptionName
        {
            get 
            { 
                return  "callback.callback-types-business-attribute"; 
            }
        }

        /// <summary>
        /// Name of the business attribute (enumerator) that lists the callback types, taken from
        /// the module options.
        /// </summary>
        public string BusinessAttribute
        {
            get 
            {
                return GMECallbackOptions.Default.GMECallbackCallbackTypesBusinessAttribute;
            }
        }

        public IGMECallbackTypeResponse GetGMECallbackTypes()
        {
            IGMECallbackTypeResponse response = container.Resolve<IGMECallbackTypeResponse>();
            // Starting code; a ProtocolException later resets it to this same value.
            response.ErrorCode = IGMECallbackTypeResponseError.ConfigServerNoConnected;

            string name = OptionName;
            string businessAttribute = BusinessAttribute;

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("the value of option {0} is {1}", name, businessAttribute);
            }

            try
            {
                // Stays as OptionEmpty if the attribute name is null or empty, and nothing is
                // queried.
                response.ErrorCode = IGMECallbackTypeResponseError.OptionEmpty;
                if (!string.IsNullOrEmpty(businessAttribute))
                {
                    string KVPairRouteHTTPServerURL = "callback.service-name";
                    string KVPairTimeSlotDuration = "callback.time-slot-duration";
                    string keyWords = "callback.keys.";
                    // Length of the "callback.keys." prefix, 14. For the key
                    // "callback.keys.region", the context key becomes "region".
                    int startIndex = keyWords.Length;

                    CfgEnumeratorQuery query = new CfgEnumeratorQuery();
                    query.TenantDbid = configurationService.WorkingTenant;
                    query.Name = businessAttribute;

                    // Stays as BusinessAttributeNotFound if no enumerator of that name exists in
                    // the working tenant.
                    response.ErrorCode = IGMECallbackTypeResponseError.BusinessAttributeNotFound;
                    CfgEnumerator attribute = configurationService.RetrieveObject<CfgEnumerator>(query);
                    if (attribute != null)
                    {
                        CfgEnumeratorValueQuery queryEnumeratorValue = new CfgEnumeratorValueQuery();
                        queryEnumeratorValue.EnumeratorDbid = attribute.DBID;
                        queryEnumeratorValue.TenantDbid = configurationService.WorkingTenant;

                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        }

                        ICollection<CfgEnumeratorValue> retCollection = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(queryEnumeratorValue);

                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                        }

                        // Stays as BusinessAttributeIsEmpty if the enumerator has no values.
                        response.ErrorCode = IGMECallbackTypeResponseError.BusinessAttributeIsEmpty;
                        if (retCollection.Count > 0)
                        {
                            List<IGMECallbackType> result = new List<IGMECallbackType>();
                            // The list is attached before the loop, so the response carries it
                            // even if every value is skipped.
                            response.GMECallbackTypes = result;

                            // Stays as BusinessAttributeValuesAreDisables only if no value is in
                            // the enabled state.
                            response.ErrorCode = IGMECallbackTypeResponseError.BusinessAttributeValuesAreDisables;
                            IGMECallbackType callbackType = null;
                            string displayName = string.Empty;
                            IGMECallbackType callbackTypeDefault = null;

                            foreach (CfgEnumeratorValue current in retCollection)
                            {
                                if (current.State != CfgObjectState.CFGEnabled)
                                {
                                    continue;
                                }
                                // Set as soon as any enabled value is seen, before its annex is
                                // checked. So No can come back with an empty list when every
                                // enabled value lacks a usable service name.
                                response.ErrorCode = IGMECallbackTypeResponseError.No;
                                // A value is kept only if it has an "interaction-workspace" annex
                                // section. If that section is present but empty or not a
                                // collection, the value is skipped without a log message.
                                if (current.UserProperties != null && current.UserProperties.Count > 0 && current.UserProperties.ContainsKey("interaction-workspace"))
                                {
                                    KeyValueCollection interaction_workspace = current.UserProperties["interaction-workspace"] as KeyValueCollection;
                                    if (interaction_workspace != null && interaction_workspace.Count > 0)
                                    {
                                        if (interaction_workspace.ContainsKey(KVPairRouteHTTPServerURL))
                                        {
                                            string serviceName = interaction_workspace.GetAsString(KVPairRouteHTTPServerURL);
                                            if (!string.IsNullOrEmpty(serviceName))
                                            {
                                                callbackType = container.Resolve<IGMECallbackType>();
                                                callbackType.CallbackType = current.Name;

                                                // Default slot duration. If the option is missing,
                                                // null or not a valid int (for example "abc" or a
                                                // number past int range), int.Parse's exception is
                                                // logged and 15 is kept.
                                                int duration = 15;
                                                if (interaction_workspace.ContainsKey(KVPairTimeSlotDuration))
                                                {
                                                    try
                                                    {
                                                        string s = interaction_workspace.GetAsString(KVPairTimeSlotDuration);
                                                        if (s != null)
                                                        {
                                                            duration = int.Parse(s);;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Warn("Exception while getting time-slot-duration of callback type "
                                                            + callbackType.CallbackType + ":" + ex);
                                                    }
                                                }
                                                callbackType.TimeSlotDuration = duration;

                                                // The formatter builds the label from the value's
                                                // name, display name, description, parent attribute
                                                // and annex. It is released right after its string
                                                // is read.
                                                Core.DisplayFormat.IFormattedCfgBusinessAttribute attr =
                                                    container.Resolve<Core.DisplayFormat.IFormattedCfgBusinessAttribute>();
                                                attr.Name = current.Name;
                                                attr.DisplayName = current.DisplayName;
                                                attr.Description = current.Description;
                                                attr.Parent = businessAttribute;

                                                KeyValueCollection annex = current.UserProperties;
                                                attr.AnnexValue = attr.GetAnnexValue(annex);

                                                displayName = attr.FormattedString;

                                                attr.Release();

                                                // Falls back to the raw value name when the
                                                // formatter gives an empty label.
                                                if (string.IsNullOrEmpty(displayName))
                                                {
                                                    displayName = current.Name;
                                                }
                                                callbackType.DisplayName = displayName;

                                                callbackType.ServiceName = serviceName;

                                                // Copies each "callback.keys.*" annex entry into
                                                // BusinessContextData, with the prefix removed. The
                                                // bare prefix "callback.keys." fails the length
                                                // check and is ignored.
                                                foreach (string key in interaction_workspace.Keys)
                                                {
                                                    if (key.StartsWith(keyWords) && key.Length > startIndex)
                                                    {
                                                        string str = key.Substring(startIndex);
                                                        // Keys whose remainder starts with "_" are logged
                                                        // and dropped. For example, "callback.keys._id" adds
                                                        // nothing.
                                                        if (str.StartsWith("_"))
                                                        {
                                                            log.Warn("KVPairs ["
                                                                + str + ": " + interaction_workspace[key]
                                                                + "] defined for callback type '" + displayName
                                                                + "' is NOT valid to be attached to the (re-)schedule request as business context of this callback type. Key can't start with '_', KVPairs is ignored.");
                                                        }
                                                        else
                                                        {
                                                            // Created on the first accepted key only, so it
                                                            // stays null for types with no context pairs.
                                                            if (callbackType.BusinessContextData == null)
                                                            {
                                                                callbackType.BusinessContextData= new KeyValueCollection();
                                                            }
                                                            callbackType.BusinessContextData.Add(str, interaction_workspace[key]);
                                                        }
                                                    }
                                                }
                                                result.Add(callbackType);
                                                // If more than one value is flagged as default, the
                                                // last one seen in the loop becomes
                                                // callbackTypeDefault. Earlier ones still keep
                                                // IsDefault set to true.
                                                if (current.IsDefault == CfgFlag.CFGTrue)
                                                {
                                                    callbackType.IsDefault = true;
                                                    callbackTypeDefault = callbackType;
                                                }
                                            }
                                            else
                                            {
                                                log.Info("interaction-workspace Annex of Callback Type " + current.Name + " has no service-name value!");
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            log.Info("interaction-workspace Annex of Callback Type " + current.Name + " has no service-name key!");
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    log.Info("Callback Type " + current.Name + " has no interaction-workspace Annex!");
                                    continue;
                                }
                            }

                            // sort and re-define the DefaultIndex
                            result.Sort();
                            // The index is looked up after sorting because sorting moves entries.
                            // If no default was flagged, DefaultIndex is not assigned here.
                            if (callbackTypeDefault != null)
                            {
                                response.DefaultIndex = result.IndexOf(callbackTypeDefault);
                            }
                            else
                            {
                                log.Info("No Callback Type defined as default!");
                            }
                        }
                    }
                }
            }
            catch (ProtocolException e)
            {
                // Any protocol failure while querying configuration reports the server as not
                // connected, whatever stage had been reached.
                response.ErrorCode = IGMECallbackTypeResponseError.ConfigServerNoConnected;
                log.WarnFormat("GetFromNumber: Connection Config Server Exception: {0}", e.Message);
            }
            catch (Exception e)
            {
                // Other exceptions leave ErrorCode at the stage reached and the list as far as it
                // was filled. A response is still returned.
                log.Error("GetFromNumber Exception", e);
            }
            return response;
        }
    }
}
