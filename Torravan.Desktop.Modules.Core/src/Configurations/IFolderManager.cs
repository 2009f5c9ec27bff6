/*
 * Supplies three folder paths as strings: executable, application data and root application data.
 */
namespace Torravan.Desktop.Modules.Core.Configurations
{
    public interface IFolderManager
    {
        string GetExeFolder();

        string GetApplicationDataFolder();

        string GetRootApplicationDataFolder();
    }
}
