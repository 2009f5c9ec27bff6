using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint
{
    public interface IEndpoint : IDisposable
    {
        void ApplyConfiguration(XElement conf);
        void BeginActivate();
        void Activate();
        void Start();
        void Deactivate();
        object Resolve(object key);

        EndpointStatus Status { get; }

        ISessionManager SessionManager { get; }
        IConnectionManager ConnectionManager { get; }

        event EventHandler<EndpointEventArgs> StatusChanged;
    }

    public class EndpointContext
    {
        public EndpointContext()
        {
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
