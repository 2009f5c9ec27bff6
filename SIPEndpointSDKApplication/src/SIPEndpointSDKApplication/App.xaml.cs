/*
 * Starts the WPF application: it watches app-domain unhandled exceptions, sets the default
 * language of framework elements to the current culture, and creates the main window, shutting
 * down if creating it throws.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Markup;
using SIPEndpointSDKApplication.Channels.HTTP;

namespace SIPEndpointSDKApplication
{
    public partial class App : System.Windows.Application
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// OverrideMetadata may be registered only once per type, and that holds here because
        /// startup runs once per application.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Apply required cultural attributes (date presentation & etc.)
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                new MainWindow();
            }
            catch (Exception ex)
            {
                // The full exception, not just its message, is traced before the application shuts
                // down.
                System.Diagnostics.Trace.TraceError("Main window could not be created: " + ex);
                Shutdown();
            }
        }
    }
}
