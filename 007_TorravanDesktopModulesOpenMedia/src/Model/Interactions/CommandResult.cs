using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ContextSvc;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.Model.Contacts;
using Torravan.Desktop.Modules.Core.Services.Contacts;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Core;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Unknown is zero, so a default CommandResult means no outcome was recorded.
    /// </summary>
    public enum CommandResult
    {
        Unknown = 0,
        Success = 1,
        Failure = 2,
    }
}
