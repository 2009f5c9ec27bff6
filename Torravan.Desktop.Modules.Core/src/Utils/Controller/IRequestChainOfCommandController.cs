using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Core.Utils.Controller
{
    /// <summary>
    /// Runs a chain of command once per request id (see RequestChainOfCommandController).
    /// </summary>
    public interface IRequestChainOfCommandController
    {
        IDictionary<string, object> ExecuteChainOfCommand(string id, IChainOfCommand command, IDictionary<string, object> parameters, IList<string> resultParameters);

        void RemoveReference(string id);
    }
}
