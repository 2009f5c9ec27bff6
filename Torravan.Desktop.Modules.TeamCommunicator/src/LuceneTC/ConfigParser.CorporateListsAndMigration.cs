/*
 * Builds the directories that feed the Team Communicator search index from configuration. Its
 * sources are the per-object "interaction-workspace-" sections of the person, tenant, application
 * and agent groups, plus a corporate favorites list read from an XML file or from options.
 * LoadCorporateKVListFromFile runs once per process and fills the static fileCorporateFavoritesKVC
 * and the favNames field, which GetCorporateKVList and LoadLuceneFromCorporateKVList later read.
 * Destroy and the re-subscription handler manage configuration notification subscriptions.
 * MigrateData moves favorites and recents between the configuration server and file record
 * locations, and records failure on the migrate manager so later calls skip the move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configuration;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        #region Config Attributes

        private static Hashtable tenantsHashtable = new Hashtable();
        private static bool tenantHashtableInitialized = false;
        /// <summary>
        /// Static store of the corporate favorites read from the XML file, keyed by root child
        /// element name and shared by all instances. Only the first LoadCorporateKVListFromFile
        /// call fills it, and GetCorporateKVList reads it whenever the file option is set.
        /// </summary>
        private static KeyValueCollection fileCorporateFavoritesKVC = new KeyValueCollection();

        private static System.Xml.Serialization.XmlSerializer xmlSerializerTCFavoriteRecord = new System.Xml.Serialization.XmlSerializer(typeof(TCFavoriteRecord));

        /// <summary>
        /// Static once-only flag. It is set at the end of LoadCorporateKVListFromFile whether or
        /// not the file loaded, so a missing or failed file is not read again in the same process.
        /// </summary>
        private static bool loadedCorporateKVListFromFile = false;

        #endregion

        public class Tenant
        {
            public string Name { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// Collects the "interaction-workspace-" + sKey sections in a fixed order: person, tenant,
        /// application, then each agent group. It appends one directory for each section found to
        /// the caller's kvDirectories, so with sKey "favorites" the lookup is
        /// "interaction-workspace-favorites". The list is appended to and never cleared, so callers
        /// pass a fresh one. Indexing and saving happen only when this call found a section and a
        /// searcher is given; MigrateData passes null to collect without indexing.
        /// </summary>
        public void LoadLuceneFromConfServer(IUserDirectoriesSearcher userDirectoriesSearcher, List<IKVListDirectory> kvDirectories, string sKey)
        {
            log.Info("LoadLuceneFromKVList from config");
            bool foundKVlist = false;

            //person
            IKVListDirectory iKVListDirectory = container.Resolve<IKVListDirectory>();
            // Each directory is tagged with its owning object's DBID and type before the section
            // is known to exist; it joins the list only when the section is found.
            iKVListDirectory.CMEObjectDbid = this.agent.ConfPerson.DBID;
            iKVListDirectory.CMEObjectType = CfgObjectType.CFGPerson;
            if (this.agent.ConfPerson.UserProperties != null)
            {
                KeyValueCollection iw_annex = this.agent.ConfPerson.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (iw_annex != null)  //CTI-3034: If null skip the agent section.
                {
                    log.Info("LoadLuceneFromKVList from agent");
                    iKVListDirectory.KVDirectory = iw_annex;
                    kvDirectories.Add(iKVListDirectory);
                    foundKVlist = true;
                }
            }
            
            //tenant
            IKVListDirectory tenantKVListDirectory = container.Resolve<IKVListDirectory>();
            // The tenant DBID comes from the person rather than from agent.Tenant, so it is set
            // even when agent.Tenant is null; in that case the directory is simply not added.
            tenantKVListDirectory.CMEObjectDbid = (int)agent.ConfPerson.GetTenantDBID();
            tenantKVListDirectory.CMEObjectType = CfgObjectType.CFGTenant;
            if ((this.agent.Tenant != null) && (this.agent.Tenant.UserProperties != null))
            {
                KeyValueCollection iw_tenant = agent.Tenant.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (iw_tenant != null) //CTI-3034: If null skip the tenant section.
                {
                    log.Info("LoadLuceneFromKVList from tenant");
                    tenantKVListDirectory.KVDirectory = iw_tenant;
                    kvDirectories.Add(tenantKVListDirectory);
                    foundKVlist = true;
                }
            }
            
            //application
            IKVListDirectory applicationKVListDirectory = container.Resolve<IKVListDirectory>();
            // Without an application the DBID keeps its default value, but the section check below
            // then also fails and the directory is discarded.
            if (configurationService.MyApplication != null)
            {
                applicationKVListDirectory.CMEObjectDbid = configurationService.MyApplication.DBID;
            }
            applicationKVListDirectory.CMEObjectType = CfgObjectType.CFGApplication;
            if ((configurationService.MyApplication != null) && (configurationService.MyApplication.UserProperties != null))
            {
                KeyValueCollection iw_application = configurationService.MyApplication.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (iw_application != null) //CTI-3034: If null skip the application section.
                {
                    log.Info("LoadLuceneFromKVList from application");
                    applicationKVListDirectory.KVDirectory = iw_application;
                    kvDirectories.Add(applicationKVListDirectory);
                    foundKVlist = true;
                }
            }

            //agent group
            if (this.agent.AgentGroupsForAgent != null)
            {
                // Each non-null group gets its own directory. An agent in three groups that all
                // hold the section adds three entries after the person, tenant and application
                // ones.
                foreach (CfgAgentGroup iGroup in this.agent.AgentGroupsForAgent)
                {
                    if (iGroup != null)
                    {
                        IKVListDirectory groupKVListDirectory = container.Resolve<IKVListDirectory>();
                        groupKVListDirectory.CMEObjectDbid = iGroup.DBID;
                        groupKVListDirectory.CMEObjectType = CfgObjectType.CFGAgentGroup;
                        if ((iGroup.GroupInfo != null) && (iGroup.GroupInfo.UserProperties != null))
                        {
                            KeyValueCollection iw_group = iGroup.GroupInfo.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                            if (iw_group != null) //CTI-3034: If null skip the agentgroup section.
                            {
                                log.Info("LoadLuceneFromKVList from agentgroup");
                                groupKVListDirectory.KVDirectory = iw_group;
                                kvDirectories.Add(groupKVListDirectory);
                                foundKVlist = true;
                            }
                        }
                    }
                }
            }
            // foundKVlist reflects only this call, so entries the caller already put in
            // kvDirectories do not by themselves trigger indexing.
            if (foundKVlist && userDirectoriesSearcher != null)
            {
                KVListToLucene(kvDirectories, userDirectoriesSearcher);

                //store in favorites in auxdir
                if (CoreOptions.Default.OptionsRecordLocallyOnly || !String.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
                {
                    SaveKVList(kvDirectories, sKey);
                }
            }
        }

        /// <summary>
        /// Reads the corporate favorites once per process. The file named by
        /// TeamCommunicatorCorporateFavoritesFile supplies the list of favorite names and, under
        /// its root, one element per favorite whose child elements become that favorite's key-value
        /// data. When the file yields no names, the CorporateFavorites option supplies them, and
        /// isCorporateFavoriteListFromFile records which source won.
        /// </summary>
        public void LoadCorporateKVListFromFile()
        {
            if (!loadedCorporateKVListFromFile)
            {
                // The path stays empty when options are unavailable, so the file branch is then
                // skipped.
                string filePath = "";
                if (TeamCommunicatorOptions.Default != null)
                {
                    filePath = TeamCommunicatorOptions.Default.TeamCommunicatorCorporateFavoritesFile;
                }

                string filePathFav = "";
                string favs = "";
                string[] favArray = null;

                if (!String.IsNullOrEmpty(filePath.Trim()))
                {
                    filePathFav = filePath.Trim();

                    log.Info("LoadCorporateKVListFromFile from file");

                    if (System.IO.File.Exists(filePathFav))
                    {
                        try
                        {
                            List<IKVListDirectory> corporateKVDirectories = new List<IKVListDirectory>();

                            System.Xml.Linq.XDocument xdoc = null;
                            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(filePathFav);
                            // With no resolver set, external entities and DTD references named in
                            // the file are not fetched.
                            reader.XmlResolver = null;

                            xdoc = System.Xml.Linq.XDocument.Load(reader);

                            // Each match overwrites favs, so if several name-list elements exist
                            // only the last one's text is used.
                            foreach (System.Xml.Linq.XElement favElem in xdoc.Root.Descendants("teamcommunicator.corporate-favorites"))
                            {
                                favs = favElem.Value;
                            }

                            favs = favs.Replace("\n", "");
                            favs = favs.Replace("\r", "");
                            favs = favs.Trim();

                            if (!String.IsNullOrEmpty(favs))
                            {
                                // Commas, spaces and semicolons all separate names and empty
                                // pieces are dropped. For example, "Sales, Support;\r\n HR"
                                // becomes "Sales, Support; HR" and then three names, so no name
                                // can contain a space.
                                favArray = favs.Split(new char[3] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                            }


                            KeyValueCollection kKvc = new KeyValueCollection();

                            // Every direct child of the root is read as a favorite, including the
                            // name-list element when it sits directly under the root.
                            foreach (System.Xml.Linq.XElement el in xdoc.Root.Elements())
                            {
                                try
                                {
                                    log.DebugFormat("[{0}]", el.Name);
                                    KeyValueCollection kvc = new KeyValueCollection();

                                    foreach (System.Xml.Linq.XNode node in el.Nodes())
                                    {
                                        // Only element children become pairs, keyed by their local
                                        // name; text and comment nodes add nothing to kvc.
                                        if (node.NodeType == System.Xml.XmlNodeType.Element)
                                        {
                                            System.Xml.Linq.XElement element = node as System.Xml.Linq.XElement;

                                            if (element != null)
                                            {
                                                // extract all kv-pair
                                                kvc.Add(element.Name.LocalName, element.Value);
                                            }
                                        }

                                        // The favorite is stored under the element's full name
                                        // (any namespace appears in braces), which
                                        // GetCorporateKVList matches against trimmed favorite
                                        // names.
                                        fileCorporateFavoritesKVC.Add(el.Name.ToString(), kvc);
                                    }

                                }
                                catch (Exception e)
                                {
                                    // A failure on one favorite is logged, and the loop continues
                                    // with the next root element.
                                    log.ErrorFormat("Could not load corporate favorite '{0}' from file:'{1}'. Exception: {2}", el.Name, filePathFav, e);
                                }
                            }

                            reader.Close();
                        }
                        catch (Exception e)
                        {
                            // Any failure while opening or parsing the file lands here; favs may
                            // still be empty, and the option fallback below then takes over.
                            log.Error("Impossible to load (file:'" + filePathFav + "') Exception", e);
                        }
                    }
                }

                // favs is empty here when the path is blank, the file is missing, the name-list
                // element is absent or empty, or loading failed before the list was read.
                if (string.IsNullOrEmpty(favs) == true)
                {
                    isCorporateFavoriteListFromFile = false;

                    log.InfoFormat("LoadLuceneFromCorporateKVList: no favorites list found in file. Using the configuration option teamcommunicator.corporate-favorites.", filePathFav);

                    log.Info("LoadLuceneFromCorporateKVList from config");
                    if (TeamCommunicatorOptions.Default != null)
                    {
                        favArray = TeamCommunicatorOptions.Default.CorporateFavorites;
                    }
                }
                else
                {
                    // The file list wins even when the CorporateFavorites option also holds names.
                    isCorporateFavoriteListFromFile = true;
                }

                // favNames is replaced only when some source produced names; otherwise it keeps
                // its previous value, and LoadLuceneFromCorporateKVList only warns when that value
                // is null.
                if (favArray != null)
                {
                    favNames = new List<String>(favArray);
                }

                loadedCorporateKVListFromFile = true;

                log.Info("LoadCorporateKVListFromFile end ");
            }
        }

        #region Corporate KVList

        //load the corporate lucene from list 
        public List<IKVListDirectory> GetCorporateKVList(List<string> favoritesNames)
        {
            // Builds one person-tagged directory holding the data of the requested favorites. The
            // source depends on whether the file option is set, not on where the names came from.
            // With a file path, data comes from fileCorporateFavoritesKVC; otherwise each name is
            // looked up first in iwOptions, then in iwAnnex. Names that resolve nowhere are left
            // out of the result.
            log.Info("GetCorporateKVList begin");

            List<IKVListDirectory> corporateKVDirectories = new List<IKVListDirectory>();

            //make list unique
            HashSet<string> hashset = new HashSet<string>(favoritesNames);


            string filePath = TeamCommunicatorOptions.Default.TeamCommunicatorCorporateFavoritesFile;

            // With a path set but nothing loaded from the file, the filtered collection stays
            // empty, and the option-based lookup in the other branch is not tried.
            if (!String.IsNullOrEmpty(filePath.Trim()))
            {

                log.InfoFormat("GetCorporateKVList from file [{0}]", filePath.Trim());

                KeyValueCollection corporateKVCFilteredByFavoriteNames = new KeyValueCollection();

                // The set removes exact duplicates before trimming, so "HR" listed twice is looked
                // up only once.
                foreach (string favName in hashset)
                {
                    string favNameTrim = favName.Trim();
                    if (fileCorporateFavoritesKVC.ContainsKey(favNameTrim))
                    {
                        // Names that the file does not define are dropped without a log entry.
                        corporateKVCFilteredByFavoriteNames.Add(favNameTrim, fileCorporateFavoritesKVC[favNameTrim]);
                    }
                }


                //person
                IKVListDirectory iKVListDirectory = container.Resolve<IKVListDirectory>();
                // Both branches tag the result with the agent's person DBID, whichever object the
                // favorite data actually came from.
                iKVListDirectory.CMEObjectDbid = this.agent.ConfPerson.DBID;
                iKVListDirectory.CMEObjectType = CfgObjectType.CFGPerson;
                KeyValueCollection iw_annex = new KeyValueCollection();
                iw_annex.Add(corporateKVCFilteredByFavoriteNames);
                log.Info("LoadLuceneFromCorporateKVList from agent");
                iKVListDirectory.KVDirectory = iw_annex;
                corporateKVDirectories.Add(iKVListDirectory);
            }
            else
            {
                log.Info("LoadLuceneFromCorporateKVList from config");

                IKVListDirectory iKVListDirectory = container.Resolve<IKVListDirectory>();
                iKVListDirectory.CMEObjectDbid = this.agent.ConfPerson.DBID;
                iKVListDirectory.CMEObjectType = CfgObjectType.CFGPerson;

                KeyValueCollection corporateKVCFilteredByFavoriteNames = new KeyValueCollection();

                if (hashset != null)
                {
                    foreach (string favName in hashset)
                    {
                        KeyValueCollection options = null;
                        if (iwOptions != null)
                        {
                            // Options are searched first; a name found there is never looked up in
                            // the annex.
                            options = loadCorporateFavoritesDetails(iwOptions, favName);
                        }

                        if (options != null)
                        {
                            corporateKVCFilteredByFavoriteNames.Add(favName, options);
                        }
                        else
                        {
                            log.InfoFormat("Corporate favorite [{0}] is not found in options section. Searching in annex section.", favName);
                            if (iwAnnex != null)
                            {
                                options = loadCorporateFavoritesDetails(iwAnnex, favName);
                            }

                            if (options != null)
                            {
                                corporateKVCFilteredByFavoriteNames.Add(favName, options);
                            }
                            else
                            {
                                // A favorite missing from both sections is only logged; the
                                // remaining names still load.
                                log.WarnFormat("Cannot load corporate favorite [{0}] as it is not found in options and annex sections.", favName);
                            }
                        }
                    }
                }


                if (corporateKVCFilteredByFavoriteNames != null)
                {
                    log.Info("LoadLuceneFromCorporateKVList from agent");
                    iKVListDirectory.KVDirectory = corporateKVCFilteredByFavoriteNames;
                    corporateKVDirectories.Add(iKVListDirectory);
                }
            }

            log.Info("LoadLuceneFromCorporateKVList end ");
            return corporateKVDirectories;
        }

        /// <summary>
        /// Indexes the given names rather than the favNames field, so the names need not come from
        /// LoadCorporateKVListFromFile. With the file option set, though, the data still comes from
        /// the store that method fills.
        /// </summary>
        public void LoadLuceneFromCorporateList(IMySearcher userDirectoriesSearcher, List<string> favNames)
        {
            log.InfoFormat("LoadLuceneFromCorporateList begin [{0}]", favNames.ToString());

            List<IKVListDirectory> corporateKVDirectories = null;

            corporateKVDirectories = GetCorporateKVList(favNames);

            CorporateKVListToLucene(corporateKVDirectories, userDirectoriesSearcher);

            // The list exists only for this call, so it is cleared once indexing is done.
            corporateKVDirectories.Clear();

            log.Info("LoadLuceneFromCorporateList end ");
        }

        //load the corporate lucene from option or from config
        public void LoadLuceneFromCorporateKVList(IMySearcher userDirectoriesSearcher, string sKey)
        {
            // Indexes the names held in favNames, which LoadCorporateKVListFromFile sets. If that
            // call produced no names and favNames is still null, only a warning is logged. sKey
            // appears only in the log lines.
            log.Info("LoadLuceneFromCorporateKVList begin " + sKey);

            if (favNames != null)
            {
                List<IKVListDirectory> corporateKVDirectories = GetCorporateKVList(favNames);

                CorporateKVListToLucene(corporateKVDirectories, userDirectoriesSearcher);

                corporateKVDirectories.Clear();
            }
            else
            {
                log.WarnFormat("LoadLuceneFromCorporateKVList {0}, Impossible to Load Lucene From Corporate, the list is null", userDirectoriesSearcher.Name);
            }

            log.Info("LoadLuceneFromCorporateKVList end " + sKey);
        }


        /// <summary>
        /// Returns the favorite's nested collection, or null when the name is absent or its value
        /// is not a KeyValueCollection, because "as" yields null. Either null makes
        /// GetCorporateKVList fall back to the annex or leave the name out.
        /// </summary>
        private KeyValueCollection loadCorporateFavoritesDetails(KeyValueCollection options, string favName)
        {
            KeyValueCollection data = new KeyValueCollection();
            KeyValueCollection dbid_data = new KeyValueCollection();

            if (options.ContainsKey(favName) == false)
            {
                return null;
            }


            KeyValueCollection dbid = options[favName] as KeyValueCollection;

            return dbid;
        }
        #endregion 

        #region config handle
        /// <summary>
        /// Releases the five format objects first. Only while connected and subscribed does it
        /// detach the re-subscription handler and the update handler and drop each existing
        /// subscription. isSubscribedNotif is cleared only when all of that succeeds; after an
        /// exception it stays true.
        /// </summary>
        public void Destroy()
        {
            cfgRoutingPointFormat.Release();
            cfgACDQueueFormat.Release();
            cfgInteractionQueueFormat.Release();
            cfgSkillFormat.Release();
            cfgAgentGroupFormat.Release();
            
            if (configurationService.IsConnected && this.isSubscribedNotif)
            {
                try
                {
                    configurationService.NecessaryNotificationAgainEvent -= new EventHandler(configurationService_NecessaryNotificationAgainEvent);
                    // A new delegate built over the same method and target compares equal, so this
                    // removes a matching registration of NotifConfigUpdateHandler.
                    configurationService.ConfigService.Unregister(
                        new Action<ConfEvent>(NotifConfigUpdateHandler));

                    if (subscriptionCFGPerson != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionCFGPerson, this);
                    }
                    if (subscriptionCFGAgentGroup != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionCFGAgentGroup, this);
                    }
                    if (subscriptionCFGSkill != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionCFGSkill, this);
                    }
                    if (subscriptionCFGDN != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionCFGDN, this);
                    }
                    this.isSubscribedNotif = false;
                }
                catch (Exception ex)
                {
                    log.Error("Destroy: Exception", ex);
                }
            }
        }

        /// <summary>
        /// Re-creates only the subscriptions that already exist, each for the working tenant; a
        /// null subscription stays null, so nothing new is subscribed here. Each new handle
        /// replaces the old one, so Destroy later unsubscribes the current handle.
        /// </summary>
        private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
        {
            if (subscriptionCFGPerson != null)
            {
                NotificationQuery query = new NotificationQuery();
                query.ObjectType = CfgObjectType.CFGPerson;
                query.TenantDbid = configurationService.WorkingTenant;
                subscriptionCFGPerson = configurationService.SubscribeNotification(query, this);
            }
            if (subscriptionCFGAgentGroup != null)
            {
                NotificationQuery query = new NotificationQuery();
                query.ObjectType = CfgObjectType.CFGAgentGroup;
                query.TenantDbid = configurationService.WorkingTenant;
                subscriptionCFGAgentGroup = configurationService.SubscribeNotification(query, this);
            }
            if (subscriptionCFGSkill != null)
            {
                NotificationQuery query = new NotificationQuery();
                query.ObjectType = CfgObjectType.CFGSkill;
                query.TenantDbid = configurationService.WorkingTenant;
                subscriptionCFGSkill = configurationService.SubscribeNotification(query, this);
            }
            if (subscriptionCFGDN != null)
            {
                NotificationQuery query = new NotificationQuery();
                query.ObjectType = CfgObjectType.CFGDN;
                query.TenantDbid = configurationService.WorkingTenant;
                subscriptionCFGDN = configurationService.SubscribeNotification(query, this);
            }
        }
        #endregion

        #region Data migration
        /// <summary>
        /// Moves favorites and recents when their record location has changed, and skips everything
        /// when records are local only or a migration already failed. With an external location set
        /// and none before, data moves from the config server to files. With an external location
        /// that differs from the former one, files are copied. With no external location but a
        /// former one, files go back to the config server. Equal locations, or none at all, change
        /// nothing.
        /// </summary>
        public void MigrateData()
        {
            IConfigMigrateManager migrateManager = container.Resolve<IConfigMigrateManager>();
            try
            {
                if (!CoreOptions.Default.OptionsRecordLocallyOnly && !migrateManager.IsMigrationFailed)
                {
                    KeyValueCollection userProperties = this.agent.ConfPerson.UserProperties;
                    // formerLocation comes from the person's user properties and, together with
                    // RecordLocation, decides which of the three moves applies.
                    string formerLocation = migrateManager.GetFormerRecordLocation(userProperties);

                    if (!String.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
                    {
                        if (String.IsNullOrEmpty(formerLocation))
                        {
                            //from config server to file
                            List<IKVListDirectory> kvDirectories = new List<IKVListDirectory>();
                            // A null searcher makes LoadLuceneFromConfServer only collect the
                            // sections, without indexing or calling SaveKVList.
                            LoadLuceneFromConfServer(null, kvDirectories, "favorites");
                            if (kvDirectories.Count > 0)
                            {
                                bool favoritesSaved = SaveKVListToDirectoryFile(kvDirectories, "favorites");
                                if (favoritesSaved)
                                {
                                    // The configuration section is queued for removal only after
                                    // its contents were saved to file and cleanup is enabled.
                                    if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                    {
                                        migrateManager.AddSectionForRemoving("interaction-workspace-favorites");
                                    }
                                }
                                else
                                {
                                    migrateManager.IsMigrationFailed = true;
                                    // A favorites failure stops here, so recents are not
                                    // attempted; a recents failure below only sets the flag.
                                    return;
                                }
                            }

                            // A new list is needed because LoadLuceneFromConfServer appends to the
                            // list it gets rather than clearing it.
                            kvDirectories = new List<IKVListDirectory>();
                            LoadLuceneFromConfServer(null, kvDirectories, "recents");
                            if (kvDirectories.Count > 0)
                            {
                                bool recentsSaved = SaveKVListToDirectoryFile(kvDirectories, "recents");
                                if (recentsSaved)
                                {
                                    if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                    {
                                        migrateManager.AddSectionForRemoving("interaction-workspace-recents");
                                    }
                                }
                                else
                                {
                                    migrateManager.IsMigrationFailed = true;
                                }
                            }
                        }
                        else if (formerLocation != ConfigExternalUser.RecordLocation)
                        {
                            //from former file location to the new one
                            string formerFavoritesFile = string.Format("{0}\\{1}", formerLocation, "favorites");
                            // For example, a former location "D:\records" gives
                            // "D:\records\favorites", which is copied to the same file name under
                            // RecordLocation.
                            if (System.IO.File.Exists(formerFavoritesFile))
                            {
                                string newFavoritesFile = string.Format("{0}\\{1}", ConfigExternalUser.RecordLocation, "favorites");
                                if (System.IO.File.Exists(newFavoritesFile))
                                {
                                    // File.Copy without overwrite throws if the target exists, so
                                    // an existing file at the new location is deleted first and
                                    // replaced by the former one.
                                    System.IO.File.Delete(newFavoritesFile);
                                }
                                System.IO.File.Copy(formerFavoritesFile, newFavoritesFile);
                                if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                {
                                    // The former file is only queued for removal, not deleted
                                    // here.
                                    migrateManager.AddFileForRemoving(formerFavoritesFile);
                                }
                            }

                            string formerRecentsFile = string.Format("{0}\\{1}", formerLocation, "recents");
                            if (System.IO.File.Exists(formerRecentsFile))
                            {
                                string newRecentsFile = string.Format("{0}\\{1}", ConfigExternalUser.RecordLocation, "recents");
                                if (System.IO.File.Exists(newRecentsFile))
                                {
                                    System.IO.File.Delete(newRecentsFile);
                                }
                                System.IO.File.Copy(formerRecentsFile, newRecentsFile);
                                if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                {
                                    migrateManager.AddFileForRemoving(formerRecentsFile);
                                }
                            }
                        }
                    }
                    else if (!String.IsNullOrEmpty(formerLocation))
                    {
                        //from file to config server
                        string favoritesFile = string.Format("{0}\\{1}", formerLocation, "favorites");
                        List<IKVListDirectory> kvDirectories = new List<IKVListDirectory>();
                        if (System.IO.File.Exists(favoritesFile))
                        {
                            // kvDirectories is filled only when the file exists; a missing file
                            // leaves the count at zero, and the step is skipped without recording
                            // a failure.
                            LoadLuceneFromExternalLocation(null, kvDirectories, favoritesFile);
                        }
                        if (kvDirectories.Count > 0)
                        {
                            bool favoritesSaved = SaveKVListToConfServer(kvDirectories, "favorites", true);
                            if (favoritesSaved)
                            {
                                if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                {
                                    migrateManager.AddFileForRemoving(favoritesFile);
                                }
                            }
                            else
                            {
                                migrateManager.IsMigrationFailed = true;
                                // As in the opposite direction, a favorites failure ends the
                                // migration before recents are tried.
                                return;
                            }
                        }

                        string recentsFile = string.Format("{0}\\{1}", formerLocation, "recents");
                        kvDirectories = new List<IKVListDirectory>();
                        if (System.IO.File.Exists(recentsFile))
                        {
                            LoadLuceneFromExternalLocation(null, kvDirectories, recentsFile);
                        }
                        if (kvDirectories.Count > 0)
                        {
                            bool recentsSaved = SaveKVListToConfServer(kvDirectories, "recents", true);
                            if (recentsSaved)
                            {
                                if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
                                {
                                    migrateManager.AddFileForRemoving(recentsFile);
                                }
                            }
                            else
                            {
                                migrateManager.IsMigrationFailed = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed copy or delete, marks the migration failed, so
                // the check at the top skips later calls.
                migrateManager.IsMigrationFailed = true;
                log.Error("Data Migration Exception", ex);
            }
        }
        #endregion
    }
}
