/*
 * Lower-level provider contract alongside IEndpoint: initialize, apply XML configuration, begin
 * activation or deactivation, start, resolve objects by name, and report status changes.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint.Provider
{
    public interface IEndpointProvider
    {
        void Initialize();

        void ApplyConfiguration(XElement conf);

        void BeginActivate();

        void BeginDeactivate();

        void Start();

        object Resolve(object name);

        Uri Uri { get; }

        int SessionId { get; }

        EndpointProviderStatus Status { get; }

        event EventHandler<EndpointProviderEventArgs> StatusChanged;
    }
}
