using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Login;

namespace Torravan.Desktop
{
    /// <summary>
    /// Loads the modules through the bootstrapper, then opens the Windows module's login; the
    /// module shows the main window once the agent is logged in and shuts the application down.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper(new Log4NetLogger()).Run();
            ContainerAccessPoint.Container.Resolve<IBootstrapController>().Initialize();
            ContainerAccessPoint.Container.Resolve<ILoginController>().PromptLogin();
        }
    }
}
