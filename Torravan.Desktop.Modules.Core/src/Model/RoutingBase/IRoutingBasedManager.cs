using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.RoutingBase
{
    /// <summary>
    /// Manages <see cref="RoutingBasedTarget"/>-related definitions.
    /// </summary>
    public interface IRoutingBasedManager
    {
        /// <summary>
        /// Subscribes the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="routingBase">The routing base.</param>
        /// <returns></returns>
        bool Subscribe(Type type, IRoutingBased routingBase);

        /// <summary>
        /// Unsubscribes the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="routingBase">The routing base.</param>
        /// <returns></returns>
        bool Unsubscribe(Type type, IRoutingBased routingBase);      
      
        /// <summary>
        /// Requests to do.
        /// </summary>
        /// <param name="request">Request applied.</param>
        /// <param name="target">Target to apply request.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        bool RequestToDo(string request, Model.RoutingBase.RoutingBasedTarget target, IDictionary<string, object> parameters);
        
    }
}
