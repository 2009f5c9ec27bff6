/*
 * Loads the field definitions of outbound calling lists from the configuration server and keeps
 * them in memory for lookup. When the load-at-startup option is on, Initialize() reads every
 * calling list of the working tenant at once. Otherwise the campaign and chain record overloads
 * load lazily, using two name-keyed state maps guarded by locks. In those maps false means loading
 * and true means loaded, so each campaign and each calling list is read once, and a failed load is
 * removed so it can be retried. For each calling list, ReadCallingListFields reads the field
 * order, the database engine and the table-format fields, and turns every field with a send
 * attribute into an OutboundField through GetFieldRelatedInformation. It then stores the results
 * per list and by name, passes converted copies to the outbound service and, in lazy mode, raises
 * CallingListFieldsLoaded on the UI thread.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.Config;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Services;

using event_arg = Torravan.Desktop.Infrastructure.EventArgs<string>;

namespace Torravan.Desktop.Modules.Outbound.Model
{
    /// <summary>
    /// All loaded data lives in plain dictionaries. Only the two loaded-state maps are locked, so
    /// the field, order and engine maps are written from whichever thread runs a load.
    /// </summary>
    public class OutboundFields: IOutboundFields
    {
        private readonly ILogger log;
        private readonly IOutboundService outboundService;

        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Maps a calling list name to its custom fields, keyed by send attribute name. An entry is
        /// added once per list, and only when that list's format query returns at least one field.
        /// </summary>
        Dictionary<string, Dictionary<string, OutboundField>> customFieldsCallingListDico = new Dictionary<string, Dictionary<string, OutboundField>>();
        /// <summary>
        /// Same layout as the custom map, for every field whose type is not the custom field type.
        /// </summary>
        Dictionary<string, Dictionary<string, OutboundField>> systemFieldsCallingListDico = new Dictionary<string, Dictionary<string, OutboundField>>();

        /// <summary>
        /// Custom fields of all loaded calling lists in one map keyed by send attribute name. When
        /// two lists share a name, the later load overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, OutboundField> customFieldsByName = new Dictionary<string, OutboundField>();
        private Dictionary<string, OutboundField> systemFieldsByName = new Dictionary<string, OutboundField>();

        /// <summary>
        /// Maps a calling list name to the field names in its outbound.fields.order option, as
        /// split by GetAsStringArray. The first value read for a list is kept.
        /// </summary>
        Dictionary<string, string[]> callingListFieldsOrderDico = new Dictionary<string, string[]>();

        /// <summary>
        /// Maps a calling list name to the dbengine string from the default section of that list's
        /// database access. The value is overwritten on each read.
        /// </summary>
        Dictionary<string, string> callingListsDatabaseFormat = new Dictionary<string, string>();

        // Key = campaignName, Value = loaded or not-loaded
        private Dictionary<string, bool> campaignCallingListsLoadedState = new Dictionary<string, bool>();

        // Key = callingListName, Value = loaded or not-loaded
        private Dictionary<string, bool> callingListsLoadedState = new Dictionary<string, bool>();

        /// <summary>
        /// The outbound service is resolved by name from the agent's enterprise service, so the
        /// container must already hold an IAgent when this runs.
        /// </summary>
        public OutboundFields(IUnityContainer container, IConfigurationService configurationService, ILogger logger)
        {
            log = logger.CreateChildLogger("OutboundFields");

            log.Debug("OutboundFields()");

            // Initialize the Outbound Service
            outboundService = container.Resolve<IAgent>().EntrepriseService.Resolve<IOutboundService>("outboundService");

            this.configurationService = configurationService;
        }

        public void Initialize()
        {
            // With the startup option on, every calling list is read here, and the campaign and
            // chain record overloads then do nothing.
            if (OutboundOptions.Default.OutboundLoadAtStartup)
            {
                // Initialize all fields from config server
                log.Debug("Initialize... Load outbound objects configuration at startup.");
                ReadAllFields();
            }
            else
            {
                // Do nothing because we will load lazy when a campaign/chain is selected
                log.Debug("Initialize... DO NOT Load outbound objects configuration at startup!");
            }
        }

        /// <summary>
        /// Lazy path for a campaign. It claims the campaign name in the state map under the lock,
        /// then reads the calling lists outside the lock so other callers are not blocked during
        /// the configuration queries.
        /// </summary>
        public void Initialize(ICampaign campaign)
        {
            if (campaign == null)
            {
                return;
            }

            if (OutboundOptions.Default.OutboundLoadAtStartup)
            {
                // Nothing to do... Already do all fields from config server at startup
                log.Debug("Initialize... DO NOT Load outbound objects configuration from campaign (already done at startup)!");
            }
            else
            {
                // Load field lazy... Initialize the calling lists of the campaign
                log.DebugFormat("Initialize... Load outbound objects configuration from campaign {0}.", campaign.Name);

                // First, protect against multiple initialize with the same campaign
                lock (((ICollection)campaignCallingListsLoadedState).SyncRoot)
                {
                    // Any entry, whether false (loading in progress) or true (loaded), stops a
                    // second load.
                    if (campaignCallingListsLoadedState.ContainsKey(campaign.Name))
                    {
                        // Second time call to initialize... so return because it's a multi selected chain record
                        log.DebugFormat("Initialize from campaign {0} state = {1}... so return without doing anything", campaign.Name, campaignCallingListsLoadedState[campaign.Name]);
                        return;
                    }

                    // First time call to initialize for this campaign... so process
                    log.DebugFormat("Initialize from campaign {0} set state = false... and start loading", campaign.Name);
                    // Writing false before the lock is released makes a concurrent call for the
                    // same campaign return at the check above instead of loading twice.
                    campaignCallingListsLoadedState[campaign.Name] = false;
                }

                try
                {
                    // Campaigns are queried by tenant and name. Each calling list found goes
                    // through ReadCallingListFields, which keeps its own per-list state, so a list
                    // shared by two campaigns is read only once.
                    var query = new CfgCampaignQuery
                    {
                        TenantDbid = configurationService.WorkingTenant,
                        Name = campaign.Name
                    };

                    var readCampaigns = configurationService.RetrieveMultipleObjects<CfgCampaign>(query);
                    if (readCampaigns != null && readCampaigns.Count > 0)
                    {
                        foreach (CfgCampaign cfgCampaign in readCampaigns)
                        {
                            foreach (CfgCallingListInfo cfgCallingListInfo in cfgCampaign.CallingLists)
                            {
                                ReadCallingListFields(cfgCallingListInfo.CallingList);
                            }

                            // The state turns true inside the loop, after the lists of a matching
                            // campaign are processed. If the query returns no campaign, the false
                            // entry remains and later calls for this name return early.
                            log.DebugFormat("Initialize for campaign {0} set state = true... loading done", campaign.Name);
                            lock (((ICollection)campaignCallingListsLoadedState).SyncRoot)
                            {
                                campaignCallingListsLoadedState[campaign.Name] = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception while getting the campaign.", e);
                    // Only an entry that is still false is removed, so a later Initialize for this
                    // campaign can try again. An entry already set to true is kept.
                    lock (((ICollection)campaignCallingListsLoadedState).SyncRoot)
                    {
                        if (campaignCallingListsLoadedState[campaign.Name] == false)
                        {
                            log.DebugFormat("Initialize from campaign {0} failed... so remove state from table", campaign.Name);
                            campaignCallingListsLoadedState.Remove(campaign.Name);
                        }
                    }
                }
            }
        }   

        /// <summary>
        /// Lazy path for a chain record. It only checks whether the record's calling list name is
        /// already in the state map and leaves the claim to ReadCallingListFields. Two callers may
        /// both pass this check, and the second is then stopped there.
        /// </summary>
        public void Initialize(IChainRecord chainRecord)
        {
            if (chainRecord == null)
            {
                return;
            }

            if (OutboundOptions.Default.OutboundLoadAtStartup)
            {
                // Nothing to do... Already do all fields from config server at startup
                log.Debug("Initialize... DO NOT Load outbound objects configuration from ChainRecord (already done at startup)!");
            }
            else
            {
                // Load field lazy... Initialize the outbound fields of the calling list of the chain
                log.DebugFormat("Initialize... Load outbound objects configuration from chain {0}.", chainRecord.ChainID);

                // First, protect against multiple initialize with the same calling list name
                lock (((ICollection)callingListsLoadedState).SyncRoot)
                {
                    if (callingListsLoadedState.ContainsKey(chainRecord.CallingListName))
                    {
                        // Second time call to initialize... so return because it's a multi selected chain record
                        log.DebugFormat("Initialize from chain {0} state = {1}... so return without doing anything", chainRecord.CallingListName, callingListsLoadedState[chainRecord.CallingListName]);
                        return;
                    }
                }

                try
                {
                    // Calling lists are looked up by tenant and the chain record's list name.
                    // Errors from the query are logged and not passed on, so the caller gets no
                    // signal of failure.
                    var query = new CfgCallingListQuery
                    {
                        TenantDbid = configurationService.WorkingTenant,
                        Name = chainRecord.CallingListName
                    };

                    var readCallingLists = configurationService.RetrieveMultipleObjects<CfgCallingList>(query);
                    if (readCallingLists != null && readCallingLists.Count > 0)
                    {
                        foreach (CfgCallingList callingList in readCallingLists)
                        {
                            ReadCallingListFields(callingList);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception while getting the calling lists.", e);
                }
            }
        }   

        /// <summary>
        /// Raised with the calling list name after a lazy load has stored that list's fields. In
        /// startup mode it is never raised.
        /// </summary>
        public event EventHandler<event_arg> CallingListFieldsLoaded;

        private void OnCallingListFieldsLoaded(CfgCallingList callingList)
        {
            if (CallingListFieldsLoaded != null)
            {
                // Without a running WPF Application there is no dispatcher to reach, so the event
                // is dropped.
                if (System.Windows.Application.Current == null)
                {
                    return;
                }

                // From a background thread, the handlers run through Dispatcher.Invoke at Send
                // priority, which blocks the loading thread until they finish. The debug line
                // below is then not written.
                if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, CallingListFieldsLoaded, this, new event_arg(callingList.Name));
                    return;
                }

                log.DebugFormat("OnCallingListFieldsLoaded... send CallingListFieldsLoaded Event for calling list {0}.", callingList.Name);
                CallingListFieldsLoaded(this, new event_arg(callingList.Name));
            }
        }
        
        /// <summary>
        /// Converts stored fields into field objects created by the outbound service, keeping the
        /// same keys. It returns null for a null or empty input, and also when any field fails,
        /// because the single catch discards the partly built map.
        /// </summary>
        private IDictionary<string, IOutboundField> FillEsdkFields(Dictionary<string, OutboundField> fieldsDico)
        {
            try
            {
                log.Debug("FillEsdkFields");

                if (fieldsDico == null || fieldsDico.Count == 0)
                {
                    return null;
                }

                IDictionary<string, IOutboundField> esdkFieldsDico = new Dictionary<string, IOutboundField>();
                foreach (string key in fieldsDico.Keys)
                {
                    IOutboundField esdkField = outboundService.CreateOutboundField();
                    OutboundField field = fieldsDico[key];
                    esdkField.CustomType = field.cfgField.FieldType.GetType();
                    esdkField.Name = field.cfgField.Name;
                    // A field counts as mandatory unless its IsNullable flag is exactly CFGTrue.
                    // CFGFalse and any other flag value give true.
                    esdkField.IsMandatory = (field.cfgField.IsNullable == CfgFlag.CFGTrue) ? false : true;
                    // GetTenantDBID returns a nullable. Reading Value when it is empty throws,
                    // which reaches the catch and yields null for the whole map.
                    esdkField.TenantDBID = field.cfgField.GetTenantDBID().Value;
                    esdkFieldsDico.Add(key, esdkField);
                }
                return esdkFieldsDico;
            }
            catch (Exception e)
            {
                log.Error("Exception in FillEsdkFields", e);
                return null;
            }
        }

        /// <summary>
        /// Any of these five characters separates entries in an option value, so mixed separators
        /// are accepted in one string.
        /// </summary>
        private const char sep1 = ',';
        private const char sep2 = ';';
        private const char sep3 = '|';
        private const char sep4 = '/';
        private const char sep5 = '\\';

        /// <summary>
        /// Splits an option value into trimmed names, or returns null for null. Empty pieces are
        /// dropped before trimming, so whitespace-only pieces survive as empty strings. For
        /// example, "a, b;;c| |d" gives a, b, c, an empty string, d.
        /// </summary>
        private string[] GetAsStringArray(string str)
        {
            if (str == null)
            {
                return null;
            }
            var strArray = str.Split(new[] { sep1, sep2, sep3, sep4, sep5 }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strArray.Length; i++)
            {
                strArray[i] = strArray[i].Trim();
            }
            return strArray;
        }

        /// <summary>
        /// Startup path that reads every calling list of the working tenant. A failing query is
        /// only logged.
        /// </summary>
        private void ReadAllFields()
        {
            log.Debug("ReadAllFields");
            try
            {
                var queryCallingList = new CfgCallingListQuery
                {
                    TenantDbid = configurationService.WorkingTenant
                };
                var readCallingLists = configurationService.RetrieveMultipleObjects<CfgCallingList>(queryCallingList);
                ReadAllFields(readCallingLists);
            }
            catch (Exception e)
            {
                log.Error("Exception while getting the calling lists.", e);
            }
        }

        /// <summary>
        /// Null or empty collections are skipped. ReadCallingListFields catches its own errors, so
        /// one bad list does not stop the rest.
        /// </summary>
        private void ReadAllFields(ICollection<CfgCallingList> callingLists)
        {
            if (callingLists != null && callingLists.Count > 0)
            {
                foreach (CfgCallingList callingList in callingLists)
                {
                    ReadCallingListFields(callingList);
                }
            }
        }

        /// <summary>
        /// Reads one calling list and publishes the result to the maps, the outbound service and,
        /// in lazy mode, the loaded event. In lazy mode the state means: absent is not tried or
        /// failed, false is loading, true is loaded.
        /// </summary>
        private void ReadCallingListFields(CfgCallingList callingList)
        {
            log.Debug("ReadCallingListFields");

            if (OutboundOptions.Default.OutboundLoadAtStartup == false)
            {
                // Claiming the name under the lock lets Initialize(ICampaign) and
                // Initialize(IChainRecord) reach this point for the same list without reading it
                // twice. In startup mode no state is kept.
                lock (((ICollection)callingListsLoadedState).SyncRoot)
                {
                    // Test if already processing ReadCallingListFields for this calling list
                    if (callingListsLoadedState.ContainsKey(callingList.Name) == true)
                    {
                        log.DebugFormat("ReadCallingListFields for calling list {0} state = {1}... so return without doing anything", callingList.Name, callingListsLoadedState.ContainsKey(callingList.Name));
                        return;
                    }
                    log.DebugFormat("ReadCallingListFields for calling list {0} set state = false... and start loading", callingList.Name);
                    callingListsLoadedState[callingList.Name] = false;
                }
            }

            try
            {
                log.DebugFormat("GetFields for calling list {0}", callingList.Name);
                Dictionary<string, OutboundField> customFieldsDico = new Dictionary<string, OutboundField>();
                Dictionary<string, OutboundField> systemFieldsDico = new Dictionary<string, OutboundField>();

                //
                // Read "outbound.fields.order"
                //
                if (callingListFieldsOrderDico != null && !string.IsNullOrEmpty(callingList.Name) && !callingListFieldsOrderDico.ContainsKey(callingList.Name)
                    && callingList.UserProperties != null && callingList.UserProperties.ContainsKey("interaction-workspace"))
                {
                    // The order is read only once per list name, and only when the list has an
                    // interaction-workspace section. A list without the option gets no entry, so
                    // GetCallingListFieldsOrder returns null for it.
                    KeyValueCollection interactionWorkspaceKv = callingList.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                    if (interactionWorkspaceKv != null)
                    {
                        if (interactionWorkspaceKv.ContainsKey("outbound.fields.order"))
                        {
                            callingListFieldsOrderDico.Add(callingList.Name, GetAsStringArray(interactionWorkspaceKv.GetAsString("outbound.fields.order")));
                        }
                    }
                }

                //
                // Read DBS_TYPE for the calling list
                //
                var tableAccess = callingList.TableAccess;

                if (tableAccess != null)
                {
                    // A failure while reading the database engine is logged and does not stop the
                    // field load below.
                    try
                    {
                        var dbAccess = tableAccess.DbAccess;
                        if (dbAccess != null && dbAccess.UserProperties != null && dbAccess.UserProperties.ContainsKey("default"))
                        {
                            KeyValueCollection kv = dbAccess.UserProperties["default"] as KeyValueCollection;
                            if (kv != null && kv.ContainsKey("dbengine"))
                            {
                                // The value is read with as string, so a dbengine that is not a
                                // string stores null.
                                callingListsDatabaseFormat[callingList.Name] = kv["dbengine"] as string;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error("Exception while getting the DBMS_TYPE for the calling list " + callingList.Name, e);
                    }

                    var format = tableAccess.Format;

                    // Without a table format, nothing is stored for the list and, in lazy mode,
                    // its state stays false.
                    if (format != null)
                    {
                        var queryField = new CfgFieldQuery
                        {
                            TenantDbid = configurationService.WorkingTenant,
                            FormatDbid = format.DBID
                        };
                        log.DebugFormat("configurationService.RetrieveMultipleObjects for format {0}", format.DBID);
                        var readFields = configurationService.RetrieveMultipleObjects<CfgField>(queryField);
                        if (readFields != null && readFields.Count > 0)
                        {
                            foreach (CfgField field in readFields)
                            {
                                // A field without a send attribute, or one whose conversion threw,
                                // comes back null and is left out. The send attribute name, not
                                // the field name, is the key in every map.
                                OutboundField outboundField = GetFieldRelatedInformation(field);

                                if (outboundField != null)
                                {
                                    if (field.FieldType == CfgFieldType.CFGFTCustomField)
                                    {
                                        // Indexer assignment means that if two fields in one
                                        // format share a send attribute, only the later one is
                                        // kept.
                                        customFieldsDico[outboundField.sendAttributeName] = outboundField;
                                        customFieldsByName[outboundField.sendAttributeName] = outboundField;
                                    }
                                    else
                                    {
                                        systemFieldsDico[outboundField.sendAttributeName] = outboundField;
                                        systemFieldsByName[outboundField.sendAttributeName] = outboundField;
                                    }
                                }
                            }

                            // Add throws if the list name is already present, for example when two
                            // lists of the same name are read in startup mode. The outer catch
                            // then logs it, and the flat by-name maps keep what was already
                            // written.
                            customFieldsCallingListDico.Add(callingList.Name, customFieldsDico);
                            systemFieldsCallingListDico.Add(callingList.Name, systemFieldsDico);

                            // Fill ESDK Fields
                            if (outboundService != null)
                            {
                                // Each kind of field is sent only when FillEsdkFields returns a
                                // map, so a list with no custom fields makes no AddCustomFields
                                // call.
                                IDictionary<string, IOutboundField> esdkCustomFieldsDico = FillEsdkFields(customFieldsDico);
                                if (esdkCustomFieldsDico != null)
                                {
                                    log.DebugFormat("ReadCallingListFields for calling list {0}... outboundService.AddCustomFields(...)", callingList.Name);
                                    outboundService.AddCustomFields(callingList.Name, esdkCustomFieldsDico);
                                }

                                IDictionary<string, IOutboundField> esdkSystemFieldsDico = FillEsdkFields(systemFieldsDico);
                                if (esdkSystemFieldsDico != null)
                                {
                                    log.DebugFormat("ReadCallingListFields for calling list {0}... outboundService.AddSystemFields(...)", callingList.Name);
                                    outboundService.AddSystemFields(callingList.Name, esdkSystemFieldsDico);
                                }
                            }

                            // Lazy loading
                            if (OutboundOptions.Default.OutboundLoadAtStartup == false)
                            {
                                log.DebugFormat("ReadCallingListFields for calling list {0} set state = true... loading done", callingList.Name);
                                // The state turns true before the event fires, so a handler that
                                // triggers another Initialize for this list returns early instead
                                // of reloading.
                                lock (((ICollection)callingListsLoadedState).SyncRoot)
                                {
                                    callingListsLoadedState[callingList.Name] = true;
                                }
                                OnCallingListFieldsLoaded(callingList);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only an unfinished (false) entry is removed, so a later call can retry the list.
                // In startup mode the error is only logged.
                log.Error("Exception while getting the custom fields.", e);

                // Lazy loading
                if (OutboundOptions.Default.OutboundLoadAtStartup == false)
                {
                    lock (((ICollection)callingListsLoadedState).SyncRoot)
                    {
                        if (callingListsLoadedState[callingList.Name] == false)
                        {
                            log.DebugFormat("ReadCallingListFields for calling list {0} failed... so remove state from table", callingList.Name);
                            callingListsLoadedState.Remove(callingList.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the description of one field from its user properties. It returns null when the
        /// field has no send attribute or when anything inside throws.
        /// </summary>
        private OutboundField GetFieldRelatedInformation(CfgField field)
        {
            try
            {
                log.Debug("GetFieldRelatedInformation");

                OutboundField retVal = null;
                string sendAttributeName = "";

                if (field == null)
                {
                    log.Error("Field is null");
                    return null;
                }

                // The send attribute comes from the OCServer section first. It falls back to the
                // default section only when the first gives nothing. A value that is not a string
                // reads as null and counts as missing.
                if (field.UserProperties != null)
                {
                    if (field.UserProperties.ContainsKey("OCServer") == true)
                    {
                        KeyValueCollection OCServerkvc = field.UserProperties["OCServer"] as KeyValueCollection;
                        if (OCServerkvc != null && OCServerkvc.ContainsKey("send_attribute") == true)
                        {
                            sendAttributeName = OCServerkvc["send_attribute"] as string;
                        }
                    }
                    if (string.IsNullOrEmpty(sendAttributeName) && field.UserProperties.ContainsKey("default") == true)
                    {
                        KeyValueCollection defaultkvc = field.UserProperties["default"] as KeyValueCollection;
                        if (defaultkvc != null && defaultkvc.ContainsKey("send_attribute") == true)
                        {
                            sendAttributeName = defaultkvc["send_attribute"] as string;
                        }
                    }
                }

                // Defaults before the interaction-workspace section is applied: the display name
                // equals the send attribute, the field is shown, custom fields are editable and
                // all other field types are read-only.
                if (!string.IsNullOrEmpty(sendAttributeName))
                {
                    retVal = new OutboundField();
                    retVal.cfgField = field;
                    retVal.sendAttributeName = sendAttributeName;
                    retVal.displayName = sendAttributeName;
                    retVal.isDisplayedField = true;

                    if (field.FieldType == CfgFieldType.CFGFTCustomField)
                    {
                        retVal.isReadonly = false;
                    }
                    else
                    {
                        retVal.isReadonly = true;
                    }

                    if (field.UserProperties != null)
                    {
                        if (field.UserProperties.ContainsKey("interaction-workspace") == true)
                        {
                            KeyValueCollection kv = field.UserProperties["interaction-workspace"] as KeyValueCollection;

                            if (kv != null)
                            {
                                // Only the exact lowercase strings true and false override the
                                // default. Any other value, such as True, keeps it.
                                if (kv.ContainsKey("read-only") == true)
                                {
                                    string readonlyStr = kv["read-only"] as string;
                                    if (readonlyStr == "false")
                                    {
                                        retVal.isReadonly = false;
                                    }
                                    else if (readonlyStr == "true")
                                    {
                                        retVal.isReadonly = true;
                                    }
                                }
                                // Only the exact string false hides the field. Any other value
                                // leaves it shown.
                                if (kv.ContainsKey("display") == true)
                                {
                                    string displayStr = kv["display"] as string;
                                    if (displayStr == "false")
                                    {
                                        retVal.isDisplayedField = false;
                                    }
                                }

                                retVal.displayName = sendAttributeName;
                                if (kv.ContainsKey("display-name") == true)
                                {
                                    string displayName = kv["display-name"] as string;
                                    if (!string.IsNullOrEmpty(displayName))
                                    {
                                        retVal.displayName = displayName;
                                    }
                                }

                                // advancedConfig is created only when the field has an
                                // interaction-workspace section. It holds the validation bounds
                                // and display settings for later use by whatever reads the field.
                                retVal.advancedConfig = new Dictionary<string, object>();

                                // Bounds and the expression are copied as raw strings without
                                // parsing, and only when non-empty.
                                if (kv.ContainsKey("int.min-value") == true)
                                {
                                    string valueStr = kv["int.min-value"] as string;
                                    if (!string.IsNullOrEmpty(valueStr))
                                    {
                                        retVal.advancedConfig.Add("int.min-value", valueStr);
                                    }
                                }

                                if (kv.ContainsKey("int.max-value") == true)
                                {
                                    string valueStr = kv["int.max-value"] as string;
                                    if (!string.IsNullOrEmpty(valueStr))
                                    {
                                        retVal.advancedConfig.Add("int.max-value", valueStr);
                                    }
                                }

                                if (kv.ContainsKey("float.min-value") == true)
                                {
                                    string valueStr = kv["float.min-value"] as string;
                                    if (!string.IsNullOrEmpty(valueStr))
                                    {
                                        retVal.advancedConfig.Add("float.min-value", valueStr);
                                    }
                                }

                                if (kv.ContainsKey("float.max-value") == true)
                                {
                                    string valueStr = kv["float.max-value"] as string;
                                    if (!string.IsNullOrEmpty(valueStr))
                                    {
                                        retVal.advancedConfig.Add("float.max-value", valueStr);
                                    }
                                }

                                if (kv.ContainsKey("string.expression") == true)
                                {
                                    string valueStr = kv["string.expression"] as string;
                                    if (!string.IsNullOrEmpty(valueStr))
                                    {
                                        retVal.advancedConfig.Add("string.expression", valueStr);
                                    }
                                }

                                // display-type selects extra setup. Enum and bool are stored only
                                // when their data passes the checks below, and any other value is
                                // stored as given.
                                if (kv.ContainsKey("display-type") == true)
                                {
                                    string displayTypeStr = kv["display-type"] as string;
                                    if (!string.IsNullOrEmpty(displayTypeStr))
                                    {
                                        if (displayTypeStr == "enum")
                                        {
                                            // An enum list applies only to int, varchar or untyped
                                            // fields that name a business attribute.
                                            if (kv.ContainsKey("enum.business-attribute") == true &&
                                                (field.Type == CfgDataType.CFGDTInt ||
                                                field.Type == CfgDataType.CFGDTVarChar ||
                                                field.Type == CfgDataType.CFGDTNoDataType))
                                            {
                                                string enumAttributeName = kv["enum.business-attribute"] as string;
                                                if (!string.IsNullOrEmpty(enumAttributeName))
                                                {
                                                    var listValues = new Dictionary<string, string>();

                                                    try
                                                    {
                                                        var queryEnumerator = new CfgEnumeratorQuery
                                                        {
                                                            TenantDbid = configurationService.WorkingTenant,
                                                            Name = enumAttributeName
                                                        };

                                                        // The enumerator named by the attribute is looked up
                                                        // in the working tenant. Its own
                                                        // interaction-workspace order option is passed to
                                                        // SortableEnumeratorValues.Sort together with the
                                                        // values.
                                                        var readEnumerator = configurationService.RetrieveObject<CfgEnumerator>(queryEnumerator);
                                                        if (readEnumerator != null)
                                                        {
                                                            string order = "";
                                                            if (readEnumerator.UserProperties.ContainsKey("interaction-workspace"))
                                                            {
                                                                KeyValueCollection enumeratorInteractionWorkSpaceKv = readEnumerator.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                                                if (enumeratorInteractionWorkSpaceKv != null && enumeratorInteractionWorkSpaceKv.ContainsKey("order"))
                                                                {
                                                                    order = enumeratorInteractionWorkSpaceKv.GetAsString("order");
                                                                }
                                                            }

                                                            var queryEnumeratorValue = new CfgEnumeratorValueQuery
                                                            {
                                                                EnumeratorDbid = readEnumerator.DBID,
                                                                TenantDbid = configurationService.WorkingTenant
                                                            };

                                                            if (log.IsDebugEnabled)
                                                            {
                                                                log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                                                            }

                                                            var readEnumeratorValues = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(queryEnumeratorValue);

                                                            if (log.IsDebugEnabled)
                                                            {
                                                                log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                                                            }

                                                            if (readEnumeratorValues != null && readEnumeratorValues.Count > 0)
                                                            {
                                                                List<EnumeratorValuesOrder> eVO = SortableEnumeratorValues.Sort(order, readEnumeratorValues);
                                                                // When Sort returns null, values are taken in
                                                                // retrieval order and disabled ones are skipped.
                                                                // Otherwise the sorted list is used as returned.
                                                                // Either way, a value is kept only if its name and
                                                                // display name are set and the name fits the field
                                                                // length; a 3-character field drops a value named
                                                                // ABCD.
                                                                if (eVO == null)
                                                                {
                                                                    foreach (CfgEnumeratorValue enumeratorValue in readEnumeratorValues)
                                                                    {
                                                                        if ((enumeratorValue.State == CfgObjectState.CFGEnabled) && !string.IsNullOrEmpty(enumeratorValue.Name)
                                                                            && !string.IsNullOrEmpty(enumeratorValue.DisplayName) && enumeratorValue.Name.Length <= field.Length)
                                                                        {
                                                                            // Add throws on a repeated value name. The catch
                                                                            // below logs it, and the list is not stored.
                                                                            listValues.Add(enumeratorValue.Name, enumeratorValue.DisplayName);
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    foreach (EnumeratorValuesOrder enumeratorValue in eVO)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(enumeratorValue.Name)
                                                                          && !string.IsNullOrEmpty(enumeratorValue.DisplayName) && enumeratorValue.Name.Length <= field.Length)
                                                                        {
                                                                            listValues.Add(enumeratorValue.Name, enumeratorValue.DisplayName);
                                                                        }
                                                                    }

                                                                }
                                                            }

                                                            // The list and the enum display type are stored
                                                            // together, so an enum display type never appears
                                                            // without its list.
                                                            if (listValues.Count > 0)
                                                            {
                                                                retVal.advancedConfig.Add("list", listValues);
                                                                retVal.advancedConfig.Add("display-type", displayTypeStr);
                                                            }
                                                        }
                                                    }
                                                    catch (Torravan.Platform.Commons.Protocols.ProtocolException e)
                                                    {
                                                        // A protocol failure with the configuration server
                                                        // is logged as a warning, and other errors only at
                                                        // debug level. Either way the field is still
                                                        // returned, without a list.
                                                        log.WarnFormat("GetFieldRelatedInformation: Connection Config Server Exception: {0}", e.Message);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        log.Debug("GetFieldRelatedInformation: Cannot get the CaseData BusinessAttribute from the configuration server. " + e.ToString());
                                                    }
                                                }
                                            }
                                        }
                                        else if (displayTypeStr == "bool")
                                        {
                                            // Bool display applies only to int, varchar or untyped
                                            // fields.
                                            if (field.Type == CfgDataType.CFGDTInt ||
                                                field.Type == CfgDataType.CFGDTVarChar ||
                                                field.Type == CfgDataType.CFGDTNoDataType)
                                            {
                                                string falseValue = "";
                                                string trueValue = "";

                                                if (kv.ContainsKey("bool.false-value") == true)
                                                {
                                                    falseValue = kv["bool.false-value"] as string;
                                                }
                                                // A missing or empty false value falls back to
                                                // false, and the true value below likewise falls
                                                // back to true.
                                                if (string.IsNullOrEmpty(falseValue))
                                                {
                                                    falseValue = "false";
                                                }

                                                if (kv.ContainsKey("bool.true-value") == true)
                                                {
                                                    trueValue = kv["bool.true-value"] as string;
                                                }
                                                if (string.IsNullOrEmpty(trueValue))
                                                {
                                                    trueValue = "true";
                                                }

                                                // Both values must fit the field length, or nothing
                                                // is stored. With the defaults, a 1-character field
                                                // fails because false has 5 characters, while values
                                                // 0 and 1 fit.
                                                if (falseValue.Length <= field.Length && trueValue.Length <= field.Length)
                                                {
                                                    retVal.advancedConfig.Add("bool.false-value", falseValue);
                                                    retVal.advancedConfig.Add("bool.true-value", trueValue);
                                                    retVal.advancedConfig.Add("display-type", displayTypeStr);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            retVal.advancedConfig.Add("display-type", displayTypeStr);
                                        }
                                    }
                                }
                                // Date-time fields always get the display type date, whatever was
                                // configured. The indexer replaces an earlier display-type entry,
                                // where Add would throw.
                                if (field.Type == CfgDataType.CFGDTDateTime)
                                {
                                    retVal.advancedConfig["display-type"] = "date";
                                    string utcTimeZone = "";
                                    if (kv.ContainsKey("date.utc-time-zone") == true)
                                    {
                                        utcTimeZone = kv["date.utc-time-zone"] as string;
                                    }
                                    string timeFormat = "";
                                    if (kv.ContainsKey("date.time-format") == true)
                                    {
                                        timeFormat = kv["date.time-format"] as string;
                                    }
                                    // The time zone and time format are each stored only when
                                    // non-empty.
                                    if (!string.IsNullOrEmpty(utcTimeZone) || !string.IsNullOrEmpty(timeFormat))
                                    {
                                        if (!string.IsNullOrEmpty(utcTimeZone))
                                        {
                                            retVal.advancedConfig.Add("date.utc-time-zone", utcTimeZone);
                                        }
                                        if (!string.IsNullOrEmpty(timeFormat))
                                        {
                                            retVal.advancedConfig.Add("date.time-format", timeFormat);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                // Any exception drops the whole field, so ReadCallingListFields skips it the same
                // way as a field without a send attribute.
                log.Error("Exception in GetFieldRelatedInformation", e);
                return null;
            }
        }

        /// <summary>
        /// Returns the stored map itself, or null when the list has not been loaded. Callers that
        /// change the returned map change the shared data.
        /// </summary>
        public Dictionary<string, OutboundField> GetCustomFieldsForCallingList(string callingListName)
        {
            log.DebugFormat("GetCustomFieldsForCallingList({0})", callingListName);

            if (customFieldsCallingListDico != null && customFieldsCallingListDico.ContainsKey(callingListName))
            {
                return customFieldsCallingListDico[callingListName];
            }

            return null;
        }

        /// <summary>
        /// Same as the custom lookup, for the non-custom fields of the list.
        /// </summary>
        public Dictionary<string, OutboundField> GetSystemFieldsForCallingList(string callingListName)
        {
            log.DebugFormat("GetSystemFieldsForCallingList({0})", callingListName);

            if (systemFieldsCallingListDico != null && systemFieldsCallingListDico.ContainsKey(callingListName))
            {
                return systemFieldsCallingListDico[callingListName];
            }

            return null;
        }  
        
        /// <summary>
        /// Looks up a field by send attribute name across all loaded lists. A custom field wins
        /// over a system field of the same name, and a null or empty name gives null.
        /// </summary>
        public OutboundField GetOutboundField(string outboundFieldName)
        {
            log.DebugFormat("GetOutboundField({0})", outboundFieldName);

            if (!string.IsNullOrEmpty(outboundFieldName))
            {
                if (customFieldsByName != null && customFieldsByName.ContainsKey(outboundFieldName))
                {
                    return customFieldsByName[outboundFieldName];
                }

                if (systemFieldsByName != null && systemFieldsByName.ContainsKey(outboundFieldName))
                {
                    return systemFieldsByName[outboundFieldName];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the names from outbound.fields.order, or null when the list has no such option
        /// or has not been loaded.
        /// </summary>
        public string[] GetCallingListFieldsOrder(string callingListName)
        {
            log.DebugFormat("GetCallingListFieldsOrder({0})", callingListName);

            if (!string.IsNullOrEmpty(callingListName) && callingListFieldsOrderDico != null && callingListFieldsOrderDico.ContainsKey(callingListName))
            {
                return callingListFieldsOrderDico[callingListName];
            }

            return null;
        }
    }
}
