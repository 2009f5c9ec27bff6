/*
 * Declares a three-valued command outcome; Unknown is 0, so a default or unset CommandResult reads
 * as Unknown.
 */
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Core;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    public enum CommandResult
    {
        Unknown = 0,
        Success = 1,
        Failure = 2,
    }
}
