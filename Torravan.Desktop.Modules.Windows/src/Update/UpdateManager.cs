using System.Deployment.Application;
using System.Reflection;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Update;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Update
{
    /// <summary>
    /// The versions of the application and, when it is deployed from a server, the updates of
    /// that deployment.
    /// </summary>
    internal class UpdateManager : IUpdateManager
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private IUpdateProgressBarWindow progressWindow;

        public UpdateManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("UpdateManager");
        }

        public UpdateCheckInfo UpdateInfo { get; private set; }

        /// <summary>
        /// The version of the application, the version of its deployment ("" when not deployed)
        /// and the one to show: the deployment's when there is one.
        /// </summary>
        public void GetApplicationVersions(out string version, out string deploymentVersion, out string consolidatedVersion)
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            version = assembly.GetName().Version.ToString();
            deploymentVersion = ApplicationDeployment.IsNetworkDeployed ? ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString() : "";
            consolidatedVersion = deploymentVersion.Length > 0 ? deploymentVersion : version;
        }

        public void CheckAndUpdate()
        {
            CheckAndUpdate(false, true, true);
        }

        /// <summary>
        /// Takes the newer version of the deployment, if any, and restarts on it when asked to.
        /// </summary>
        public void CheckAndUpdate(bool autoUpdate, bool askShutdown, bool acknowledgeDialog)
        {
            if (!ApplicationDeployment.IsNetworkDeployed) return;
            var deployment = ApplicationDeployment.CurrentDeployment;
            UpdateInfo = deployment.CheckForDetailedUpdate();
            if (!UpdateInfo.UpdateAvailable) return;
            log.InfoFormat("Update to {0}", UpdateInfo.AvailableVersion);
            ShowProgressWindow(false, 1.0);
            try
            {
                deployment.Update();
            }
            finally
            {
                CloseProgressWindow();
            }
            if (askShutdown)
            {
                System.Windows.Forms.Application.Restart();
                System.Windows.Application.Current.Shutdown();
            }
        }

        public void ShowProgressWindow(bool forFileGroup, double accumulatorScale)
        {
            progressWindow = container.Resolve<IUpdateProgressBarWindow>();
            progressWindow.ForFileGroup = forFileGroup;
            progressWindow.AccumulatorScale = accumulatorScale;
            progressWindow.Create();
            var form = progressWindow as System.Windows.Forms.Form;
            if (form != null) form.Show();
        }

        public void CloseProgressWindow()
        {
            if (progressWindow == null) return;
            progressWindow.Destroy();
            var form = progressWindow as System.Windows.Forms.Form;
            if (form != null) form.Close();
            progressWindow = null;
        }
    }
}
