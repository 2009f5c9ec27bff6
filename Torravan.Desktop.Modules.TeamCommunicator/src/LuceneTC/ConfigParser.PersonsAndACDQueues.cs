/*
 * Builds flat string-keyed records for agents (configuration persons) and ACD queues and feeds
 * them into searcher indexes. The records come from three sources: XML elements delivered by
 * configuration-server reads, stored Lucene documents, or retrieved configuration objects.
 * ReadPersons loads the tenant's enabled agents either from a local serialized cache file, when
 * its age is within the configured timeout, or by a background server request whose callback
 * indexes each packet, commits in batches and, on the final packet, rewrites the cache without
 * tenant passwords. The "Agent" entry in fullyLoading is added before that load and removed once
 * the cache has been indexed or the server read finishes. Both queue builders share the switchs
 * dictionary, which memoizes switch names by switch DBID, and they take tenant credentials from
 * tenantsHashtable, the object itself or the working tenant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;
using Lucene.Net.Documents;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        #region Methods
        /// <summary>
        /// Turns one person XML element from a configuration-server read into an index record and
        /// hands it to mySearcher without committing; ReadPersons commits after whole packets. The
        /// record is returned even when mySearcher is null, so the caller can still add it to the
        /// cache list.
        /// </summary>
        private Dictionary<string, string> AddXElementPersonRecord(XElement element, IMySearcher mySearcher
                                                  , string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
                                                  , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            var rec = new Dictionary<string, string>();
            rec.Add("ContactType", "cfgPerson");

            // When the element carries a CfgID child, the DBID is read from that child; otherwise
            // it is read straight from the element.
            XElement xConfID = HelperConfReadObjects.GetChild(element, "CfgID");
            if (xConfID == null)
            {
                rec.Add("DBID", HelperConfReadObjects.GetProperty(element, "DBID"));
            }
            else
            {
                rec.Add("DBID", HelperConfReadObjects.GetProperty(xConfID, "DBID"));
            }
            
            rec.Add("EmployeeID", HelperConfReadObjects.GetProperty(element, "employeeID"));
            rec.Add("FirstName", HelperConfReadObjects.GetProperty(element, "firstName"));
            rec.Add("LastName", HelperConfReadObjects.GetProperty(element, "lastName"));

            // Person records built here always carry an empty Phones field.
            rec.Add("Phones", "");

            // Each optional argument below follows the same rule: null is stored as an empty
            // string, so every one of these keys is present. For example, LevelType null gives
            // "LevelType" = "".
            if (LevelType != null)
                rec.Add("LevelType", LevelType);
            else
                rec.Add("LevelType", "");

            if (LevelDbid != null)
                rec.Add("LevelDBID", LevelDbid);
            else
                rec.Add("LevelDBID", "");

            if (FavoriteCategory != null)
                rec.Add("Category", FavoriteCategory);
            else
                rec.Add("Category", "");

            if (RecentDateTime != null)
                rec.Add("DateTime", RecentDateTime);
            else
                rec.Add("DateTime", "");

            if (recentMediaStartDate != null)
                rec.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                rec.Add("RecentMediaStartDate", "");

            if (recentMediaType != null)
                rec.Add("RecentMediaType", recentMediaType);
            else
                rec.Add("RecentMediaType", "");

            if (recentMediaState != null)
                rec.Add("RecentMediaState", recentMediaState);
            else
                rec.Add("RecentMediaState", "");

            if (recentMediaDirection != null)
                rec.Add("RecentMediaDirection", recentMediaDirection);
            else
                rec.Add("RecentMediaDirection", "");

            if (recentMediaStatus != null)
                rec.Add("RecentMediaStatus", recentMediaStatus);
            else
                rec.Add("RecentMediaStatus", "");

            // Tenant credentials come from the configuration service's working tenant, not from
            // the element, so every person from one read gets the same pair.
            rec.Add("TenantName", configurationService.WorkingTenantName);
            rec.Add("TenantPassword", configurationService.WorkingTenantPassword);

            // The user name is read once and used both for the record and for the debug log line.
            string personUserName = HelperConfReadObjects.GetProperty(element, "userName");
            rec.Add("UserName", personUserName);

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("AddXElementPersonRecord Add '{0}'", personUserName);
            }

            // A null searcher is only logged as a warning; the record is still built and returned.
            if (mySearcher != null)
                mySearcher.AddRecordWithOutCommit(rec, "cfgPerson", mySearcher.Name);
            else
                log.Warn("AddXElementPersonRecord: mySearcher is null. Not adding record.");

            return rec;
        }

        /// <summary>
        /// Rebuilds a person record from a stored Lucene document without indexing anything. Each
        /// stored field that is missing becomes an empty string. Unlike the XML builder, it also
        /// copies EmailAddress and ExternalID.
        /// </summary>
        private Dictionary<string, string> GetTCPersonRecord(Document cfgPerson
                                                  , string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
                                                  , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            var rec = new Dictionary<string, string>();
            rec.Add("ContactType", "cfgPerson");

            // GetField returns null for a field the document does not store, so every field is
            // tested before StringValue is called.
            if (cfgPerson.GetField("DBID") != null)
                rec.Add("DBID", cfgPerson.GetField("DBID").StringValue());
            else
                rec.Add("DBID", "");

            if (cfgPerson.GetField("EmailAddress") != null)
                rec.Add("EmailAddress", cfgPerson.GetField("EmailAddress").StringValue());
            else
                rec.Add("EmailAddress", "");

            if (cfgPerson.GetField("EmployeeID") != null)
                rec.Add("EmployeeID", cfgPerson.GetField("EmployeeID").StringValue());
            else
                rec.Add("EmployeeID", "");

            if (cfgPerson.GetField("ExternalID") != null)
                rec.Add("ExternalID", cfgPerson.GetField("ExternalID").StringValue());
            else
                rec.Add("ExternalID", "");

            if (cfgPerson.GetField("FirstName") != null)
                rec.Add("FirstName", cfgPerson.GetField("FirstName").StringValue());
            else
                rec.Add("FirstName", "");

            if (cfgPerson.GetField("LastName") != null)
                rec.Add("LastName", cfgPerson.GetField("LastName").StringValue());
            else
                rec.Add("LastName", "");

            rec.Add("Phones", "");

            // Null optional arguments become empty strings, as in the XML builder.
            if (LevelType != null)
                rec.Add("LevelType", LevelType);
            else
                rec.Add("LevelType", "");

            if (LevelDbid != null)
                rec.Add("LevelDBID", LevelDbid);
            else
                rec.Add("LevelDBID", "");

            if (FavoriteCategory != null)
                rec.Add("Category", FavoriteCategory);
            else
                rec.Add("Category", "");

            if (RecentDateTime != null)
                rec.Add("DateTime", RecentDateTime);
            else
                rec.Add("DateTime", "");

            if (recentMediaStartDate != null)
                rec.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                rec.Add("RecentMediaStartDate", "");

            if (recentMediaType != null)
                rec.Add("RecentMediaType", recentMediaType);
            else
                rec.Add("RecentMediaType", "");

            if (recentMediaState != null)
                rec.Add("RecentMediaState", recentMediaState);
            else
                rec.Add("RecentMediaState", "");

            if (recentMediaDirection != null)
                rec.Add("RecentMediaDirection", recentMediaDirection);
            else
                rec.Add("RecentMediaDirection", "");

            if (recentMediaStatus != null)
                rec.Add("RecentMediaStatus", recentMediaStatus);
            else
                rec.Add("RecentMediaStatus", "");

            // Tenant credentials prefer the cached Tenant entry for the agent's own tenant DBID.
            // Only when that entry is absent does the method fall back to the values stored in the
            // document.
            int TenantDBID = agentTenantDBID;
            if (tenantsHashtable.Contains(TenantDBID))
            {
                Tenant tenan = tenantsHashtable[TenantDBID] as Tenant;
                rec.Add("TenantName", tenan.Name);
                rec.Add("TenantPassword", tenan.Password);
            }
            else
            {
                if (cfgPerson.GetField("TenantName") != null)
                    rec.Add("TenantName", cfgPerson.GetField("TenantName").StringValue());
                else
                    rec.Add("TenantName", "");

                if (cfgPerson.GetField("TenantPassword") != null)
                    rec.Add("TenantPassword", cfgPerson.GetField("TenantPassword").StringValue());
                else
                    rec.Add("TenantPassword", "");
            }

            if (cfgPerson.GetField("UserName") != null)
                rec.Add("UserName", cfgPerson.GetField("UserName").StringValue());
            else
                rec.Add("UserName", "");

            return rec;
        }

        /// <summary>
        /// Loads every enabled agent of the agent's tenant into luceneSearcher. Server calls run
        /// asynchronously in background mode, so the "ReadPersons End" log can appear before the
        /// callback has indexed anything. All exceptions are logged and not rethrown.
        /// </summary>
        private void ReadPersons()
        {
            log.Info("ReadPersons Begin ");
            DateTime startdate = DateTime.Now;

            if (configurationService.IsConnected)
            {
                try
                {
                    // local cache folder: <application data root>\UserData\DBID<person DBID>
                    string mug = CoreOptions.Default.GeneralConfigurationAgenCollectionLoadingMethod;

                    // The option value chooses the request type below: "brief-info" uses
                    // RequestBriefInfo, and any other value uses RequestReadObjects.
                    if (log.IsDebugEnabled)
                    {
                        if(mug == "read-objects")
                            log.Debug("RequestReadObjects CfgPerson");
                        else
                            log.Debug("RequestGetBriefInfo CfgPerson");
                    }

                    // The cache file sits in the per-person folder and is named PersonsList.xml.
                    // The same path is used for reading and for writing.
                    FileInfo rootDataFolder = new FileInfo(container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
                    string folderName = rootDataFolder.FullName+"\\UserData\\DBID" + agent.ConfPerson.DBID;
                    string cacheName = folderName + "\\PersonsList.xml";

                    // The timeout is counted in hours. A value of zero or less turns the cache off
                    // completely: the file is neither read nor written, and persons stays null
                    // during the server read.
                    int nTimeout = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
                                        
                    // The server filter selects agents (is_agent true) in the enabled state
                    // belonging to the agent's tenant, with user_name set to "*".
                    KeyValueCollection KVNumbersList = new KeyValueCollection();
                    KVNumbersList["tenant_dbid"] = agentTenantDBID;
                    KVNumbersList["is_agent"] = (int)CfgFlag.CFGTrue;
                    KVNumbersList["state"] = (int)CfgObjectState.CFGEnabled;
                    KVNumbersList["user_name"] = "*";
                    
                    // Marks the agent collection as still loading. It is removed at the
                    // fresh-cache branch or when the server read reports IsFinished.
                    fullyLoading.Add("Agent");
                    bool cacheIsFresh = false;
                    // read local cache?
                    if (nTimeout > 0)
                    {
                        if (File.Exists(cacheName))
                        {
                            // The cache is fresh while its last write time plus the timeout is not
                            // earlier than now. For example, with a 24-hour timeout and a file
                            // written at 08:00, the cache stays fresh until 08:00 the next day.
                            if (File.GetLastWriteTime(cacheName).AddHours(nTimeout) >= DateTime.Now)
                            {
                                cacheIsFresh = true;
                                if (luceneSearcher != null)
                                {
                                    // read local cache
                                    try
                                    {
                                        // The type must match the one used when writing the cache
                                        // in the finish handler, or ReadObject will fail.
                                        DataContractSerializer serializer = new DataContractSerializer(typeof(List<Dictionary<string, string>>));

                                        // The file is opened with FileShare.None. If another
                                        // handle is open, the constructor throws, and the catch
                                        // below sends the load to the server instead.
                                        using (Stream fStream = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
                                        {
                                            this.persons = serializer.ReadObject(fStream) as List<Dictionary<string, string>>;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed read leaves persons null, so nothing is indexed
                                        // from the cache, and the cache no longer counts as fresh,
                                        // so the server is queried instead.
                                        log.Error("Read local cache: Exception", ex);
                                        cacheIsFresh = false;
                                    }
                                    
                                    // lucene store stuff
                                    if (persons != null)
                                    {
                                        bool someadded = false;

                                        log.Info("Index Config Server Persons Begin ");
                                        // The cache file is written without TenantPassword, so the
                                        // working tenant's password is put back into each record
                                        // before it is indexed.
                                        foreach (Dictionary<string, string> person in persons)
                                        {
                                            someadded = true;
                                            person["TenantPassword"] = configurationService.WorkingTenantPassword;
                                            luceneSearcher.AddRecordWithOutCommit(person, "cfgPerson", luceneSearcher.Name);
                                        }
                                        // Commit runs once for the whole cached list, and only if
                                        // the list held at least one record.
                                        if (someadded)
                                        {
                                            luceneSearcher.Commit();
                                        }
                                        log.Info("Index Config Server Persons End");
                                    }
                                    // The list is released after indexing. The server path, if
                                    // taken, creates a fresh list.
                                    this.persons = null;
                                    // "Agent" is removed only when the cache was read
                                    // successfully. After a read failure the server path runs and
                                    // removes it when it finishes.
                                    if (cacheIsFresh)
                                        fullyLoading.Remove("Agent");
                                }
                            }
                        }
                    }

                    // Reached when the cache is off, missing, stale or unreadable. Records are
                    // then requested from the configuration server.
                    if (!cacheIsFresh)
                    {
                        // need store in cash
                        if (nTimeout > 0)
                        {
                            // The list that collects records for the cache file is created only
                            // when caching is on. The callback appends only to a non-null list.
                            this.persons = new List<Dictionary<string, string>>();
                        }

                        // The callback runs once per packet the server delivers. IsFinished marks
                        // the last call, which flushes the index and writes the cache.
                        Action<IEventConfReadObjects> action =
                            eventCom =>
                            {
                                bool someadded = false;

                                if (eventCom.Elements != null)
                                {
                                    int count = 0;
                                    // count elements
                                    if (mug == "read-objects" && log.IsInfoEnabled)
                                    {
                                        count = eventCom.Elements.Count();
                                        log.InfoFormat("Index Config Server Persons Begin  Count:{0} Packet:{1}", count, eventCom.PacketId);
                                    }

                                    foreach (XElement item in eventCom.Elements)
                                    {
                                        someadded = true;
                                        // Each element is indexed with LevelType "cfgPerson", the
                                        // logged-in agent's person DBID as LevelDBID, and empty
                                        // favorite and recent fields.
                                        Dictionary<string, string> person = AddXElementPersonRecord(item, luceneSearcher, "cfgPerson",
                                            agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                                        if (person != null)
                                        {
                                            if (this.persons != null)
                                                this.persons.Add(person);
                                        }
                                    }

                                    // proceed commit after data chank reading
                                    bool needCommit = true;
                                    // With brief-info, a commit happens only on packets whose
                                    // PacketId is a multiple of 1000. For example, packet 1500 is
                                    // left uncommitted and packet 2000 commits. The rest is
                                    // flushed by the unconditional commit when the read finishes.
                                    // With read-objects, every packet that added records is
                                    // committed.
                                    if (mug == "brief-info" && (eventCom.PacketId % 1000 != 0))
                                    {
                                        needCommit = false;
                                    }

                                    if (needCommit && luceneSearcher != null)
                                    {
                                        if (someadded)
                                        {
                                            luceneSearcher.Commit();
                                        }
                                    }

                                    if (mug == "read-objects")
                                    {
                                        if (log.IsInfoEnabled)
                                        {
                                            log.InfoFormat("Index Config Server Persons End  Count:{0} Packet:{1}", count,
                                                eventCom.PacketId);
                                        }
                                    }
                                    else
                                    {
                                        if (log.IsInfoEnabled)
                                        {
                                            log.InfoFormat("Index Config Server Persons End  Packet:{0}", eventCom.PacketId);
                                        }
                                    }
                                }

                                // Runs once, after the last packet. It flushes the index, writes
                                // the cache and clears the loading mark.
                                if (eventCom.IsFinished)
                                {
                                    // commit if any thing new exists
                                    if (mug == "brief-info")
                                    { 
                                        if (luceneSearcher != null)
                                        {
                                            luceneSearcher.Commit();
                                        }
                                    }

                                    // if cashed then store this.persons in file
                                    if (this.persons != null)
                                    {
                                        try
                                        {
                                            DataContractSerializer serializer = new DataContractSerializer(typeof(List<Dictionary<string, string>>));

                                            // The per-person folder may not exist on first use,
                                            // and FileStream cannot create missing directories.
                                            if (!Directory.Exists(folderName))
                                            {
                                                Directory.CreateDirectory(folderName);
                                            }

                                            // FileMode.Create overwrites an existing file. This
                                            // resets its last write time and so restarts the
                                            // freshness window.
                                            using (Stream fStream = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
                                            {
                                                // Each record is copied without its TenantPassword
                                                // key before being written, so the password is never
                                                // stored in the file. The in-memory records are left
                                                // unchanged.
                                                serializer.WriteObject(fStream, this.persons
                                                    .Select(p => p.Where(kv => kv.Key != "TenantPassword").ToDictionary(kv => kv.Key, kv => kv.Value))
                                                    .ToList());
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed write is only logged; the load still
                                            // completes, and the next run finds no usable cache.
                                            log.Error("Write local cache: Exception", ex);
                                        }
                                    }
                                    // The list is released, and the loading mark is cleared
                                    // whether or not the cache write succeeded.
                                    this.persons = null;
                                    fullyLoading.Remove("Agent");
                                    if (log.IsInfoEnabled)
                                    {
                                        // startdate was taken when ReadPersons began, so the time
                                        // includes waiting for the server. Convert.ToUInt32
                                        // rounds, so 12.6 seconds logs as 13, right-aligned in ten
                                        // characters.
                                        var duration = DateTime.Now - startdate;
                                        log.InfoFormat("ReadPersons  in {0,10:D} s", Convert.ToUInt32(duration.TotalSeconds));
                                    }
                                }
                            };

                        // The callback above is passed to whichever request is chosen, and both
                        // run in background mode.
                        if (mug == "brief-info")
                            configurationService.RequestBriefInfo(action, CfgObjectType.CFGPerson, KVNumbersList,
                                BackgroundMode.On);
                        else
                            // mug == "read-objects" default method for old servers
                            configurationService.RequestReadObjects(action, CfgObjectType.CFGPerson, KVNumbersList, false,
                                BackgroundMode.On);
                    }
                }
                catch (Exception e)
                {
                    log.Error("ReadPersons: Exception", e);
                }
            }
            else
            {
                log.Warn("ReadPersons, the configuration server is not connected");
            }
            log.Info("ReadPersons End");
        }

        /// <summary>
        /// Retrieves one enabled person of the agent's tenant by DBID and indexes it through
        /// AddCfgPersonRecord, using the level, category and recent-media values from the favorite
        /// record. Persons that are not found, or are not flagged as agents, are skipped without a
        /// warning.
        /// </summary>
        private void ReadPerson(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
        {
            log.InfoFormat("ReadPerson Begin {0}", dbid);

            try
            {
                // The query is restricted to the agent's tenant and to enabled objects, so a
                // disabled person comes back as null.
                CfgPersonQuery query = new CfgPersonQuery();
                query.TenantDbid = agentTenantDBID;
                query.State = CfgObjectState.CFGEnabled;
                query.Dbid = dbid;

                CfgPerson cfgPerson = configurationService.RetrieveObject<CfgPerson>(query);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Retrieve End CfgPerson {0}", dbid);
                }
                if (cfgPerson != null)
                {
                    // IsAgent is nullable, so both the null check and the CFGTrue comparison are
                    // needed before indexing.
                    if (cfgPerson.IsAgent != null && cfgPerson.IsAgent == CfgFlag.CFGTrue)
                    {
                        AddCfgPersonRecord(cfgPerson, userDirectoriesSearcher, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid, tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
                    }
                }
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("Index Config Server Person End {0}", dbid);
                }
            }
            catch (Exception e)
            {
                // Any retrieval or indexing error is logged with the DBID and swallowed, so the
                // end log below is still written.
                log.Error("ReadPerson:[" + dbid + "]Exception", e);
            }
            if (log.IsInfoEnabled)
            {
                log.InfoFormat("ReadPerson End {0}", dbid);
            }
        }

        /// <summary>
        /// Same as ReadPerson, but the person is looked up by the favorite record's user name. It
        /// indexes through the without-commit variant and also passes the corporate categories. A
        /// person that is not found is logged as a warning.
        /// </summary>
        private void ReadCorporatePerson(IMySearcher userDirectoriesSearcher, ITCFavoriteRecord tcFavoriteRecord)
        {
            log.InfoFormat("ReadCorporatePerson Begin {0}", tcFavoriteRecord.UserName);

            try
            {
                CfgPersonQuery query = new CfgPersonQuery();
                query.TenantDbid = agentTenantDBID;
                query.State = CfgObjectState.CFGEnabled;
                query.UserName = tcFavoriteRecord.UserName;

                CfgPerson cfgPerson = configurationService.RetrieveObject<CfgPerson>(query);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Retrieve End CfgPerson {0}", tcFavoriteRecord.UserName);
                }
                if (cfgPerson != null)
                {
                    // Only persons flagged as agents are indexed; a found non-agent produces
                    // neither a record nor a warning.
                    if (cfgPerson.IsAgent != null && cfgPerson.IsAgent == CfgFlag.CFGTrue)
                    {
                        AddCfgPersonRecordWithOutCommit(cfgPerson, userDirectoriesSearcher, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid, tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.CorporateCategories, tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
                    }
                }
                else
                {
                    log.WarnFormat("RetrieveObject: the agent could not be found: {0}.", tcFavoriteRecord.UserName);
                }
                // This "End" line is logged even when the person was not found.
                log.InfoFormat("Index Config Server Person End {0}", tcFavoriteRecord.UserName);
            }
            catch (Exception e)
            {
                log.Error("ReadCorporatePerson: [" + tcFavoriteRecord.UserName + "] Exception", e);
            }

            log.InfoFormat("ReadCorporatePerson End {0}", tcFavoriteRecord.UserName);
        }

        /// <summary>
        /// Looks up a stored person by record id in the "Agent" collection and converts it with
        /// GetTCPersonRecord. It returns null when the searcher is null, recID is null or empty, or
        /// no document matches.
        /// </summary>
        private Dictionary<string, string> ReadPersonRecord(IMySearcher userDirectoriesSearcher, string recID)
        {
            Dictionary<string, string> res = null;

            if (userDirectoriesSearcher != null && !String.IsNullOrEmpty(recID))
            {
                // The lookup is limited to the collection list passed in, which here holds only
                // "Agent".
                List<string> fulls = new List<string>();
                fulls.Add("Agent");

                Document personDocument = userDirectoriesSearcher.GetDocumentById(fulls, recID);

                if (personDocument != null)
                {
                    // The resulting record uses LevelType "cfgPerson", the logged-in agent's
                    // person DBID as LevelDBID, and empty favorite and recent fields.
                    res = GetTCPersonRecord(personDocument,
                        "cfgPerson",
                        agent.ConfPerson.DBID.ToString(),
                        "", "", "", "", "", "", "");
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a queue record from a retrieved DN object and indexes it with AddRecord. The XML
        /// variant below uses AddRecordWithOutCommit with the searcher name instead. Null text
        /// fields become empty strings.
        /// </summary>
        private void AddCfgACDQueueRecord(CfgDN cfgDN, IMySearcher mySearcher
                                                  , string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
                                                  , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            var rec = new Dictionary<string, string>();
            rec.Add("ContactType", "cfgQueue");

            // DBID is formatted with the invariant culture, so the key text does not depend on the
            // user's regional settings.
            rec.Add("DBID", cfgDN.DBID.ToString(CultureInfo.InvariantCulture));

            if (cfgDN.Number != null)
                rec.Add("Number", cfgDN.Number);
            else
                rec.Add("Number", "");
            if (cfgDN.Name != null)
                rec.Add("Name", cfgDN.Name);
            else
                rec.Add("Name", "");

            // Null optional arguments become empty strings, as in the person builders.
            if (LevelType != null)
                rec.Add("LevelType", LevelType);
            else
                rec.Add("LevelType", "");

            if (LevelDbid != null)
                rec.Add("LevelDBID", LevelDbid);
            else
                rec.Add("LevelDBID", "");

            if (FavoriteCategory != null)
                rec.Add("Category", FavoriteCategory);
            else
                rec.Add("Category", "");

            if (RecentDateTime != null)
                rec.Add("DateTime", RecentDateTime);
            else
                rec.Add("DateTime", "");

            if (recentMediaStartDate != null)
                rec.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                rec.Add("RecentMediaStartDate", "");

            if (recentMediaType != null)
                rec.Add("RecentMediaType", recentMediaType);
            else
                rec.Add("RecentMediaType", "");

            if (recentMediaState != null)
                rec.Add("RecentMediaState", recentMediaState);
            else
                rec.Add("RecentMediaState", "");

            if (recentMediaDirection != null)
                rec.Add("RecentMediaDirection", recentMediaDirection);
            else
                rec.Add("RecentMediaDirection", "");

            if (recentMediaStatus != null)
                rec.Add("RecentMediaStatus", recentMediaStatus);
            else
                rec.Add("RecentMediaStatus", "");

            // The switch name is memoized in switchs, keyed by switch DBID. A DN with no switch
            // DBID uses key 0, so the first such DN caches its Switch name (or "") under 0, and
            // later DNs without a DBID reuse that value.
            if (switchs.ContainsKey(cfgDN.GetSwitchDBID() ?? 0))
            {
                rec.Add("Location", switchs[cfgDN.GetSwitchDBID() ?? 0]);
            }
            else
            {
                string location = "";
                if (cfgDN.Switch != null)
                    location = cfgDN.Switch.Name;
                // Switch.Name can be null, which is stored as an empty string so that Location is
                // never null.
                if (location == null)
                    location = "";
                // The add is reached only after ContainsKey returned false, so it cannot hit a
                // duplicate key.
                switchs.Add(cfgDN.GetSwitchDBID() ?? 0, location);
                rec.Add("Location", location);
            }

            // Tenant credentials prefer the cached Tenant for the agent's tenant DBID, then the
            // DN's own tenant, and otherwise use empty strings.
            int TenantDBID = agentTenantDBID;
            if (tenantsHashtable.Contains(TenantDBID))
            {
                Tenant tenan = tenantsHashtable[TenantDBID] as Tenant;
                rec.Add("TenantName", tenan.Name);
                rec.Add("TenantPassword", tenan.Password);
            }
            else
            {
                if (cfgDN.Tenant != null)
                {
                    rec.Add("TenantName", cfgDN.Tenant.Name);
                    rec.Add("TenantPassword", cfgDN.Tenant.Password);
                }
                else
                {
                    rec.Add("TenantName", "");
                    rec.Add("TenantPassword", "");
                }
            }

            // label with specialized data for dictionary stat and shour sum dictionary
            rec.Add("DictionaryValue", GetCfgACDQueueDictionaryValue(rec["DBID"], rec["Number"], rec["Location"]));
            // The DictionaryValue line just above reads DBID, Number and Location back out of rec,
            // so those keys must be added before it, or the indexer throws KeyNotFoundException.
            // AnnexValue is derived from the DN object itself.
            rec.Add("AnnexValue", GetCfgACDQueueAnnexValue(cfgDN));

            // A null searcher only logs a warning; the record is then discarded, because this
            // method returns nothing.
            if (mySearcher != null)
                mySearcher.AddRecord(rec, "cfgQueue");
            else
                log.Warn("AddCfgACDQueueRecord: mySearcher is null. Not adding record.");
        }

        /// <summary>
        /// Fetches one switch by DBID for the location lookup below. It returns null when the
        /// service is disconnected, when RetrieveObject returns null, or when the call throws; the
        /// exception is logged.
        /// </summary>
        private CfgSwitch GetCfgSwitch(int dbid)
        {
            if (configurationService.IsConnected)
            {
                try
                {
                    CfgSwitchQuery query = new CfgSwitchQuery();
                    query.Dbid = dbid;
                    return configurationService.RetrieveObject<CfgSwitch>(query);
                }
                catch (Exception e)
                {
                    log.Error("GetSwitch for dbid:'" + dbid + "', Exception", e);
                }
            }

            return null;
        }
        
        /// <summary>
        /// Builds a queue record from a DN XML element, indexes it without committing and returns
        /// it. Tenant credentials always come from the working tenant, unlike the object-based
        /// builder.
        /// </summary>
        private Dictionary<string, string> AddXElementACDQueueRecord(XElement cfgDN,
                                                                     IMySearcher mySearcher,
                                                                     string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime
                                                                     , string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            var rec = new Dictionary<string, string>();
            rec.Add("ContactType", "cfgQueue");

            // These three properties are read as returned by the helper, without the empty-string
            // substitution that the optional arguments receive.
            rec.Add("DBID", HelperConfReadObjects.GetProperty(cfgDN, "DBID"));
            rec.Add("Number", HelperConfReadObjects.GetProperty(cfgDN, "number"));
            rec.Add("Name", HelperConfReadObjects.GetProperty(cfgDN, "name"));

            // Null optional arguments become empty strings.
            if (LevelType != null)
                rec.Add("LevelType", LevelType);
            else
                rec.Add("LevelType", "");

            if (LevelDbid != null)
                rec.Add("LevelDBID", LevelDbid);
            else
                rec.Add("LevelDBID", "");

            if (FavoriteCategory != null)
                rec.Add("Category", FavoriteCategory);
            else
                rec.Add("Category", "");

            if (RecentDateTime != null)
                rec.Add("DateTime", RecentDateTime);
            else
                rec.Add("DateTime", "");

            if (recentMediaStartDate != null)
                rec.Add("RecentMediaStartDate", recentMediaStartDate);
            else
                rec.Add("RecentMediaStartDate", "");

            if (recentMediaType != null)
                rec.Add("RecentMediaType", recentMediaType);
            else
                rec.Add("RecentMediaType", "");

            if (recentMediaState != null)
                rec.Add("RecentMediaState", recentMediaState);
            else
                rec.Add("RecentMediaState", "");

            if (recentMediaDirection != null)
                rec.Add("RecentMediaDirection", recentMediaDirection);
            else
                rec.Add("RecentMediaDirection", "");

            if (recentMediaStatus != null)
                rec.Add("RecentMediaStatus", recentMediaStatus);
            else
                rec.Add("RecentMediaStatus", "");
            
            // Location stays empty when switchDBID is missing, empty or not an integer. Otherwise
            // the memoized name is used, and the switch is fetched from the server only on a cache
            // miss.
            string switchDBID = HelperConfReadObjects.GetProperty(cfgDN, "switchDBID");
            if (!string.IsNullOrEmpty(switchDBID))
            {
                int iswitchDBID = 0;
                if (int.TryParse(switchDBID, out iswitchDBID))
                {
                    if (switchs.ContainsKey(iswitchDBID))
                    {
                        rec.Add("Location", switchs[iswitchDBID]);
                    }
                    else
                    {
                        string location = "";
                        // This is a server round trip. For example, the first DN with switchDBID
                        // "105" calls GetCfgSwitch(105), and later DNs on switch 105 read the
                        // cached name.
                        CfgSwitch sw = GetCfgSwitch(iswitchDBID);
                        if (sw != null)
                            location = sw.Name;
                        if (location == null)
                            location = "";
                        // An empty name is cached too, so a switch that could not be fetched is
                        // not requested again while switchs keeps the entry.
                        switchs.Add(iswitchDBID, location);
                        rec.Add("Location", location);
                    }
                }
                else
                {
                    rec.Add("Location", "");
                }
            }
            else
            {
                rec.Add("Location", "");
            }
            
            // Every queue record from an XML read carries the working tenant's name and password.
            rec.Add("TenantName", configurationService.WorkingTenantName);
            rec.Add("TenantPassword", configurationService.WorkingTenantPassword);

            // label with specialized data for dictionary stat and shour sum dictionary
            rec.Add("DictionaryValue", GetCfgACDQueueDictionaryValue(rec["DBID"], rec["Number"], rec["Location"]));
            // AnnexValue is derived from the XML element here, rather than from a DN object as in
            // AddCfgACDQueueRecord.
            rec.Add("AnnexValue", GetCfgACDQueueAnnexValue(cfgDN));

            // The record is returned even when the searcher is null and it was not indexed.
            if (mySearcher != null)
                mySearcher.AddRecordWithOutCommit(rec, "cfgQueue", mySearcher.Name);
            else
                log.Warn("AddXElementACDQueueRecord: mySearcher is null. Not adding record.");

            return rec;
        }

        #endregion Methods
    }
}
