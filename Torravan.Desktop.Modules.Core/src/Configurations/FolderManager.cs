/*
 * Works out folder paths for the application. One is the directory of the executing assembly,
 * falling back to the current directory. The other two lie under the user's roaming
 * ApplicationData: a fixed vendor/product root, and a subfolder of that root named after the entry
 * assembly's version. Nothing is cached; every call recomputes its path.
 */
using System;
using System.IO;
using System.Reflection;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Core.Configurations
{
    class FolderManager : IFolderManager
    {
        public FolderManager()
        {
        }

        public string GetExeFolder()
        {
            // This is the assembly that contains this class, which may differ from the entry
            // assembly used further down.
            Assembly entryExe = Assembly.GetExecutingAssembly();

            if (entryExe != null)
            {
                string exeDir = Path.GetDirectoryName(entryExe.Location);

                return exeDir;
            }

            return Environment.CurrentDirectory;
        }

        public string GetApplicationDataFolder()
        {
            // The result is ApplicationData, then the vendor folder, then the product folder, then
            // the entry assembly's full Version.ToString(). Each application version therefore
            // gets its own folder.
            string folder =
                Path.Combine(
                    Path.Combine(
                        Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            "Selrebex Telecommunication"
                            ),
                        "InteractionWorkspace"
                        ),
                    Assembly.GetEntryAssembly().GetName().Version.ToString()
                );

            return folder;
        }

        public string GetRootApplicationDataFolder()
        {
            // This is the same path as GetApplicationDataFolder without the version segment, so
            // that folder is always a direct child of this one.
            string folder =
                Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "Selrebex Telecommunication"
                        ),
                    "InteractionWorkspace"
                );

            return folder;
        }
}
}
