/*
 * Authentication view model exposing the version, the agent, a settable error message, the
 * application core, and whether user information is visible.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views;
using Torravan.Desktop.Modules.Windows.Common;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication
{
    public interface IAuthenticationViewModel
    {
        string Version { get; }
        IAgent Agent { get; }
        System.String ErrorMessage { get; set; }
        Torravan.Desktop.Modules.Windows.Views.Toolbar.IApplicationCore ApplicationCore { get; }
        /// <summary>
        /// This flag is read-only, so its value comes only from the implementation.
        /// </summary>
        bool IsVisibleUserInformation { get; }

    }
}
