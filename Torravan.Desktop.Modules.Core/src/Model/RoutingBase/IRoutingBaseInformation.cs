using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.RoutingBase
{
    /// <summary>
    /// Define information needed to apply base request 
    /// </summary>
    public interface IRoutingBaseInformation
    {
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        IDictionary<string, object> Context { get; }
    }
}
