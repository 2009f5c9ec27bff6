/*
 * Serves ConfigDictionary get, set, remove and key listing from an in-memory UserSettings
 * hashtable that is stored as plain XML in the application data folder. The constructor sets the
 * logger, agent and serializer and then calls the virtual InitializeUser, which resolves the file
 * path and loads it. When no file exists for the running version, the settings of the newest older
 * version folder are loaded and saved at once under the new path, which carries them across
 * upgrades. Load and save failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	public class ConfigLocalUser : ConfigDictionary
	{
		private const string userFilename = "localUserSettings.conf";

		#region Members

		protected UserSettings keyValueCollection = new UserSettings();

		private readonly IUnityContainer container;
		protected IAgent agent;
		protected ILogger log;

		protected string userFilePath = userFilename;

		private XmlSerializer xmlSerializer;

		#endregion

		#region Construction

		public ConfigLocalUser(ILogger log, IAgent agent, IUnityContainer container)
		{
			this.container = container;

			// Name is virtual, so a subclass gets its own logger name. log, agent and the
			// serializer must all be set before InitializeUser, because it uses all three.
			this.log = log.CreateChildLogger(Name);
			this.agent = agent;

			xmlSerializer = new XmlSerializer(typeof (UserSettings));

			InitializeUser();
		}

		public virtual void InitializeUser()
		{
			bool needUpgradation;
			string currentPath;
			string oldPath;
			GetCurrentOrPreviousConfigFileName(ConfigurationUserLevel.PerUserRoamingAndLocal, out needUpgradation, out currentPath, out oldPath);
			userFilePath = currentPath;

			// Settings taken from the older version are saved to currentPath right away, so the
			// next start finds the current file and skips the folder scan.
			if (needUpgradation && oldPath != null)
			{
				var res = Load(oldPath);
				if (res != null)
				{
					keyValueCollection = res;
					Save();
				}
			}
			else
			{
				if (currentPath != null)
				{
					var res = Load(currentPath);
					if (res != null)
					{
						keyValueCollection = res;
					}
				}
			}
		}

		private void GetCurrentOrPreviousConfigFileName(ConfigurationUserLevel configurationUserLevel, out bool needToUpdate, out string currentPath, out string oldPath)
		{
			needToUpdate = false;
			currentPath = null;
			oldPath = null;

			var currentVersion = Assembly.GetEntryAssembly().GetName().Version;

			var folderManager = container.Resolve<IFolderManager>();
			var assemblyFolder = folderManager.GetApplicationDataFolder();

			currentPath = Path.Combine(assemblyFolder, userFilename);

			if (File.Exists(currentPath))
			{
				needToUpdate = false;
				return;
			}

			Version maximalVersion = null;
			DirectoryInfo maximalPath = null;
			string checkingPath = null;

			if (currentVersion == null)
			{
				return;
			}

			var parentFolder = Directory.GetParent(assemblyFolder);
			if (parentFolder != null && parentFolder.Exists)
			{
				foreach (var dir in parentFolder.GetDirectories())
				{
					Version versionRes = null;
					try
					{
						versionRes = new Version(dir.Name);
					}
					catch (ArgumentException)
					{
						continue;
					}
					catch (OverflowException)
					{
						continue;
					}
					catch (FormatException)
					{
						continue;
					}

					if (versionRes != null && versionRes < currentVersion)
					{
						if (maximalVersion == null)
						{
							maximalVersion = versionRes;
							maximalPath = dir;
						}
						else if (versionRes > maximalVersion)
						{
							maximalVersion = versionRes;
							maximalPath = dir;
						}
					}
				}

				if (maximalPath != null)
				{
					checkingPath = Path.Combine(maximalPath.FullName, userFilename);
				}

				// File.Exists returns false for a null path, so when no older folder is found,
				// needToUpdate stays false.
				if (File.Exists(checkingPath))
				{
					oldPath = checkingPath;
					needToUpdate = true;
				}
			}
		}

		public static string OwnName
		{
			get
			{
				return "ConfigLocalUser";
			}
		}

		#endregion

		#region Overridden methods

		public override string Name
		{
			get
			{
				return OwnName;
			}
		}

		public override bool GetValueImpl(string key, out object value)
		{
			// The Hashtable indexer returns null for a missing key, so a stored null and an absent
			// key both report false.
			value = keyValueCollection[key];
			if (value == null)
				return false;
			return true;
		}

		public override bool SetValueImpl(string key, object value)
		{
			keyValueCollection[key] = value;
			return true;
		}

		public override bool RemoveImpl(string key)
		{
			// Removing a missing key does nothing on a Hashtable, so this reports success every
			// time.
			keyValueCollection.Remove(key);

			return true;
		}

		public override string[] AllKeys
		{
			get
			{
				List<string> result = new List<string>();
				foreach (string keyName in keyValueCollection.Keys)
				{
					result.Add(keyName);
				}
				return result.ToArray();
			}
		}

		public override void Save()
		{
			try
			{
				// The folder is created first, so the first save into a new version folder can
				// succeed.
				var folder = Path.GetDirectoryName(userFilePath);
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);

				using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(userFilePath, System.Text.Encoding.UTF8))
				{
					writer.Formatting = System.Xml.Formatting.Indented;

					xmlSerializer.Serialize(writer, keyValueCollection);

					writer.Close();
				}
			}
			catch (Exception exc)
			{
				log.Error(string.Format("Exception save {0} file of Agent '{1}'", userFilePath, agent.UserName), exc);
			}
		}

		public override void Register()
		{
		}

		public override void Unregister()
		{
		}

		public override bool IsAllowedToStoreData
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region ConfigurationOperations

		private UserSettings Load(string currentPath)
		{
			FileStream currentFileStream = null;

			try
			{
				if (File.Exists(currentPath))
				{
					currentFileStream = new FileStream(currentPath, FileMode.Open);

					// Returning inside try still runs finally, which closes the stream. A parse
					// error is logged and yields null, and InitializeUser then keeps its current
					// collection.
					return xmlSerializer.Deserialize(currentFileStream) as UserSettings;
				}
				log.Error(string.Format("Cannot load {0} file of Agent '{1}'", currentPath, agent.UserName));
			}
			catch (Exception exc)
			{
				log.Error(string.Format("Cannot load {0} file of Agent '{1}' ,Exception", currentPath, agent.UserName), exc);
			}
			finally
			{
				if (currentFileStream != null)
				{
					currentFileStream.Close();
					currentFileStream.Dispose();
				}
			}
			return null;
		}

		#endregion
	}
}
