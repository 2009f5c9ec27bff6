/*
 * Moves the agent's favorites between the search index and stored key-value directories.
 * CorporateKVListToLucene indexes favorites from several configuration levels, dropping duplicates
 * by a type-and-id key and committing once. SaveKVList writes the person-level directory either to
 * a local file (plain for local-only records, DPAPI-protected for an external location) or to a
 * user property of the agent's person object. LoadLuceneFromKVList reads it back from the same
 * kind of store and falls back to the configuration server when no file exists. SetSearcher stores
 * the index this parser works on and subscribes, once, to configuration change notifications.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.Generic;
using LuceneAnalysis = Lucene.Net.Analysis;

using System.Runtime.Serialization.Formatters.Binary;

using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        #region CorporateKVListToLucene

        /// <summary>
        /// Entries are walked in list order, so when two levels hold the same favorite the first
        /// level given wins and the later copy is only logged. Each favorite is handled on its own:
        /// an exception is logged and the loop moves on. Commit runs once at the end.
        /// </summary>
        public void CorporateKVListToLucene(List<IKVListDirectory> kvDirectory, IMySearcher userDirectoriesSearcher)
        {
            log.Info("CorporateKVListToLucene begin");
            bool bCommit = false;
            HashSet<string> corporatefavoritehashset = new HashSet<string>();

            foreach (var rfc in kvDirectory)
            {
                if (rfc.KVDirectory != null)
                {
                    foreach (string sfavkey in rfc.KVDirectory.Keys)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat(@"CorporateKVListToLucene key:'{0}'", sfavkey);                                             
                        }
                        
                        // The value is cast with "as". A value that is not a KeyValueCollection
                        // reaches the hash as null, throws there, and is caught below.
                        var vfavvalue = rfc.KVDirectory[sfavkey];
                    try
                    {
                            ITCFavoriteRecord record = null;

                            string keyhash = getCorporateFavoriteHash(vfavvalue as KeyValueCollection);
                            if (corporatefavoritehashset.Contains(keyhash))
                            {
                                log.WarnFormat("The corporate favorite {0} is already defined: not adding duplicate favorite to Lucene.", sfavkey);
                                continue;
                            }                           

                            // The key is recorded before the record is loaded, so a favorite that
                            // fails to load still makes later ones with the same key count as
                            // duplicates.
                            corporatefavoritehashset.Add(keyhash);

                            record = loadCorporateFavoriteRecord(vfavvalue as KeyValueCollection);
                            

                            if (record != null)
                            {
                                int defaultooptionvalue = 0;
                                // The level the favorite came from is stamped on the record. At
                                // tenant, application and agent group level the same type and id
                                // is first removed from the index, so the corporate entry replaces
                                // a copy already stored there. At person level nothing is removed.
                                switch (rfc.CMEObjectType)
                                {
                                    case CfgObjectType.CFGPerson:
                                        record.LevelType = "cfgPerson";
                                        break;
                                    case CfgObjectType.CFGTenant:
                                        record.LevelType = "cfgTenant";
                                        userDirectoriesSearcher.RemoveRecord((String)record.Type, (String)record.Id);
                                        break;
                                    case CfgObjectType.CFGApplication:
                                        record.LevelType = "cfgApplication";
                                        userDirectoriesSearcher.RemoveRecord((String)record.Type, (String)record.Id);
                                        break;
                                    case CfgObjectType.CFGAgentGroup:
                                        record.LevelType = "cfgAgentGroup";
                                        userDirectoriesSearcher.RemoveRecord((String)record.Type, (String)record.Id);
                                        break;
                                }

                                
                                
                                // Type matches ignore case, so "CfgPerson" and "cfgperson" both go
                                // to ReadCorporatePerson. A record whose type matches none of
                                // these is loaded but not indexed, and it does not set bCommit.
                                if (String.Compare((String)record.Type, "cfgPerson", true) == 0)
                                {
                                    ReadCorporatePerson(userDirectoriesSearcher, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "cfgQueue", true) == 0)
                                {
                                    ReadCorporateQueue(userDirectoriesSearcher, defaultooptionvalue, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "cfgInteractionQueue", true) == 0)
                                {
                                    ReadCorporateInteractionQueue(userDirectoriesSearcher, defaultooptionvalue, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "cfgRoutingPoint", true) == 0)
                                {
                                    ReadCorporateRoutingPoint(userDirectoriesSearcher, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "cfgSkill", true) == 0)
                                {
                                    ReadSkill(userDirectoriesSearcher, defaultooptionvalue, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "cfgAgentGroup", true) == 0)
                                {
                                    ReadAgentGroup(userDirectoriesSearcher, defaultooptionvalue, record);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "customcontact", true) == 0)
                                {
                                    ReadCustomContact(record, userDirectoriesSearcher);
                                    bCommit = true;
                                }

                                if (String.Compare((String)record.Type, "contact", true) == 0)
                                {
                                    ReadUCSContact(record, userDirectoriesSearcher);
                                    bCommit = true;
                                }
                            }
                    }
                    catch (Exception ex)
                    {
                            log.Error(@"CorporateKVListToLucene error, cannot deserialize record. ", ex);
                        }
                    }
                }
            }

            // Commits only when at least one record went to a reader, so a list of duplicates or
            // failures leaves the index uncommitted.
            if (bCommit && userDirectoriesSearcher != null)
            {
                userDirectoriesSearcher.Commit();
                log.InfoFormat("CorporateKVListToLucene {0} commit records", userDirectoriesSearcher.Name);
            }

            log.Info("CorporateKVListToLucene end");           
        }

        /// <summary>
        /// Builds the duplicate key: the trimmed type followed by an id. Example: type " cfgPerson
        /// " with id " 101 " gives "cfgPerson101". For a custom contact the id is hashed from its
        /// values, so two entries with the same names, number and address collide even if their
        /// stored ids differ. A favorite with neither a type nor an id key gets the same key as
        /// every other such favorite, so only the first is kept.
        /// </summary>
        public string getCorporateFavoriteHash(Platform.Commons.Collections.KeyValueCollection favoriteKVC)
        {
            string myhash = "";
            string typestring = "";
            string idvalue = "";

            if (favoriteKVC.ContainsKey("type"))
            {
                typestring = (String)favoriteKVC["type"];
                typestring = typestring.Trim();
            }

            // Case-insensitive match on the type, so "customcontact" and "CustomContact" take this
            // branch.
            if (typestring.ToLower().CompareTo("CustomContact".ToLower()) == 0)
            {
                String emailAddress = "";
                String firstname = "";
                String lastname = "";
                String phoneNumber = "";

                List<string> strings = new List<string>();

                if (favoriteKVC.ContainsKey("emailaddress"))
                {
                    emailAddress = (String)favoriteKVC["emailaddress"];
                }
                if (favoriteKVC.ContainsKey("firstname"))
                {
                    firstname = (String)favoriteKVC["firstname"];
                }
                if (favoriteKVC.ContainsKey("lastname"))
                {
                    lastname = (String)favoriteKVC["lastname"];
                }
                if (favoriteKVC.ContainsKey("phonenumber"))
                {
                    phoneNumber = (String)favoriteKVC["phonenumber"];
                }

                // Same order as CustomContact.SetId (first name, last name, number, address) so
                // the key equals the id SetId gives for the same values. Only the first name is
                // trimmed here.
                strings.Add(firstname.Trim());
                strings.Add(lastname);
                strings.Add(phoneNumber);
                strings.Add(emailAddress);

                idvalue = CustomContact.CreateId(strings);
            }
            else if(favoriteKVC.ContainsKey("id"))
            {
                // Used for every type except a custom contact. Without an id key the key is the
                // type alone.
                idvalue = (String)favoriteKVC["id"];
                idvalue = idvalue.Trim();
            }
            
            myhash = typestring + idvalue;

            return myhash;
        }


        #region MyRegion

        #region ReadConfFavorite
       
        /// <summary>
        /// Stores the searcher in every case. Subscription happens only when the configuration
        /// server is connected and bSubscribeNotif is true. It is done once per parser, for person,
        /// agent group, skill and DN changes in the working tenant, with this object as the
        /// notification target.
        /// </summary>
        public void SetSearcher(IMySearcher searcher, bool bSubscribeNotif)
        {
            this.luceneSearcher = searcher;

            if (configurationService.IsConnected && (bSubscribeNotif != false))
            {
                try
                {
                    #region Subscribe Configuration Change Notification

                    /* Subscribe CFGPerson notification */

                    if (isSubscribedNotif)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("SubscribeNotification are already done");
                        }

                        return;
                    }
                    // Set before the subscriptions are made, so any later call returns at the
                    // check above.
                    isSubscribedNotif = true;
                    
                    configurationService.NecessaryNotificationAgainEvent += new EventHandler(configurationService_NecessaryNotificationAgainEvent);
                    
                    configurationService.ConfigService.Register(NotifConfigUpdateHandler);

                    // Each object type gets its own new query, limited to the working tenant. The
                    // returned subscriptions are kept in fields.
                    NotificationQuery notificationquery = new NotificationQuery();
                    notificationquery.ObjectType = CfgObjectType.CFGPerson;
                    notificationquery.TenantDbid = configurationService.WorkingTenant;

                    subscriptionCFGPerson = configurationService.SubscribeNotification(notificationquery, this);

                    notificationquery = new NotificationQuery();
                    notificationquery.ObjectType = CfgObjectType.CFGAgentGroup;
                    notificationquery.TenantDbid = configurationService.WorkingTenant;

                    subscriptionCFGAgentGroup = configurationService.SubscribeNotification(notificationquery, this);

                    notificationquery = new NotificationQuery();
                    notificationquery.ObjectType = CfgObjectType.CFGSkill;
                    notificationquery.TenantDbid = configurationService.WorkingTenant;

                    subscriptionCFGSkill = configurationService.SubscribeNotification(notificationquery, this);

                    notificationquery = new NotificationQuery();
                    notificationquery.ObjectType = CfgObjectType.CFGDN;
                    notificationquery.TenantDbid = configurationService.WorkingTenant;

                    subscriptionCFGDN = configurationService.SubscribeNotification(notificationquery, this);

                    #endregion
                }
                catch (Exception ex)
                {
                    log.Error("SetSearcher: Exception", ex);
                }
            }
            else
            {
                log.Warn("SetSearcher, the configuration server is not connected");
            }
        }

        /// <summary>
        /// Reads into the index only the object kinds named in ListFilterShowing. Names must match
        /// exactly, for example "Agent" reads persons. Reads always run in this order: queues,
        /// interaction queues, routing points, skills, agent groups, persons.
        /// </summary>
        public void parseToOutput()
        {
            if (log.IsInfoEnabled)
            {
                log.Info("parseToOutput");
            }
            
            StringBuilder outstr = new StringBuilder("parseToOutput:");

            string[] listshown = TeamCommunicatorOptions.Default.ListFilterShowing;

            if (listshown.Contains("Queue"))
            {
                ReadQueues();
                outstr.Append("Queues ");
            }
            if (listshown.Contains("InteractionQueue"))
            {
                ReadInteractionQueues();
                outstr.Append("InteractionQueueQueues ");
            }            
            if (listshown.Contains("RoutingPoint"))
            {
                ReadRoutingPoints();
                outstr.Append("RoutingPoints ");
            }
            if (listshown.Contains("Skill"))
            {
                ReadSkills();
                outstr.Append("Skills ");
            }
            if (listshown.Contains("AgentGroup"))
            {
                ReadAgentGroups();
                outstr.Append("AgentGroups ");
            }
            if (listshown.Contains("Agent"))
            {
                ReadPersons();
                outstr.Append("Persons ");
            }
            if (log.IsInfoEnabled)
            {
                log.Info(outstr.ToString());
            }
        }
       
        #endregion

        #region KVList

        /// <summary>
        /// Chooses the store. A local file is used when records are kept locally only or an
        /// external record location is set; otherwise the agent's person object in configuration is
        /// used. The configuration path is called with saveConfPerson false, so this call does not
        /// save the person object itself.
        /// </summary>
        public void SaveKVList(List<IKVListDirectory> myLuceneToKVList, string sKey)
        {
            log.Info("SaveKVList begin " + sKey);
            if (Core.CoreOptions.Default.OptionsRecordLocallyOnly || (!String.IsNullOrEmpty(Core.Configuration.ConfigExternalUser.RecordLocation)))
            {
                SaveKVListToDirectoryFile(myLuceneToKVList, sKey);
            }
            else
            {
                // bug #8719: Do not Save KVList at Agent Level to ConfServer
                SaveKVListToConfServer(myLuceneToKVList, sKey, false);
            }
            log.Info("SaveKVList end " + sKey);
        }

        /// <summary>
        /// Writes only the first person-level directory; other levels are never written to a file.
        /// FileMode.Create truncates an existing file, so a list with no person entry leaves an
        /// empty file, which both loaders treat as nothing to load. Returns false if any step
        /// throws, after trying to close the stream.
        /// </summary>
        public bool SaveKVListToDirectoryFile(List<IKVListDirectory> myLuceneToKVList, string sKey)
        {
            bool recordOk = true;
            FileStream fs = null;
            try
            {
                log.InfoFormat("SaveKVList {0} local file", sKey);

                string localfileString = string.Empty;
                // Local-only path: application data root + USER_DATA + user name + "\\" + key.
                // Both folders are created when missing. Otherwise the file is the key placed
                // directly under the external record location.
                if (Core.CoreOptions.Default.OptionsRecordLocallyOnly)
                {
                    FileInfo fi = new FileInfo(container.Resolve<Core.Configurations.IFolderManager>().GetRootApplicationDataFolder());
                    localfileString = fi.FullName + USER_DATA + agent.ConfPerson.UserName + "\\" + sKey;
                    if (!Directory.Exists(fi.FullName + USER_DATA))
                    {
                        Directory.CreateDirectory(fi.FullName + USER_DATA);
                    }
                    if (!Directory.Exists(fi.FullName + USER_DATA + agent.ConfPerson.UserName))
                    {
                        Directory.CreateDirectory(fi.FullName + USER_DATA + agent.ConfPerson.UserName);
                    }
                }
                else
                {
                    localfileString = Core.Configuration.ConfigExternalUser.RecordLocation + "\\" + sKey;
                }

                fs = new FileStream(localfileString, FileMode.Create);

                foreach (var rfc in myLuceneToKVList)
                {
                    if (rfc.CMEObjectType == CfgObjectType.CFGPerson)
                    {
                        log.Info("SaveKVList save agent level");

                        // Local-only records are plain BinaryFormatter output. External ones are
                        // serialized to memory, then protected with DPAPI in the current-user
                        // scope, so only the same Windows user can unprotect them in
                        // LoadLuceneFromExternalLocation.
                        if (Core.CoreOptions.Default.OptionsRecordLocallyOnly)
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            formatter.Serialize(fs, (KVListDirectory)rfc);
                        }
            else
            {
                            using (var subjectStream = new MemoryStream())
                {
                                BinaryFormatter formatter = new BinaryFormatter();
                                formatter.Serialize(subjectStream, (KVListDirectory)rfc);
                                var encryptedBytes = System.Security.Cryptography.ProtectedData.Protect(subjectStream.ToArray(), null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
                                fs.Write(encryptedBytes, 0, encryptedBytes.Length);
                            }
                        }

                        // Stops after the first person entry, so the file always holds at most one
                        // directory.
                        break;
                    }
                }

                fs.Close();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("SaveKVList in file ,Exception:{0}", ex);
                recordOk = false;

                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
            }
            catch (Exception ex2)
            {
                    log.ErrorFormat("Exception:{0}", ex2);
                }
            }

            return recordOk;
        }

        /// <summary>
        /// Stores a directory under the user property "interaction-workspace-" + key. A null or
        /// empty list removes that property from the person instead. The person is saved only when
        /// saveConfPerson is true, and the result is false only when such a save throws.
        /// </summary>
        public bool SaveKVListToConfServer(List<IKVListDirectory> myLuceneToKVList, string sKey, bool saveConfPerson)
        {
            log.Info("SaveKVList in config");
            bool recordOk = true;

            bool recordAdditionalLevel = false;

            if ((myLuceneToKVList == null) || (myLuceneToKVList.Count == 0))
            {
                log.Info("Empty KVList to save. So, clean the ");

                // The collection is cleared before its key is removed, so any other holder of the
                // same collection also sees it empty.
                KeyValueCollection kvlist = agent.ConfPerson.UserProperties["interaction-workspace-" + sKey] as KeyValueCollection;

                if (kvlist != null)
            {
                    kvlist.Clear();
                }

                agent.ConfPerson.UserProperties.Remove("interaction-workspace-" + sKey);

                if (saveConfPerson)
                {
                    try
                    {
                    agent.ConfPerson.Save();
                    }
                    catch (Exception ex)
                    {
                        log.Error("Cannot save KVlist agent level: {0}", ex);
                        recordOk = false;
                    }
                }
            }
            else
            {
                // Every person-level entry in the list is written to the same key, so the last one
                // wins.
                foreach (var rfc in myLuceneToKVList)
                {
                    switch (rfc.CMEObjectType)
                    {
                        case CfgObjectType.CFGPerson:
                            log.Info("SaveKVList save agent level");

                            // With no user properties collection, the person entry is skipped and
                            // nothing is saved.
                            if (agent.ConfPerson.UserProperties != null)
                            {
                                // Replaces an existing entry or adds a new one under the same key.
                                if (agent.ConfPerson.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                {
                                    agent.ConfPerson.UserProperties["interaction-workspace-" + sKey] = rfc.KVDirectory;
                                }
                                else
                                {
                                    agent.ConfPerson.UserProperties.Set("interaction-workspace-" + sKey, rfc.KVDirectory);
                                }

                                if (saveConfPerson)
                                {
                            try
                            {
                                        agent.ConfPerson.Save();
                            }
                            catch (Exception ex)
                            {
                                        log.Error("Cannot save KVlist agent level: {0}", ex);
                                        recordOk = false;
                                    }
                                }
                            }

                            break;
                        case CfgObjectType.CFGApplication:

                            if (recordAdditionalLevel)
                            {
                                log.Info("SaveKVList save application level");

                            CfgApplicationQuery applicationQuery = new CfgApplicationQuery();
                                applicationQuery.Dbid = rfc.CMEObjectDbid;

                                CfgApplication confApplication = configurationService.RetrieveObject<CfgApplication>(applicationQuery);

                                if (confApplication.UserProperties != null)
                            {
                                    if (confApplication.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                {
                                        confApplication.UserProperties["interaction-workspace-" + sKey] = rfc.KVDirectory;
                                }
                                else
                                {
                                        confApplication.UserProperties.Set("interaction-workspace-" + sKey, rfc.KVDirectory);
                                    }

                                    try
                                    {
                                        confApplication.Save();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error("Cannot save KVlist application level: {0}", ex);
                                        recordOk = false;
                                    }
                                }
                            }

                            break;
                        case CfgObjectType.CFGAgentGroup:
                            if (recordAdditionalLevel)
                            {
                                log.Info("SaveKVList save agent group level");

                                CfgAgentGroupQuery agentGroupQuery = new CfgAgentGroupQuery();
                                agentGroupQuery.Dbid = rfc.CMEObjectDbid;

                                CfgAgentGroup confAgentGroup = configurationService.RetrieveObject<CfgAgentGroup>(agentGroupQuery);

                                if ((confAgentGroup.GroupInfo != null) &&
                                    (confAgentGroup.GroupInfo.UserProperties != null))
                                {
                                    if (confAgentGroup.GroupInfo.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                    {
                                        confAgentGroup.GroupInfo.UserProperties["interaction-workspace-" + sKey] = rfc.KVDirectory;
                                    }
                                    else
                                    {
                                        confAgentGroup.GroupInfo.UserProperties.Set("interaction-workspace-" + sKey, rfc.KVDirectory);
                                    }

                                    try
                                    {
                                        confAgentGroup.Save();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error("Cannot save KVlist agentgroup level: {0}", ex);
                                        recordOk = false;
                                    }
                                }
                            }
                            break;
                        case CfgObjectType.CFGTenant:

                            if (recordAdditionalLevel)
                            {
                                log.Info("SaveKVList save tenant level");

                            CfgTenantQuery tenantQuery = new CfgTenantQuery();
                            tenantQuery.Dbid = rfc.CMEObjectDbid;

                                CfgTenant confTenant = configurationService.RetrieveObject<CfgTenant>(tenantQuery);

                                 if (confTenant.UserProperties != null)
                                {
                                    if (confTenant.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                    {
                                        confTenant.UserProperties["interaction-workspace-" + sKey] = rfc.KVDirectory;
                                    }
                                    else
                                    {
                                        confTenant.UserProperties.Set("interaction-workspace-" + sKey, rfc.KVDirectory);
                                    }

                                    try
                                    {
                                        confTenant.Save();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error("Cannot save KVlist tenant level: {0}", ex);
                                        recordOk = false;
                                    }
                                }
                            }

                            break;
                    }
                }
            }

            return recordOk;
        }

        /// <summary>
        /// Set true at the end of every LoadLuceneFromKVList call, including calls where loading
        /// failed and was only logged.
        /// </summary>
        public bool IsLoadedLuceneFromKVList { get; private set; }

        /// <summary>
        /// Picks the source the same way SaveKVList picks the store: the local user file, the
        /// external protected file, or the configuration server. In either file mode a missing file
        /// falls back to the configuration server.
        /// </summary>
        public void LoadLuceneFromKVList(IUserDirectoriesSearcher userDirectoriesSearcher, string sKey)
        {
            log.Info("LoadLuceneFromKVList begin " + sKey);

            if (Core.CoreOptions.Default.OptionsRecordLocallyOnly)
            {
                bool deleteOldUserFile = true;

                log.Info("LoadLuceneFromKVList from file");
                FileInfo fiExe = new FileInfo(System.Windows.Forms.Application.ExecutablePath);

                // A file under OLD_USER_DATA next to the executable takes priority and is moved
                // afterwards. Example: if that file exists, it is loaded, copied to the
                // application data path unless a file is already there, then deleted. If it is
                // absent, the application data path is read and no move happens.
                string localfileString = fiExe.DirectoryName + OLD_USER_DATA + agent.ConfPerson.UserName + "\\" + sKey;
                FileInfo fiApp = new FileInfo(container.Resolve<Core.Configurations.IFolderManager>().GetRootApplicationDataFolder());
                string localDefaultFileString = fiApp.FullName + USER_DATA + agent.ConfPerson.UserName + "\\" + sKey;

                if (!File.Exists(localfileString))
                {
                    localfileString = localDefaultFileString;
                    deleteOldUserFile = false;
                }

                // When neither path has a file, the directory comes from the configuration server.
                if (File.Exists(localfileString))
                {
                    try
                    {
            FileStream fs = new FileStream(localfileString, FileMode.Open, FileAccess.Read);

            BinaryFormatter bf = new BinaryFormatter();

            // An empty file loads nothing. Only one directory is read, matching the single
            // directory the save writes.
            if (fs.Length > 0)
            {
                            log.InfoFormat("LoadLuceneFromKVList {0} load file", sKey);

                List<IKVListDirectory> kvDirectories = new List<IKVListDirectory>();

                IKVListDirectory obj = (KVListDirectory)bf.Deserialize(fs);

                kvDirectories.Add(obj);

                KVListToLucene(kvDirectories, userDirectoriesSearcher);
            }
                        fs.Close();

                        if (deleteOldUserFile)
                        {
                            try
                {
                                // A file already at the application data path is kept, not
                                // overwritten, and the file under OLD_USER_DATA is deleted either
                                // way. A failed copy or delete is only logged and does not undo
                                // the load.
                                if (!File.Exists(localDefaultFileString))
                                {
                                    File.Copy(localfileString, localDefaultFileString);
                                }

                                File.Delete(localfileString);
                }
                catch (Exception ex)
                {
                                log.Error("Migration " + localfileString + " to " + localDefaultFileString + ",Exception", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Open, read and deserialize failures are logged, and the method still
                        // goes on to set IsLoadedLuceneFromKVList.
                        log.Error("Impossible to load '" + sKey + "' (file:'" + localfileString + "') Exception", ex);
                    }
                }
                else
                {
                    var kvDirectories = new List<IKVListDirectory> {Capacity = 1};
                    LoadLuceneFromConfServer(userDirectoriesSearcher, kvDirectories, sKey);
                }
            }
            else if (!string.IsNullOrEmpty(Core.Configuration.ConfigExternalUser.RecordLocation))
            {
                log.Info("LoadLuceneFromKVList from file");
                // Same path SaveKVListToDirectoryFile writes when records are not kept locally
                // only.
                string localfileString = Core.Configuration.ConfigExternalUser.RecordLocation + "\\" + sKey;

                if (File.Exists(localfileString))
                {
                    var kvDirectories = new List<IKVListDirectory>();

                    try
                    {
                        // Read, unprotect and deserialize failures land here and are only logged.
                        LoadLuceneFromExternalLocation(userDirectoriesSearcher, kvDirectories, localfileString);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Impossible to load '" + localfileString + "' Exception", ex);
                    }
                }
                else
                {
                    var kvDirectories = new List<IKVListDirectory> {Capacity = 1};
                    LoadLuceneFromConfServer(userDirectoriesSearcher, kvDirectories, sKey);
                }
            }
            else
            {
                // Neither file mode applies, so the directory is always read from configuration.
                var kvDirectories = new List<IKVListDirectory>();
                LoadLuceneFromConfServer(userDirectoriesSearcher, kvDirectories, sKey);
            }

            IsLoadedLuceneFromKVList = true;
            log.Info("LoadLuceneFromKVList end " + sKey);
        }

        /// <summary>
        /// Reverses the external branch of SaveKVListToDirectoryFile. It reads the whole file,
        /// unprotects it in the current user's DPAPI scope, deserializes one directory from the
        /// plain bytes, appends it to kvDirectories and indexes it. An empty file does nothing.
        /// Bytes protected by another user make Unprotect throw to the caller. kvDirectories is
        /// filled even when the searcher is null.
        /// </summary>
        public void LoadLuceneFromExternalLocation(IUserDirectoriesSearcher userDirectoriesSearcher, List<IKVListDirectory> kvDirectories, string directoryfile)
        {
            var encryptedData = File.ReadAllBytes(directoryfile);

            if (encryptedData.Length > 0)
            {
                byte[] rawData = System.Security.Cryptography.ProtectedData.Unprotect(encryptedData, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);

                using (var fs = new MemoryStream(rawData))
                {
                    log.InfoFormat("LoadLuceneFromKVList {0} load file", directoryfile);

                    BinaryFormatter bf = new BinaryFormatter();

                    IKVListDirectory obj = (KVListDirectory)bf.Deserialize(fs);

                    kvDirectories.Add(obj);

                    if (userDirectoriesSearcher != null)
                    {
                        KVListToLucene(kvDirectories, userDirectoriesSearcher);
                    }
                }
            }
        }
        #endregion
        #endregion
        
        #endregion
    }
}
