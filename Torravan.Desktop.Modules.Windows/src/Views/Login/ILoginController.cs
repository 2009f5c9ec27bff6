/*
 * Declares the login steps: prompting for login and for a place, connecting to the configuration
 * server directly or by SSO to get an IConfigurationServerResponse, logging on media, loading
 * modules, and reporting readiness.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Login
{
    using System;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;

    public interface ILoginController
    {
        bool PromptLogin(); 

        bool PromptChangePlace();

        [Obsolete("Since 8.5.102")]
        bool ConnectToConfigServer();

        bool LogOnMedias();

        bool IsReady { get; }
        void LoadModules();

        IConfigurationServerResponse ConnectToConfigServerEx();

        IConfigurationServerResponse ConnectToConfigServerBySSO();
    }
}
