/*
 * Builds flat string-keyed records for skills and agent groups and loads the tenant's skills into
 * a Lucene-backed search index, either from a per-agent binary cache file or from the
 * configuration server. The record builders accept three sources: configuration XElements, typed
 * CfgSkill objects and stored Lucene documents. Each builder fills the same key set, turning every
 * null argument into an empty string, and then adds DictionaryValue and AnnexValue derived through
 * the shared cfgSkillFormat object. ReadSkills is the bulk path. It keeps "Skill" in fullyLoading
 * while loading, collects the server records in the skills field and writes them to the cache once
 * the last batch arrives. ReadSkill and ReadSkillRecord fetch one skill from the server or from an
 * existing index.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Globalization;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using System.Xml.XPath;
using Lucene.Net.QueryParsers;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        /// <summary>
        /// Builds a skill record from a configuration XElement, reading DBID and name with
        /// HelperConfReadObjects.GetProperty, and queues it in the searcher with
        /// AddRecordWithOutCommit, so the caller must commit later; ReadSkills commits after each
        /// batch. The record is returned even when no searcher is given, which lets ReadSkills
        /// still collect it for the cache file.
        /// </summary>
        private Dictionary<string, string> AddXElementSkillRecord(XElement cfgSkill, IMySearcher mySearcher, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> skillRec = new Dictionary<string, string>();
            // ContactType is the same "cfgSkill" type name that is passed to the searcher, so
            // cached, server and stored records all carry the same type.
            skillRec.Add("ContactType", "cfgSkill");
            skillRec.Add("DBID", Torravan.Desktop.Modules.Core.SDK.Configurations.HelperConfReadObjects.GetProperty(cfgSkill, "DBID"));
            skillRec.Add("Name", Torravan.Desktop.Modules.Core.SDK.Configurations.HelperConfReadObjects.GetProperty(cfgSkill, "name"));
            // Each optional argument that is null becomes "", so every record has the full key
            // set; for example, LevelType null gives LevelType "". Dictionary.Add throws on a
            // repeated key, so each key may be added only once here.
            if (LevelType != null)
            {
                skillRec.Add("LevelType", LevelType);
            }
            else
            {
                skillRec.Add("LevelType", "");
            }
            if (LevelDbid != null)
            {
                skillRec.Add("LevelDBID", LevelDbid);
            }
            else
            {
                skillRec.Add("LevelDBID", "");
            }
            if (FavoriteCategory != null)
            {
                skillRec.Add("Category", FavoriteCategory);
            }
            else
            {
                skillRec.Add("Category", "");
            }
            if (RecentDateTime != null)
            {
                skillRec.Add("DateTime", RecentDateTime);
            }
            else
            {
                skillRec.Add("DateTime", "");
            }
            if (recentMediaStartDate != null)
            {
                skillRec.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                skillRec.Add("RecentMediaStartDate", "");
            }
            if (recentMediaType != null)
            {
                skillRec.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                skillRec.Add("RecentMediaType", "");
            }
            if (recentMediaState != null)
            {
                skillRec.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                skillRec.Add("RecentMediaState", "");
            }
            if (recentMediaDirection != null)
            {
                skillRec.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                skillRec.Add("RecentMediaDirection", "");
            }
            if (recentMediaStatus != null)
            {
                skillRec.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                skillRec.Add("RecentMediaStatus", "");
            }

            // DictionaryValue reads DBID and Name back out of the record, so it must come after
            // those two keys are added.
            skillRec.Add("DictionaryValue", GetCfgSkillDictionaryValue(skillRec["DBID"], skillRec["Name"]));
            skillRec.Add("AnnexValue", GetCfgSkillAnnexValue(cfgSkill));

            // With no searcher the record is not indexed; the method only logs a warning and still
            // returns the dictionary.
            if (mySearcher != null)
            {
                mySearcher.AddRecordWithOutCommit(skillRec, "cfgSkill", mySearcher.Name);
            }
            else
            {
                log.Warn("AddXElementSkillRecord: mySearcher is null. Not adding record.");
            }

            return skillRec;
        }

        /// <summary>
        /// Typed CfgSkill counterpart of AddXElementSkillRecord. It fills the same keys, but it
        /// indexes with AddRecord instead of the without-commit call and returns nothing.
        /// </summary>
        private void AddCfgSkillRecord(CfgSkill cfgSkill, IMySearcher mySearcher, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> skillRec = new Dictionary<string, string>();
            skillRec.Add("ContactType", "cfgSkill");
            // The invariant culture keeps the DBID text free of locale formatting, so 105 always
            // becomes "105".
            skillRec.Add("DBID", cfgSkill.DBID.ToString(CultureInfo.InvariantCulture));
            // A null Name is stored as "", so the DictionaryValue call below always gets a
            // non-null name.
            if (cfgSkill.Name != null)
            {
                skillRec.Add("Name", cfgSkill.Name);
            }
            else
            {
                skillRec.Add("Name", "");
            }
            if (LevelType != null)
            {
                skillRec.Add("LevelType", LevelType);
            }
            else
            {
                skillRec.Add("LevelType", "");
            }
            if (LevelDbid != null)
            {
                skillRec.Add("LevelDBID", LevelDbid);
            }
            else
            {
                skillRec.Add("LevelDBID", "");
            }
            if (FavoriteCategory != null)
            {
                skillRec.Add("Category", FavoriteCategory);
            }
            else
            {
                skillRec.Add("Category", "");
            }
            if (RecentDateTime != null)
            {
                skillRec.Add("DateTime", RecentDateTime);
            }
            else
            {
                skillRec.Add("DateTime", "");
            }
            if (recentMediaStartDate != null)
            {
                skillRec.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                skillRec.Add("RecentMediaStartDate", "");
            }
            if (recentMediaType != null)
            {
                skillRec.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                skillRec.Add("RecentMediaType", "");
            }
            if (recentMediaState != null)
            {
                skillRec.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                skillRec.Add("RecentMediaState", "");
            }
            if (recentMediaDirection != null)
            {
                skillRec.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                skillRec.Add("RecentMediaDirection", "");
            }
            if (recentMediaStatus != null)
            {
                skillRec.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                skillRec.Add("RecentMediaStatus", "");
            }

            skillRec.Add("DictionaryValue", GetCfgSkillDictionaryValue(skillRec["DBID"], skillRec["Name"]));
            // This overload of GetCfgSkillAnnexValue builds the annex text from the skill's
            // UserProperties.
            skillRec.Add("AnnexValue", GetCfgSkillAnnexValue(cfgSkill));

            if (mySearcher != null)
            {
                mySearcher.AddRecord(skillRec, "cfgSkill");
            }
            else
            {
                log.Warn("AddCfgSkillRecord: mySearcher is null. Not adding record.");
            }
        }

        /// <summary>
        /// Rebuilds a skill record from a document already stored in a Lucene index, without
        /// touching any searcher. Fields missing from the document become "". DictionaryValue is
        /// recomputed under the current format option, but AnnexValue is copied as stored.
        /// </summary>
        private Dictionary<string, string> GetTCSkillRecord(Lucene.Net.Documents.Document cfgSkill, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> skillRec = new Dictionary<string, string>();
            skillRec.Add("ContactType", "cfgSkill");
            // Lucene's GetField returns null when the document has no field of that name, so each
            // lookup is checked before StringValue is called.
            if (cfgSkill.GetField("DBID") != null)
            {
                skillRec.Add("DBID", cfgSkill.GetField("DBID").StringValue());
            }
            else
            {
                skillRec.Add("DBID", "");
            }
            if (cfgSkill.GetField("Name") != null)
            {
                skillRec.Add("Name", cfgSkill.GetField("Name").StringValue());
            }
            else
            {
                skillRec.Add("Name", "");
            }
            if (LevelType != null)
            {
                skillRec.Add("LevelType", LevelType);
            }
            else
            {
                skillRec.Add("LevelType", "");
            }
            if (LevelDbid != null)
            {
                skillRec.Add("LevelDBID", LevelDbid);
            }
            else
            {
                skillRec.Add("LevelDBID", "");
            }
            if (FavoriteCategory != null)
            {
                skillRec.Add("Category", FavoriteCategory);
            }
            else
            {
                skillRec.Add("Category", "");
            }
            if (RecentDateTime != null)
            {
                skillRec.Add("DateTime", RecentDateTime);
            }
            else
            {
                skillRec.Add("DateTime", "");
            }
            if (recentMediaStartDate != null)
            {
                skillRec.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                skillRec.Add("RecentMediaStartDate", "");
            }
            if (recentMediaType != null)
            {
                skillRec.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                skillRec.Add("RecentMediaType", "");
            }
            if (recentMediaState != null)
            {
                skillRec.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                skillRec.Add("RecentMediaState", "");
            }
            if (recentMediaDirection != null)
            {
                skillRec.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                skillRec.Add("RecentMediaDirection", "");
            }
            if (recentMediaStatus != null)
            {
                skillRec.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                skillRec.Add("RecentMediaStatus", "");
            }

            // Recomputed rather than read from the document, so it follows the current format
            // option; with an empty DBID and Name it is still computed from "" and "".
            skillRec.Add("DictionaryValue", GetCfgSkillDictionaryValue(skillRec["DBID"], skillRec["Name"]));
            // AnnexValue is taken from the stored document rather than recomputed, because only
            // the document is available here and not the skill's properties.
            if (cfgSkill.GetField("AnnexValue") != null)
            {
                skillRec.Add("AnnexValue", cfgSkill.GetField("AnnexValue").StringValue());
            }
            else
            {
                skillRec.Add("AnnexValue", "");
            }

            return skillRec;
        }

        /// <summary>
        /// Builds the plain skill record through the overload below, then applies the corporate
        /// categories to it once all base keys are present. ReadSkill calls it only when the
        /// favorite record has at least one category.
        /// </summary>
        private Dictionary<string, string> GetCfgSkillRecord(CfgSkill cfgSkill, IMySearcher mySearcher, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, List<string> CorporateCategories
                                            , string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> skillRec = GetCfgSkillRecord(cfgSkill, LevelType, LevelDbid, FavoriteCategory, RecentDateTime
                                                , recentMediaStartDate, recentMediaType, recentMediaState, recentMediaDirection, recentMediaStatus);
            
            SetCorporateCategories(skillRec, CorporateCategories);

            return skillRec;
        }

        /// <summary>
        /// Builds the full skill record from a CfgSkill without indexing it; the caller chooses the
        /// searcher, as ReadSkill does with AddRecordWithOutCommit.
        /// </summary>
        private Dictionary<string, string> GetCfgSkillRecord(CfgSkill cfgSkill, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> skillRec = new Dictionary<string, string>();
            skillRec.Add("ContactType", "cfgSkill");
            skillRec.Add("DBID", cfgSkill.DBID.ToString(CultureInfo.InvariantCulture));
            if (cfgSkill.Name != null)
            {
                skillRec.Add("Name", cfgSkill.Name);
            }
            else
            {
                skillRec.Add("Name", "");
            }
            if (LevelType != null)
            {
                skillRec.Add("LevelType", LevelType);
            }
            else
            {
                skillRec.Add("LevelType", "");
            }
            if (LevelDbid != null)
            {
                skillRec.Add("LevelDBID", LevelDbid);
            }
            else
            {
                skillRec.Add("LevelDBID", "");
            }
            if (FavoriteCategory != null)
            {
                skillRec.Add("Category", FavoriteCategory);
            }
            else
            {
                skillRec.Add("Category", "");
            }
            if (RecentDateTime != null)
            {
                skillRec.Add("DateTime", RecentDateTime);
            }
            else
            {
                skillRec.Add("DateTime", "");
            }
            if (recentMediaStartDate != null)
            {
                skillRec.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                skillRec.Add("RecentMediaStartDate", "");
            }
            if (recentMediaType != null)
            {
                skillRec.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                skillRec.Add("RecentMediaType", "");
            }
            if (recentMediaState != null)
            {
                skillRec.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                skillRec.Add("RecentMediaState", "");
            }
            if (recentMediaDirection != null)
            {
                skillRec.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                skillRec.Add("RecentMediaDirection", "");
            }
            if (recentMediaStatus != null)
            {
                skillRec.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                skillRec.Add("RecentMediaStatus", "");
            }

            skillRec.Add("DictionaryValue", GetCfgSkillDictionaryValue(skillRec["DBID"], skillRec["Name"]));
            skillRec.Add("AnnexValue", GetCfgSkillAnnexValue(cfgSkill));

            return skillRec;
        }
        
        /// <summary>
        /// Returns the formatted dictionary text for a skill, or "" when the active format option
        /// does not mention DictionaryValue. The option text comes from ConfigManager when one is
        /// set, otherwise from DefaultOptionFormat. For example, an option of "Name" gives "",
        /// while "Name,DictionaryValue" gives the formatted value.
        /// </summary>
        private string GetCfgSkillDictionaryValue(string dbid, string name)
        {
            string result = string.Empty;
            string strOptions = cfgSkillFormat.DefaultOptionFormat;
            if (cfgSkillFormat.ConfigManager != null)
            {
                strOptions = cfgSkillFormat.ConfigManager.GetValueAsString(cfgSkillFormat.OptionId, cfgSkillFormat.DefaultOptionFormat);
            }
            // This is a plain substring test on the option text, so the word anywhere in the
            // option enables the value.
            if (strOptions.IndexOf("DictionaryValue") >= 0)
            {
                // Id and Name are set on the shared cfgSkillFormat before DictionaryValue is read,
                // and they keep these values after the call. Each call therefore overwrites what
                // the previous one set.
                cfgSkillFormat.Id = dbid;
                cfgSkillFormat.Name = name;
                result = cfgSkillFormat.DictionaryValue;
            }

            return result;
        }

        /// <summary>
        /// Same option gate as the dictionary value, applied to AnnexValue. A null element, or an
        /// option without the word, gives "".
        /// </summary>
        private string GetCfgSkillAnnexValue(XElement cfgSkill)
        {
            string result = string.Empty;
            string strOptions = cfgSkillFormat.DefaultOptionFormat;
            if (cfgSkillFormat.ConfigManager != null)
            {
                strOptions = cfgSkillFormat.ConfigManager.GetValueAsString(cfgSkillFormat.OptionId, cfgSkillFormat.DefaultOptionFormat);
            }
            if (strOptions.IndexOf("AnnexValue") >= 0)
            {
                if (cfgSkill != null)
                {
                    result = cfgSkillFormat.GetAnnexValue(cfgSkill);
                }
            }

            return result;
        }

        /// <summary>
        /// CfgSkill overload of the annex gate: it formats the skill's UserProperties, and a null
        /// skill gives "".
        /// </summary>
        private string GetCfgSkillAnnexValue(CfgSkill cfgSkill)
        {
            string result = string.Empty;
            string strOptions = cfgSkillFormat.DefaultOptionFormat;
            if (cfgSkillFormat.ConfigManager != null)
            {
                strOptions = cfgSkillFormat.ConfigManager.GetValueAsString(cfgSkillFormat.OptionId, cfgSkillFormat.DefaultOptionFormat);
            }
            if (strOptions.IndexOf("AnnexValue") >= 0)
            {
                if (cfgSkill != null)
                {
                    result = cfgSkillFormat.GetAnnexValue(cfgSkill.UserProperties);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the cache format written by WriteSkillsCache, so the order of fields must match it
        /// exactly. The format is an Int32 record count, then for each record an Int32 field count,
        /// then for each field a length-prefixed UTF-8 key, a presence flag and the value only when
        /// the flag is true. For example, one record {DBID:"7"} is 1, 1, "DBID", true, "7". A
        /// truncated file throws, and disposing the reader also closes the stream.
        /// </summary>
        private static List<Dictionary<string, string>> ReadSkillsCache(Stream stream)
        {
            List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
            {
                int recordCount = reader.ReadInt32();
                for (int i = 0; i < recordCount; i++)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    int fieldCount = reader.ReadInt32();
                    for (int j = 0; j < fieldCount; j++)
                    {
                        string key = reader.ReadString();
                        bool hasValue = reader.ReadBoolean();
                        // A false flag restores a null value. Assigning through the indexer means
                        // a repeated key keeps its last value instead of throwing.
                        record[key] = hasValue ? reader.ReadString() : null;
                    }
                    records.Add(record);
                }
            }
            return records;
        }

        /// <summary>
        /// Writes records in the layout ReadSkillsCache expects; disposing the writer also closes
        /// the stream.
        /// </summary>
        private static void WriteSkillsCache(Stream stream, List<Dictionary<string, string>> records)
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                writer.Write(records.Count);
                foreach (Dictionary<string, string> record in records)
                {
                    // A null record is written with a field count of zero, so it reads back as an
                    // empty dictionary rather than as null, and the record count written above
                    // still includes it.
                    if (record == null)
                    {
                        writer.Write(0);
                        continue;
                    }
                    writer.Write(record.Count);
                    foreach (KeyValuePair<string, string> field in record)
                    {
                        writer.Write(field.Key);
                        // The presence flag lets a null value survive the round trip, because
                        // BinaryWriter cannot write a null string.
                        writer.Write(field.Value != null);
                        if (field.Value != null)
                        {
                            writer.Write(field.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every skill of the agent's tenant into luceneSearcher. When the local cache file
        /// is fresh it indexes the cached records; otherwise it requests the skills from the
        /// configuration server batch by batch, indexing each batch and writing the cache when the
        /// request finishes. A failure to read the cache falls through to the server path.
        /// Exceptions outside the callback are logged, not rethrown.
        /// </summary>
        private void ReadSkills()
        {
            log.Info("ReadSkills Begin");

            if (configurationService.IsConnected)
            {
                try
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RequestReadObjects CfgSkill");
                    }

                    // The cache is stored per agent, for example
                    // <root>\UserData\DBID101\SkillsList.cache for a person with DBID 101.
                    DirectoryInfo oDirectoryInfo = new DirectoryInfo(container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
                    string folderName = oDirectoryInfo.FullName + "\\UserData" + "\\DBID" + agent.ConfPerson.DBID;
                    string cacheName = folderName + "\\SkillsList.cache";
                    // The timeout is counted in hours. A value of zero or less turns off both
                    // reading the cache and writing it, since skills is then never allocated for
                    // the server path.
                    int cacheTimeout = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;

                    // The server request is limited to the agent's tenant and to state 1.
                    Torravan.Platform.Commons.Collections.KeyValueCollection filter = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                    filter["tenant_dbid"] = agentTenantDBID;
                    filter["state"] = 1;

                    // "Skill" stays in fullyLoading until indexing ends: on the cache path right
                    // after indexing, and on the server path only when the last batch arrives with
                    // IsFinished. If the cache read fails, the skills are read from the server
                    // and the entry is removed when that read ends.
                    fullyLoading.Add("Skill");

                    // For example, with a 24-hour timeout a file written at 10:00 yesterday is
                    // valid until 10:00 today. Both sides use local time.
                    bool cacheIsValid = cacheTimeout > 0 && File.Exists(cacheName)
                                        && File.GetLastWriteTime(cacheName).AddHours(cacheTimeout) >= DateTime.Now;
                    if (cacheIsValid)
                    {
                        if (luceneSearcher != null)
                        {
                            try
                            {
                                // FileShare.None opens the file exclusively. If another process
                                // holds it, the open fails, the catch clears cacheIsValid and the
                                // skills are read from the server.
                                using (Stream objectFile = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
                                {
                                    skills = ReadSkillsCache(objectFile);
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error("Read local cache: Exception", e);
                                cacheIsValid = false;
                            }
                            if (skills != null)
                            {
                                bool isAdded = false;
                                log.Info("Index Config Server skills Begin ");
                                foreach (Dictionary<string, string> cachedSkill in skills)
                                {
                                    isAdded = true;
                                    // A cached record without an AnnexValue key gets an empty one,
                                    // so every indexed skill has that field.
                                    if (!cachedSkill.ContainsKey("AnnexValue"))
                                    {
                                        cachedSkill["AnnexValue"] = string.Empty;
                                    }
                                    // DictionaryValue is always recomputed from the current option
                                    // rather than trusted from the file. Each cached record must
                                    // hold DBID and Name, or the indexer throws and the outer
                                    // catch ends the load.
                                    cachedSkill["DictionaryValue"] = GetCfgSkillDictionaryValue(cachedSkill["DBID"], cachedSkill["Name"]);
                                    luceneSearcher.AddRecordWithOutCommit(cachedSkill, "cfgSkill", luceneSearcher.Name);
                                }
                                if (isAdded)
                                {
                                    // The cached records are queued without commits, and this
                                    // single commit makes them all visible at once.
                                    luceneSearcher.Commit();
                                }
                                log.Info("Index Config Server skills End ");
                            }
                            // The cached list is dropped after indexing, so the skills field is
                            // null again before any server callback uses it.
                            skills = null;
                            // When the read failed, "Skill" stays in fullyLoading here; the server
                            // callback removes it when its last batch arrives.
                            if (cacheIsValid)
                                fullyLoading.Remove("Skill");
                        }
                    }
                    if (!cacheIsValid)
                    {
                        // Records are collected only when caching is enabled; otherwise skills
                        // stays null and the callback neither collects nor writes.
                        if (cacheTimeout > 0)
                        {
                            skills = new List<Dictionary<string, string>>();
                        }

                        bool readAnnex = false;
                        string strOptions = cfgSkillFormat.DefaultOptionFormat;
                        if (cfgSkillFormat.ConfigManager != null)
                        {
                            strOptions = cfgSkillFormat.ConfigManager.GetValueAsString(cfgSkillFormat.OptionId, cfgSkillFormat.DefaultOptionFormat);
                        }
                        // Annex data is requested from the server only when the format option
                        // mentions AnnexValue, the same test the annex getters use. This keeps the
                        // request in step with what the records will show.
                        if (strOptions.IndexOf("AnnexValue") >= 0)
                        {
                            readAnnex = true;
                        }

                        // The callback can run once per batch and may run after ReadSkills has
                        // returned. It captures folderName and cacheName and shares the skills
                        // field, so that field must not be reset between batches.
                        configurationService.RequestReadObjects(
                           delegate (IEventConfReadObjects eventCom)
                           {
                               if (eventCom.Elements != null)
                               {
                                   bool isAdded = false;
                                   log.Info("Index Config Server skills Begin ");
                                   foreach (XElement cfgSkill in eventCom.Elements)
                                   {
                                       isAdded = true; 
                                       // Every server skill is tagged with LevelType "cfgPerson"
                                       // and the agent's DBID as LevelDBID, and all favorite and
                                       // recent fields are left empty.
                                       Dictionary<string, string> NewSkill = AddXElementSkillRecord(cfgSkill, luceneSearcher,
                                                 "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                                       if (skills != null)
                                       {
                                           skills.Add(NewSkill);
                                       }

                                   }
                                   // Each non-empty batch gets its own commit, so skills become
                                   // searchable batch by batch rather than only at the end.
                                   if (luceneSearcher != null)
                                   {
                                       if (isAdded)
                                       {
                                           luceneSearcher.Commit();
                                       }
                                   }
                                   log.Info("Index Config Server skills End ");
                               }
                               // A batch can carry elements and be the last one at once; its
                               // elements are indexed above before the cache is written here.
                               if (eventCom.IsFinished)
                               {
                                   if (skills != null)
                                   {
                                       try
                                       {
                                           // The per-agent folder is created the first time a
                                           // cache is written.
                                           if (!System.IO.Directory.Exists(folderName))
                                           {
                                               System.IO.Directory.CreateDirectory(folderName);
                                           }
                                           // FileMode.Create overwrites any older cache. A write
                                           // failure is only logged, so the index stays filled
                                           // even without a cache.
                                           using (Stream objectFile = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
                                           {
                                               WriteSkillsCache(objectFile, skills);
                                           }
                                       }
                                       catch (Exception e)
                                       {
                                           log.Error("Write local cache: Exception", e);
                                       }
                                   }
                                   // These run whether or not the cache write succeeded, so
                                   // "Skill" leaves fullyLoading once the final batch has been
                                   // handled.
                                   skills = null;
                                   fullyLoading.Remove("Skill");
                               }
                           }
                           , CfgObjectType.CFGSkill, filter, readAnnex, default(BackgroundMode));
                    }
                }
                catch (System.Exception e)
                {
                    log.Error("ReadSkills: Exception", e);
                }
            }
            else
            {
                log.Warn("ReadSkills, the configuration server is not connected");
            }
            log.Info("ReadSkills End");
        }

        /// <summary>
        /// Fetches one enabled skill of the agent's tenant and queues it in the given searcher with
        /// the favorite record's level, category and recent-media fields, without committing. Both
        /// the favorite record and its CorporateCategories list are dereferenced, so they must not
        /// be null. Errors, including a null searcher when a skill is found, are logged and not
        /// rethrown.
        /// </summary>
        private void ReadSkill(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
        {
            log.InfoFormat("ReadSkill Begin {0}", dbid);
            if (configurationService.IsConnected)
            {
                try
                {
                    CfgSkillQuery query = new CfgSkillQuery();
                    query.TenantDbid = agentTenantDBID;
                    query.State = CfgObjectState.CFGEnabled;
                    // A DBID of zero or less adds no DBID filter, so the skill is then looked up
                    // by name alone. When both a DBID and a name are given, both must match.
                    if (dbid > 0)
                    {
                        query.Dbid = dbid;
                    }
                    if (!string.IsNullOrEmpty(tcFavoriteRecord.Name))
                    {
                        query.Name = tcFavoriteRecord.Name;
                    }

                    log.Info("Retrieve Config Server skills Begin ");
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveObject Begin CfgSkill");
                    }
                    // When no skill matches, the result is null and nothing is indexed.
                    CfgSkill cfgSkill = configurationService.RetrieveObject<CfgSkill>(query);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveObject End CfgSkill");
                    }
                    log.Info("Index Config Server skill Begin ");
                    if (cfgSkill != null)
                    {
                        Dictionary<string, string> skillRec = null;
                        // When the favorite has corporate categories, the overload that applies
                        // them is used; otherwise the plain record builder is used.
                        if (tcFavoriteRecord.CorporateCategories.Count > 0)
                        {
                            skillRec = GetCfgSkillRecord(cfgSkill, userDirectoriesSearcher, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid
                                                , tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.CorporateCategories
                                                , tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState
                                                , tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
                        }
                        else
                        {
                            skillRec = GetCfgSkillRecord(cfgSkill, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid
                                                , tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType
                                                , tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
                        }
                        userDirectoriesSearcher.AddRecordWithOutCommit(skillRec, "cfgSkill", userDirectoriesSearcher.Name);
                    }
                    log.Info("Index Config Server skill End ");
                }
                catch (System.Exception e)
                {
                    log.Error("ReadSkill: Exception", e);
                }
            }
            else
            {
                log.Warn("ReadSkill, the configuration server is not connected");
            }
            log.InfoFormat("ReadSkill end {0}", dbid);
        }

        /// <summary>
        /// Looks up a stored skill document by record id in the given searcher and rebuilds it as a
        /// record tagged with the agent's person level. It returns null when the searcher is null,
        /// the id is empty or no document matches.
        /// </summary>
        private Dictionary<string, string> ReadSkillRecord(IMySearcher userDirectoriesSearcher, string recID)
        {
            Dictionary<string, string> result = null;
            if (userDirectoriesSearcher != null && !string.IsNullOrEmpty(recID))
            {
                List<string> tenantList = new List<string>();
                // The lookup is limited to a single-entry list holding "Skill".
                tenantList.Add("Skill");
                Lucene.Net.Documents.Document myDoc = userDirectoriesSearcher.GetDocumentById(tenantList, recID);
                if (myDoc != null)
                {
                    result = GetTCSkillRecord(myDoc, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                }
            }

            return result;
        }

        /// <summary>
        /// Agent-group counterpart of AddCfgSkillRecord. It takes the name from the group's
        /// GroupInfo, adds TenantName and TenantPassword keys, and indexes the record with
        /// AddRecord.
        /// </summary>
        private void AddCfgAgentGroupRecord(CfgAgentGroup cfgAgentGroup, IMySearcher mySearcher, string LevelType, string LevelDbid
                                            , string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType
                                            , string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> agentGroupRec = new Dictionary<string, string>();
            agentGroupRec.Add("ContactType", "cfgAgentGroup");
            agentGroupRec.Add("DBID", cfgAgentGroup.DBID.ToString(CultureInfo.InvariantCulture));
            CfgGroup cfgGroup = cfgAgentGroup.GroupInfo;
            // A missing GroupInfo or group name gives an empty Name.
            if (cfgGroup != null && cfgGroup.Name != null)
            {
                agentGroupRec.Add("Name", cfgGroup.Name);
            }
            else
            {
                agentGroupRec.Add("Name", "");
            }
            if (LevelType != null)
            {
                agentGroupRec.Add("LevelType", LevelType);
            }
            else
            {
                agentGroupRec.Add("LevelType", "");
            }
            if (LevelDbid != null)
            {
                agentGroupRec.Add("LevelDBID", LevelDbid);
            }
            else
            {
                agentGroupRec.Add("LevelDBID", "");
            }
            if (FavoriteCategory != null)
            {
                agentGroupRec.Add("Category", FavoriteCategory);
            }
            else
            {
                agentGroupRec.Add("Category", "");
            }
            if (RecentDateTime != null)
            {
                agentGroupRec.Add("DateTime", RecentDateTime);
            }
            else
            {
                agentGroupRec.Add("DateTime", "");
            }
            if (recentMediaStartDate != null)
            {
                agentGroupRec.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                agentGroupRec.Add("RecentMediaStartDate", "");
            }
            if (recentMediaType != null)
            {
                agentGroupRec.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                agentGroupRec.Add("RecentMediaType", "");
            }
            if (recentMediaState != null)
            {
                agentGroupRec.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                agentGroupRec.Add("RecentMediaState", "");
            }
            if (recentMediaDirection != null)
            {
                agentGroupRec.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                agentGroupRec.Add("RecentMediaDirection", "");
            }
            if (recentMediaStatus != null)
            {
                agentGroupRec.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                agentGroupRec.Add("RecentMediaStatus", "");
            }
            int tenDBID = agentTenantDBID;
            // Tenant details come first from tenantsHashtable, keyed by the agent's tenant DBID,
            // not the group's. The group's own tenant is used only when that entry is absent, and
            // both keys become "" when neither source is available.
            if (tenantsHashtable.Contains(tenDBID))
            {
                Tenant ten = tenantsHashtable[tenDBID] as Tenant;
                agentGroupRec.Add("TenantName", ten.Name);
                agentGroupRec.Add("TenantPassword", ten.Password);
            }
            else if (cfgGroup != null && cfgGroup.Tenant != null)
            {
                CfgTenant ten = cfgGroup.Tenant as CfgTenant;
                agentGroupRec.Add("TenantName", ten.Name);
                agentGroupRec.Add("TenantPassword", ten.Password);
            }
            else
            {
                agentGroupRec.Add("TenantName", "");
                agentGroupRec.Add("TenantPassword", "");
            }
            // As with skills, the dictionary value is built after DBID and Name are in the record,
            // but through the agent-group format helpers.
            agentGroupRec.Add("DictionaryValue", GetCfgAgentGroupDictionaryValue(agentGroupRec["DBID"], agentGroupRec["Name"]));
            agentGroupRec.Add("AnnexValue", GetCfgAgentGroupAnnexValue(cfgAgentGroup));

            if (mySearcher != null)
            {
                mySearcher.AddRecord(agentGroupRec, "cfgAgentGroup");
            }
            else
            {
                log.Warn("AddCfgAgentGroupRecord: mySearcher is null. Not adding record.");
            }
        }
    }
}
