using System;
using Torravan.Platform.Commons.Connection;


namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// The ServerChannel is used to listen to one or multiple endpoints 
    /// in order to accept any custom connection.
    /// </summary>
    /// <typeparam name="T">The type of the object that will be used as a connection handler.</typeparam>
    public class ServerChannel<T> : ServerChannel
        where T : ClientChannelHandler, new()
    {
        public ServerChannel()
            : this(new WildcardEndpoint(0))
        {
        }

        /// <param name="endpoint">The endpoint that you want to start to listen on.</param>
        public ServerChannel(Endpoint endpoint)
            : base(endpoint, null)
        {
        }

        public ServerChannel(Endpoint endpoint, TimeSpan timeout)
            : base(endpoint, timeout, null)
        {
        }

        protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
        {
            // Each accepted connection gets a fresh T, so no handler instance is shared between
            // connections.
            var channel = new T();
            // Handlers get a child logger only when this server has a logger; otherwise they are
            // left without logging.
            if (Logger != null)
            {
                channel.EnableLogging(Logger.CreateChildLogger("ChannelHandler"));
            }
            channel.SetConnection(args.Connection);
            return channel;
        }
    }
}
