/*
 * Checks the deployment server for a newer version, installs it, restarts the application and ends
 * the running instance.
 */
using System.Deployment.Application;
using Torravan.Platform.Commons.Logging;

namespace SIPEndpointSDKApplication.Update
{
    /// <summary>
    /// Takes a newer version from the deployment server when there is one, starts it and ends this one.
    /// </summary>
    public class UpdateManager : IUpdateManager
    {
        private readonly ILogger _logger;

        public UpdateManager(ILogger logger)
        {
            _logger = logger.CreateChildLogger("UpdateManager");
        }

        public void CheckAndUpdate()
        {
            // CurrentDeployment throws InvalidDeploymentException when the application was not
            // network deployed.
            ApplicationDeployment deployment = ApplicationDeployment.CurrentDeployment;
            if (deployment.CheckForUpdate())
            {
                _logger.Info("CheckAndUpdate() -- update found");
                deployment.Update();
                // The flag is set before Restart and KillApplication, so it is already true while
                // the old instance shuts down.
                MainWindow.ApplicationUpgraded = true;
                Restart();
                ((MainWindow)System.Windows.Application.Current.MainWindow).KillApplication();
            }
        }

        public void Restart()
        {
            _logger.Info("Restart()");
            System.Windows.Forms.Application.Restart();
        }
    }
}
