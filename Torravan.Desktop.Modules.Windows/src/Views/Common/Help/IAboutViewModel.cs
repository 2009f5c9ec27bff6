/*
 * Declares the version strings shown in an about window; both are read-only.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
    public interface IAboutViewModel
    {
        string Version { get; }
        string DeploymentVersion { get; }
    }
}
