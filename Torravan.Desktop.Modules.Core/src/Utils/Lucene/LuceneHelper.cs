/*
 * Collects the key/value directory sections stored under "interaction-workspace-" plus a key on
 * the agent's person, tenant, application and agent groups, hands them to an ILuceneUser, and
 * writes the agent-level section back. LoadLuceneFromKVList picks the source: a file when records
 * are kept locally or an external record location is set, otherwise configuration. SaveKVList uses
 * the same test to choose between a file and the person's user properties, and does nothing until
 * IsLoaded has been set by a load. Local files hold a plain BinaryFormatter stream, and
 * external-location files hold that stream protected with DPAPI for the current Windows user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Utils.Lucene
{
	internal class LuceneHelper: ILuceneHelper
	{
        /// <summary>
        /// The child logger is named "LuceneManager". The agent supplies the person, tenant and
        /// groups, and configurationService supplies the running application.
        /// </summary>
        public LuceneHelper(IUnityContainer container, ILogger log, IFolderManager folderManager, IAgent agent, IConfigurationService configurationService)
        {
            this.container = container;
            this.log = log.CreateChildLogger("LuceneManager");
            this.folderManager = folderManager;
            this.agent = agent;
            this.configurationService = configurationService;
        }

        /// <summary>
        /// Get the data(configuration in file or in Conf server) to feed the Lucene.
        /// </summary>
        /// <param name="user">Service using lucene</param>
	    public void LoadLuceneFromKVList(ILuceneUser user, string sKey)
		{
		    log.Info("LoadLuceneFromKVList begin " + sKey);
            IList<IKVListDirectory> kvDirectories = new List<IKVListDirectory>();
		    bool bSave = false;

		    // File mode is chosen when OptionsRecordLocallyOnly is on or RecordLocation is
		    // non-empty. When both hold, the local-only branch wins for both the path and the
		    // format, here and in SaveKVListToDirectoryFile.
		    if (CoreOptions.Default.OptionsRecordLocallyOnly || !string.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
            {
                log.Info("LoadLuceneFromKVList from file");

                string filename = string.Empty;
                if (CoreOptions.Default.OptionsRecordLocallyOnly)
                {
                    DirectoryInfo osShortcutFolder = new DirectoryInfo(folderManager.GetRootApplicationDataFolder());
                    // Gives <application data root>\UserData\<agent user name>\<sKey>, the same
                    // path SaveKVListToDirectoryFile writes to.
                    filename = osShortcutFolder.FullName + @"\UserData\" + agent.ConfPerson.UserName + @"\" + sKey;
                }
                else
                {
                    filename = ConfigExternalUser.RecordLocation + @"\" + sKey;
                }

                if (File.Exists(filename))
                {
                    try
                    {
                        if (CoreOptions.Default.OptionsRecordLocallyOnly)
                        {
                            var kvDirectoryStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                            var formatter = new BinaryFormatter();

                            // An empty local file adds no section, so the user is fed an empty
                            // list.
                            if (kvDirectoryStream.Length > 0)
                            {
                                log.Info("LoadLuceneFromKVList load file");

                                var kvDirectory = (IKVListDirectory)formatter.Deserialize(kvDirectoryStream);
                                kvDirectories.Add(kvDirectory);
                            }

                            kvDirectoryStream.Close();
                        }
                        else
                        {
                            // External-location files are DPAPI-protected, so they go through the
                            // decrypting reader.
                            LoadLuceneFromExternalLocation(kvDirectories, filename);
                        }

                    }
                    catch (Exception exc)
                    {
                        // A failed read is only logged. kvDirectories may then be empty or
                        // partial, the user is still fed with it, and nothing is saved because
                        // bSave stays false.
                        log.Error("Impossible to load LuceneFromKVList '" + sKey + "' (file:'" + filename + "') Exception", exc);
                    }
                }
                else  //load the config from config server and save it in the desktop 
                {
                    // The file is missing, so it is seeded from configuration and written
                    // afterwards.
                    LoadLuceneFromConfServer(kvDirectories, sKey);
                    bSave = true;
                }
            }
            else  //not recording in file 
            {
                LoadLuceneFromConfServer(kvDirectories, sKey);
            }

            // IsLoaded must be set after feeding and before SaveKVList, which returns at once
            // while IsLoaded is false.
            user.KVListToLucene(kvDirectories);
            IsLoaded = true;

            // bSave is only true in file mode, so SaveKVList writes the file again. For example,
            // if configuration yields tenant and group sections but no person section, Count is 2
            // and the save runs. It then writes an empty file, which the next load finds, reads as
            // empty, and no longer falls back to configuration.
            if (bSave && kvDirectories.Count > 0)
            {
                this.SaveKVList(kvDirectories, sKey);
            }
            log.Info("LoadLuceneFromKVList end " + sKey);
		}
        /// <summary>
        /// LoadLuceneFromExternalLocation
        /// </summary>
        /// <param name="kvDirectories"></param>
        /// <param name="directoryfile"></param>
        public void LoadLuceneFromExternalLocation(IList<IKVListDirectory> kvDirectories, string directoryfile)
        {
            // An empty file adds nothing. Otherwise the bytes are unprotected with no extra
            // entropy under the current user's DPAPI scope, so a file written under another
            // Windows account fails to decrypt and throws to the caller. Exactly one object is
            // read, matching the single section SaveKVListToDirectoryFile writes.
            byte[] cryptedBuff = File.ReadAllBytes(directoryfile);
            if (cryptedBuff.Length > 0)
            {
                byte[] decryptedData = ProtectedData.Unprotect(cryptedBuff, null, DataProtectionScope.CurrentUser);
                using (var memDecrypted = new MemoryStream(decryptedData))
                {
                    log.Info("LoadLuceneFromExternalLocation load file");
                    var formatter = new BinaryFormatter();
                    var kvDirectory = (IKVListDirectory)formatter.Deserialize(memDecrypted);
                    kvDirectories.Add(kvDirectory);
                }
            } 
         }

        /// <summary>
        /// LoadLuceneFromConfServer
        /// </summary>
        /// <param name="kvDirectories"></param>
        /// <param name="sKey"></param>
        public void LoadLuceneFromConfServer(IList<IKVListDirectory> kvDirectories,string sKey)
        {
            log.Info("LoadLuceneFromKVList from config");

            // Sections are appended in a fixed order: person, tenant, application, then each agent
            // group. A level is added only when its object has user properties holding the key.
            var kvDirectory = container.Resolve<IKVListDirectory>();

            //check agent level
            kvDirectory.CMEObjectDbid = agent.ConfPerson.DBID;
            kvDirectory.CMEObjectType = CfgObjectType.CFGPerson;

            if (agent.ConfPerson.UserProperties != null)
            {
                var kvDirectoryPerson = agent.ConfPerson.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (kvDirectoryPerson != null)
                {
                    log.Info("LoadLuceneFromKVList from agent");

                    kvDirectory.KVDirectory = kvDirectoryPerson;
                    kvDirectories.Add(kvDirectory);
                }
            }


            //check tenant level
            var kvDirectoryTenant = container.Resolve<IKVListDirectory>();
            // GetTenantDBID() must return a value here; reading Value on an empty nullable throws
            // before any tenant check is made.
            kvDirectoryTenant.CMEObjectDbid = agent.ConfPerson.GetTenantDBID().Value;
            kvDirectoryTenant.CMEObjectType = CfgObjectType.CFGTenant;

            if (agent.Tenant != null && agent.Tenant.UserProperties != null)
            {
                var tenantKVDirectories = agent.Tenant.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (tenantKVDirectories != null)
                {
                    log.Info("LoadLuceneFromKVList from tenant");
                    kvDirectoryTenant.KVDirectory = tenantKVDirectories;
                    kvDirectories.Add(kvDirectoryTenant);
                }
            }

            //check application level
            if (configurationService.MyApplication != null &&
                configurationService.MyApplication.UserProperties != null)
            {
                // Unlike the other levels, the application entry is only resolved when the running
                // application and its user properties exist.
                var kvDirectoryApplication = container.Resolve<IKVListDirectory>();
                kvDirectoryApplication.CMEObjectDbid = configurationService.MyApplication.DBID;
                kvDirectoryApplication.CMEObjectType = CfgObjectType.CFGApplication;

                var kvDirectoryApplications = configurationService.MyApplication.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                if (kvDirectoryApplications != null)
                {
                    log.Info("LoadLuceneFromKVList from application");
                    kvDirectoryApplication.KVDirectory = kvDirectoryApplications;
                    kvDirectories.Add(kvDirectoryApplication);
                }
            }


            //check agentgroups level
            foreach (var agg in agent.AgentGroupsForAgent)
            {
                // Null groups are skipped, and each group whose GroupInfo properties hold the key
                // adds its own entry tagged with that group's DBID.
                if (agg != null)
                {
                    var kvDirectoryAggs = container.Resolve<IKVListDirectory>();
                    kvDirectoryAggs.CMEObjectDbid = agg.DBID;
                    kvDirectoryAggs.CMEObjectType = CfgObjectType.CFGAgentGroup;

                    if (agg.GroupInfo != null && agg.GroupInfo.UserProperties != null)
                    {
                        var kvDirectoryAgg = agg.GroupInfo.UserProperties.GetAsKeyValueCollection("interaction-workspace-" + sKey);
                        if (kvDirectoryAgg != null)
                        {
                            log.Info("LoadLuceneFromKVList from agentgroup");
                            kvDirectoryAggs.KVDirectory = kvDirectoryAgg;
                            kvDirectories.Add(kvDirectoryAggs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SaveKVList
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        public void SaveKVList(IList<IKVListDirectory> myLuceneToKVList,string sKey)
        {
            log.Info("SaveKVList begin " + sKey);

            // Without a completed load there is nothing to trust in the list, so the save is
            // skipped.
            if (!IsLoaded)
            {
                log.Info("SaveKVList end (no load lucene)" + sKey);
                return;
            }

            //Send to file
            if (CoreOptions.Default.OptionsRecordLocallyOnly || !string.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
            {
                SaveKVListToDirectoryFile(myLuceneToKVList,sKey);
            }
            else  //send to config server
            {
                // saveConfPerson is false, so the person's properties change in memory only and
                // are not saved to the configuration server here.
                SaveKVListToConfServer(myLuceneToKVList, sKey, false);
            }
            log.Info("SaveKVList end " + sKey);
        }

        /// <summary>
        /// SaveKVListToDirectoryFile
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public bool SaveKVListToDirectoryFile(IList<IKVListDirectory> myLuceneToKVList, string sKey)
        {
            // true unless an exception occurs. A list with no person section still counts as
            // success and leaves an empty file.
            bool result = true;
            FileStream kvDirectoryStream = null;
            try
            {
                log.Info("SaveKVList local file");

                //construct file
                string filename = string.Empty;
                // The local path needs the UserData and per-user folders to exist before
                // FileStream can create the file.
                if (CoreOptions.Default.OptionsRecordLocallyOnly)
                {
                    DirectoryInfo osShortcutFolder = new DirectoryInfo(folderManager.GetRootApplicationDataFolder());
                    filename = osShortcutFolder.FullName + @"\UserData\" + agent.ConfPerson.UserName + @"\" + sKey;

                    if (!Directory.Exists(osShortcutFolder.FullName + @"\User_Data"))
                    {
                        Directory.CreateDirectory(osShortcutFolder.FullName + @"\UserData");
                    }
                    if (!Directory.Exists(osShortcutFolder.FullName + @"\UserData\" + agent.ConfPerson.UserName))
                    {
                        Directory.CreateDirectory(osShortcutFolder.FullName + @"\UserData\" + agent.ConfPerson.UserName);
                    }
                }
                else
                {
                    filename = ConfigExternalUser.RecordLocation + @"\" + sKey;
                }

                // FileMode.Create truncates an existing file before anything is written, so a
                // failure during serialization leaves it empty or partial.
                kvDirectoryStream = new FileStream(filename, FileMode.Create);


                // Only the first section tagged CFGPerson is written. Tenant, application and
                // group sections are never stored in the file, so a load from the file restores
                // the agent level only.
                foreach (var irec in myLuceneToKVList)
                {
                    if (irec.CMEObjectType == CfgObjectType.CFGPerson)
                    {
                        log.Info("SaveKVList save agent level");

                        if (CoreOptions.Default.OptionsRecordLocallyOnly)
                        {
                            var formatter = new BinaryFormatter();
                            // The cast needs the concrete KVListDirectory type; any other
                            // implementation throws InvalidCastException, which the catch turns
                            // into a false result.
                            formatter.Serialize(kvDirectoryStream, (KVListDirectory)irec);
                        }
                        else
                        {
                            // The object is serialized into memory first because DPAPI protects a
                            // whole byte array, which is then written in one block.
                            using (var memEncrypt = new MemoryStream())
                            {
                                var formatter = new BinaryFormatter();
                                formatter.Serialize(memEncrypt, (KVListDirectory)irec);

                                var sOutBuffer = memEncrypt.ToArray();

                                byte[] encryptedData = ProtectedData.Protect(sOutBuffer, null, DataProtectionScope.CurrentUser);

                                kvDirectoryStream.Write(encryptedData, 0, encryptedData.Length);
                            }
                        }

                        break;  //only one agent level datas 
                    }
                }

                kvDirectoryStream.Close();
            }
            catch (Exception exc)
            {
                // The stream is closed here as well, and any error from that close is swallowed so
                // the false result is still returned.
                log.Error("SaveKVList in file ,Exception", exc);
                result = false;
                try
                {
                    if (kvDirectoryStream != null)
                        kvDirectoryStream.Close();
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// SaveKVListToConfServer
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        /// <param name="sKey"></param>
        /// <param name="saveConfPerson"></param>
        /// <returns></returns>
        public bool SaveKVListToConfServer(IList<IKVListDirectory> myLuceneToKVList, string sKey, bool saveConfPerson)
        {
            log.Info("SaveKVList in config");
            bool result = true;
            bool sendOther = false;

            foreach (IKVListDirectory kvDirectory in myLuceneToKVList)
            {
                // Empty sections are skipped with a warning and do not change the result.
                if (kvDirectory.KVDirectory.Count == 0)
                {
                    log.WarnFormat("SaveKVList Nothing to save '{0}'", sKey);
                    continue;
                }

                switch (kvDirectory.CMEObjectType)
                {
                    case CfgObjectType.CFGPerson:
                        log.Info("SaveKVList save agent level");
                        if (agent.ConfPerson.UserProperties != null) 
                        {
                            // Replaces the existing entry or adds a new one, so the key ends up
                            // holding exactly this section.
                            if (agent.ConfPerson.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                agent.ConfPerson.UserProperties["interaction-workspace-" + sKey] = kvDirectory.KVDirectory;
                            else
                                agent.ConfPerson.UserProperties.Set("interaction-workspace-" + sKey, kvDirectory.KVDirectory);

                            // Only with saveConfPerson does the change reach the configuration
                            // server. A failed Save logs the error and makes the method return
                            // false, and the remaining sections are still processed.
                            if (saveConfPerson)
                            {
                                try
                                {
                                    agent.ConfPerson.Save();
                                }
                                catch (Exception e)
                                {
                                    log.Error("Cannot save KVlist agent level: {0}", e);
									result = false;
                                }
                            }
                        }

                        break;  

                    // The application, agent group and tenant branches run only when sendOther is
                    // true. Each one fetches its object again by the stored DBID, writes the
                    // section under the same key, and saves it, with a save failure making the
                    // result false.
                    case CfgObjectType.CFGApplication:
                        if (sendOther)
                        {
                            log.Info("SaveKVList save application level");

                            //retrieve the application
                            var queryApp = new CfgApplicationQuery();
                            queryApp.Dbid = kvDirectory.CMEObjectDbid;
                            CfgApplication application = configurationService.RetrieveObject<CfgApplication>(queryApp);

                            //save it 
                            if (application.UserProperties != null)
                            {
                                if (application.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                    application.UserProperties["interaction-workspace-" + sKey] = kvDirectory.KVDirectory;
                                else
                                    application.UserProperties.Set("interaction-workspace-" + sKey, kvDirectory.KVDirectory);
                                try
                                {
                                    application.Save();
                                }
                                catch (Exception e) 
                                {
                                    log.Error("Cannot save KVlist application level: {0}", e);
									result = false;
                                }
                            }
                        }
                        break;
                    case CfgObjectType.CFGAgentGroup:
                        if (sendOther)
                        {
                            log.Info("SaveKVList save agent group level");

                            //retrieve the aggent group 
                            var queryAgg = new CfgAgentGroupQuery();
                            queryAgg.Dbid = kvDirectory.CMEObjectDbid;
                            CfgAgentGroup agentgroup = configurationService.RetrieveObject<CfgAgentGroup>(queryAgg);

                            //save it 
                            if (agentgroup.GroupInfo != null && agentgroup.GroupInfo.UserProperties != null)
                            {
                                if (agentgroup.GroupInfo.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                    agentgroup.GroupInfo.UserProperties["interaction-workspace-" + sKey] = kvDirectory.KVDirectory;
                                else
                                    agentgroup.GroupInfo.UserProperties.Set("interaction-workspace-" + sKey, kvDirectory.KVDirectory);
                                try
                                {
                                    agentgroup.Save();
                                }
                                catch (Exception e) 
                                {
                                    log.Error("Cannot save KVlist agentgroup level: {0}", e);
									result = false;
                                }
                            }
                        }
                        break;

                    case CfgObjectType.CFGTenant:
                        if (sendOther)
                        {
                        	log.Info("SaveKVList save tenant level");

                            //retrieve the tenant
                            var queryTenant = new CfgTenantQuery();
                            queryTenant.Dbid = kvDirectory.CMEObjectDbid;
                            CfgTenant tenant = configurationService.RetrieveObject<CfgTenant>(queryTenant);

                            //save it 
                            if (tenant.UserProperties != null)
                            {
                                if (tenant.UserProperties.ContainsKey("interaction-workspace-" + sKey))
                                    tenant.UserProperties["interaction-workspace-" + sKey] = kvDirectory.KVDirectory;
                                else
                                    tenant.UserProperties.Set("interaction-workspace-" + sKey, kvDirectory.KVDirectory);
                                try
                                {
                                    tenant.Save();
                                }
                                catch (Exception e) 
                                {
                                    log.Error("Cannot save KVlist tenant level: {0}", e);
									result = false;
                                }
                            }
                        }
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Set only by LoadLuceneFromKVList, and never reset to false.
        /// </summary>
        public bool IsLoaded
        {
            get;
            private set;
        }

        #region private
        private readonly ILogger log;
        private readonly IFolderManager folderManager;
        private readonly IConfigurationService configurationService;
        private readonly IAgent agent;

        /// <summary>
        /// Used to resolve a fresh IKVListDirectory for each configuration level read.
        /// </summary>
        private IUnityContainer container;
        #endregion
	}
}
