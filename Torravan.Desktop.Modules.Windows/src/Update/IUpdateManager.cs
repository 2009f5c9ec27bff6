/*
 * Update contract built on the ClickOnce System.Deployment.Application types. It reports three
 * version strings through out parameters, runs checks and updates with flags for auto update, a
 * shutdown prompt and an acknowledgement dialog, and shows or closes a progress window.
 */
using System.Deployment.Application;
namespace Torravan.Desktop.Modules.Windows.Update
{
    public interface IUpdateManager
    {
        void GetApplicationVersions(out string version, out string deploymentVersion, out string consolidatedVersion);

        void CheckAndUpdate();
        void CheckAndUpdate( bool autoUpdate, bool askShutdown, bool acknowledgeDialog);

        void ShowProgressWindow(bool forFileGroup, double accumulatorScale);
        void CloseProgressWindow();
        UpdateCheckInfo UpdateInfo { get; }
    }
}
