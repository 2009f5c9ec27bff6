/*
 * Keeps an agent's user settings in one file under a configurable record location. The file holds
 * XML encrypted with Windows DPAPI for the current user. The base constructor calls the virtual
 * InitializeUser, so the override here runs during construction in place of the base
 * version-folder lookup. It builds the path from RecordLocation, decrypts and deserializes the
 * file, and adopts the result when it is not null. The migration code also calls the static load
 * and save helpers directly to move settings between locations.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	public class ConfigExternalUser : ConfigLocalUser
	{
		public const string EXTERNAL_USER_FILE_NAME = "externalUserSettings.conf";

		#region Members

		private static string recordLocation = null;
		private static object syncObject = new object();

		#endregion

		#region Construction

		public ConfigExternalUser(ILogger log, IAgent agent, IUnityContainer container)
			: base(log, agent, container)
		{
		}

		public static string OwnName
		{
			get
			{
				return "ConfigExternalUser";
			}
		}

		public static string RecordLocation
		{
			get
			{
				lock (syncObject)
				{
					// The location is filled lazily on first read. Assigning null through the
					// setter makes the next read load the option value again.
					if (ConfigExternalUser.recordLocation == null)
					{
						ConfigExternalUser.recordLocation = CoreOptions.Default.OptionsRecordLocation;
					}
					return ConfigExternalUser.recordLocation;
				}
			}
			set
			{
				lock (syncObject)
				{
					ConfigExternalUser.recordLocation = value;
				}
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

		#endregion

		#region ConfigurationOperations

		public static UserSettings LoadFromExternalLocation(string filePath, ILogger log, IAgent agent)
		{
			UserSettings res = null;
			if (File.Exists(filePath))
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserSettings));

				byte[] encryptedData = File.ReadAllBytes(filePath);
				// Decryption uses the CurrentUser scope, so a file written under another Windows
				// account throws here, and callers such as InitializeUser catch that. A missing
				// file is logged instead and yields null.
				byte[] decryptedData = ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser);
				using (MemoryStream currentMemoryStream = new MemoryStream(decryptedData))
				{
					res = xmlSerializer.Deserialize(currentMemoryStream) as UserSettings;
				}
			}
			else
			{
				log.Error(string.Format("Cannot load {0} file of Agent '{1}'", filePath, agent.UserName));
			}
			return res;
		}

		public override void InitializeUser()
		{
			// Unlike the base class, the path is the record location joined with a backslash. For
			// example, D:\Records gives D:\Records\externalUserSettings.conf.
			userFilePath = string.Format(@"{0}\{1}", RecordLocation, EXTERNAL_USER_FILE_NAME);
			try
			{
				UserSettings res = LoadFromExternalLocation(userFilePath, this.log, this.agent);
				if (res != null)
				{
					keyValueCollection = res;
				}
			}
			catch (Exception exc)
			{
				log.Error(string.Format("Cannot load {0} file of Agent '{1}' ,Exception", userFilePath, agent.UserName), exc);
			}
		}

		public static void SaveToExternalLocation(string filePath, UserSettings keyValueCollection)
		{
			using (MemoryStream storingMemoryStream = new MemoryStream())
			{
				using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(storingMemoryStream, System.Text.Encoding.UTF8))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserSettings));

					writer.Formatting = System.Xml.Formatting.Indented;

					xmlSerializer.Serialize(writer, keyValueCollection);

					// The serialized bytes are encrypted before anything reaches disk, so the file
					// holds only DPAPI ciphertext. WriteAllBytes replaces any existing file, and
					// no folder is created here.
					byte[] encryptedData = ProtectedData.Protect(storingMemoryStream.ToArray(), null, DataProtectionScope.CurrentUser);
					File.WriteAllBytes(filePath, encryptedData);

					writer.Close();
				}
			}
		}

		public override void Save()
		{
			try
			{
				SaveToExternalLocation(this.userFilePath, this.keyValueCollection);
			}
			catch (Exception exc)
			{
				log.Error(string.Format("Exception save {0} file of Agent '{1}'", userFilePath, agent.UserName), exc);
			}
		}

		#endregion
	}
}
