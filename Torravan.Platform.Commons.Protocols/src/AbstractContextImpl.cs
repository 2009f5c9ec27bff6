using System.Collections.Generic;

using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Commons.Protocols
{
    public abstract class AbstractContextImpl : ConnectionContext
    {
        private readonly AbstractChannel channel;

        /// <summary>
        /// Provides simple property bag.
        /// </summary>
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public AbstractContextImpl(AbstractChannel channel)
        {
            this.channel = channel;
        }

        /// <summary>
        /// Appends an attribute to the context.
        /// </summary>
        /// 
        /// <param name="key">Attribute's key.</param>
        /// <param name="attribute">Attribute's object.</param>
        /// 
        /// <returns>The attribute previously stored under the key, or <code>null</code>.</returns>
        public object SetAttribute(string key, object attribute)
        {
            // Returns the previous value, or null. A stored null value cannot be told apart from a
            // missing key. A null key throws.
            object result = attributes.ContainsKey(key) ? attributes[key] : null;
            attributes[key] = attribute;
            return result;
        }

        /// <summary>
        /// Returns an attribute by its key,
        /// or <code>null</code> if attribute with such key was not found.
        /// </summary>
        public object GetAttribute(string key)
        {
            return attributes.ContainsKey(key) ? attributes[key] : null;
        }

        public abstract T GetServerContext<T>() where T : class, ServerContext;

        /// <summary>
        /// Passes through to the channel's obsolete configuration members, so it only has an effect
        /// when the channel has an endpoint.
        /// </summary>
        public void Configure(IConnectionConfiguration config)
        {
            channel.Configure(config);
        }

        public IConnectionConfiguration Configuration
        {
            get { return channel.Configuration; }
        }
    }
}
