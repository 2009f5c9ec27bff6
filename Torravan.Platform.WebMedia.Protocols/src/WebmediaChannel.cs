using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.WebMedia.Protocols {
    /// <summary>
    /// Base channel for WebMedia protocols. Each connection gets its own XML message transport,
    /// built from the dialect a subclass returns.
    /// </summary>
    public abstract class WebmediaChannel : ClientChannel {

        /// <summary>
        /// The default name of invoker.
        /// </summary>
        private const string DefConInvoker = "WebMedia.XmlParser";

        private XmlMessageTransportImpl xmt;

        /// <summary>
        /// Called once for every new connection, so it may return a new dialect instance each time.
        /// </summary>
        protected abstract IProtocolDialect GetDialect();

        public WebmediaChannel(IMessageFactory protocolFactory, Endpoint endpoint, IReferenceBuilder refBuilder)
                :base(protocolFactory, endpoint, refBuilder) {
        }
    
        /// <summary>
        /// Gets the default value of connection invoker name.
        /// </summary>
        /// <value>The default value of connection invoker name.</value>
        protected override IAsyncInvoker DefaultConnectionInvoker
        {
            // Each read asks the factory for the invoker under the shared name.
            // ReleaseDefaultConnInvoker releases it under that same name, so the two must keep
            // using one name.
            get
            {
                return InvokerFactory.NamedInvoker(DefConInvoker, Logger.CreateChildLogger(DefConInvoker));
            }
        }

        /// <summary>
        /// Release default connection invoker
        /// </summary>
        protected override void ReleaseDefaultConnInvoker()
        {
            InvokerFactory.ReleaseInvoker(DefConInvoker);
        }

        /// <summary>
        /// Creates new connection, assigns transport or transport factory to the connection and returns the connection.
        /// <para/>
        /// WebMedia-specific connection uses WebMedia XML-based transport.
        /// </summary>
        /// <param name="endpoint">Endpoint to be used to create connection</param>
        /// <returns>WebMedia-specific connection</returns>
        protected override IConnection CreateConnection(Endpoint endpoint) {
            // The base connection is created first. The transport is then attached to it rather
            // than passed into it.
            IConnection result = base.CreateConnection(endpoint);
            // Any transport left from an earlier connection is disposed before xmt is replaced, so
            // the old one is not left open.
            DisposeTransport();
            xmt = new XmlMessageTransportImpl(GetDialect());
            // Logging is enabled only when the channel has a logger, and goes to a child logger
            // named after the transport type.
            if (Logger != null)
            {
                xmt.EnableLogging(Logger.CreateChildLogger(typeof(XmlMessageTransportImpl).Name));
            }
            if (Configuration != null)
            {
                // Both settings apply only when a configuration exists. The defaults are false and
                // an empty replacement string.
                xmt.ReplaceIllegalUnicodeChars = Configuration.GetBoolean(OptionNameReplaceIllegalUnicodeChars, false);
                xmt.IllegalUnicodeCharsReplacement = Configuration.GetOption(OptionNameIllegalUnicodeCharsReplacement, "");
            }
            result.MessageTransport = xmt;
            return result;
        }

        /// <summary>
        /// The transport is released before the base channel is disposed.
        /// </summary>
        public override void Dispose() {
            DisposeTransport();
            base.Dispose();
        }

        /// <summary>
        /// The transport is dropped on close so that a reconnect builds a fresh one in
        /// CreateConnection.
        /// </summary>
        protected override void OnClosed()
        {
            DisposeTransport();
            base.OnClosed();
        }

        /// <summary>
        /// Safe to call more than once: xmt is null after the first call, so later calls do
        /// nothing. Logger is used without a null check here, while CreateConnection checks it.
        /// </summary>
        protected void DisposeTransport() {
            if (xmt != null) {
                Logger.Debug("DisposeTransport() is calling");
                xmt.Dispose();
                xmt = null;
            }
        }

        public const string OptionNameReplaceIllegalUnicodeChars = "replace-illegal-unicode-chars";
        public const string OptionNameIllegalUnicodeCharsReplacement = "illegal-unicode-chars-replacement";

    }
}
