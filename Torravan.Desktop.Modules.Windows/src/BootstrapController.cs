using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Login;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// Takes the application from the login to the main window and, at exit, through the logout.
    /// </summary>
    public interface IBootstrapController
    {
        /// <summary>
        /// Listens for the login's end (ShowMainWindowEvent) and for the application's exit.
        /// </summary>
        void Initialize();
    }

    /// <summary>
    /// When the login ends ready, it opens the main toolbar window and publishes the login to the
    /// modules, then closes the login window; a login that ends cancelled shuts the application
    /// down. At exit after a login, the modules get the logout; at any exit the servers' channels
    /// and the configuration server's connection close.
    /// </summary>
    internal class BootstrapController : IBootstrapController
    {
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log;
        private bool isLoggedIn;

        public BootstrapController(IUnityContainer container, IEventAggregator eventAggregator, ILogger log)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.log = log.CreateChildLogger("BootstrapController");
        }

        public void Initialize()
        {
            // The login publishes from a thread of its own: the windows are made on the UI thread.
            eventAggregator.GetEvent<ShowMainWindowEvent>().Subscribe(ShowMainWindowEventHandler, ThreadOption.UIThread, true);
            Application.Current.Exit += Application_Exit;
        }

        private void ShowMainWindowEventHandler(object o)
        {
            if (!container.Resolve<ILoginController>().IsReady)
            {
                log.Info("The login is cancelled: shut down");
                Application.Current.Shutdown();
                return;
            }
            log.Info("Show the main window");
            container.Resolve<IViewManager>().InstantiateShell("RootToolbarRegion", "ToolbarWindow", "ToolbarWindow", new Dictionary<string, object>());
            // The layout is chosen before the login handlers run: the Windows module's handler
            // reads which of the main window and the gadget can still be shown.
            container.Resolve<IApplicationCore>().InitializeCurrentWindow();
            isLoggedIn = true;
            eventAggregator.GetEvent<LoginPreEvent>().Publish(null);
            eventAggregator.GetEvent<LoginEvent>().Publish(null);
            eventAggregator.GetEvent<CloseLoginWindowEvent>().Publish(null);
            eventAggregator.GetEvent<LoginPostEvent>().Publish(null);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (isLoggedIn)
            {
                isLoggedIn = false;
                log.Info("Log out");
                eventAggregator.GetEvent<LogoutPreEvent>().Publish(null);
                eventAggregator.GetEvent<LogoutEvent>().Publish(null);
                container.Resolve<IBroadcastMessageWindowController>().Release();
            }
            // An open connection keeps the platform's selector thread, and so the process, alive.
            container.Resolve<IChannelManager>().CloseAllClientChannels();
            container.Resolve<IConfigurationService>().Disconnect();
        }
    }
}
