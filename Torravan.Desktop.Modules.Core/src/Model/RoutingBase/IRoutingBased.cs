using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.RoutingBase
{
    /// <summary>
    /// Defines an object able to apply a request on a <see cref="RoutingBasedTarget"/>.
    /// </summary>
    public interface IRoutingBased
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Requests to do.
        /// </summary>
        /// <param name="action">Action applied.</param>
        /// <param name="target">Target to apply the action.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        bool RequestToDo(string action, RoutingBasedTarget target, IDictionary<string, object> parameters);
    }
}
