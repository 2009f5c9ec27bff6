/*
 * Exposes a list of identities and looks up the task string for one identity.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    public interface IPredefinedMediaOpenMedia
    {
        string GetTask(string identity);
        IList<string> Identity { get; }
    }
}
