/*
 * Part of the endpoint contract: XML configuration, activation, start and deactivation, lookup of
 * objects by name through Resolve, and a status with a change event, plus the session and
 * connection managers.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint
{
    public partial interface IEndpoint
    {
        void ApplyConfiguration(XElement conf);

        void BeginActivate();

        void Activate();

        void Start();

        void Deactivate();

        object Resolve(object name);

        EndpointStatus Status { get; }

        Uri Uri { get; }

        int SessionId { get; }

        ISessionManager SessionManager { get; }

        IConnectionManager ConnectionManager { get; }

        event EventHandler<EndpointEventArgs> StatusChanged;
    }
}
