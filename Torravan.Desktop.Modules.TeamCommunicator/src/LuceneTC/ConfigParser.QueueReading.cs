/*
 * Loads ACD queue DNs and interaction-queue scripts from the configuration service into Lucene
 * search indexes, with a per-agent XML file cache. ReadQueues and ReadInteractionQueues first try
 * the cache file: if it is younger than the configured timeout, they read it with
 * ReadRecordsCache, add the tenant password and dictionary value to each record, index the records
 * and commit once. Otherwise they call RequestReadObjects, whose callback indexes each event's
 * elements and, on the finished event, saves the collected list with WriteRecordsCache. While a
 * load runs, a "Queue" or "InteractionQueue" marker sits in fullyLoading, and the queues or
 * interactionQueues field collects records. The single-object readers look up one queue by DBID
 * and optional switch, number or name, and add it to the searcher they are given.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Xml.Linq;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
	public partial class ConfigParser : IConfigParser
	{

		#region Privates

		/// <summary>
		/// Expects a root whose Record children each hold Field elements with a Key attribute. A
		/// field with no Key is skipped, and a repeated key keeps the last value. Errors from a
		/// missing file or bad XML are not caught here, and FileShare.None makes the open fail
		/// while another handle holds the file.
		/// </summary>
		private static List<Dictionary<string, string>> ReadRecordsCache(string cacheName)
		{
			XElement root;
			using (Stream fs = new FileStream(cacheName, FileMode.Open, FileAccess.Read, FileShare.None))
				root = XElement.Load(fs, LoadOptions.PreserveWhitespace);

			var records = new List<Dictionary<string, string>>();
			foreach (var recElement in root.Elements("Record"))
			{
				var rec = new Dictionary<string, string>();
				foreach (var field in recElement.Elements("Field"))
				{
					var key = (string)field.Attribute("Key");
					if (key == null)
						continue;
					// A missing Null attribute casts to a null bool?, which is not true, so the
					// element text is used. For example, <Field Key="Number" Null="true"/> gives
					// null, while <Field Key="Number"></Field> gives an empty string.
					rec[key] = (bool?)field.Attribute("Null") == true ? null : field.Value;
				}
				records.Add(rec);
			}
			return records;
		}

		/// <summary>
		/// Writes records in the format ReadRecordsCache expects, except the tenant password; null
		/// values are marked with a Null attribute so they are not confused with empty strings on
		/// reading.
		/// </summary>
		private static void WriteRecordsCache(string cacheName, List<Dictionary<string, string>> records)
		{
			var root = new XElement("Records");
			foreach (var rec in records)
			{
				var recElement = new XElement("Record");
				foreach (var pair in rec)
				{
					if (pair.Key == "TenantPassword")
						continue;
					if (pair.Value == null)
						recElement.Add(new XElement("Field", new XAttribute("Key", pair.Key), new XAttribute("Null", true)));
					else
						recElement.Add(new XElement("Field", new XAttribute("Key", pair.Key), pair.Value));
				}
				root.Add(recElement);
			}
			// FileMode.Create replaces any earlier file. DisableFormatting adds no indentation, so
			// with PreserveWhitespace on reading, values come back with exactly their saved
			// whitespace.
			using (Stream fs = new FileStream(cacheName, FileMode.Create, FileAccess.Write, FileShare.None))
				root.Save(fs, SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// Indexes all enabled ACD queue DNs of the agent's tenant into luceneSearcher, from the
		/// cache when it is fresh and from the configuration server otherwise.
		/// </summary>
		private void ReadQueues()
		{
			log.Info("ReadQueues Begin");
			// Returns before the fullyLoading marker is added, so nothing is left marked as
			// loading when the server is offline.
			if (!configurationService.IsConnected)
			{
				log.Warn("ReadQueues, the configuration server is not connected");
				log.Info("ReadQueues End");
				return;
			}

			try
			{
				log.Info("Retrieve Config Server Queues Begin ");

				if (log.IsDebugEnabled)
				{
					log.Debug("RequestReadObjects CfgDN CfgDNType.CFGACDQueue");
				}

				// The cache path is built as root folder + \UserData\DBID + person DBID. For a
				// person with DBID 105, the file is ...\UserData\DBID105\QueuesList.dat, so each
				// agent has its own cache.
				var fi = new FileInfo(container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
				var folderName = fi.FullName + @"\UserData\DBID" + agent.ConfPerson.DBID;
				var cacheName = folderName + @"\QueuesList.dat";

				// The timeout is in hours. A value of zero or less turns off both reading the
				// cache and, because queues is then not created, writing it.
				var cacheTimeout = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;
				
				var rargs = new KeyValueCollection();
				rargs["tenant_dbid"] = agentTenantDBID;
				rargs["dn_type"] = (int)CfgDNType.CFGACDQueue;
				rargs["state"] = (int)CfgObjectState.CFGEnabled;

				fullyLoading.Add("Queue");

				// Example: with a timeout of 24 and a file last written at 08:00 yesterday, the
				// cache counts as fresh until 08:00 today, inclusive.
				if (cacheTimeout > 0 && File.Exists(cacheName) &&
					File.GetLastWriteTime(cacheName).AddHours(cacheTimeout) >= DateTime.Now)
				{
					if (luceneSearcher == null)
					{
						log.Info("ReadQueues End");
						return;
					}
					try
					{
						// If reading fails, the error is only logged. When queues is still null
						// afterwards, the code falls through to a full server load, which also
						// rewrites the cache.
						queues = ReadRecordsCache(cacheName);
					}
					catch (Exception ex)
					{
						log.Error("Read local cache: Exception", ex);
					}
					if (queues != null)
					{
						var flag = false;

						// Log index time
						log.Info("Index Config Server Queues Begin ");

						foreach (Dictionary<string, string> rec in queues)
						{
							flag = true;
							// Fills AnnexValue with an empty string so every indexed record has
							// the key, even when it was saved without one.
							if (!rec.ContainsKey("AnnexValue"))
							{
								rec["AnnexValue"] = string.Empty;
							}
							// The tenant password is not kept in the file, so it is taken from
							// the working tenant.
							rec["TenantPassword"] = configurationService.WorkingTenantPassword;
							// The indexer reads DBID, Number and Location directly. A cached
							// record without one of them throws, and the outer catch logs that
							// error.
							rec["DictionaryValue"] = GetCfgACDQueueDictionaryValue(rec["DBID"], rec["Number"], rec["Location"]);
							luceneSearcher.AddRecordWithOutCommit(rec, "cfgQueue", luceneSearcher.Name);
						}
						// Commits once for the whole batch, and only if at least one record was
						// added, so an empty cache file leads to no commit.
						if (flag)
							luceneSearcher.Commit();

						// Log index time
						log.Info("Index Config Server Queues End ");

						// Clearing the list and the marker ends the load, the same way the
						// finished server event does.
						queues = null;
						fullyLoading.Remove("Queue");
						log.Info("ReadQueues End");
						return;
					}
				}

				// The list is created only when caching is on, so the callback collects entries
				// for the file only in that case.
				if (cacheTimeout > 0)
					queues = new List<Dictionary<string,string>>();

				// Configuration load optimization.
				bool includeAttribute = false;
				// Queue attributes are requested from the server only when the display format, or
				// the configured option that overrides it, contains "AnnexValue". IndexOf is
				// case-sensitive, so "annexvalue" does not match.
				string annexOption = cfgACDQueueFormat.DefaultOptionFormat;
				if (cfgACDQueueFormat.ConfigManager != null)
					annexOption = cfgACDQueueFormat.ConfigManager.GetValueAsString(cfgACDQueueFormat.OptionId, cfgACDQueueFormat.DefaultOptionFormat);
				if (annexOption.IndexOf("AnnexValue") >= 0)
					includeAttribute = true;

				// The callback can receive several events. Each event's elements are indexed and
				// committed, and only the event with IsFinished set saves the cache and clears the
				// shared state.
				configurationService.RequestReadObjects(
					(eventCom) =>
					{
						if (eventCom.Elements != null)
						{
							var flag = false;

							// Log index time
							log.Info("Index Config Server Queues Begin ");

							foreach (var rec in eventCom.Elements)
							{
								flag = true;
								// Every server record is tagged with level type "cfgPerson" and
								// the agent's DBID. The other favorite and recent fields are
								// passed as empty strings.
								var entry = AddXElementACDQueueRecord(rec,
									luceneSearcher,
									"cfgPerson",
									agent.ConfPerson.DBID.ToString(),
									string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, String.Empty, string.Empty);
								// The same entry that was indexed is kept for the cache, unless
								// caching is off.
								if (queues != null)
									queues.Add(entry);
							}
							if (luceneSearcher != null && flag)
								luceneSearcher.Commit();

							// Log index time
							log.Info("Index Config Server Queues End ");
						}

						if (eventCom.IsFinished)
						{
							if (queues != null)
							{
								try
								{
									// The per-agent folder may not exist yet on a first load. A
									// failure to create it or to write the file is logged and does
									// not stop clearing the marker below.
									if(!Directory.Exists(folderName))
										Directory.CreateDirectory(folderName);
										
									WriteRecordsCache(cacheName, queues);
								}
								catch (Exception ex)
								{
									log.Error("Write local cache: Exception", ex);
								}
							}
							queues = null;
							fullyLoading.Remove("Queue");
						}
					},
					CfgObjectType.CFGDN,
					rargs,
					includeAttribute, BackgroundMode.Normal);
			}
			catch (Exception ex)
			{
				log.Error("ReadQueues: Exception", ex);
			}
			// Logged once the request has been issued; it is not tied to whether the callback has
			// finished.
			log.Info("ReadQueues End");
		}

		/// <summary>
		/// Follows the same cache-or-server flow as ReadQueues, but for interaction-queue scripts.
		/// It has no connection check, and it always requests attributes.
		/// </summary>
		private void ReadInteractionQueues()
		{
			log.Info("ReadInteractionQueues Begin");
			try
			{
				log.Debug("RequestReadObjects CfgScript");

				var fi = new FileInfo(container.Resolve<IFolderManager>().GetRootApplicationDataFolder());
				var folderName = fi.FullName + @"\UserData\DBID" + agent.ConfPerson.DBID;
				var cacheName = folderName + @"\InteractionQueuesList.dat";

				var cacheTimeout = CoreOptions.Default.GeneralConfigurationObjectCollectionCacheTimeout;

				var rargs = new KeyValueCollection();
				rargs["tenant_dbid"] = agentTenantDBID;
				rargs["state"] = (int)CfgObjectState.CFGEnabled;
				rargs["script_type"] = (int)CfgScriptType.CFGInteractionQueue;

				fullyLoading.Add("InteractionQueue");

				// Cached records are indexed without filter checks. The file only ever holds
				// entries that passed filter.IsInteractionQueueAllowed when it was written.
				if (cacheTimeout > 0 && File.Exists(cacheName) &&
					File.GetLastWriteTime(cacheName).AddHours(cacheTimeout) >= DateTime.Now)
				{
					if (luceneSearcher == null)
					{
						log.Info("ReadInteractionQueues End");
						return;
					}
					try
					{
						interactionQueues = ReadRecordsCache(cacheName);
					}
					catch (Exception ex)
					{
						log.Error("Read local cache: Exception", ex);
					}
					if (interactionQueues != null)
					{
						var flag = false;

						// Log index time
						log.Info("Index Config Server InteractionQueues Begin ");

						foreach (var rec in interactionQueues)
						{
							flag = true;
							if (!rec.ContainsKey("AnnexValue"))
							{
								rec["AnnexValue"] = string.Empty;
							}
							rec["TenantPassword"] = configurationService.WorkingTenantPassword;
							// Takes the dictionary value from the cached DBID and Name, so both
							// keys must be present in each saved record.
							rec["DictionaryValue"] = GetCfgInteractionQueueDictionaryValue(rec["DBID"], rec["Name"]);
							luceneSearcher.AddRecordWithOutCommit(rec, "cfgInteractionQueue", luceneSearcher.Name);
						}
						if (flag)
							luceneSearcher.Commit();

						// Log index time
						log.Info("Index Config Server InteractionQueues End ");

						interactionQueues = null;
						fullyLoading.Remove("InteractionQueue");
						log.Info("ReadInteractionQueues End");
						return;
					}
				}

				if (cacheTimeout > 0)
					interactionQueues = new List<Dictionary<string,string>>();

				configurationService.RequestReadObjects(
					(eventCom) =>
					{
						if (eventCom.Elements != null)
						{
							var flag = false;

							// Log index time
							log.Info("Index Config Server InteractionQueues Begin ");

							foreach (var rec in eventCom.Elements)
							{
								// Only scripts whose "name" property the filter allows are indexed
								// and cached. Each one is given the media string the filter
								// returns for that name.
								var name = HelperConfReadObjects.GetProperty(rec, "name");
								if (filter.IsInteractionQueueAllowed(name))
								{
									// The flag is set only for allowed scripts, so a batch that is
									// fully filtered out triggers no commit.
									flag = true;
									var entry = AddXElementInteractionQueueRecord(rec,
										luceneSearcher,
										"cfgPerson",
										agent.ConfPerson.DBID.ToString(),
										string.Empty, string.Empty, filter.getMediaStringForInteractionQueue(name),
										string.Empty, string.Empty, String.Empty, string.Empty, string.Empty);
									if (interactionQueues != null)
										interactionQueues.Add(entry);

									log.DebugFormat("InteractionQueue '{0}' is just Added", name);
								}
							}
							if (luceneSearcher != null && flag)
								luceneSearcher.Commit();

							// Log index time
							log.Info("Index Config Server InteractionQueues End ");
						}

						if (eventCom.IsFinished)
						{
							if (interactionQueues != null)
							{
								try
								{
									if (!Directory.Exists(folderName))
										Directory.CreateDirectory(folderName);

									WriteRecordsCache(cacheName, interactionQueues);
								}
								catch (Exception ex)
								{
									log.Error("Write local cache: Exception", ex);
								}
							}
							interactionQueues = null;
							fullyLoading.Remove("InteractionQueue");
						}
					},
					CfgObjectType.CFGScript,
					rargs,
					true, BackgroundMode.Normal);
			}
			catch (Exception ex)
			{
				log.Error("ReadInteractionQueues: Exception", ex);
			}
			log.Info("ReadInteractionQueues End");
		}

		/// <summary>
		/// Looks up one ACD queue DN for a favorite record, by DBID and optionally by the switch
		/// named in the record, and indexes it with that favorite's level, category and
		/// recent-media fields.
		/// </summary>
		private void ReadQueue(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
		{
			log.InfoFormat("ReadQueue Begin {0}", dbid);
			try
			{
				var switchDBID = 0;
				if (!String.IsNullOrEmpty(tcFavoriteRecord.SwitchName))
				{
					var cfgSwitchQuery = new CfgSwitchQuery();
					cfgSwitchQuery.Name = tcFavoriteRecord.SwitchName;
					cfgSwitchQuery.TenantDbid = agentTenantDBID;
					cfgSwitchQuery.State = CfgObjectState.CFGEnabled;
					if (log.IsDebugEnabled)
					{
						log.Debug("RetrieveObject Begin cfgSwitchQuery");
					}
					var cfgSwitch = configurationService.RetrieveObject<CfgSwitch>(cfgSwitchQuery);
					if (log.IsDebugEnabled)
					{
						log.Debug("RetrieveObject End cfgSwitchQuery");
					}
					switchDBID = cfgSwitch.DBID;
				}

				var cfgDNQuery = new CfgDNQuery();
				cfgDNQuery.DnType = CfgDNType.CFGACDQueue;
				cfgDNQuery.TenantDbid = agentTenantDBID;
				cfgDNQuery.State = CfgObjectState.CFGEnabled;
				// A dbid of zero or less leaves the DBID criterion unset, so the query matches on
				// type, tenant, state and switch only.
				if (dbid > 0)
				{
					cfgDNQuery.Dbid = dbid;
				}
				if (switchDBID > 0)
				{
					cfgDNQuery.SwitchDbid = switchDBID;
				}

				var cfgDN = configurationService.RetrieveObject<CfgDN>(cfgDNQuery);
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("RetrieveObject End CfgDN {0}", dbid);
				}
				if (cfgDN != null)
				{
					var dic = GetCfgACDQueueRecord(cfgDN, userDirectoriesSearcher,
												   tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid,
												   tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime,
												   tcFavoriteRecord.CorporateCategories,
												   tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType,
												   tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
					// AddRecord is used here. The corporate variants below use
					// AddRecordWithOutCommit, so their records wait for a later Commit on that
					// searcher.
					userDirectoriesSearcher.AddRecord(dic, "cfgQueue");
				}
				log.InfoFormat("Index Config Server Queue End {0}", dbid);
			}
			catch (Exception ex)
			{
				log.Error("Exception ReadQueue,Exception", ex);
			}
			log.InfoFormat("ReadQueue End {0}", dbid);
		}


		/// <summary>
		/// Like ReadQueue, but the favorite's Number can narrow the DN query. It adds without
		/// committing, and it logs a warning when the switch or the queue is not found.
		/// </summary>
		private void ReadCorporateQueue(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
		{
			log.InfoFormat("ReadCorporateQueue Begin {0}", dbid);
			try
			{
				var switchDBID = 0;
				if (!String.IsNullOrEmpty(tcFavoriteRecord.SwitchName))
				{
					var cfgSwitchQuery = new CfgSwitchQuery();
					cfgSwitchQuery.Name = tcFavoriteRecord.SwitchName;
					cfgSwitchQuery.TenantDbid = agentTenantDBID;
					cfgSwitchQuery.State = CfgObjectState.CFGEnabled;
					if (log.IsDebugEnabled)
					{
						log.Debug("RetrieveObject Begin cfgSwitchQuery");
					}
					var cfgSwitch = configurationService.RetrieveObject<CfgSwitch>(cfgSwitchQuery);
					if (log.IsDebugEnabled)
					{
						log.Debug("RetrieveObject End cfgSwitchQuery");
					}
					// When the switch is missing, switchDBID stays 0, so the DN query below runs
					// without a switch criterion rather than being skipped.
					if (cfgSwitch != null)
					{
						switchDBID = cfgSwitch.DBID;
					}
					else
					{
						log.WarnFormat("RetrieveObject: the switch could not be found: {0}.", tcFavoriteRecord.SwitchName);
					}
				}

				var cfgDNQuery = new CfgDNQuery();
				cfgDNQuery.DnType = CfgDNType.CFGACDQueue;
				cfgDNQuery.TenantDbid = agentTenantDBID;
				cfgDNQuery.State = CfgObjectState.CFGEnabled;
				if (dbid > 0)
				{
					cfgDNQuery.Dbid = dbid;
				}
				if (!string.IsNullOrEmpty(tcFavoriteRecord.Number))
				{
					cfgDNQuery.DnNumber = tcFavoriteRecord.Number;
				}
				if (switchDBID > 0)
				{
					cfgDNQuery.SwitchDbid = switchDBID;
				}

				var cfgDN = configurationService.RetrieveObject<CfgDN>(cfgDNQuery);
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("RetrieveObject End CfgDN {0}", dbid);
				}
				if (cfgDN != null)
				{
					var dic = GetCfgACDQueueRecord(cfgDN, userDirectoriesSearcher,
												   tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid,
												   tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime,
												   tcFavoriteRecord.CorporateCategories,
												   tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType,
												   tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
					userDirectoriesSearcher.AddRecordWithOutCommit(dic, "cfgQueue", userDirectoriesSearcher.Name);
				}
				else
				{
					// Example: for Number "7001" on switch "SW1", the warning reads "...could not
					// be found: 7001@SW1."
					log.WarnFormat("RetrieveObject: the queue could not be found: {0}@{1}.", tcFavoriteRecord.Number, tcFavoriteRecord.SwitchName);
				}
				if (log.IsInfoEnabled)
				{
					log.InfoFormat("Index Config Server Queue End {0}", dbid);
				}
			}
			catch (Exception ex)
			{
				log.Error("ReadCorporateQueue exception", ex);
			}
			log.InfoFormat("ReadCorporateQueue End {0}", dbid);
		}

		/// <summary>
		/// Looks up one interaction-queue script by DBID. It is indexed through
		/// AddCfgInteractionQueueRecord only if the filter allows its name, and a disallowed or
		/// missing script is skipped silently.
		/// </summary>
		private void ReadInteractionQueue(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
		{
			log.InfoFormat("ReadInteractionQueue Begin {0}", dbid);
			try
			{
				var cfgScriptQuery = new CfgScriptQuery();
				cfgScriptQuery.ScriptType = CfgScriptType.CFGInteractionQueue;
				cfgScriptQuery.TenantDbid = agentTenantDBID;
				cfgScriptQuery.State = CfgObjectState.CFGEnabled;

				if (dbid > 0)
				{
					cfgScriptQuery.Dbid = dbid;
				}

				var cfgScript = configurationService.RetrieveObject<CfgScript>(cfgScriptQuery);

				if (cfgScript != null && filter.IsInteractionQueueAllowed(cfgScript.Name))
				{
					AddCfgInteractionQueueRecord(cfgScript, userDirectoriesSearcher,
												tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid,
												tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, filter.getMediaStringForInteractionQueue(cfgScript.Name),
												tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType, tcFavoriteRecord.RecentMediaState,
												tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
				}

				if (log.IsInfoEnabled)
				{
					log.InfoFormat("Index Config Server Interaction Queue End {0}", dbid);
				}
			}
			catch (Exception ex)
			{
				log.Error("ReadInteractionQueue exception", ex);
			}
			log.InfoFormat("ReadInteractionQueue End {0}", dbid);
		}

		/// <summary>
		/// Like ReadInteractionQueue, but the favorite's Name can narrow the query, corporate
		/// categories are included, and the record is added without a commit.
		/// </summary>
		private void ReadCorporateInteractionQueue(IMySearcher userDirectoriesSearcher, int dbid, ITCFavoriteRecord tcFavoriteRecord)
		{
			log.InfoFormat("ReadCorporateInteractionQueue Begin {0}", dbid);
			try
			{
				var cfgScriptQuery = new CfgScriptQuery();
				cfgScriptQuery.ScriptType = CfgScriptType.CFGInteractionQueue;
				cfgScriptQuery.TenantDbid = agentTenantDBID;
				cfgScriptQuery.State = CfgObjectState.CFGEnabled;

				if (dbid > 0)
				{
					cfgScriptQuery.Dbid = dbid;
				}
				if (!string.IsNullOrEmpty(tcFavoriteRecord.Name))
				{
					cfgScriptQuery.Name = tcFavoriteRecord.Name;
				}

				var cfgScript = configurationService.RetrieveObject<CfgScript>(cfgScriptQuery);
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("RetrieveObject End CfgScript(Interaction Queue {0}", dbid);
				}
				if (cfgScript != null && filter.IsInteractionQueueAllowed(cfgScript.Name))
				{
					var dic = GetCfgInteractionQueueRecord(cfgScript, userDirectoriesSearcher,
												   tcFavoriteRecord.LevelType, tcFavoriteRecord.LevelDbid,
												   tcFavoriteRecord.FavoriteCategory, tcFavoriteRecord.RecentDateTime, filter.getMediaStringForInteractionQueue(cfgScript.Name),
												   tcFavoriteRecord.CorporateCategories, tcFavoriteRecord.RecentMediaStartDate, tcFavoriteRecord.RecentMediaType,
												   tcFavoriteRecord.RecentMediaState, tcFavoriteRecord.RecentMediaDirection, tcFavoriteRecord.RecentMediaStatus);
					userDirectoriesSearcher.AddRecordWithOutCommit(dic, "cfgInteractionQueue", userDirectoriesSearcher.Name);
				}
				else if (tcFavoriteRecord.Name != null)
				{
					log.WarnFormat("RetrieveObject: the interaction queue could not be found: {0}.", tcFavoriteRecord.Name);
				}
				if (log.IsInfoEnabled)
				{
					log.InfoFormat("Index Config Server Interaction Queue End {0}", dbid);
				}
			}
			catch (Exception ex)
			{
				log.Error("ReadCorporateInteractionQueue exception", ex);
			}
			log.InfoFormat("ReadCorporateInteractionQueue End {0}", dbid);
		}

		/// <summary>
		/// Builds the routing point record with the overload that has no searcher or categories,
		/// then adds the corporate categories to the resulting dictionary.
		/// </summary>
		private Dictionary<string, string> GetCfgRoutingPointRecord(CfgDN cfgDN, IMySearcher mySearcher,
			string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, List<string> CorporateCategories,
			string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
		{
			var result = GetCfgRoutingPointRecord(cfgDN, LevelType, LevelDbid, FavoriteCategory, RecentDateTime,
				recentMediaStartDate, recentMediaType, recentMediaState, recentMediaDirection, recentMediaStatus);
			SetCorporateCategories(result, CorporateCategories);
			return result;
		}
		#endregion
	}
}
