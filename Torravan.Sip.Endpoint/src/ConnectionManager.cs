/*
 * Keeps the current list of SIP connections reported by a provider and raises an event each time
 * one changes. A provider calls HandleConnection with the connection's identity and new status.
 * ConnectionManager looks for an existing entry with the same user, server and transport, updates
 * it or creates and stores a new one, replaces its property bag, and then raises
 * ConnectionStatusChanged. Outside code reads the list through ConnectionCollection, whose
 * mutating methods are internal to this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using Torravan.Sip.Endpoint.Configuration;
using Torravan.Sip.Endpoint.Provider;

namespace Torravan.Sip.Endpoint
{
    public class Connection
    {
        public Connection(int id, int confId, string user, Uri server, string transport, ConnectionStatus status)
        {
            this.Id = id;
            this.ConfId = confId;
            this.User = user;
            this.Server = server;
            this.Transport = transport;
            this.Status = status;
            // Starts empty so Properties is never null before the first UpdateProperties; later
            // the dictionary passed in replaces it wholesale rather than being merged into it.
            this.Properties = new Dictionary<string, object>();
        }

        public int Id { get; internal set; }
        public int ConfId { get; internal set; }
        public string User { get; internal set; }
        public Uri Server { get; internal set; }
        public string Transport { get; internal set; }
        public ConnectionStatus Status { get; internal set; }
        public IDictionary<string, object> Properties { get; private set; }

        internal void UpdateProperties(IDictionary<string, object> properties)
        {
            this.Properties = properties;
        }
    }

    public sealed class ConnectionCollection : IEnumerable<Connection>
    {
        public ConnectionCollection()
        {
            this.connections = new List<Connection>(4);
        }

        public int Count
        {
            get { return this.connections.Count; }
        }

        public bool Contains(Connection connection)
        {
            return this.connections.Contains(connection);
        }

        public IEnumerator<Connection> GetEnumerator()
        {
            return this.connections.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        internal void Add(Connection connection)
        {
            this.connections.Add(connection);
        }

        internal void Remove(Connection connection)
        {
            this.connections.Remove(connection);
        }

        /// <summary>
        /// Matches on user, server and transport only; Id, ConfId and Status are ignored. Uri
        /// equality compares by value, so two distinct Uri objects for the same address match.
        /// SingleOrDefault throws if more than one entry matches, which HandleConnection avoids by
        /// adding only after a lookup found nothing.
        /// </summary>
        internal Connection Get(Connection con)
        {
            Connection connection = this.connections.SingleOrDefault(
                delegate(Connection c)
            {
                return (c.User == con.User)
                    && (c.Server == con.Server)
                    && (c.Transport == con.Transport);
            });
            return connection;
        }

        private List<Connection> connections;
    }

    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(Connection connection, ConnectionStatus status, Dictionary<string, object> properties)
        {
            this.Connection = connection;
            this.Status = status;
            this.Properties = properties;
        }

        public Connection Connection { get; private set; }
        public ConnectionStatus Status { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public class ConnectionManager : IConnection
    {
        public ConnectionManager()
        {
            this.connections = new ConnectionCollection();
        }

        public ConnectionCollection Connections
        {
            get { return this.connections; }
        }

        public event EventHandler<ConnectionEventArgs> ConnectionStatusChanged;

        public void HandleConnection(int id, int confId, string user, Uri server, string transport, ConnectionStatus status, Dictionary<string, object> properties)
        {
            bool _new = false;

            // The temporary Connection is built only to carry the lookup key into Get.
            Connection connection = this.connections.Get(new Connection(id, confId, user, server, transport, status));
            if (connection == null)
            {
                connection = new Connection(id, confId, user, server, transport, status);
                _new = true;
            }
            else
            {
                // An existing entry keeps its original ConfId; only the Id is refreshed, so the
                // same logical connection can be reported under a new Id.
                connection.Id = id;
            }
            connection.Status = status;

            if (_new)
            {
                this.connections.Add(connection);
            }

            connection.UpdateProperties(properties);
            // The event fires on every call, for new and existing entries alike, and only after
            // the entry is in the collection, so handlers already see it in Connections.
            this.FireConnectionStatusChanged(connection, properties);
        }

        private void FireConnectionStatusChanged(Connection connection, Dictionary<string, object> properties)
        {
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this, new ConnectionEventArgs(connection, connection.Status, properties));
            }
        }

        private ConnectionCollection connections;
    }
}
