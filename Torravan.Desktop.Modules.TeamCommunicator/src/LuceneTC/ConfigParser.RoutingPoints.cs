/*
 * Turns routing-point DNs from the configuration server into string-keyed field dictionaries and
 * indexes them in Lucene searchers. ReadRoutingPoints loads routing points in bulk: it replays a
 * per-agent XML cache file that is younger than the configured timeout, or else requests every
 * enabled routing point of the agent's tenant, indexes each batch through
 * AddXElementCfgRoutingPointRecord and writes the cache once the read finishes. ReadRoutingPoint
 * and ReadCorporateRoutingPoint each query a single DN and index it with favourite and
 * recent-media metadata. All record builders share the switchs name cache and the
 * cfgRoutingPointFormat formatter, which decides whether DictionaryValue and AnnexValue get text.
 * The routingPoints field and the "RoutingPoint" entry in fullyLoading carry the bulk-load state
 * from its start to its end in the server callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        /// <summary>
        /// Builds the field set for a CfgDN without indexing it. Every key is added exactly once
        /// and null inputs become "", so callers can index the dictionary directly. The keys and
        /// fallbacks match AddCfgRoutingPointRecord, so a change to one usually needs the same
        /// change in the other.
        /// </summary>
        private Dictionary<string, string> GetCfgRoutingPointRecord(
            CfgDN cfgDN
            , string LevelType
            , string LevelDbid
            , string FavoriteCategory
            , string RecentDateTime
            , string recentMediaStartDate
            , string recentMediaType
            , string recentMediaState
            , string recentMediaDirection
            , string recentMediaStatus
            )
        {
            Dictionary<string, string> recordFields = new Dictionary<string, string>();

            // ContactType is fixed for every routing-point record, whichever builder creates it.
            recordFields.Add("ContactType", "cfgRoutingPoint");

            recordFields.Add("DBID"
                , cfgDN.DBID.ToString(CultureInfo.InvariantCulture)
                );

            // Number and Name are read again below to build DictionaryValue, so they must never be
            // null there.
            if (cfgDN.Number != null)
            {
                recordFields.Add("Number"
                , cfgDN.Number
                );
            }
            else
            {
                recordFields.Add("Number"
                ,""
                );  
            }

            if (cfgDN.Name != null)
            {
                recordFields.Add("Name"
                    , cfgDN.Name
                    );
            }
            else
            {
                recordFields.Add("Name"
                   , ""
                   );
            }

            // switchs caches switch names by switch DBID so each switch is resolved only once. A
            // DN with no switch DBID uses key 0, so the first such DN's lookup result, often "",
            // is reused for all later ones.
            if (switchs.ContainsKey(cfgDN.GetSwitchDBID().GetValueOrDefault(0)))
            {
                recordFields.Add("Location"
                    , switchs[cfgDN.GetSwitchDBID().GetValueOrDefault(0)]
                    );
            }
            else
            {
                // On a cache miss the name comes from the DN's own Switch object. A missing switch
                // and a null switch name both end up as "" so the cached value is never null.
                string tmpLocation = "";
                CfgSwitch cfgSwitch = cfgDN.Switch;
                if (cfgSwitch != null)
                {
                    tmpLocation = cfgSwitch.Name;
                }

                if (tmpLocation == null)
                {
                    tmpLocation = "";
                }

                // The entry is stored even when it is "", so a later DN on the same switch takes
                // the ContainsKey branch above and the Switch property is not read again.
                switchs.Add(cfgDN.GetSwitchDBID().GetValueOrDefault(0), tmpLocation);

                recordFields.Add("Location"
                                   , tmpLocation
                                   );

            }

            // The favourite and recent-media parameters are stored unchanged, or as "" when null,
            // so the same set of keys is present in every record.
            if (LevelType != null)
            {
                recordFields.Add("LevelType"
                , LevelType
                );
            }
            else
            {
                recordFields.Add("LevelType"
               , ""
               );
            }

            if (LevelDbid != null)
            {
                recordFields.Add("LevelDBID"
               , LevelDbid
               );
            }
            else
            {
                recordFields.Add("LevelDBID"
              , ""
              );
            }

            if (FavoriteCategory != null)
            {
                recordFields.Add("Category"
                , FavoriteCategory
                );
            }
            else
            {
                recordFields.Add("Category"
               , ""
               );
            }

            if (RecentDateTime != null)
            {
                recordFields.Add("DateTime"
                , RecentDateTime
                );
            }
            else
            {
                recordFields.Add("DateTime"
               , ""
               );
            }

            if (recentMediaStartDate != null)
            {
                recordFields.Add("RecentMediaStartDate"
                , recentMediaStartDate
                );
            }
            else
            {
                recordFields.Add("RecentMediaStartDate"
               , ""
               );
            }

            if (recentMediaType != null)
            {
                recordFields.Add("RecentMediaType"
                , recentMediaType
                );
            }
            else
            {
                recordFields.Add("RecentMediaType"
               , ""
               );
            }

            if (recentMediaState != null)
            {
                recordFields.Add("RecentMediaState"
                , recentMediaState
                );
            }
            else
            {
                recordFields.Add("RecentMediaState"
               , ""
               );
            }

            if (recentMediaDirection != null)
            {
                recordFields.Add("RecentMediaDirection"
                , recentMediaDirection
                );
            }
            else
            {
                recordFields.Add("RecentMediaDirection"
               , ""
               );
            }

            if (recentMediaStatus != null)
            {
                recordFields.Add("RecentMediaStatus"
                , recentMediaStatus
                );
            }
            else
            {
                recordFields.Add("RecentMediaStatus"
               , ""
               );
            }

            // The lookup key is the agent's tenant DBID, not the DN's. When that tenant is cached,
            // its name and password are used for every record, and the DN's own Tenant is read
            // only as a fallback.
            if (tenantsHashtable.Contains(agentTenantDBID))
            {
                Tenant _tenant = (tenantsHashtable[agentTenantDBID] as Tenant);

                recordFields.Add("TenantName"
                , _tenant.Name
                );

                recordFields.Add("TenantPassword"
               , _tenant.Password
               );
            }
            else
            {
                // When neither the cached tenant nor the DN's tenant is available, both tenant
                // fields are set to "".
                CfgTenant tmpCfgTenant = cfgDN.Tenant;
                if (tmpCfgTenant != null)
                {
                    recordFields.Add("TenantName"
                        , tmpCfgTenant.Name
                        );

                    recordFields.Add("TenantPassword"
                        , tmpCfgTenant.Password
                        );
                }
                else
                {
                    recordFields.Add("TenantName"
                       , ""
                       );

                    recordFields.Add("TenantPassword"
                       , ""
                       );
                }
            }

            // Provide fields for Lucene search.

            recordFields.Add("DictionaryValue"
                , GetCfgRoutingPointDictionaryValue(recordFields["DBID"],
                    recordFields["Number"],
                    recordFields["Location"]
                    )
                );

            // AnnexValue comes from the DN's UserProperties. It is empty unless the display format
            // mentions AnnexValue.
            recordFields.Add("AnnexValue"
                , GetCfgRoutingPointAnnexValue(cfgDN)
                );

            return recordFields;
        }

        /// <summary>
        /// The XML counterpart of GetCfgRoutingPointRecord, fed by the elements of a bulk server
        /// read. It builds the fields, adds them to mySearcher without committing, and returns them
        /// so ReadRoutingPoints can also collect them for the cache file. The tenant fields come
        /// from the configuration service's working tenant rather than from the element.
        /// </summary>
        private Dictionary<string, string> AddXElementCfgRoutingPointRecord(
                XElement cfgDN
                , IMySearcher mySearcher
                , string LevelType
                , string LevelDbid
                , string FavoriteCategory
                , string RecentDateTime
                , string recentMediaStartDate
                , string recentMediaType
                , string recentMediaState
                , string recentMediaDirection
                , string recentMediaStatus
                )
        {
            Dictionary<string, string> recordFields = new Dictionary<string, string>();

            recordFields.Add("ContactType", "cfgRoutingPoint");

            // The DBID, number and name properties are copied as HelperConfReadObjects.GetProperty
            // returns them, without the null-to-"" fallback used for the other fields.
            recordFields.Add("DBID"
                , HelperConfReadObjects.GetProperty(cfgDN, "DBID")
                );

            recordFields.Add("Number"
                    , HelperConfReadObjects.GetProperty(cfgDN, "number")
                    );

            recordFields.Add("Name"
                        , HelperConfReadObjects.GetProperty(cfgDN, "name")
                        );

            if (LevelType != null)
            {
                recordFields.Add("LevelType"
                , LevelType
                );
            }
            else
            {
                recordFields.Add("LevelType"
                , ""
                );
            }

            if (LevelDbid != null)
            {
                recordFields.Add("LevelDBID"
                , LevelDbid
                );
            }
            else
            {
                recordFields.Add("LevelDBID"
                , ""
                );
            }

            if (FavoriteCategory != null)
            {
                recordFields.Add("Category"
                , FavoriteCategory
                );
            }
            else
            {
                recordFields.Add("Category"
                , ""
                );
            }

            if (RecentDateTime != null)
            {
                recordFields.Add("DateTime"
                , RecentDateTime
                );
            }
            else
            {
                recordFields.Add("DateTime"
                , ""
                );
            }

            if (recentMediaStartDate != null)
            {
                recordFields.Add("RecentMediaStartDate"
                , recentMediaStartDate
                );
            }
            else
            {
                recordFields.Add("RecentMediaStartDate"
                , ""
                );
            }

            if (recentMediaType != null)
            {
                recordFields.Add("RecentMediaType"
                , recentMediaType
                );
            }
            else
            {
                recordFields.Add("RecentMediaType"
                , ""
                );
            }

            if (recentMediaState != null)
            {
                recordFields.Add("RecentMediaState"
                , recentMediaState
                );
            }
            else
            {
                recordFields.Add("RecentMediaState"
                , ""
                );
            }

            if (recentMediaDirection != null)
            {
                recordFields.Add("RecentMediaDirection"
                , recentMediaDirection
                );
            }
            else
            {
                recordFields.Add("RecentMediaDirection"
                , ""
                );
            }

            if (recentMediaStatus != null)
            {
                recordFields.Add("RecentMediaStatus"
                , recentMediaStatus
                );
            }
            else
            {
                recordFields.Add("RecentMediaStatus"
                , ""
                );
            }

            // location: switch name

            string switchDBID = HelperConfReadObjects.GetProperty(cfgDN, "switchDBID");
            // A missing, empty or non-numeric switchDBID property gives Location "". For example
            // "101" parses to 101, while "abc" fails TryParse and takes the else branch below.
            if (!string.IsNullOrEmpty(switchDBID))
            {
                int mySwitchDBID = 0;
                bool success = int.TryParse(switchDBID, out mySwitchDBID);
                if (success)
                {
                    if (switchs.ContainsKey(mySwitchDBID))
                    {
                        recordFields.Add("Location"
                               , switchs[mySwitchDBID]
                               );
                    }
                    else
                    {
                        string switchName = "";
                        // On a cache miss the switch is fetched by DBID with GetCfgSwitch, because
                        // the XML element carries only the switch's DBID.
                        CfgSwitch cfgSwitch = GetCfgSwitch(mySwitchDBID);
                        if (cfgSwitch != null)
                        {
                            switchName = cfgSwitch.Name;
                        }

                        if (switchName == null)
                        {
                            switchName = "";
                        }

                        // Caching "" for a switch that could not be found stops repeated lookups
                        // for that DBID during the rest of the bulk read.
                        switchs.Add(mySwitchDBID, switchName);

                        recordFields.Add("Location"
                                    , switchName
                                    );
                    }
                }
                else
                {
                    recordFields.Add("Location"
                        , ""
                        );
                }
            }
            else
            {
                recordFields.Add("Location"
                   , ""
                   );
            }

            // Every XML-built record uses the configuration service's working tenant, unlike the
            // CfgDN builders, which look up a tenant for each record.
            recordFields.Add("TenantName"
                , this.configurationService.WorkingTenantName
                );

            recordFields.Add("TenantPassword"
                , this.configurationService.WorkingTenantPassword
                );

            // Provide fields for Lucene search.

            recordFields.Add("DictionaryValue"
                , GetCfgRoutingPointDictionaryValue(recordFields["DBID"]
                    , recordFields["Number"]
                    , recordFields["Location"]
                    )
                );

            // This call takes the overload that reads annex data from the XML element itself.
            recordFields.Add("AnnexValue"
                , GetCfgRoutingPointAnnexValue(cfgDN)
                );

            // Records are only buffered here. ReadRoutingPoints calls Commit once per batch after
            // the loop.
            if (mySearcher != null)
            {
                mySearcher.AddRecordWithOutCommit(recordFields, 
                                                  "cfgQueue",
                                                  mySearcher.Name);
            }
            else
            {
                this.log.Warn("AddXElementCfgRoutingPointRecord: mySearcher is null. Not adding record.");
            }

            return recordFields;
        }

        /// <summary>
        /// Builds the same fields as GetCfgRoutingPointRecord, then indexes them with AddRecord and
        /// returns nothing. ReadRoutingPoint uses it to index a single routing point. When
        /// mySearcher is null the record is built and then dropped, with a warning.
        /// </summary>
        private void AddCfgRoutingPointRecord(
                CfgDN cfgDN
                , IMySearcher mySearcher
                , string LevelType
                , string LevelDbid
                , string FavoriteCategory
                , string RecentDateTime
                , string recentMediaStartDate
                , string recentMediaType
                , string recentMediaState
                , string recentMediaDirection
                , string recentMediaStatus
                )
        {
            Dictionary<string, string> recordFields = new Dictionary<string, string>();

            recordFields.Add("ContactType", "cfgRoutingPoint");

            recordFields.Add("DBID"
                , cfgDN.DBID.ToString(CultureInfo.InvariantCulture)
                );

            if (cfgDN.Number != null)
            {
                recordFields.Add("Number"
                , cfgDN.Number
                );
            }
            else
            {
                recordFields.Add("Number"
                , ""
                );
            }

            if (cfgDN.Name != null)
            {
                recordFields.Add("Name"
                    , cfgDN.Name
                    );
            }
            else
            {
                recordFields.Add("Name"
                   , ""
                   );
            }

            // Uses the same switch-name caching as GetCfgRoutingPointRecord, with key 0 for DNs
            // that have no switch DBID.
            if (switchs.ContainsKey(cfgDN.GetSwitchDBID().GetValueOrDefault(0)))
            {
                recordFields.Add("Location"
                    , switchs[cfgDN.GetSwitchDBID().GetValueOrDefault(0)]
                    );
            }
            else
            {
                string tmpLocation = "";
                CfgSwitch cfgSwitch = cfgDN.Switch;
                if (cfgSwitch != null)
                {
                    tmpLocation = cfgSwitch.Name;
                }

                if (tmpLocation == null)
                {
                    tmpLocation = "";
                }

                switchs.Add(cfgDN.GetSwitchDBID().GetValueOrDefault(0), tmpLocation);

                recordFields.Add("Location"
                                   , tmpLocation
                                   );

            }

            if (LevelType != null)
            {
                recordFields.Add("LevelType"
                , LevelType
                );
            }
            else
            {
                recordFields.Add("LevelType"
               , ""
               );
            }

            if (LevelDbid != null)
            {
                recordFields.Add("LevelDBID"
               , LevelDbid
               );
            }
            else
            {
                recordFields.Add("LevelDBID"
              , ""
              );
            }

            if (FavoriteCategory != null)
            {
                recordFields.Add("Category"
                , FavoriteCategory
                );
            }
            else
            {
                recordFields.Add("Category"
               , ""
               );
            }

            if (RecentDateTime != null)
            {
                recordFields.Add("DateTime"
                , RecentDateTime
                );
            }
            else
            {
                recordFields.Add("DateTime"
               , ""
               );
            }

            if (recentMediaStartDate != null)
            {
                recordFields.Add("RecentMediaStartDate"
                , recentMediaStartDate
                );
            }
            else
            {
                recordFields.Add("RecentMediaStartDate"
               , ""
               );
            }

            if (recentMediaType != null)
            {
                recordFields.Add("RecentMediaType"
                , recentMediaType
                );
            }
            else
            {
                recordFields.Add("RecentMediaType"
               , ""
               );
            }

            if (recentMediaState != null)
            {
                recordFields.Add("RecentMediaState"
                , recentMediaState
                );
            }
            else
            {
                recordFields.Add("RecentMediaState"
               , ""
               );
            }

            if (recentMediaDirection != null)
            {
                recordFields.Add("RecentMediaDirection"
                , recentMediaDirection
                );
            }
            else
            {
                recordFields.Add("RecentMediaDirection"
               , ""
               );
            }

            if (recentMediaStatus != null)
            {
                recordFields.Add("RecentMediaStatus"
                , recentMediaStatus
                );
            }
            else
            {
                recordFields.Add("RecentMediaStatus"
               , ""
               );
            }

            // Uses the same tenant choice as GetCfgRoutingPointRecord: the cached tenant of the
            // agent first, then the DN's tenant, then "".
            if (tenantsHashtable.Contains(agentTenantDBID))
            {
                Tenant _tenant = (tenantsHashtable[agentTenantDBID] as Tenant);

                recordFields.Add("TenantName"
                , _tenant.Name
                );

                recordFields.Add("TenantPassword"
               , _tenant.Password
               );
            }
            else
            {
                CfgTenant tmpCfgTenant = cfgDN.Tenant;
                if (tmpCfgTenant != null)
                {
                    recordFields.Add("TenantName"
                        , tmpCfgTenant.Name
                        );

                    recordFields.Add("TenantPassword"
                        , tmpCfgTenant.Password
                        );
                }
                else
                {
                    recordFields.Add("TenantName"
                       , ""
                       );

                    recordFields.Add("TenantPassword"
                       , ""
                       );
                }
            }

            // Provide fields for Lucene search.

            recordFields.Add("DictionaryValue"
                , GetCfgRoutingPointDictionaryValue(recordFields["DBID"],
                    recordFields["Number"],
                    recordFields["Location"]
                    )
                );

            recordFields.Add("AnnexValue"
                , GetCfgRoutingPointAnnexValue(cfgDN)
                );

            // Unlike the XML path, this uses AddRecord rather than AddRecordWithOutCommit.
            if (mySearcher != null)
            {
                mySearcher.AddRecord(recordFields, "cfgRoutingPoint");
            }
            else
            {
                this.log.Warn("AddCfgRoutingPointRecord: mySearcher is null. Not adding record.");
            }
        }

        /// <summary>
        /// Returns the formatted dictionary text for a routing point, or "" when the active display
        /// format does not use DictionaryValue. The option value in ConfigManager takes priority
        /// over the default format.
        /// </summary>
        private string GetCfgRoutingPointDictionaryValue(string dbid, string number, string location)
        {
            string result = string.Empty;
            // When ConfigManager is null, the default format alone decides whether the value is
            // produced.
            string displayFormat = cfgRoutingPointFormat.DefaultOptionFormat;
            if (cfgRoutingPointFormat.ConfigManager != null)
            {
                displayFormat = cfgRoutingPointFormat.ConfigManager.GetValueAsString(cfgRoutingPointFormat.OptionId,
                    cfgRoutingPointFormat.DefaultOptionFormat);
            }
            // This is a plain substring test. Any format string that contains "DictionaryValue"
            // anywhere enables the value.
            if (displayFormat.IndexOf("DictionaryValue") >= 0)
            {
                // cfgRoutingPointFormat is shared by every record. Its Id, Number and Location
                // must be set just before DictionaryValue is read, and they keep the last record's
                // values afterwards.
                cfgRoutingPointFormat.Id = dbid;
                cfgRoutingPointFormat.Number = number;
                cfgRoutingPointFormat.Location = location;
                result = cfgRoutingPointFormat.DictionaryValue;
            }
            return result;
        }

        /// <summary>
        /// The XML overload passes the whole element to GetAnnexValue. It returns "" when the
        /// active format does not contain "AnnexValue".
        /// </summary>
        private string GetCfgRoutingPointAnnexValue(XElement cfgDN)
        {
            string result = string.Empty;
            string displayFormat = cfgRoutingPointFormat.DefaultOptionFormat;
            if (cfgRoutingPointFormat.ConfigManager != null)
            {
                displayFormat = cfgRoutingPointFormat.ConfigManager.GetValueAsString(cfgRoutingPointFormat.OptionId,
                    cfgRoutingPointFormat.DefaultOptionFormat);
            }
            // The display format is read again on each call, so a change to the option takes
            // effect for the next record built.
            if (displayFormat.IndexOf("AnnexValue") >= 0)
            {
                result = cfgRoutingPointFormat.GetAnnexValue(cfgDN);
            }
            return result;
        }

        /// <summary>
        /// The CfgDN overload passes only the DN's UserProperties to GetAnnexValue.
        /// </summary>
        private string GetCfgRoutingPointAnnexValue(CfgDN cfgDN)
        {
            string result = string.Empty;
            string displayFormat = cfgRoutingPointFormat.DefaultOptionFormat;
            if (cfgRoutingPointFormat.ConfigManager != null)
            {
                displayFormat = cfgRoutingPointFormat.ConfigManager.GetValueAsString(cfgRoutingPointFormat.OptionId,
                    cfgRoutingPointFormat.DefaultOptionFormat);
            }
            if (displayFormat.IndexOf("AnnexValue") >= 0)
            {
                // The same substring test on "AnnexValue" as in the XML overload guards this call.
                result = cfgRoutingPointFormat.GetAnnexValue(cfgDN.UserProperties);
            }
            return result;
        }

        /// <summary>
        /// Reads a file written by WriteRoutingPointsCache: one dictionary per RoutingPoint
        /// element, built from its Field Key and Value attributes. A Field without a Value
        /// attribute yields a null value. A duplicate or missing Key makes ToDictionary throw, and
        /// ReadRoutingPoints catches that and falls back to the server.
        /// </summary>
        private static List<Dictionary<string, string>> ReadRoutingPointsCache(string cacheName)
        {
            XElement root;
            // The file is opened with FileShare.None, so it cannot be opened by another stream
            // while it is being read.
            using (Stream fStream = new FileStream(cacheName,
                 FileMode.Open,
                 FileAccess.Read,
                 FileShare.None))
            {
                root = XElement.Load(fStream);
            }

            // A root with no RoutingPoint children gives an empty list, not null.
            // ReadRoutingPoints then indexes nothing and skips Commit.
            return root.Elements("RoutingPoint")
                .Select(record => record.Elements("Field")
                    .ToDictionary(field => (string)field.Attribute("Key"),
                                  field => (string)field.Attribute("Value")))
                .ToList();
        }

        /// <summary>
        /// Serialises the collected records as RoutingPoints/RoutingPoint/Field elements.
        /// FileMode.Create replaces any existing file, so the file always holds exactly the last
        /// completed server read.
        /// </summary>
        private static void WriteRoutingPointsCache(string cacheName, List<Dictionary<string, string>> records)
        {
            // TenantPassword is left out of the file. A null value is written as a Field with only
            // a Key, which reads back as null.
            XElement root = new XElement("RoutingPoints",
                records.Select(record => new XElement("RoutingPoint",
                    record.Where(field => field.Key != "TenantPassword").Select(field => new XElement("Field",
                        new XAttribute("Key", field.Key),
                        field.Value == null ? null : new XAttribute("Value", field.Value))))));

            // The caller creates the folder first, because FileStream does not create missing
            // directories.
            using (Stream fStream = new FileStream(cacheName,
                FileMode.Create,
                FileAccess.Write,
                FileShare.None))
            {
                root.Save(fStream);
            }
        }

        /// <summary>
        /// Starts the bulk load of all enabled routing points of the agent's tenant into
        /// luceneSearcher. The cache path runs synchronously. The server path finishes inside the
        /// RequestReadObjects callback, which indexes each batch and, once the read is finished,
        /// writes the cache and clears the loading marker.
        /// </summary>
        private void ReadRoutingPoints()
        {
            this.log.Info("ReadRoutingPoints Begin");

            // When the configuration server is not connected, nothing is read or indexed and the
            // "RoutingPoint" marker is not added.
            if (this.configurationService.IsConnected)
            {
                 try
                 {
                     log.Info("Retreive Config Server Queues Begin ");
                     if (log.IsDebugEnabled)
                     {
                        log.Debug("RequestReadObjects CfgDN CfgDNType.CFGRoutingPoint");
                     }

                     DirectoryInfo directoryInfo = new DirectoryInfo(
                         container.Resolve<IFolderManager>().GetRootApplicationDataFolder()
                         );

                     // Each agent has its own cache folder. For example, a person DBID of 105
                     // gives <app data root>\UserData\DBID105\RoutingPointsList.xml.
                     string folderName = directoryInfo.FullName + "\\UserData\\DBID" + this.agent.ConfPerson.DBID;

                     string cacheName = folderName + "\\RoutingPointsList.xml";
                     // The timeout is in hours. A value of 0 or less disables both reading and
                     // writing the cache.
                     int generalConfigurationObjectCollectionCacheTimeout = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
                     KeyValueCollection filter = new KeyValueCollection();
                     filter["tenant_dbid"] = this.agentTenantDBID;
                     filter["dn_type"] = (int)CfgDNType.CFGRoutingPoint;
                     filter["state"] = (int)CfgObjectState.CFGEnabled;

                     // The marker is added before the cache decision. The code below removes it
                     // once indexing of routing points is complete.
                     fullyLoading.Add("RoutingPoint");

                     // Example: with a timeout of 24 and a file last written at 08:00 yesterday,
                     // the cache is used until 08:00 today, because the write time plus 24 hours
                     // is still at or after now.
                     bool useCache = generalConfigurationObjectCollectionCacheTimeout > 0
                         && File.Exists(cacheName)
                         && File.GetLastWriteTime(cacheName).AddHours(generalConfigurationObjectCollectionCacheTimeout) >= DateTime.Now;
                     if (useCache)
                     {
                         // The cache is replayed only into luceneSearcher. When it is null, this
                         // block and the server read below are both skipped.
                         if (luceneSearcher != null)
                         {
                             try
                             {
                                 // A corrupt or unreadable cache file is logged, and the routing
                                 // points are then read from the server instead.
                                 routingPoints = ReadRoutingPointsCache(cacheName);
                             }
                             catch (Exception e)
                             {
                                 log.Error("Read local cache: Exception", e);
                                 useCache = false;
                             }

                             // Because the cache file omits TenantPassword and the display format
                             // may have changed since the file was written, each cached record
                             // gets those values again before it is indexed.
                             if (routingPoints != null)
                             {
                                 bool commit = false;
                                 log.Info("Index Config Server RoutingPoints Begin ");
                                 foreach (Dictionary<string, string> item in routingPoints)
                                 {
                                     // patch: ensure that AnnexValue key is present
                                     commit = true;
                                     if (!item.ContainsKey("AnnexValue"))
                                     {
                                         item["AnnexValue"] = string.Empty;
                                     }
                                     // The password is not kept on disk, so it is filled in from
                                     // the current working tenant.
                                     item["TenantPassword"] = this.configurationService.WorkingTenantPassword;
                                     // DictionaryValue is rebuilt from the cached DBID, Number and
                                     // Location, so a format option changed after the cache was
                                     // written still applies.
                                     item["DictionaryValue"] = GetCfgRoutingPointDictionaryValue(item["DBID"], item["Number"], item["Location"]);

                                     luceneSearcher.AddRecordWithOutCommit(item,
                                                                           "cfgQueue",
                                                                           luceneSearcher.Name);
                                 }

                                 // commit is true only when the list had at least one record, so
                                 // an empty cache never triggers a Commit.
                                 if (commit)
                                 {
                                     luceneSearcher.Commit();
                                 }
                                 log.Info("Index Config Server RoutingPoints End ");
                             }

                             // Clearing the list and removing the "RoutingPoint" marker here ends
                             // the fully-loading state for the cache path. When reading the cache
                             // failed, the marker stays until the server read below ends.
                             routingPoints = null;
                             if (useCache)
                                 fullyLoading.Remove("RoutingPoint");
                         }
                     }
                     // Runs when the cache is disabled, missing, expired or unreadable.
                     if (!useCache)
                     {
                         // The list that collects records for the cache file exists only when
                         // caching is enabled. When it stays null, the callback skips both
                         // collecting records and writing the file.
                         if (generalConfigurationObjectCollectionCacheTimeout > 0)
                         {
                             routingPoints = new List<Dictionary<string, string>>();
                         }

                         // loadAnnexValue uses the same format test as
                         // GetCfgRoutingPointAnnexValue and is passed to RequestReadObjects
                         // together with the filter.
                         bool loadAnnexValue = false;
                         string displayFormat = cfgRoutingPointFormat.DefaultOptionFormat;
                         if (cfgRoutingPointFormat.ConfigManager != null)
                         {
                             displayFormat = cfgRoutingPointFormat.ConfigManager.GetValueAsString(cfgRoutingPointFormat.OptionId,
                                 cfgRoutingPointFormat.DefaultOptionFormat);
                         }
                         if (displayFormat.IndexOf("AnnexValue") >= 0)
                         {
                             loadAnnexValue = true;
                         }

                         // The callback can run several times. Each call with Elements indexes and
                         // commits that batch, and the call with IsFinished set ends the load.
                         configurationService.RequestReadObjects(
                             eventCom =>
                             {
                                 // Each element is indexed with no commit, then the whole batch is
                                 // committed at once, so a batch becomes searchable only after its
                                 // last element.
                                 if (eventCom.Elements != null)
                                 {
                                     bool commit = false;
                                     log.Info("Index Config Server RoutingPoints Begin ");
                                     foreach (XElement item in eventCom.Elements)
                                     {
                                         commit = true;

                                         // Bulk-loaded records are tagged with LevelType
                                         // "cfgPerson" and the agent's person DBID. All favourite
                                         // and recent fields are empty.
                                         Dictionary<string, string> fields = AddXElementCfgRoutingPointRecord(item
                                                         , luceneSearcher
                                                         , "cfgPerson"
                                                         , this.agent.ConfPerson.DBID.ToString()
                                                         , "" // FavoriteCategory
                                                         , "" // RecentDateTime
                                                         , "" // recentMediaStartDate
                                                         , "" // recentMediaType
                                                         , "" // recentMediaState
                                                         , "" // recentMediaDirection
                                                         , "" // recentMediaStatus
                                                         );

                                         // routingPoints is null when caching is disabled. It is
                                         // set back to null when the read finishes, so only
                                         // records from this load go into the file.
                                         if (routingPoints != null)
                                         {
                                             routingPoints.Add(fields);
                                         }
                                     }

                                     // commit is set only when the batch had at least one element.
                                     if (luceneSearcher != null)
                                     {
                                         if (commit)
                                         {
                                             luceneSearcher.Commit();
                                         }
                                     }
                                     log.Info("Index Config Server RoutingPoints End ");
                                 }

                                 // The cache is written once, after the last batch, so a read that
                                 // never finishes leaves the previous file in place.
                                 if (eventCom.IsFinished)
                                 {
                                     if (routingPoints != null)
                                     {
                                         try
                                         {
                                             // The per-agent folder may not exist yet on the first
                                             // run.
                                             if(!Directory.Exists(folderName))
                                             {
                                                 Directory.CreateDirectory(folderName);
                                             }
                                             WriteRoutingPointsCache(cacheName, routingPoints);
                                         }
                                         catch (Exception e)
                                         {
                                             log.Error("Write local cache: Exception", e);
                                         }
                                     }

                                     // Clearing the list and the marker here ends the load started
                                     // by the server request. A failure to write the cache is
                                     // logged and does not stop this cleanup.
                                     routingPoints = null;
                                     fullyLoading.Remove("RoutingPoint");
                                 }
                             },
                             CfgObjectType.CFGDN,
                             filter,
                             loadAnnexValue
                             );
                     }
                 }
                 catch (Exception e)
                 {
                     // Errors raised while setting up the load or making the request are logged,
                     // and the method returns normally.
                     this.log.Error("ReadRoutingPoints: Exception", e);
                 }
            }
            else
            {
                this.log.Warn("ReadRoutingPoints, the configuration server is not connected");
            }

            this.log.Info("ReadRoutingPoints End");
        }

        /// <summary>
        /// Reads the routing point.
        /// </summary>
        /// <param name="dbid">The DBID.</param>
        private void ReadRoutingPoint(IMySearcher userDirectoriesSearcher, int dbid,
            ITCFavoriteRecord tcFavoriteRecord)
        {
            // Fetches one enabled routing point of the agent's tenant by DBID and indexes it
            // immediately with the favourite record's metadata through AddCfgRoutingPointRecord.
            log.InfoFormat("ReadRoutingPoint Begin {0}", dbid);
            if (this.configurationService.IsConnected)
            {
                // All four criteria must match, so a disabled DN, a DN of another type or a DN of
                // another tenant yields null and nothing is indexed.
                CfgDNQuery cfgDNQuery = new CfgDNQuery();
                cfgDNQuery.DnType = CfgDNType.CFGRoutingPoint;
                cfgDNQuery.TenantDbid = agentTenantDBID;
                cfgDNQuery.State = CfgObjectState.CFGEnabled;
                cfgDNQuery.Dbid = dbid;

                if (log.IsDebugEnabled)
                {
                    log.Debug("RetrieveObject Begin CfgDN");
                }
                CfgDN cfgDN = configurationService.RetrieveObject<CfgDN>(cfgDNQuery);
                if (log.IsDebugEnabled)
                {
                    log.Debug("RetrieveObject End CfgDN");
                }
                log.Info("Index Config Server RoutingPoints Begin ");

                // tcFavoriteRecord is read only when the DN was found.
                if (cfgDN != null)
                {
                    AddCfgRoutingPointRecord(cfgDN
                                    , userDirectoriesSearcher
                                    , tcFavoriteRecord.LevelType
                                    , tcFavoriteRecord.LevelDbid
                                    , tcFavoriteRecord.FavoriteCategory
                                    , tcFavoriteRecord.RecentDateTime
                                    , tcFavoriteRecord.RecentMediaStartDate
                                    , tcFavoriteRecord.RecentMediaType
                                    , tcFavoriteRecord.RecentMediaState
                                    , tcFavoriteRecord.RecentMediaDirection
                                    , tcFavoriteRecord.RecentMediaStatus
                                    );
                    
                }
                
                log.Info("Index Config Server RoutingPoints End ");
            }
            else
            {
                this.log.Warn("ReadRoutingPoint, the configuration server is not connected");
            }
            log.InfoFormat("ReadRoutingPoint End {0}", dbid);
        }

        /// <summary>
        /// Reads the corporate routing point.
        /// </summary>
        private void ReadCorporateRoutingPoint(IMySearcher userDirectoriesSearcher,
            ITCFavoriteRecord tcFavoriteRecord)
        {
            // Finds a routing point by number, narrowed by switch name when one is given, and
            // buffers it in userDirectoriesSearcher without committing.
            log.InfoFormat("ReadCorporateRoutingPoint Begin {0}", tcFavoriteRecord.Number);
            if (this.configurationService.IsConnected)
            {
                CfgSwitch cfgSwitch = null;
                int switchDBID = 0;
                // With no switch name, or with a name that matches no enabled switch of the
                // tenant, the switch stays unresolved and the DN query below is not limited to a
                // switch.
                if (!string.IsNullOrEmpty(tcFavoriteRecord.SwitchName))
                {
                    CfgSwitchQuery cfgSwitchQuery = new CfgSwitchQuery();
                    cfgSwitchQuery.Name = tcFavoriteRecord.SwitchName;
                    cfgSwitchQuery.TenantDbid = agentTenantDBID;
                    cfgSwitchQuery.State = CfgObjectState.CFGEnabled;

                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveObject Begin cfgSwitchQuery");
                    }
                    cfgSwitch = configurationService.RetrieveObject<CfgSwitch>(cfgSwitchQuery);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveObject End cfgSwitchQuery");
                    }
                    // An unknown switch is only logged. The number-only query still runs and may
                    // match a DN on any switch.
                    if (cfgSwitch != null)
                    {
                        switchDBID = cfgSwitch.DBID;
                    }
                    else
                    {
                        log.WarnFormat("RetrieveObject: the switch could not be found: {0}.",
                            tcFavoriteRecord.SwitchName);
                    }
                }

                // Example: Number "5000" with SwitchName "SIP_A" resolving to DBID 12 queries for
                // number 5000 on switch 12. If "SIP_A" is not found, the query asks for number
                // 5000 on any switch.
                CfgDNQuery cfgDNQuery = new CfgDNQuery();
                cfgDNQuery.DnType = CfgDNType.CFGRoutingPoint;
                cfgDNQuery.TenantDbid = agentTenantDBID;
                cfgDNQuery.State = CfgObjectState.CFGEnabled;
                cfgDNQuery.DnNumber = tcFavoriteRecord.Number;

                // switchDBID stays 0 unless a switch was found, so this condition decides whether
                // the query is filtered by switch.
                if (switchDBID > 0)
                {
                    cfgDNQuery.SwitchDbid = switchDBID;
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("RetrieveObject Begin CfgDN");
                }
                CfgDN cfgDN = configurationService.RetrieveObject<CfgDN>(cfgDNQuery);
                if (log.IsDebugEnabled)
                {
                    log.Debug("RetrieveObject End CfgDN");
                }
                log.Info("Index Config Server RoutingPoints Begin ");

                // Only a found DN is indexed. A miss is logged as number@switch.
                if (cfgDN != null)
                {
                    Dictionary<string, string> fields = GetCfgRoutingPointRecord(cfgDN
                                    , userDirectoriesSearcher
                                    , tcFavoriteRecord.LevelType
                                    , tcFavoriteRecord.LevelDbid
                                    , tcFavoriteRecord.FavoriteCategory
                                    , tcFavoriteRecord.RecentDateTime
                                    , tcFavoriteRecord.CorporateCategories
                                    , tcFavoriteRecord.RecentMediaStartDate
                                    , tcFavoriteRecord.RecentMediaType
                                    , tcFavoriteRecord.RecentMediaState
                                    , tcFavoriteRecord.RecentMediaDirection
                                    , tcFavoriteRecord.RecentMediaStatus
                                    );

                    // This method never calls Commit itself, so the record stays buffered in
                    // userDirectoriesSearcher until something commits it.
                    userDirectoriesSearcher.AddRecordWithOutCommit(fields,
                                                        "cfgRoutingPoint",
                                                        userDirectoriesSearcher.Name);
                }
                else
                {
                    // The message includes the switch name as given, which can be empty when the
                    // favourite had none.
                    log.WarnFormat("RetrieveObject: the routing point could not be found: {0}@{1}.",
                        tcFavoriteRecord.Number, tcFavoriteRecord.SwitchName);
                }

                log.Info("Index Config Server RoutingPoints End ");
            }
            else
            {
                this.log.Warn("ReadRoutingPoint, the configuration server is not connected");
            }
            log.InfoFormat("ReadCorporateRoutingPoint End {0}", tcFavoriteRecord.Number);
        }
    }
}
