/*
 * Looks up a contact's photo file by name in a configured folder and returns its path, or null.
 */
using System.IO;
using System.Windows.Forms;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class ToolsPhoto
    {
        /// <summary>
        /// Joins the two names with one space, so ("Ann", "Lee") looks for "Ann Lee.*".
        /// </summary>
        public static string FindPhoto(string FirstName, string LastName)
        {
            return FindPhoto(FirstName + " " + LastName);
        }

        public static string FindPhoto(string Name)
        {
            try
            {
                string PhotosContactsDir = "";
                FileInfo info = new FileInfo(Application.ExecutablePath.ToString());
                string InstallDir = info.DirectoryName;

                string sourceDirectory = TeamCommunicatorOptions.Default.SourceDirectoryPhotoContact;
                // A folder that exists is used as is. Otherwise the setting is taken as relative
                // to the executable's folder, and a backslash is added when the setting lacks one:
                // "Photos" and "\Photos" both become InstallDir\Photos.
                if (Directory.Exists(sourceDirectory))
                    PhotosContactsDir = sourceDirectory;
                else if (sourceDirectory.StartsWith("\\"))
                    PhotosContactsDir = InstallDir + sourceDirectory;
                else
                    PhotosContactsDir = InstallDir + @"\" + sourceDirectory;

                if (string.IsNullOrEmpty(PhotosContactsDir))
                    return null;

                DirectoryInfo di = new DirectoryInfo(PhotosContactsDir);
                if (!di.Exists) return null;

                // Name becomes part of a file pattern, so the first match with any extension wins.
                // Any exception, including one from a null setting, returns null.
                string[] PhotoFiles = Directory.GetFiles(PhotosContactsDir, Name + ".*");
                if (PhotoFiles.Length > 0)
                {
                    return PhotoFiles[0];
                }
                else
                    return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
