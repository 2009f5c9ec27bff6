/*
 * Abstract base for endpoint providers: subclasses supply connection handling, activation and
 * start-up, while the base holds the provider status, a map of named services and the
 * StatusChanged event. ApplyConfiguration(XElement) parses the XML and passes only its
 * connectivity section to the subclass's protected overload. Subclasses register services with
 * AddService for callers to fetch through Resolve, and raise StatusChanged through
 * FireStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Torravan.Sip.Endpoint.Configuration;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint.Provider
{
    public class EndpointProviderInfo
    {
        /// <summary>
        /// Only a subclass of EndpointProviderInfo can set Name and Version.
        /// </summary>
        public string Name { get; protected set; }
        public string Version { get; protected set; }
    }

    public class EndpointProviderEventArgs : EventArgs
    {
        /// <summary>
        /// Status holds whatever value the raiser passes; it is not read back from the provider.
        /// </summary>
        public EndpointProviderEventArgs(EndpointContext context, EndpointProviderStatus status)
        {
            this.Context = context;
            this.Status = status;
        }

        public EndpointContext Context { get; private set; }
        public EndpointProviderStatus Status { get; private set; }
    }

    public abstract class EndpointProviderBase : IEndpointProvider
    {
        public abstract int[] GetAllConnections();

        public abstract int AddConnection(string user, string domain, string transport);
        public abstract void EnableConnection(int connectionId);
        public abstract void DisableConnection(int connectionId);
        public abstract void RemoveConnection(int connectionId);

        public abstract void Initialize();

        public abstract System.Uri GetConnectionUri(int connectionId);

        public abstract void BeginActivate();
        public abstract void BeginDeactivate();

        public abstract void Start();

        public abstract System.Uri Uri { get; }
        public abstract int SessionId { get; }

        public EndpointProviderInfo Info { get; protected set; }

        public EndpointProviderStatus Status
        {
            get { return status; }
            protected set { status = value; }
        }

        public void ApplyConfiguration(XElement conf)
        {
            // Only the "Basic" container's connectivity is applied. A missing or empty one leaves
            // the provider unchanged without raising an error.
            EndpointConfiguration epConf = EndpointConfiguration.Load(conf);
            if (epConf != null && epConf.Connectivity != null)
            {
                ApplyConfiguration(epConf.Connectivity);
            }
        }

        /// <summary>
        /// Called only with a non-null connectivity section.
        /// </summary>
        protected abstract void ApplyConfiguration(EndpointConnectivityConfiguration conf);

        /// <summary>
        /// Looks up an entry in the services map. An unknown key throws ArgumentException instead
        /// of returning null.
        /// </summary>
        public object Resolve(object name)
        {
            object service = null;
            if (!services.TryGetValue(name, out service))
            {
                throw new ArgumentException("service is not available.", "name");
            }
            return service;
        }

        public event EventHandler<EndpointProviderEventArgs> StatusChanged;

        /// <summary>
        /// Indexer assignment means a repeated name replaces the earlier service instead of
        /// throwing.
        /// </summary>
        protected void AddService(object name, object service)
        {
            this.services[name] = service;
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread; the null check skips raising when
        /// nobody has subscribed.
        /// </summary>
        protected void FireStatusChanged(EndpointProviderEventArgs args)
        {
            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, args);
            }
        }

        protected EndpointProviderBase()
        {
            this.services = new Dictionary<object, object>();

            // A new provider starts Uninitialized. Subclasses move it on through the protected
            // setter.
            this.Status = EndpointProviderStatus.Uninitialized;
        }

        /// <summary>
        /// volatile makes each read see the latest write from another thread, but does not make a
        /// read followed by a set atomic.
        /// </summary>
        private volatile EndpointProviderStatus status;
        private IDictionary<object, object> services;
    }
}
