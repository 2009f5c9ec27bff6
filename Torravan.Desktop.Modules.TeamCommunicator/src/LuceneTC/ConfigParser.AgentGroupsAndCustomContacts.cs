/*
 * Turns agent groups and custom contacts into flat string dictionaries of contact fields and adds
 * them to Lucene searchers. Agent group records come from three sources: stored Lucene documents,
 * configuration objects retrieved one at a time, and XML elements streamed by a bulk configuration
 * read. Each source fills the same keys and uses empty strings for missing values. ReadAgentGroups
 * loads the agent groups of the agent's tenant, replaying a per-person XML cache file while it is
 * younger than the configured timeout; otherwise it asks the configuration server and then
 * rewrites the file. The shared cfgAgentGroupFormat object supplies the format string that decides
 * whether dictionary and annex values are computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using System.Xml;
using System.Xml.Linq;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Collections;
using System.Globalization;
using Torravan.Desktop.Modules.Core.Configurations;
using System.IO;
using System.Reflection;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
	public partial class ConfigParser : IConfigParser
	{
		/// <summary>
		/// Rebuilds a record from a Lucene document already in an index, as ReadAgentGroupRecord
		/// does. Each absent stored field and each null argument becomes an empty string, so every
		/// key is present for later readers. Tenant credentials come from tenantsHashtable when it
		/// holds the agent's tenant DBID, and otherwise from the values stored in the document.
		/// </summary>
		private Dictionary<string, string> GetTCAgentGroupRecord(Document cfgAgentGroup, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime,
			string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			
			result.Add("ContactType", "cfgAgentGroup");
			if (cfgAgentGroup.GetField("DBID") != null)
				result.Add("DBID", cfgAgentGroup.GetField("DBID").StringValue());
			else
				result.Add("DBID", "");
			if (cfgAgentGroup.GetField("Name") != null)
				result.Add("Name", cfgAgentGroup.GetField("Name").StringValue());
			else
				result.Add("Name", "");

			if (LevelType != null)
				result.Add("LevelType", LevelType);
			else
				result.Add("LevelType", "");
			if (LevelDbid != null)
				result.Add("LevelDBID", LevelDbid);
			else
				result.Add("LevelDBID", "");
			if (FavoriteCategory != null)
				result.Add("Category", FavoriteCategory);
			else
				result.Add("Category", "");
			if (RecentDateTime != null)
				result.Add("DateTime", RecentDateTime);
			else
				result.Add("DateTime", "");
			
			if (recentMediaStartDate != null)
				result.Add("RecentMediaStartDate", recentMediaStartDate);
			else
				result.Add("RecentMediaStartDate", "");
			if (recentMediaType != null)
				result.Add("RecentMediaType", recentMediaType);
			else
				result.Add("RecentMediaType", "");
			if (recentMediaState != null)
				result.Add("RecentMediaState", recentMediaState);
			else
				result.Add("RecentMediaState", "");
			if (recentMediaDirection != null)
				result.Add("RecentMediaDirection", recentMediaDirection);
			else
				result.Add("RecentMediaDirection", "");
			if (recentMediaStatus != null)
				result.Add("RecentMediaStatus", recentMediaStatus);
			else
				result.Add("RecentMediaStatus", "");

			// The lookup key is the agent's tenant, not the group's, so a cached tenant takes
			// precedence over what the document stored.
			int key = agentTenantDBID;
			if (tenantsHashtable.Contains(key))
			{
				Tenant tenant = tenantsHashtable[key] as Tenant;
				result.Add("TenantName", tenant.Name);
				result.Add("TenantPassword", tenant.Password);
			}
			else
			{
				if (cfgAgentGroup.GetField("TenantName") != null)
					result.Add("TenantName", cfgAgentGroup.GetField("TenantName").StringValue());
				else
					result.Add("TenantName", "");
				if (cfgAgentGroup.GetField("TenantPassword") != null)
					result.Add("TenantPassword", cfgAgentGroup.GetField("TenantPassword").StringValue());
				else
					result.Add("TenantPassword", "");
			}

			// Added after DBID and Name because it reads them back from the dictionary; it stays
			// empty unless the configured format mentions DictionaryValue.
			result.Add("DictionaryValue", GetCfgAgentGroupDictionaryValue(result["DBID"], result["Name"]));
			
			if (cfgAgentGroup.GetField("AnnexValue") != null)
				result.Add("AnnexValue", cfgAgentGroup.GetField("AnnexValue").StringValue());
			else
				result.Add("AnnexValue", "");

			return result;
		}

		/// <summary>
		/// Builds the same record as the overload without categories, then SetCorporateCategories
		/// adds the category fields. ReadAgentGroup picks this overload only when the favorite has
		/// at least one corporate category.
		/// </summary>
		private Dictionary<string, string> GetCfgAgentGroupRecord(CfgAgentGroup cfgAgentGroup, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, List<string> CorporateCategories,
			string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
		{
			Dictionary<string, string> result = GetCfgAgentGroupRecord(cfgAgentGroup, LevelType, LevelDbid, FavoriteCategory, RecentDateTime, recentMediaStartDate, recentMediaType, recentMediaState, recentMediaDirection, recentMediaStatus);
			SetCorporateCategories(result, CorporateCategories);
			
			return result;
		}

		/// <summary>
		/// Builds a record from one XML element of a bulk configuration read and adds it to the
		/// searcher without committing, so the caller commits after the batch. The group data sits
		/// in the CfgGroup child element. Tenant name and password come from the working tenant,
		/// not from the group. The record is returned even when no searcher is given, so
		/// ReadAgentGroups can still collect it for the cache file.
		/// </summary>
		private Dictionary<string, string> AddXElementAgentGroupRecord(XElement cfgAgentGroup, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime,
			string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			// ExtractConfigurationRecord
			result.Add("ContactType", "cfgAgentGroup");
			XElement cfgGroup = HelperConfReadObjects.GetChild(cfgAgentGroup, "CfgGroup");
			result.Add("DBID", HelperConfReadObjects.GetProperty(cfgGroup, "DBID"));
			result.Add("Name", HelperConfReadObjects.GetProperty(cfgGroup, "name"));

			if (LevelType != null)
				result.Add("LevelType", LevelType);
			else
				result.Add("LevelType", "");
			if (LevelDbid != null)
				result.Add("LevelDBID", LevelDbid);
			else
				result.Add("LevelDBID", "");
			if (FavoriteCategory != null)
				result.Add("Category", FavoriteCategory);
			else
				result.Add("Category", "");
			if (RecentDateTime != null)
				result.Add("DateTime", RecentDateTime);
			else
				result.Add("DateTime", "");

			if (recentMediaStartDate != null)
				result.Add("RecentMediaStartDate", recentMediaStartDate);
			else
				result.Add("RecentMediaStartDate", "");
			if (recentMediaType != null)
				result.Add("RecentMediaType", recentMediaType);
			else
				result.Add("RecentMediaType", "");
			if (recentMediaState != null)
				result.Add("RecentMediaState", recentMediaState);
			else
				result.Add("RecentMediaState", "");
			if (recentMediaDirection != null)
				result.Add("RecentMediaDirection", recentMediaDirection);
			else
				result.Add("RecentMediaDirection", "");
			if (recentMediaStatus != null)
				result.Add("RecentMediaStatus", recentMediaStatus);
			else
				result.Add("RecentMediaStatus", "");

			result.Add("TenantName", configurationService.WorkingTenantName);
			result.Add("TenantPassword", configurationService.WorkingTenantPassword);

			result.Add("DictionaryValue", GetCfgAgentGroupDictionaryValue(result["DBID"], result["Name"]));
			// The annex comes from the CfgGroup child, the same element that supplied DBID and
			// name.
			result.Add("AnnexValue", GetCfgAgentGroupAnnexValue(cfgGroup));

			if (mySearcher != null)
				mySearcher.AddRecordWithOutCommit(result, "cfgAgentGroup", mySearcher.Name);
			else log.Warn("AddXElementAgentGroupRecord: mySearcher is null. Not adding record.");

			return result;
		}

		/// <summary>
		/// Builds a record from a configuration object retrieved on its own. DBID is formatted with
		/// the invariant culture, so the stored key does not depend on the user's locale. A missing
		/// GroupInfo or group name yields an empty name.
		/// </summary>
		private Dictionary<string, string> GetCfgAgentGroupRecord(CfgAgentGroup cfgAgentGroup, string LevelType, string LevelDbid, string FavoriteCategory,
			string RecentDateTime, string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			// ExtractConfigurationRecord
			result.Add("ContactType", "cfgAgentGroup");
			result.Add("DBID", cfgAgentGroup.DBID.ToString(CultureInfo.InvariantCulture));
			CfgGroup cfgGroup = cfgAgentGroup.GroupInfo;
			if (cfgGroup != null && cfgGroup.Name != null)
				result.Add("Name", cfgGroup.Name);
			else
				result.Add("Name", "");

			if (LevelType != null)
				result.Add("LevelType", LevelType);
			else
				result.Add("LevelType", "");
			if (LevelDbid != null)
				result.Add("LevelDBID", LevelDbid);
			else
				result.Add("LevelDBID", "");
			if (FavoriteCategory != null)
				result.Add("Category", FavoriteCategory);
			else
				result.Add("Category", "");
			if (RecentDateTime != null)
				result.Add("DateTime", RecentDateTime);
			else
				result.Add("DateTime", "");
			
			if (recentMediaStartDate != null)
				result.Add("RecentMediaStartDate", recentMediaStartDate);
			else
				result.Add("RecentMediaStartDate", "");
			if (recentMediaType != null)
				result.Add("RecentMediaType", recentMediaType);
			else
				result.Add("RecentMediaType", "");
			if (recentMediaState != null)
				result.Add("RecentMediaState", recentMediaState);
			else
				result.Add("RecentMediaState", "");
			if (recentMediaDirection != null)
				result.Add("RecentMediaDirection", recentMediaDirection);
			else
				result.Add("RecentMediaDirection", "");
			if (recentMediaStatus != null)
				result.Add("RecentMediaStatus", recentMediaStatus);
			else
				result.Add("RecentMediaStatus", "");
			
			// TenantFormat
			int key = agentTenantDBID;
			// Tenant credentials are chosen in this order: the cached tenant for the agent's
			// tenant DBID, then the tenant attached to the group, then empty strings.
			if (tenantsHashtable.Contains(key))
			{
				Tenant tenant = tenantsHashtable[key] as Tenant;
				result.Add("TenantName", tenant.Name);
				result.Add("TenantPassword", tenant.Password);
			}
			else if (cfgGroup != null && cfgGroup.Tenant != null)
			{
				CfgTenant tenant = cfgGroup.Tenant;
				result.Add("TenantName", tenant.Name);
				result.Add("TenantPassword", tenant.Password);
			}
			else
			{
				result.Add("TenantName", "");
				result.Add("TenantPassword", "");
			}

			result.Add("DictionaryValue", GetCfgAgentGroupDictionaryValue(result["DBID"], result["Name"]));
			result.Add("AnnexValue", GetCfgAgentGroupAnnexValue(cfgAgentGroup));
			
			return result;
		}

		/// <summary>
		/// Returns the formatter's dictionary value, or an empty string when the format lacks that
		/// token. The format is the option named by OptionId, or the default format when no
		/// ConfigManager is set. Id and Name are written onto the shared cfgAgentGroupFormat before
		/// DictionaryValue is read, so those assignments must stay first. Example: with a format
		/// containing DictionaryValue, dbid "101" and name "Sales" are set and the formatter's
		/// value is returned; with a format holding only Name, "" is returned.
		/// </summary>
		private string GetCfgAgentGroupDictionaryValue(string dbid, string name)
		{
			string result = string.Empty;
			string optionFormat = cfgAgentGroupFormat.DefaultOptionFormat; 
			if (cfgAgentGroupFormat.ConfigManager != null)
				optionFormat = cfgAgentGroupFormat.ConfigManager.GetValueAsString(cfgAgentGroupFormat.OptionId, cfgAgentGroupFormat.DefaultOptionFormat);
			if (optionFormat.IndexOf("DictionaryValue") >= 0)
			{
				cfgAgentGroupFormat.Id = dbid;
				cfgAgentGroupFormat.Name = name;
				result = cfgAgentGroupFormat.DictionaryValue;
			}
			return result;
		}

		/// <summary>
		/// XML form used by the bulk read. It applies the same format test, looking for the
		/// AnnexValue token, and passes the element itself to the formatter.
		/// </summary>
		private string GetCfgAgentGroupAnnexValue(XElement cfgAgentGroup)
		{
			string result = string.Empty;
			string optionFormat = cfgAgentGroupFormat.DefaultOptionFormat; 
			if (cfgAgentGroupFormat.ConfigManager != null)
				optionFormat = cfgAgentGroupFormat.ConfigManager.GetValueAsString(cfgAgentGroupFormat.OptionId, cfgAgentGroupFormat.DefaultOptionFormat);
			if (optionFormat.IndexOf("AnnexValue") >= 0)
			{
				result = cfgAgentGroupFormat.GetAnnexValue(cfgAgentGroup);
			}
			return result;
		}

		/// <summary>
		/// Configuration-object form; the formatter receives the user properties of the group info
		/// instead of an XML element.
		/// </summary>
		private string GetCfgAgentGroupAnnexValue(CfgAgentGroup cfgAgentGroup)
		{
			string result = string.Empty;
			string optionFormat = cfgAgentGroupFormat.DefaultOptionFormat; 
			if (cfgAgentGroupFormat.ConfigManager != null)
				optionFormat = cfgAgentGroupFormat.ConfigManager.GetValueAsString(cfgAgentGroupFormat.OptionId, cfgAgentGroupFormat.DefaultOptionFormat);
			if (optionFormat.IndexOf("AnnexValue") >= 0)
			{
				result = cfgAgentGroupFormat.GetAnnexValue(cfgAgentGroup.GroupInfo.UserProperties);
			}
			return result;
		}

		/// <summary>
		/// Parses a file written by WriteAgentGroupsCache into one dictionary per Record element,
		/// keyed by each Field's Key attribute. DTD processing is prohibited and no resolver is
		/// set, so the file cannot pull in external entities. A Field without a Value attribute
		/// yields null, matching how the writer stores null values. A repeated Key within one
		/// record keeps the last value because the indexer overwrites.
		/// </summary>
		private static List<Dictionary<string, string>> ReadAgentGroupsCache(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(stream, settings))
			{
				XDocument document = XDocument.Load(reader);
				List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
				foreach (XElement item in document.Root.Elements("Record"))
				{
					Dictionary<string, string> record = new Dictionary<string, string>();
					foreach (XElement field in item.Elements("Field"))
					{
						XAttribute value = field.Attribute("Value");
						record[(string)field.Attribute("Key")] = value != null ? value.Value : null;
					}
					records.Add(record);
				}
				return records;
			}
		}

		/// <summary>
		/// Writes one Record per dictionary and one Field per pair, except the tenant password. The file is read back by
		/// ReadAgentGroupsCache, so element and attribute names must stay in step with it.
		/// </summary>
		private static void WriteAgentGroupsCache(Stream stream, List<Dictionary<string, string>> records)
		{
			XElement root = new XElement("AgentGroups");
			foreach (Dictionary<string, string> record in records)
			{
				XElement item = new XElement("Record");
				foreach (KeyValuePair<string, string> pair in record)
				{
					// The password is not stored; ReadAgentGroups fills it from the working tenant
					// when it replays the file.
					if (pair.Key == "TenantPassword")
						continue;
					XElement field = new XElement("Field", new XAttribute("Key", pair.Key));
					if (pair.Value != null)
						field.Add(new XAttribute("Value", pair.Value));
					item.Add(field);
				}
				root.Add(item);
			}
			// The caller opens the stream with FileMode.Create, so an older and longer file is
			// truncated before this write.
			new XDocument(root).Save(stream);
		}

		/// <summary>
		/// This function is for caching the cfgGroup even if you don't need it. So it don't affect the performance, but it need
		/// more memory when you open TC.
		/// </summary>
		private void ReadAgentGroups()
		{
			log.Info("ReadAgentGroups begin");
			if (this.configurationService.IsConnected)
			{
				try
				{
					if (log.IsDebugEnabled)
						log.Debug("RequestReadObjects  CfgAgentGroup");

					// The cache is kept per person. For example, person DBID 42 gives
					// UserData\DBID42\AgentGroupsList.xml under the application data root.
					DirectoryInfo directory = new DirectoryInfo(container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
					string folderName = directory.FullName + @"\UserData\DBID" + agent.ConfPerson.DBID;
					string cacheName = folderName + @"\AgentGroupsList.xml";

					// The timeout is in hours. Zero or less skips reading the file and skips
					// creating the list that is written back.
					int expiration = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
					KeyValueCollection filter = new KeyValueCollection();
					// Restricts the server read to the agent's tenant and to objects whose state
					// value is 1.
					filter["tenant_dbid"] = agentTenantDBID;
					filter["state"] = 1;

					// Marks agent groups as still loading. The marker is removed only after a
					// successful cache replay or when the server read reports IsFinished.
					fullyLoading.Add("AgentGroup");

					if (expiration > 0 && File.Exists(cacheName))
					{
						// Freshness example: a file last written at 08:00 with a timeout of 24 is
						// replayed until 08:00 the next day. After that, the server is asked again
						// and the file is rewritten.
						if (File.GetLastWriteTime(cacheName).AddHours(expiration) >= DateTime.Now)
						{
							// While the cache is fresh and readable, the method returns without
							// asking the configuration server, whether or not a searcher exists.
							bool cacheReadFailed = false;
							if (luceneSearcher != null)
							{
								try
								{
									using (Stream stream = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
									{
										agentGroups = ReadAgentGroupsCache(stream);
									}
								} catch (Exception ex)
								{
									log.Error("Read local cache: Exception", ex);
									cacheReadFailed = true;
								}
								if (agentGroups != null)
								{
									bool changes = false;
									log.Info("Index Config Server AgentGroup Begin ");
									// Each cached record is completed before indexing. AnnexValue
									// defaults to empty for files that lack it, and
									// DictionaryValue is recomputed so a changed display format
									// applies without a server read. All records are added first
									// and then committed once.
									foreach (Dictionary<string, string> record in agentGroups)
									{
										changes = true;
										if (!record.ContainsKey("AnnexValue"))
											record["AnnexValue"] = string.Empty;
										// The tenant password is not kept in the file, so it is
										// taken from the working tenant.
										record["TenantPassword"] = configurationService.WorkingTenantPassword;
										record["DictionaryValue"] = GetCfgAgentGroupDictionaryValue(record["DBID"], record["Name"]);
										luceneSearcher.AddRecordWithOutCommit(record, "cfgAgentGroup", luceneSearcher.Name);
									}
									if (changes)
										luceneSearcher.Commit();
									log.Info("Index Config Server AgentGroup End ");
								}
								// The list is released after replay. On the server path, the same
								// field serves as the collection list for the cache file.
								agentGroups = null;
								if (!cacheReadFailed)
									fullyLoading.Remove("AgentGroup");
							}
							// A failed read falls through to the server request below, which then
							// rebuilds and rewrites the file because the timeout is positive here.
							if (!cacheReadFailed)
								return;
						}
					}

					if (expiration > 0)
						agentGroups = new List<Dictionary<string, string>>();

					// Tells the server read whether annex data is needed, using the same format
					// test as the annex helpers.
					bool IsAnnexValuePresent = false;
					string optionFormat = cfgAgentGroupFormat.DefaultOptionFormat; 
					if (cfgAgentGroupFormat.ConfigManager != null)
						optionFormat = cfgAgentGroupFormat.ConfigManager.GetValueAsString(cfgAgentGroupFormat.OptionId, cfgAgentGroupFormat.DefaultOptionFormat);
					if (optionFormat.IndexOf("AnnexValue") >= 0)
						IsAnnexValuePresent = true;
					// The callback can run more than once. A call carrying elements indexes and
					// commits that batch. The call marked IsFinished writes the collected list to
					// the cache, clears the list and removes the loading marker.
					configurationService.RequestReadObjects(delegate(IEventConfReadObjects eventCom)
					{
						if (eventCom.Elements != null)
						{
							log.Info("Index Config Server AgentGroup Begin ");
							bool changes = false;
							foreach (XElement elem in eventCom.Elements)
							{
								changes = true;
								// Every record gets the person level with the agent's person DBID,
								// plus empty favorite and recent-media fields.
								Dictionary<string, string> record = AddXElementAgentGroupRecord(elem, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
								if (agentGroups != null)
									agentGroups.Add(record);
							}
							if (luceneSearcher != null)
							{
								if (changes)
									luceneSearcher.Commit();
							}
							log.Info("Index Config Server AgentGroup End ");
						}
						if (eventCom.IsFinished)
						{
							if (agentGroups != null)
							{
								try
								{
									// A failed cache write is only logged; the records are already
									// in the index, so searching is unaffected.
									if (!System.IO.Directory.Exists(folderName)) System.IO.Directory.CreateDirectory(folderName);
									using (Stream stream = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
									{
										WriteAgentGroupsCache(stream, agentGroups);
									}
								}
								catch (Exception ex)
								{
									log.Error("Write local cache: Exception", ex);
								}
							}
							agentGroups = null;
							fullyLoading.Remove("AgentGroup");
						}
					}, CfgObjectType.CFGAgentGroup, filter, IsAnnexValuePresent, BackgroundMode.Auto);
				}
				catch (Exception ex)
				{
					// Exceptions raised while preparing or issuing the read are logged here and
					// not rethrown.
					log.Error("ReadAgentGroups: Exception", ex);
				}
			}
			else log.Warn("ReadAgentGroups, the configuration server is not connected");
			log.Info("ReadAgentGroups End");
		}

		/// <summary>
		/// Fetches one agent group and adds it to the given searcher without committing, leaving
		/// the commit to the caller. A DBID of zero or less and an empty favorite name are left out
		/// of the query, leaving only the tenant and enabled-state conditions. The favorite record
		/// supplies the level, category and recent-media fields copied into the index record.
		/// </summary>
		private void ReadAgentGroup(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
		{
			log.InfoFormat("ReadAgentGroup begin {0}", dbid);
			if (this.configurationService.IsConnected)
			{
				CfgAgentGroupQuery cfgAgentGroupQuery = new CfgAgentGroupQuery();
				cfgAgentGroupQuery.TenantDbid = agentTenantDBID;
				cfgAgentGroupQuery.State = CfgObjectState.CFGEnabled;

				if (dbid > 0)
					cfgAgentGroupQuery.Dbid = dbid;

				if (!string.IsNullOrEmpty(tcFavoriteRecord.Name))
					cfgAgentGroupQuery.Name = tcFavoriteRecord.Name;

				if (log.IsDebugEnabled)
					log.Debug("RetrieveObject Begin CfgAgentGroup");
				CfgAgentGroup cfgAgentGroup = this.configurationService.RetrieveObject<CfgAgentGroup>(cfgAgentGroupQuery);
				if (log.IsDebugEnabled)
					log.Debug("RetrieveObject End CfgAgentGroup");

				log.Info("Index Config Server AgentGroup Begin ");
				// When the query matches nothing, nothing is indexed and only the log lines record
				// the attempt.
				if (cfgAgentGroup != null)
				{
					Dictionary<string, string> data = null;
					if (tcFavoriteRecord.CorporateCategories.Count > 0)
					{
						data = GetCfgAgentGroupRecord(cfgAgentGroup, userDirectoriesSearcher, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid, tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.CorporateCategories,
							tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
					}
					else
					{
						data = GetCfgAgentGroupRecord(cfgAgentGroup, tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid, tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
					}
					userDirectoriesSearcher.AddRecordWithOutCommit(data, "cfgAgentGroup", userDirectoriesSearcher.Name);
				}
				log.Info("Index Config Server AgentGroup End ");
			}
			else log.Warn("ReadAgentGroup, the configuration server is not connected");
			log.InfoFormat("ReadAgentGroup End {0}", dbid);
		}

		/// <summary>
		/// Looks up an indexed agent group by record ID in the AgentGroup index source and rebuilds
		/// its record with the person level for the current agent. Returns null when the searcher
		/// is null, the ID is null or empty, or no document matches.
		/// </summary>
		private Dictionary<string, string> ReadAgentGroupRecord(IMySearcher userDirectoriesSearcher, string recID)
		{
			Dictionary<string, string> result = null;
			if ((userDirectoriesSearcher != null) && (!string.IsNullOrEmpty(recID)))
			{
				List<string> indexSource = new List<string>();
				indexSource.Add("AgentGroup");
				Document doc = userDirectoriesSearcher.GetDocumentById(indexSource, recID);
				if (doc != null)
				{
					result = GetTCAgentGroupRecord(doc, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
				}
			}

			return result;
		}

		/// <summary>
		/// Derives a custom contact's ID from first name, last name, phone number and email, in
		/// that order. Null is replaced by an empty string, so the list always has four entries.
		/// Example: first name Ann, last name null, phone 123 and email null give ["Ann", "",
		/// "123", ""]. Changing the order or the substitution changes the list passed to
		/// CustomContact.CreateId.
		/// </summary>
		private string CreateUniqueIdCustomContact(ITCFavoriteRecord tcFavoriteRecord)
		{
			List<string> inputVals = new List<string>();
			if (tcFavoriteRecord.CustomFirstName != null)
				inputVals.Add(tcFavoriteRecord.CustomFirstName);
			else
				inputVals.Add("");
			if (tcFavoriteRecord.CustomLastName != null)
				inputVals.Add(tcFavoriteRecord.CustomLastName);
			else
				inputVals.Add("");
			if (tcFavoriteRecord.CustomPhoneNumber != null)
				inputVals.Add(tcFavoriteRecord.CustomPhoneNumber);
			else
				inputVals.Add("");
			if (tcFavoriteRecord.CustomEmailAddress != null)
				inputVals.Add(tcFavoriteRecord.CustomEmailAddress);
			else
				inputVals.Add("");
			
			return CustomContact.CreateId(inputVals);
		}

		/// <summary>
		/// Indexes a custom contact taken straight from a favorite record, with no configuration
		/// server call. Its DBID is the ID from CreateUniqueIdCustomContact. Unlike the agent group
		/// builders, this method copies the level, category, date and name fields as given, so they
		/// may be null; only the recent-media fields get empty-string defaults. The record is added
		/// without committing.
		/// </summary>
		private void ReadCustomContact(ITCFavoriteRecord tcFavoriteRecord, IMySearcher mySearcher)
		{
			log.Info("ReadCustomContact begin " + tcFavoriteRecord.ToString());
			
			Dictionary<string, string> results = new Dictionary<string, string>();

			// ExtractConfigurationRecord
			results.Add("ContactType", "customcontact");
			string customContactUniqueId = CreateUniqueIdCustomContact(tcFavoriteRecord);
			results.Add("DBID", customContactUniqueId);

			results.Add("LevelType", tcFavoriteRecord.LevelType);
			results.Add("LevelDBID", tcFavoriteRecord.LevelDbid);
			results.Add("Category", tcFavoriteRecord.FavoriteCategory);
			results.Add("DateTime", tcFavoriteRecord.RecentDateTime);

			results.Add("FirstName", tcFavoriteRecord.CustomFirstName);
			results.Add("LastName", tcFavoriteRecord.CustomLastName);
			results.Add("PhoneNumber", tcFavoriteRecord.CustomPhoneNumber);
			results.Add("EmailAddress", tcFavoriteRecord.CustomEmailAddress);

			if (tcFavoriteRecord.RecentMediaStartDate != null)
				results.Add("RecentMediaStartDate", tcFavoriteRecord.RecentMediaStartDate);
			else
				results.Add("RecentMediaStartDate", "");
			if (tcFavoriteRecord.RecentMediaType != null)
				results.Add("RecentMediaType", tcFavoriteRecord.RecentMediaType);
			else
				results.Add("RecentMediaType", "");
			if (tcFavoriteRecord.RecentMediaState != null)
				results.Add("RecentMediaState", tcFavoriteRecord.RecentMediaState);
			else
				results.Add("RecentMediaState", "");
			if (tcFavoriteRecord.RecentMediaDirection != null)
				results.Add("RecentMediaDirection", tcFavoriteRecord.RecentMediaDirection);
			else
				results.Add("RecentMediaDirection", "");
			if (tcFavoriteRecord.RecentMediaStatus != null)
				results.Add("RecentMediaStatus", tcFavoriteRecord.RecentMediaStatus);
			else
				results.Add("RecentMediaStatus", "");

			SetCorporateCategories(results, tcFavoriteRecord.CorporateCategories);
			mySearcher.AddRecordWithOutCommit(results, "customcontact", mySearcher.Name);			
			log.Info("ReadCustomContact end " + tcFavoriteRecord.ToString());			
		}

	}
}
