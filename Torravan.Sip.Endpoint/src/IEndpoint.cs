/*
 * Makes every IEndpoint disposable and defines the data its StatusChanged event carries: a context
 * with a property bag, paired with the endpoint status at the moment the event fired.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint
{
    public partial interface IEndpoint : IDisposable
    {
    }

    public class EndpointContext
    {
        public EndpointContext()
        {
            // Properties starts empty rather than null, so callers can add keys without checking
            // first.
            this.Properties = new Dictionary<string, object>();
        }

        /// <summary>
        /// A free-form bag. Keys used in this library include "Error" and "ExceptionMessage".
        /// </summary>
        public IDictionary<string, object> Properties { get; private set; }
    }

    public class EndpointEventArgs : EventArgs
    {
        public EndpointEventArgs(EndpointContext context, EndpointStatus status)
        {
            this.Context = context;
            this.Status = status;
        }

        public EndpointContext Context { get; private set; }
        public EndpointStatus Status { get; private set; }
    }
}
