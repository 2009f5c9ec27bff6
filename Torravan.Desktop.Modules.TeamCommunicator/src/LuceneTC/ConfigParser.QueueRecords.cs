/*
 * Builds flat string-to-string records that describe ACD queues (from CfgDN objects) and
 * interaction queues (from CfgScript objects or their XML form) for the Lucene search index. Each
 * builder adds a fixed set of fields and replaces null inputs with empty strings. It resolves the
 * location and tenant from shared state on the parser: the switchs name cache, tenantsHashtable
 * and agentTenantDBID, or configurationService for XML. It then asks the matching shared formatter
 * (cfgACDQueueFormat or cfgInteractionQueueFormat) for DictionaryValue and AnnexValue, which are
 * computed only when the configured format option text names them. Some builders only return the
 * record, others pass it to the given searcher, and the wrappers that take CorporateCategories
 * build first and then add categories to the same dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        /// <summary>
        /// Call from lucene Indexing Process(not XML)
        /// </summary>
        private Dictionary<string, string> GetCfgACDQueueRecord(CfgDN cfgDN, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
            , List<string> CorporateCategories, string recentMediaStartDate, string recentMediaType
            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // The core overload builds the complete record first, and SetCorporateCategories then
            // works on that same dictionary, so the categories can only be set after the build has
            // returned.
            Dictionary<string, string> result = GetCfgACDQueueRecord(cfgDN, LevelType, LevelDbid, FavoriteCategory, RecentDateTime, recentMediaStartDate, recentMediaType, recentMediaState, recentMediaDirection, recentMediaStatus);
            SetCorporateCategories(result, CorporateCategories);
            return result;
        }

        /// <summary>
        /// Call from lucene Indexing Process(not XML)
        /// </summary>
        private Dictionary<string, string> GetCfgACDQueueRecord(CfgDN cfgDN, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
            , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so every branch below
            // adds each field exactly once; adding a field a second time anywhere would make the
            // whole record fail.
            Dictionary<string, string> keyValPair = new Dictionary<string, string>();
            keyValPair.Add("ContactType", "cfgQueue");
            // The DBID is formatted with the invariant culture so the indexed string is the same
            // whatever the user's regional settings are.
            keyValPair.Add("DBID", cfgDN.DBID.ToString(CultureInfo.InvariantCulture));
            // A null Number or Name is stored as an empty string rather than left out, so every
            // record has every key; the keyValPair["Number"] lookup further down needs that key to
            // exist.
            if (cfgDN.Number != null)
                keyValPair.Add("Number", cfgDN.Number);
            else
                keyValPair.Add("Number", "");
            if (cfgDN.Name != null)
                keyValPair.Add("Name", cfgDN.Name);
            else
                keyValPair.Add("Name", "");
            if (LevelType != null)
                keyValPair.Add("LevelType", LevelType);
            else
                keyValPair.Add("LevelType", "");
            if (LevelDbid != null)
                keyValPair.Add("LevelDBID", LevelDbid);
            else
                keyValPair.Add("LevelDBID", "");
            if (FavoriteCategory != null)
                keyValPair.Add("Category", FavoriteCategory);
            else
                keyValPair.Add("Category", "");
            if (RecentDateTime != null)
                keyValPair.Add("DateTime", RecentDateTime);
            else
                keyValPair.Add("DateTime", "");

            // The recent-media fields follow the same rule as the fields above: a null argument
            // becomes an empty string, so the index always receives the same set of keys for a
            // queue record.
            if (recentMediaStartDate != null)
                keyValPair.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                keyValPair.Add("RecentMediaStartDate", "");

            if (recentMediaType != null)
                keyValPair.Add("RecentMediaType", recentMediaType);
            else
                keyValPair.Add("RecentMediaType", "");

            if (recentMediaState != null)
                keyValPair.Add("RecentMediaState", recentMediaState);
            else
                keyValPair.Add("RecentMediaState", "");

            if (recentMediaDirection != null)
                keyValPair.Add("RecentMediaDirection", recentMediaDirection);
            else
                keyValPair.Add("RecentMediaDirection", "");

            if (recentMediaStatus != null)
                keyValPair.Add("RecentMediaStatus", recentMediaStatus);
            else
                keyValPair.Add("RecentMediaStatus", "");

            // switchs caches switch names by switch DBID. When GetSwitchDBID has no value,
            // GetValueOrDefault gives 0, so every DN without a switch DBID shares the entry at key
            // 0, and whichever location was cached there first is reused for all of them.
            if (switchs.ContainsKey(cfgDN.GetSwitchDBID().GetValueOrDefault()))
                keyValPair.Add("Location", switchs[cfgDN.GetSwitchDBID().GetValueOrDefault()]);
            else
            {
                // On a cache miss the location is the switch's Name, and it falls back to an empty
                // string when either Switch or Name is null. Even an empty result is cached, so
                // later DNs with the same switch DBID never read cfgDN.Switch again.
                string location = "";
                if (cfgDN.Switch != null)
                    location = cfgDN.Switch.Name;
                if (location == null)
                    location = "";
                switchs.Add(cfgDN.GetSwitchDBID().GetValueOrDefault(), location);
                keyValPair.Add("Location", location);
            }

            // The tenant registered in tenantsHashtable under agentTenantDBID takes precedence
            // over the DN's own tenant. The DN's Tenant is consulted only when the table has no
            // entry for that id, and empty strings are used when the DN has none either.
            int dbid = agentTenantDBID;
            if (tenantsHashtable.Contains(dbid))
            {
                Tenant tenant = tenantsHashtable[dbid] as Tenant;
                keyValPair.Add("TenantName", tenant.Name);
                keyValPair.Add("TenantPassword", tenant.Password);
            }
            else
            {
                if (cfgDN.Tenant != null)
                {
                    keyValPair.Add("TenantName", cfgDN.Tenant.Name);
                    keyValPair.Add("TenantPassword", cfgDN.Tenant.Password);
                }
                else
                {
                    keyValPair.Add("TenantName", "");
                    keyValPair.Add("TenantPassword", "");
                }
            }
            // DictionaryValue is computed from the DBID, Number and Location entries already in
            // the record, so it must stay after those three Adds and sees their empty-string
            // substitutes, not nulls.
            keyValPair.Add("DictionaryValue"
                , GetCfgACDQueueDictionaryValue(keyValPair["DBID"],
                                                keyValPair["Number"],
                                                keyValPair["Location"]));
            // The CfgDN overload of GetCfgACDQueueAnnexValue is chosen here, so the annex comes
            // from the DN's UserProperties.
            keyValPair.Add("AnnexValue", GetCfgACDQueueAnnexValue(cfgDN));

            return keyValPair;
        }

        /// <summary>
        /// Produces the formatted dictionary text for an ACD queue. If the formatter has a
        /// ConfigManager, the option stored under OptionId is used, with DefaultOptionFormat as the
        /// fallback value; otherwise DefaultOptionFormat is used directly. For example, an option
        /// that contains "DictionaryValue" produces formatted text, and one that does not produces
        /// an empty string.
        /// </summary>
        private string GetCfgACDQueueDictionaryValue(string dbid, string number, string location)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgACDQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgACDQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgACDQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat);
            }

            // IndexOf(string) without a StringComparison does a culture-sensitive, case-sensitive
            // search, so the token must appear with exactly this casing.
            if (optionValue.IndexOf("DictionaryValue") >= 0)
            {
                ((IFormattedObject)cfgACDQueueFormat).Id = dbid;
                // The values are written onto the shared cfgACDQueueFormat instance and
                // DictionaryValue is read back straight afterwards. The reads depend on these
                // fields being set first, and the values stay on the formatter until the next call
                // overwrites them.
                cfgACDQueueFormat.Number = number;
                cfgACDQueueFormat.Location = location;
                result = cfgACDQueueFormat.DictionaryValue;
            }
            return result;
        }

        /// <summary>
        /// This overload serves the XML path and passes the whole XElement to GetAnnexValue. The
        /// CfgDN overload below passes only the object's UserProperties. Both skip the work and
        /// return an empty string unless the option text contains "AnnexValue".
        /// </summary>
        private string GetCfgACDQueueAnnexValue(XElement cfgDN)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgACDQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgACDQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgACDQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat);
            }

            if (optionValue.IndexOf("AnnexValue") >= 0)
            {
                result = ((IFormattedObject)cfgACDQueueFormat).GetAnnexValue(cfgDN);
            }
            return result;
        }

        /// <summary>
        /// Same option lookup as the XElement overload, but the annex is built from
        /// cfgDN.UserProperties and not from the whole object.
        /// </summary>
        private string GetCfgACDQueueAnnexValue(CfgDN cfgDN)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgACDQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgACDQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgACDQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgACDQueueFormat).DefaultOptionFormat);
            }

            if (optionValue.IndexOf("AnnexValue") >= 0)
            {
                result = ((IFormattedObject)cfgACDQueueFormat).GetAnnexValue(cfgDN.UserProperties);
            }
            return result;
        }

        /// <summary>
        /// Used when indexing from xml
        /// </summary>
        private Dictionary<string, string> AddXElementInteractionQueueRecord(XElement cfgScript, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, string Medialist, string recentMediaStartDate, string recentMediaType
            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // In the XML path the DBID is stored exactly as HelperConfReadObjects.GetProperty
            // returns it, with no null check and no number formatting, unlike the object-based
            // builders.
            Dictionary<string, string> keyValPair = new Dictionary<string, string>();
            keyValPair.Add("ContactType", "cfgInteractionQueue");
            keyValPair.Add("DBID", HelperConfReadObjects.GetProperty(cfgScript, "DBID"));

            // DisplayName is resolved from userProperties: take the list_pair whose key is
            // "Namespace", then the str_pair inside it whose key is "Name", then its value
            // attribute. For example, a list_pair key="Namespace" holding a str_pair key="Name"
            // value="Sales" gives DisplayName "Sales" while Name stays the queue name.
            var queueName = HelperConfReadObjects.GetProperty(cfgScript, "name");
            if (!string.IsNullOrEmpty(queueName))
            {
                keyValPair.Add("Name", queueName);

                var xUserProperties = HelperConfReadObjects.GetChild(cfgScript, "userProperties");
                if (xUserProperties != null)
                {
                    var xNamespaces = HelperConfReadObjects.GetChildren(xUserProperties, "list_pair");
                    if (xNamespaces != null)
                    {
                        // SingleOrDefault returns null when no list_pair matches but throws
                        // InvalidOperationException when more than one list_pair has the key
                        // "Namespace"; the str_pair lookup below behaves the same way for
                        // duplicate "Name" entries.
                        var xNamespace = xNamespaces.Where(
                            list_pair => list_pair.Attribute("key") != null && list_pair.Attribute("key").Value == "Namespace")
                            .SingleOrDefault();

                        if (xNamespace != null)
                        {
                            var xProperties = HelperConfReadObjects.GetChildren(xNamespace, "str_pair");
                            if (xProperties != null)
                            {
                                var xPropertyName = xProperties.Where(
                                    str_pair => str_pair.Attribute("key") != null && str_pair.Attribute("key").Value == "Name")
                                    .SingleOrDefault();

                                if (xPropertyName != null)
                                {
                                    var xPropertyValue = xPropertyName.Attribute("value");
                                    if (xPropertyValue != null)
                                    {
                                        keyValPair.Add("DisplayName", xPropertyValue.Value);
                                    }
                                }
                            }
                        }
                    }
                }
                // Any missing step in the Namespace/Name chain (no userProperties, no matching
                // pair, or no value attribute) leaves DisplayName unset, and this fallback then
                // uses the raw queue name.
                if (!keyValPair.ContainsKey("DisplayName"))
                {
                    keyValPair.Add("DisplayName", queueName);
                }
            }
            else
            {
                // Unlike the CfgScript builders, which test only for null, this path also treats
                // an empty name as absent and writes empty Name and DisplayName without looking at
                // userProperties.
                keyValPair.Add("Name", "");
                keyValPair.Add("DisplayName", "");
            }
            if (LevelType != null)
                keyValPair.Add("LevelType", LevelType);
            else
                keyValPair.Add("LevelType", "");
            if (LevelDbid != null)
                keyValPair.Add("LevelDBID", LevelDbid);
            else
                keyValPair.Add("LevelDBID", "");
            if (FavoriteCategory != null)
                keyValPair.Add("Category", FavoriteCategory);
            else
                keyValPair.Add("Category", "");
            if (RecentDateTime != null)
                keyValPair.Add("DateTime", RecentDateTime);
            else
                keyValPair.Add("DateTime", "");
            if (recentMediaStartDate != null)
                keyValPair.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                keyValPair.Add("RecentMediaStartDate", "");
            if (recentMediaType != null)
                keyValPair.Add("RecentMediaType", recentMediaType);
            else
                keyValPair.Add("RecentMediaType", "");
            if (recentMediaState != null)
                keyValPair.Add("RecentMediaState", recentMediaState);
            else
                keyValPair.Add("RecentMediaState", "");
            if (recentMediaDirection != null)
                keyValPair.Add("RecentMediaDirection", recentMediaDirection);
            else
                keyValPair.Add("RecentMediaDirection", "");
            if (recentMediaStatus != null)
                keyValPair.Add("RecentMediaStatus", recentMediaStatus);
            else
                keyValPair.Add("RecentMediaStatus", "");

            // Medialist is added without a null check; Dictionary accepts null values, so the
            // MediaList entry can hold null, unlike the fields above.
            keyValPair.Add("MediaList", Medialist);

            // The XML path takes the tenant from configurationService's working tenant and does
            // not consult tenantsHashtable or the element itself.
            keyValPair.Add("TenantName", configurationService.WorkingTenantName);
            keyValPair.Add("TenantPassword", configurationService.WorkingTenantPassword);

            // The interaction-queue DictionaryValue uses only the DBID and Name already in the
            // record, so it must stay after those entries are added.
            keyValPair.Add("DictionaryValue"
                , GetCfgInteractionQueueDictionaryValue(keyValPair["DBID"],
                                                        keyValPair["Name"]));
            keyValPair.Add("AnnexValue", GetCfgInteractionQueueAnnexValue(cfgScript));
            // The record is added with AddRecordWithOutCommit and the searcher's own Name, not
            // with AddRecord as in AddCfgInteractionQueueRecord. The dictionary is returned in
            // both branches, even when nothing was added.
            if (mySearcher != null)
            {
                mySearcher.AddRecordWithOutCommit(keyValPair, "cfgInteractionQueue", mySearcher.Name);
            }
            else
            {
                log.Warn("AddXElementInteractionQueueRecord: mySearcher is null. Not adding record.");
            }
            return keyValPair;
        }

        /// <summary>
        /// caller from lucenne indexing
        /// </summary>
        private void AddCfgInteractionQueueRecord(CfgScript cfgScript, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, string Medialist
            , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // Builds the same interaction-queue fields as GetCfgInteractionQueueRecord from a
            // CfgScript object, but passes the record to the searcher itself and returns nothing.
            Dictionary<string, string> keyValPair = new Dictionary<string, string>();
            keyValPair.Add("ContactType", "cfgInteractionQueue");
            keyValPair.Add("DBID", cfgScript.DBID.ToString(CultureInfo.InvariantCulture));
            if (cfgScript.Name != null)
            {
                keyValPair.Add("Name", cfgScript.Name);


                if (cfgScript.UserProperties != null)
                {
                    // The as-cast gives null both when there is no "Namespace" entry and when the
                    // entry is not a KeyValueCollection, and either case falls back to the script
                    // name.
                    KeyValueCollection kvcNamespace = cfgScript.UserProperties["Namespace"] as KeyValueCollection;
                    if (kvcNamespace != null)
                    {
                        // Any non-null "Name" value is turned into text with ToString, so a
                        // non-string value would be indexed as that object's string form.
                        if (kvcNamespace["Name"] != null)
                        {
                            keyValPair.Add("DisplayName", kvcNamespace["Name"].ToString());

                        }
                        else
                        {
                            keyValPair.Add("DisplayName", cfgScript.Name);
                        }
                    }
                    else
                    {
                        keyValPair.Add("DisplayName", cfgScript.Name);
                    }
                }
                else
                {
                    keyValPair.Add("DisplayName", cfgScript.Name);
                }
            }
            else
            {
                keyValPair.Add("Name", "");
                keyValPair.Add("DisplayName", "");
            }
            // The remaining fields follow the same null-to-empty rule as the queue builders, so
            // search code can read every key without checking first.
            if (LevelType != null)
                keyValPair.Add("LevelType", LevelType);
            else
                keyValPair.Add("LevelType", "");
            if (LevelDbid != null)
                keyValPair.Add("LevelDBID", LevelDbid);
            else
                keyValPair.Add("LevelDBID", "");
            if (FavoriteCategory != null)
                keyValPair.Add("Category", FavoriteCategory);
            else
                keyValPair.Add("Category", "");
            if (RecentDateTime != null)
                keyValPair.Add("DateTime", RecentDateTime);
            else
                keyValPair.Add("DateTime", "");
            if (recentMediaStartDate != null)
                keyValPair.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                keyValPair.Add("RecentMediaStartDate", "");
            if (recentMediaType != null)
                keyValPair.Add("RecentMediaType", recentMediaType);
            else
                keyValPair.Add("RecentMediaType", "");
            if (recentMediaState != null)
                keyValPair.Add("RecentMediaState", recentMediaState);
            else
                keyValPair.Add("RecentMediaState", "");
            if (recentMediaDirection != null)
                keyValPair.Add("RecentMediaDirection", recentMediaDirection);
            else
                keyValPair.Add("RecentMediaDirection", "");
            if (recentMediaStatus != null)
                keyValPair.Add("RecentMediaStatus", recentMediaStatus);
            else
                keyValPair.Add("RecentMediaStatus", "");

            keyValPair.Add("MediaList", Medialist);

            // The tenant is resolved with the same precedence as for ACD queues: the table entry
            // for agentTenantDBID first, then the script's own Tenant, then empty strings.
            int dbid = agentTenantDBID;
            if (tenantsHashtable.Contains(dbid))
            {
                Tenant tenant = tenantsHashtable[dbid] as Tenant;
                keyValPair.Add("TenantName", tenant.Name);
                keyValPair.Add("TenantPassword", tenant.Password);
            }
            else
            {
                if (cfgScript.Tenant != null)
                {
                    keyValPair.Add("TenantName", cfgScript.Tenant.Name);
                    keyValPair.Add("TenantPassword", cfgScript.Tenant.Password);
                }
                else
                {
                    keyValPair.Add("TenantName", "");
                    keyValPair.Add("TenantPassword", "");
                }
            }

            keyValPair.Add("DictionaryValue"
                , GetCfgInteractionQueueDictionaryValue(keyValPair["DBID"],
                                                        keyValPair["Name"]));
            // The CfgScript overload is chosen here, so the annex comes from the script's
            // UserProperties.
            keyValPair.Add("AnnexValue", GetCfgInteractionQueueAnnexValue(cfgScript));
            // AddRecord is given the record and the contact type. When mySearcher is null, only a
            // warning is logged and the built record is discarded because this method returns
            // nothing.
            if (mySearcher != null)
            {
                mySearcher.AddRecord(keyValPair, "cfgInteractionQueue");
            }
            else
            {
                log.Warn("AddCfgInteractionQueueRecord: mySearcher is null. Not adding record.");
            }
        }

        /// <summary>
        /// Call from LuceneIndex
        /// </summary>
        private Dictionary<string, string> GetCfgInteractionQueueRecord(CfgScript cfgScript, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, string Medialist
            , List<string> CorporateCategories, string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // The wrapper builds the record with the core overload, then adds the corporate
            // categories to the same dictionary before returning it.
            Dictionary<string, string> result = GetCfgInteractionQueueRecord(cfgScript, LevelType, LevelDbid, FavoriteCategory, RecentDateTime, Medialist, recentMediaStartDate, recentMediaType, recentMediaState, recentMediaDirection, recentMediaStatus);
            SetCorporateCategories(result, CorporateCategories);
            return result;
        }

        /// <summary>
        /// Call from LuceneIndex
        /// </summary>
        private Dictionary<string, string> GetCfgInteractionQueueRecord(CfgScript cfgScript, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, string Medialist
            , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            // Same field-building steps as AddCfgInteractionQueueRecord, but the record is only
            // returned, and nothing is sent to a searcher.
            Dictionary<string, string> keyValPair = new Dictionary<string, string>();
            keyValPair.Add("ContactType", "cfgInteractionQueue");
            keyValPair.Add("DBID", cfgScript.DBID.ToString(CultureInfo.InvariantCulture));
            if (cfgScript.Name != null)
            {
                keyValPair.Add("Name", cfgScript.Name);


                if (cfgScript.UserProperties != null)
                {
                    // A missing or non-collection "Namespace" entry gives null here, which falls
                    // back to the script name as the display name.
                    KeyValueCollection kvcNamespace = cfgScript.UserProperties["Namespace"] as KeyValueCollection;
                    if (kvcNamespace != null)
                    {
                        if (kvcNamespace["Name"] != null)
                        {
                            keyValPair.Add("DisplayName", kvcNamespace["Name"].ToString());

                        }
                        else
                        {
                            keyValPair.Add("DisplayName", cfgScript.Name);
                        }
                    }
                    else
                    {
                        keyValPair.Add("DisplayName", cfgScript.Name);
                    }
                }
                else
                {
                    keyValPair.Add("DisplayName", cfgScript.Name);
                }
            }
            else
            {
                keyValPair.Add("Name", "");
                keyValPair.Add("DisplayName", "");
            }
            if (LevelType != null)
                keyValPair.Add("LevelType", LevelType);
            else
                keyValPair.Add("LevelType", "");
            if (LevelDbid != null)
                keyValPair.Add("LevelDBID", LevelDbid);
            else
                keyValPair.Add("LevelDBID", "");
            if (FavoriteCategory != null)
                keyValPair.Add("Category", FavoriteCategory);
            else
                keyValPair.Add("Category", "");
            if (RecentDateTime != null)
                keyValPair.Add("DateTime", RecentDateTime);
            else
                keyValPair.Add("DateTime", "");
            if (recentMediaStartDate != null)
                keyValPair.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                keyValPair.Add("RecentMediaStartDate", "");
            if (recentMediaType != null)
                keyValPair.Add("RecentMediaType", recentMediaType);
            else
                keyValPair.Add("RecentMediaType", "");
            if (recentMediaState != null)
                keyValPair.Add("RecentMediaState", recentMediaState);
            else
                keyValPair.Add("RecentMediaState", "");
            if (recentMediaDirection != null)
                keyValPair.Add("RecentMediaDirection", recentMediaDirection);
            else
                keyValPair.Add("RecentMediaDirection", "");
            if (recentMediaStatus != null)
                keyValPair.Add("RecentMediaStatus", recentMediaStatus);
            else
                keyValPair.Add("RecentMediaStatus", "");

            keyValPair.Add("MediaList", Medialist);

            // The tenant table lookup by agentTenantDBID runs for every record, so all records get
            // that tenant whenever it is registered, whatever tenant the script has.
            int dbid = agentTenantDBID;
            if (tenantsHashtable.Contains(dbid))
            {
                Tenant tenant = tenantsHashtable[dbid] as Tenant;
                keyValPair.Add("TenantName", tenant.Name);
                keyValPair.Add("TenantPassword", tenant.Password);
            }
            else
            {

                if (cfgScript.Tenant != null)
                {
                    keyValPair.Add("TenantName", cfgScript.Tenant.Name);
                    keyValPair.Add("TenantPassword", cfgScript.Tenant.Password);
                }
                else
                {
                    keyValPair.Add("TenantName", "");
                    keyValPair.Add("TenantPassword", "");
                }
            }

            keyValPair.Add("DictionaryValue"
                , GetCfgInteractionQueueDictionaryValue(keyValPair["DBID"],
                                                        keyValPair["Name"]));
            keyValPair.Add("AnnexValue", GetCfgInteractionQueueAnnexValue(cfgScript));

            return keyValPair;
        }

        /// <summary>
        /// Interaction-queue version of the dictionary formatter. It reads the option the same way,
        /// but loads only the id and name onto the shared cfgInteractionQueueFormat before it reads
        /// DictionaryValue.
        /// </summary>
        private string GetCfgInteractionQueueDictionaryValue(string dbid, string name)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgInteractionQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgInteractionQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgInteractionQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat);
            }

            // If the option text does not contain "DictionaryValue", the formatter is neither
            // updated nor read, and the record gets an empty string.
            if (optionValue.IndexOf("DictionaryValue") >= 0)
            {
                ((IFormattedObject)cfgInteractionQueueFormat).Id = dbid;
                // The name must be set on the shared formatter before DictionaryValue is read,
                // because that property is computed from the formatter's current state.
                cfgInteractionQueueFormat.Name = name;
                result = cfgInteractionQueueFormat.DictionaryValue;
            }
            return result;
        }

        /// <summary>
        /// The XML path passes the whole script element to GetAnnexValue, and the formatter is
        /// consulted only when the option contains "AnnexValue".
        /// </summary>
        private string GetCfgInteractionQueueAnnexValue(XElement cfgScript)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgInteractionQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgInteractionQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgInteractionQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat);
            }

            if (optionValue.IndexOf("AnnexValue") >= 0)
            {
                result = ((IFormattedObject)cfgInteractionQueueFormat).GetAnnexValue(cfgScript);
            }
            return result;
        }

        /// <summary>
        /// The object path passes only cfgScript.UserProperties, so the annex cannot depend on
        /// other script fields.
        /// </summary>
        private string GetCfgInteractionQueueAnnexValue(CfgScript cfgScript)
        {
            string result = string.Empty;
            string optionValue = ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat;
            if (((IFormattedObject)cfgInteractionQueueFormat).ConfigManager != null)
            {
                optionValue =
                    ((IFormattedObject)cfgInteractionQueueFormat).ConfigManager.GetValueAsString(((IFormattedObject)cfgInteractionQueueFormat).OptionId,
                                                                                         ((IFormattedObject)cfgInteractionQueueFormat).DefaultOptionFormat);
            }

            if (optionValue.IndexOf("AnnexValue") >= 0)
            {
                result = ((IFormattedObject)cfgInteractionQueueFormat).GetAnnexValue(cfgScript.UserProperties);
            }
            return result;
        }
    }
}
