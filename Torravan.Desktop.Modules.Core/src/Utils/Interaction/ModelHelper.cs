/*
 * Builds interaction-scoped configuration and disposition-code models from services resolved out
 * of the Unity container. GetContextualConfigManager layers an interaction's attached data, plus
 * any override options selected by a key in that data, onto a clone of the shared config manager.
 * GetCoreOptions turns a config manager into options, and GetDispositionCode uses such options to
 * load the configured business attribute and its values and build a disposition code with exactly
 * one entry pre-selected or "None". The OverrideValue stored on the resolved "ConfigAttachedData"
 * dictionary is state that decides whether later calls reapply the override options.
 */
using System;
using System.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Utils.Interaction
{
    public static class ModelHelper
    {
        /// <summary>
        /// With no attached data, the shared config manager is returned unchanged. Otherwise a
        /// clone named "Interaction" is returned, with the attached-data dictionary layered after
        /// "ConfigTasks".
        /// </summary>
        public static IConfigManager GetContextualConfigManager(IUnityContainer container, KeyValueCollection attachedDataCollection)
        {
            IConfigManager configManager = container.Resolve<IConfigManager>();
            if (attachedDataCollection != null)
            {
                // This named dictionary is the layer inserted into the clone at the end, whether
                // or not it implements IConfigAttachedData.
                var cfgAttachedData = container.Resolve<IConfigDictionary>("ConfigAttachedData");
                // A new empty collection is assigned before the comparison below, so the key loop
                // at 308 only ever sees keys that have not yet been set from the override options.
                var keyValueCollection = new KeyValueCollection();
                // If the resolved dictionary does not implement IConfigAttachedData, no attached
                // data or override options are set on it, but it is still layered into the clone.
                var configAttachedData = cfgAttachedData as IConfigAttachedData;

                if (configAttachedData != null)
                {
                    // Each call replaces AttachedData, so a collection set by an earlier call is
                    // no longer referenced here.
                    configAttachedData.AttachedData = keyValueCollection;
                    // The override key name comes from the shared default options, not from the
                    // caller's configuration manager.
                    configAttachedData.OverrideKey = CoreOptions.Default.InteractionOverWriteOptions;
                    var configAttributeDataManager = container.Resolve<IConfigAttachedDataManager>();

                    // Override options are applied only when the attached data has the override
                    // key and its value differs from the one stored on the shared config
                    // dictionary. Repeated calls with the same value skip reapplying.
                    if (attachedDataCollection.ContainsKey(configAttachedData.OverrideKey)
                        && attachedDataCollection.GetAsString(configAttachedData.OverrideKey) != configAttachedData.OverrideValue)
                    {
                        var rules = new ArrayList();
                        string overwriteValue = attachedDataCollection.GetAsString(configAttachedData.OverrideKey);
                        // Storing the value before applying the options is what lets a later call
                        // with the same value skip this whole block.
                        configAttachedData.OverrideValue = overwriteValue;

                        // The override value selects a named set of options; each of its keys is a
                        // candidate to set on the attached-data dictionary.
                        var overwriteOptions = configAttributeDataManager.OverwriteOptions(overwriteValue);
                        // Starts with every override key. Keys handled in the loop below are
                        // removed, so the second loop adds only the remaining ones.
                        rules = new ArrayList(overwriteOptions.AllKeys);
                        string[] configAttachedDataKeys = configAttachedData.AttachedData.AllKeys;

                        // Keys already present in AttachedData are reconciled first: removed,
                        // updated, or left untouched when the value is already equal.
                        foreach (string configAttachedDataKey in configAttachedDataKeys)
                        {
                            string overwriteKeyValue = overwriteOptions.GetAsString(configAttachedDataKey);
                            // A key with no value in the override options is removed rather than
                            // kept.
                            if (overwriteKeyValue == null)
                            {
                                cfgAttachedData.RemoveImpl(configAttachedDataKey);
                            }
                            else
                            {
                                // Example: an existing key "a" holding "1" with override value "2"
                                // is set to "2"; with override value "1" nothing is written, but
                                // in both cases "a" drops out of rules.
                                if (overwriteKeyValue != configAttachedData.AttachedData.GetAsString(configAttachedDataKey))
                                {
                                    cfgAttachedData.SetValueImpl(configAttachedDataKey, overwriteKeyValue);
                                }

                                // Removing the key here keeps the second loop from setting it a
                                // second time.
                                rules.Remove(configAttachedDataKey);
                            }
                        }

                        // Only override keys not already in the attached data remain. Example:
                        // override keys {"a","b"} with "a" handled above leave just "b". A null
                        // value here is skipped instead of removed.
                        foreach (string rule in rules)
                        {
                            string overwriteKeyValue = overwriteOptions.GetAsString(rule);
                            if (overwriteKeyValue != null)
                            {
                                cfgAttachedData.SetValueImpl(rule, overwriteKeyValue);
                            }
                        }
                    }
                }

                // The clone is built on every call with non-null attached data, even when no
                // override options were applied.
                configManager = configManager.Clone("Interaction").InsertAfter(cfgAttachedData, "ConfigTasks");
            }

            return configManager;
        }

        /// <summary>
        /// The container is not used. A null config manager yields the shared default options
        /// rather than a new instance.
        /// </summary>
        public static CoreOptions GetCoreOptions(IUnityContainer container, IConfigManager configManager)
        {
            CoreOptions coreOptions = CoreOptions.Default;

            if (configManager != null)
            {
                // The options are built from the given manager, so passing the contextual manager
                // from the method above yields interaction-specific values.
                coreOptions = CoreOptions.CreateNewInstance(configManager);
            }

            return coreOptions;
        }

        /// <summary>
        /// Returns null when no business attribute is configured, when it is not found or has no
        /// values, or when any exception occurs. Failures are logged, not thrown.
        /// </summary>
        public static IDispositionCode GetDispositionCode(IUnityContainer container, KeyValueCollection attachedDataCollection, CoreOptions coreOptions)
        {
            IDispositionCode dispositionCode = null;

            try
            {
                // A null or empty attribute name skips all lookups and returns null without
                // logging anything.
                var businessAttributeName = coreOptions.InteractionDispositionValueBusinessAttribute;
                if (!string.IsNullOrEmpty(businessAttributeName))
                {
                    // Find the Enumerator
                    var config =
                        container.Resolve<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>();
                    // The business attribute is looked up as a configuration enumerator by name,
                    // scoped to the working tenant.
                    var queryEnumeratorByName = new CfgEnumeratorQuery();
                    queryEnumeratorByName.TenantDbid = config.WorkingTenant;
                    queryEnumeratorByName.Name = coreOptions.InteractionDispositionValueBusinessAttribute;
                    var enumeratorFromConfig = config.RetrieveObject<CfgEnumerator>(queryEnumeratorByName);

                    if (enumeratorFromConfig != null)
                    {
                        // Retrieve EnumeratorValue for enumerator
                        var cfgApplicationQuery = new CfgEnumeratorValueQuery();
                        // Values are fetched by the enumerator's DBID within the same tenant.
                        cfgApplicationQuery.EnumeratorDbid = enumeratorFromConfig.DBID;
                        cfgApplicationQuery.TenantDbid = config.WorkingTenant;
                        var enumeratorValues = config.RetrieveMultipleObjects<CfgEnumeratorValue>(cfgApplicationQuery);

                        // An attribute with zero values is logged as empty and leaves the result
                        // null.
                        if (enumeratorValues.Count > 0)
                        {
                            // The formatted label is read from this helper before it is released,
                            // so only the resulting string outlives the release call.
                            var businessAttribute = container.Resolve<IFormattedCfgBusinessAttribute>();
                            businessAttribute.Name = enumeratorFromConfig.Name;
                            businessAttribute.DisplayName = enumeratorFromConfig.DisplayName;
                            businessAttribute.Description = enumeratorFromConfig.Description;
                            businessAttribute.AnnexValue = businessAttribute.GetAnnexValue(enumeratorFromConfig.UserProperties);
                            string formattedString = businessAttribute.FormattedString;
                            businessAttribute.Release();
                            dispositionCode = container.Resolve<IDispositionCode>();
                            dispositionCode.Label = formattedString;

                            // This key name is also used below to read the currently chosen value
                            // from the attached data.
                            dispositionCode.CodeKeyName = coreOptions.InteractionDispositionDispositionCodeKeyName;
                            dispositionCode.IsMandatory = coreOptions.InteractionDispositionCodeIsMandatory;
                            // Both email flags are reset, then set from the configured actions by
                            // case-insensitive comparison. For example, {"Transfer"} sets only the
                            // transfer flag.
                            dispositionCode.IsMandatoryOnTransferEmailAction = false;
                            dispositionCode.IsMandatoryOnForwardEmailAction = false;
                            string[] mandatoryForEmailActions = coreOptions.InteractionDispositionEmailMandatoryActions;
                            foreach (string action in mandatoryForEmailActions)
                            {
                                // Action names other than transfer and forward are ignored.
                                if (action.ToLowerInvariant() == "transfer")
                                {
                                    dispositionCode.IsMandatoryOnTransferEmailAction = true;
                                }
                                else if (action.ToLowerInvariant() == "forward")
                                {
                                    dispositionCode.IsMandatoryOnForwardEmailAction = true;
                                }
                            }
                            dispositionCode.UseConnectionId = coreOptions.InteractionDispositionCodeUseConnectionId;
                            dispositionCode.IsReadOnlyOnIdle = coreOptions.InteractionDispositionCodeIsReadOnlyOnIdle;
                            dispositionCode.UseAttachedData = coreOptions.InteractionDispositionCodeUseAttachedData;

                            // The "None" entry is always first in the list and is selected when
                            // nothing else is.
                            var emptyValue = container.Resolve<IDispositionCodeValueNone>();
                            // The "None" entry has an empty name; its visible text comes from the
                            // dictionary key through its Text target.
                            emptyValue.Initialize();
                            emptyValue.DictionaryKey = "Windows.Common.Label.None";
                            emptyValue.DictionaryTarget = "Text";
                            emptyValue.Name = "";
                            dispositionCode.ListOfDispositionCodeValue.Add(emptyValue);

                            bool isSelectedValue = false;
                            string dispositionCodeValueFromAttachedData = null;
                            // With null attached data the lookup is skipped and the value stays
                            // null, so default selection applies.
                            if (attachedDataCollection != null)
                            {
                                dispositionCodeValueFromAttachedData = attachedDataCollection.GetAsString(dispositionCode.CodeKeyName);
                            }
                            // Disabled values are skipped. Values keep the order returned by the
                            // configuration query.
                            foreach (CfgEnumeratorValue enumeratorValue in enumeratorValues)
                            {
                                // Values whose state is not enabled are neither listed nor
                                // selectable.
                                if (enumeratorValue.State == CfgObjectState.CFGEnabled)
                                {
                                    var dispositionCodeValue = container.Resolve<IDispositionCodeValue>();
                                    dispositionCodeValue.Name = enumeratorValue.Name;
                                    dispositionCodeValue.DisplayName = enumeratorValue.DisplayName;
                                    dispositionCodeValue.Description = enumeratorValue.Description;
                                    dispositionCodeValue.Path = enumeratorValue.ObjectPath;
                                    dispositionCodeValue.BusinessAttributeName = coreOptions.InteractionDispositionValueBusinessAttribute;
                                    // IsDefault is true only for CFGTrue; any other flag value
                                    // counts as not default.
                                    dispositionCodeValue.IsDefault = enumeratorValue.IsDefault == CfgFlag.CFGTrue;
                                    dispositionCodeValue.Initialize();
                                    // Display name and annex are generated after Initialize, from
                                    // the value's user properties and the working tenant name.
                                    dispositionCodeValue.GenerateDisplayNameAnnexValue(enumeratorValue.UserProperties, config.WorkingTenantName);
                                    dispositionCode.ListOfDispositionCodeValue.Add(dispositionCodeValue);
                                    // With no value in attached data, only the first value marked
                                    // default is selected.
                                    if (String.IsNullOrEmpty(dispositionCodeValueFromAttachedData))
                                    {
                                        // Example: values A and B both marked default and no
                                        // attached value: A is selected and B is not, because
                                        // isSelectedValue is already true.
                                        if (dispositionCodeValue.IsDefault && !isSelectedValue)
                                        {
                                            dispositionCodeValue.IsSelected = true;
                                            isSelectedValue = true;
                                        }
                                    }
                                    else
                                    {
                                        // A value from attached data must match a value name
                                        // exactly, including case. If no enabled value matches,
                                        // "None" is selected.
                                        if (dispositionCodeValueFromAttachedData.Equals(dispositionCodeValue.Name, StringComparison.Ordinal))
                                        {
                                            // When an attached value is present, default flags are
                                            // ignored. Example: attached "B" with A marked default
                                            // selects B only. This branch does not check
                                            // isSelectedValue, so every enabled value whose name
                                            // equals the attached value is selected.
                                            dispositionCodeValue.IsSelected = true;
                                            isSelectedValue = true;
                                        }
                                    }
                                }
                            }

                            // Reached when no enabled value is default and no attached value is
                            // given, or when the attached value matched no enabled name.
                            if (!isSelectedValue)
                            {
                                emptyValue.IsSelected = true;
                            }
                        }
                        else
                        {
                            // The logger comes from the global container access point, not the
                            // container passed in; a null child logger suppresses the message.
                            var log = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Platform.Commons.Logging.ILogger>().CreateChildLogger("ModelHelper");
                            if (log != null)
                            {
                                log.Error("Disposition Code: The Business Attribute :'" + businessAttributeName + "' is Empty");
                            }
                        }
                    }
                    else
                    {
                        // Reached when no enumerator with the configured name exists in the
                        // working tenant; the result stays null.
                        var log = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Platform.Commons.Logging.ILogger>().CreateChildLogger("ModelHelper");
                        if (log != null)
                        {
                            log.Error("Disposition Code: Cannot find the Business Attribute :'" + businessAttributeName + "'");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown; the method then returns whatever
                // dispositionCode holds at that point, which is non-null if the failure came after
                // it was resolved.
                var log = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Platform.Commons.Logging.ILogger>().CreateChildLogger("ModelHelper");
                if (log != null)
                {
                    log.Error("GetDispositionCode: Exception ", exception);
                }
            }

            return dispositionCode;
        }
    }
}
