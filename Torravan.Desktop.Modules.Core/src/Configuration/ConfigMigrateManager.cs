/*
 * Moves an agent's settings and pushed-url data between the configuration server and an external
 * record location. It records the last location used as options.former-record-location in the
 * agent's interaction-workspace section. StartDataMigration copies data into the new place and
 * only queues cleanup of the old place. EndDataMigration records the new location and carries out
 * the queued deletions. End does nothing unless Start ran, and a failure flagged in Start makes
 * End return without deleting, so the source data survives a partial copy. Start skips all work
 * when storage is set to local only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Lucene;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Text.RegularExpressions;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	class ConfigMigrateManager : IConfigMigrateManager
	{
		private const string FORMER_RECORD_LOCATION_OPTION_NAME = "options.former-record-location";

		#region Members

		#endregion

		#region Construction

		public ConfigMigrateManager(ILogger log, IAgent agent, IUnityContainer container)
		{
			this.container = container;

			this.log = log.CreateChildLogger("ConfigMigrateManager");
			this.agent = agent;
		}

		#endregion

		private IUnityContainer container;
		private IAgent agent;

		private ILogger log;

		/// <summary>
		/// Start sets this on any exception or on a failed pushed-url transfer, and nothing in this
		/// class clears it. While it is set, End returns before resetting isMigrationStarted, so
		/// later Start calls also return early.
		/// </summary>
		private bool isMigrationFailed = false;
		public bool IsMigrationFailed
		{
			get
			{
				return isMigrationFailed;
			}
			set
			{
				isMigrationFailed = value;
			}
		}
		private bool isMigrationStarted = false;

		/// <summary>
		/// Start fills these cleanup queues and End drains them, in insertion order.
		/// </summary>
		private List<string> sectionsForRemoving = new List<string>();
		private List<string> filesForRemoving = new List<string>();

		/// <summary>
		/// Holds the keys copied from the server section during a first migration. End uses it to
		/// decide which server keys to delete.
		/// </summary>
		private UserSettings userSettings = new UserSettings();

		public void StartDataMigration()
		{
			if (isMigrationStarted)
				return;

			try
			{
				if (!CoreOptions.Default.OptionsRecordLocallyOnly)
				{
					isMigrationStarted = true;

					KeyValueCollection agentUserProperties = agent.ConfPerson.UserProperties;
					string formerRecordLocation = GetFormerRecordLocation(agentUserProperties);

					// A non-empty record location means settings belong in external files. An
					// empty one means they belong on the configuration server.
					if (!string.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
					{
						if (!Directory.Exists(ConfigExternalUser.RecordLocation))
							Directory.CreateDirectory(ConfigExternalUser.RecordLocation);

						// With no former location recorded, this is the first move off the server,
						// so the interaction-workspace section is filtered into the encrypted
						// file.
						if (string.IsNullOrEmpty(formerRecordLocation))
						{
							string interactedUserPath = string.Format(@"{0}\{1}", ConfigExternalUser.RecordLocation,
							                                           ConfigExternalUser.EXTERNAL_USER_FILE_NAME);

							if (agentUserProperties.ContainsKey("interaction-workspace"))
							{
								KeyValueCollection interactedUserKeyValuses =
									agentUserProperties.GetAsKeyValueCollection("interaction-workspace");
								if (interactedUserKeyValuses.Count > 0)
								{
									foreach (string key in interactedUserKeyValuses.AllKeys)
									{
										// A key is copied only when it is named in SimpleSetters
										// or matches an AdvancedSetters pattern, and only when its
										// value is a string. The first matching pattern ends the
										// search.
										if (Setters.SimpleSetters.Contains(key))
										{
											string res = interactedUserKeyValuses[key] as String;
											if (res != null)
											{
												userSettings[key] = res;
											}
										}
										else
										{
											foreach (Regex reg in Setters.AdvancedSetters.Values)
											{
												if (reg.IsMatch(key))
												{
													string res = interactedUserKeyValuses[key] as String;
													if (res != null)
													{
														userSettings[key] = res;
													}
													break;
												}
											} 
										}
									}
									// The file is rewritten, and the server section queued for
									// cleanup, only when at least one key was copied.
									if (userSettings.Count > 0)
									{
										if (File.Exists(interactedUserPath))
										{
											File.Delete(interactedUserPath);
										}
										ConfigExternalUser.SaveToExternalLocation(interactedUserPath, userSettings);

										if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
										{
											this.AddSectionForRemoving("interaction-workspace");
										}
									}
								}
							}

							ILuceneHelper luceneHelper = container.Resolve<ILuceneHelper>();

							IList<IKVListDirectory> pushedUrlKVMapItems = new List<IKVListDirectory>();
							luceneHelper.LoadLuceneFromConfServer(pushedUrlKVMapItems, "pushed-url");

							if (pushedUrlKVMapItems.Count > 0)
							{
								// A failed pushed-url write flags the migration, which makes End
								// skip every deletion.
								bool res = luceneHelper.SaveKVListToDirectoryFile(pushedUrlKVMapItems, "pushed-url");
								if (res)
								{
									if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
									{
										this.AddSectionForRemoving("interaction-workspace-pushed-url");
									}
								}
								else
								{
									IsMigrationFailed = true;
								}
							}
						}
						else
						{
							// A move between two external folders copies both files byte for byte,
							// without decrypting them. An unchanged location needs no work.
							if (formerRecordLocation != ConfigExternalUser.RecordLocation)
							{
								string interactedUserFormerPath = string.Format(@"{0}\{1}", formerRecordLocation, ConfigExternalUser.EXTERNAL_USER_FILE_NAME);
								if (File.Exists(interactedUserFormerPath))
								{
									string interactedUserCurrentPath = string.Format(@"{0}\{1}", ConfigExternalUser.RecordLocation,
																				  ConfigExternalUser.EXTERNAL_USER_FILE_NAME);
									if (File.Exists(interactedUserCurrentPath))
									{
										File.Delete(interactedUserCurrentPath);
									}
									File.Copy(interactedUserFormerPath, interactedUserCurrentPath);
									if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
									{
										this.AddFileForRemoving(interactedUserFormerPath);
									}
								}

								string pushedUrlFormerPath = string.Format(@"{0}\{1}", formerRecordLocation, "pushed-url");
								if (File.Exists(pushedUrlFormerPath))
								{
									string pushedUrlCurrentPath = string.Format(@"{0}\{1}", ConfigExternalUser.RecordLocation,
																				  "pushed-url");
									if (File.Exists(pushedUrlCurrentPath))
									{
										File.Delete(pushedUrlCurrentPath);
									}
									File.Copy(pushedUrlFormerPath, pushedUrlCurrentPath);
									if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
									{
										this.AddFileForRemoving(pushedUrlFormerPath);
									}
								}
							}
						}
					}
					else
					{
						// The record location is cleared but a former one is known, so settings go
						// back from the former folder to the server.
						if (!string.IsNullOrEmpty(formerRecordLocation))
						{
							string interactedUserPath = string.Format(@"{0}\{1}", formerRecordLocation,
																		  ConfigExternalUser.EXTERNAL_USER_FILE_NAME);

							// Starting from an empty collection lets a missing file skip the merge
							// below. LoadFromExternalLocation can also return null, which the
							// check below covers.
							UserSettings res = new UserSettings();

							if (File.Exists(interactedUserPath))
							{
								res = ConfigExternalUser.LoadFromExternalLocation(interactedUserPath, log, agent);
							}

							if (res != null && res.Count > 0)
							{
								if (agentUserProperties.ContainsKey("interaction-workspace"))
								{
									KeyValueCollection keyValues = agentUserProperties.GetAsKeyValueCollection("interaction-workspace");

									// File values overwrite server values with the same key, and
									// the other server keys are kept.
									foreach (string key in res.Keys)
									{
										keyValues[key] = res[key];
									}

									agentUserProperties["interaction-workspace"] = keyValues;
								}
								else
								{
									KeyValueCollection newSection = new KeyValueCollection();

									foreach (string key in res.Keys)
									{
										newSection[key] = res[key];
									}

									agentUserProperties.Set("interaction-workspace", newSection);
								}

								agent.ConfPerson.Save();

								if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
								{
									this.AddFileForRemoving(interactedUserPath);
								}
							}

							ILuceneHelper luceneHelper = container.Resolve<ILuceneHelper>();

							string pushedUrlPath = string.Format(@"{0}\{1}", formerRecordLocation,
																		  "pushed-url");

							IList<IKVListDirectory> pushedUrlKVMapItems = new List<IKVListDirectory>();
							if (File.Exists(pushedUrlPath))
							{
								luceneHelper.LoadLuceneFromExternalLocation(pushedUrlKVMapItems, pushedUrlPath);
							}							

							if (pushedUrlKVMapItems.Count > 0)
							{
								// A failed upload flags the migration, so End keeps the source
								// file.
								bool resPushedUrlKvMap = luceneHelper.SaveKVListToConfServer(pushedUrlKVMapItems, "pushed-url", true);
								if (resPushedUrlKvMap)
								{
									if (CoreOptions.Default.OptionsCleanUpFormerRecordLocation)
									{
										this.AddFileForRemoving(pushedUrlPath);
									}
								}
								else
								{
									IsMigrationFailed = true;
								}
							}

						}
					}

				}
			}
			catch (Exception exc)
			{
				IsMigrationFailed = true;
				log.Error("Data Migration Exception", exc);
			}
		}

		public void EndDataMigration()
		{
			// A flagged failure skips everything, including recording the new location, so the old
			// data and the stored former location stay as they were.
			if (IsMigrationFailed)
				return;

			try
			{
				if (isMigrationStarted)
				{
					isMigrationStarted = false;

					bool needToSave = false;

					KeyValueCollection agentUserProperties = agent.ConfPerson.UserProperties;
					// This is read before it is overwritten below, so the empty-folder check at
					// the end targets the old folder.
					string formerRecordLocation = GetFormerRecordLocation(agentUserProperties);

					// For example, former D:\Old and current D:\New stores D:\New. An empty or
					// null record location is stored as is, and a later Start reads that as no
					// former location.
					if (formerRecordLocation != ConfigExternalUser.RecordLocation)
					{
						if (agentUserProperties.ContainsKey("interaction-workspace"))
						{
							KeyValueCollection keyValues = agentUserProperties.GetAsKeyValueCollection("interaction-workspace");
							keyValues[FORMER_RECORD_LOCATION_OPTION_NAME] = ConfigExternalUser.RecordLocation;
							agentUserProperties["interaction-workspace"] = keyValues;
							agent.ConfPerson.Save();
						}
						else
						{
							KeyValueCollection keyValues = new KeyValueCollection();
							keyValues[FORMER_RECORD_LOCATION_OPTION_NAME] = ConfigExternalUser.RecordLocation;
							agentUserProperties.Set("interaction-workspace", keyValues);
							agent.ConfPerson.Save();
						}
					}

					foreach (string section in sectionsForRemoving)
					{
						// For interaction-workspace, only keys copied into userSettings are
						// deleted, so keys that were not migrated stay on the server. Any other
						// queued section is removed whole.
						if (section == "interaction-workspace")
						{
							if (agentUserProperties.ContainsKey("interaction-workspace"))
							{
								KeyValueCollection keyValues = agentUserProperties.GetAsKeyValueCollection("interaction-workspace");
								foreach (string key in keyValues.AllKeys)
								{
									if (userSettings.ContainsKey(key))
									{
										keyValues.Remove(key);
									}
								}

								agentUserProperties["interaction-workspace"] = keyValues;
								needToSave = true;
							}
						}
						else
						{
							if (agentUserProperties.ContainsKey(section))
							{
								agentUserProperties.Remove(section);
								needToSave = true;
							}
						}
					}

					if (needToSave)
					{
						agent.ConfPerson.Save();
					}

					foreach (string file in filesForRemoving)
					{
						if (File.Exists(file))
						{
							File.Delete(file);
						}
					}

					// The old folder is removed only when files were queued and no files remain in
					// it. Directory.Delete still throws if subfolders exist, and the catch logs
					// that.
					if (filesForRemoving.Count > 0 && Directory.Exists(formerRecordLocation) && Directory.GetFiles(formerRecordLocation).Length == 0)
					{
						Directory.Delete(formerRecordLocation);
					}
				}
			}
			catch (Exception exc)
			{
				log.Error("Data Migration Exception", exc);
			}
		}

		public void AddSectionForRemoving(string section)
		{
			sectionsForRemoving.Add(section);
		}

		public void AddFileForRemoving(string file)
		{
			filesForRemoving.Add(file);
		}

		public string GetFormerRecordLocation(KeyValueCollection agentUserProperties)
		{
			string res = string.Empty;

			if (agentUserProperties.ContainsKey("interaction-workspace"))
			{
				KeyValueCollection keyValues = agentUserProperties.GetAsKeyValueCollection("interaction-workspace");
				if (keyValues.Contains(FORMER_RECORD_LOCATION_OPTION_NAME))
				{
					// A non-string value becomes null through as. Callers test with IsNullOrEmpty,
					// so null and empty both mean no former location.
					res = keyValues[FORMER_RECORD_LOCATION_OPTION_NAME] as string;
				}
			}

			return res;
		}
	}
}
