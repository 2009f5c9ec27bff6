using System;
using System.Globalization;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Where a channel connects (or a server channel listens): an optional name, host and port,
    /// and the connection options to use there. The options are held in a managed configuration,
    /// so a channel can follow their changes.
    /// </summary>
    [Serializable]
    public class Endpoint : ICloneable
    {
        public static readonly Endpoint EmptyEndpoint = new Endpoint();

        private readonly string name;
        private readonly string host;
        private readonly int port;
        [NonSerialized]
        private ManagedConnectionConfiguration configuration;

        /// <summary>
        /// An undefined endpoint: no host to connect to.
        /// </summary>
        public Endpoint()
        {
        }

        public Endpoint(string host, int port)
            : this(null, host, port, null)
        {
        }

        public Endpoint(string name, string host, int port)
            : this(name, host, port, null)
        {
        }

        public Endpoint(string host, int port, IConnectionConfiguration configuration)
            : this(null, host, port, configuration)
        {
        }

        public Endpoint(string name, string host, int port, IConnectionConfiguration configuration)
        {
            this.name = name;
            this.host = host ?? string.Empty;
            this.port = port;
            this.configuration = new ManagedConnectionConfiguration(configuration);
        }

        public Endpoint(Uri uri)
            : this(null, uri)
        {
        }

        public Endpoint(string name, Uri uri)
            : this(name, uri.Host, uri.Port, null)
        {
        }

        public string Name
        {
            get { return name; }
        }

        public string Host
        {
            get { return host; }
        }

        public int Port
        {
            get { return port; }
        }

        /// <summary>
        /// Name of the service for Kerberos sign-in at this endpoint.
        /// </summary>
        public string ServicePrincipalName { get; set; }

        public Uri Uri
        {
            get
            {
                return IsUndefined
                    ? null
                    : new Uri(string.Format(CultureInfo.InvariantCulture, "tcp://{0}:{1}/",
                        string.IsNullOrEmpty(host) ? "0.0.0.0" : host, port));
            }
        }

        /// <summary>
        /// True for an endpoint made without a host.
        /// </summary>
        public bool IsUndefined
        {
            get { return host == null; }
        }

        public IConnectionConfiguration GetConfiguration()
        {
            if (configuration == null)
            {
                configuration = new ManagedConnectionConfiguration();
            }
            return configuration;
        }

        /// <summary>
        /// Replaces the options with a copy of the given ones; subscribers of the managed
        /// configuration are told about every value that changes.
        /// </summary>
        public void SetConfiguration(IConnectionConfiguration config)
        {
            ((ManagedConnectionConfiguration)GetConfiguration()).SetConfiguration(config);
        }

        /// <summary>
        /// A copy with its own copy of the options.
        /// </summary>
        public virtual object Clone()
        {
            if (IsUndefined)
            {
                return new Endpoint();
            }
            return new Endpoint(name, host, port, ((ManagedConnectionConfiguration)GetConfiguration()).Configuration)
            {
                ServicePrincipalName = ServicePrincipalName
            };
        }

        public override string ToString()
        {
            if (IsUndefined)
            {
                return "Endpoint(undefined)";
            }
            return string.Format(CultureInfo.InvariantCulture, "Endpoint({0}{1}:{2})",
                string.IsNullOrEmpty(name) ? string.Empty : name + "@", host, port);
        }
    }

    /// <summary>
    /// Endpoint of a server channel that listens on every local address.
    /// </summary>
    [Serializable]
    public class WildcardEndpoint : Endpoint
    {
        public WildcardEndpoint(int port)
            : base(null, string.Empty, port, null)
        {
        }
    }
}
