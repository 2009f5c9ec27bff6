/*
 * Creates XML message producers over a received byte range and hands each one the same shared
 * settings. These are an async invoker, either a fixed dialect or a dialect resolver, the
 * attribute check callback and a child logger. When no invoker is given, the factory acquires a
 * named default invoker from InvokerFactory, and Dispose releases that name.
 */
using System;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Connection.Xml
{
    public class XmlMessageProducerFactory : AbstractLogEnabled, IMessageProducerFactory, IDisposable
    {
        /// <summary>
        /// Name under which InvokerFactory hands out the default invoker; Dispose releases the same
        /// name.
        /// </summary>
        private const string DefaultInvokerName = "WebMedia.XmlProducer";
        private readonly IAsyncInvoker invoker;
        /// <summary>
        /// Only one of dialect and _dialectReolver is set, depending on the constructor used. The
        /// other stays null, and both are passed to every producer.
        /// </summary>
        private readonly IProtocolDialect dialect;
        private readonly IProtocolDialectResolver _dialectReolver;
        /// <summary>
        /// True only when this instance acquired the default named invoker, so Dispose never
        /// releases an invoker the caller supplied.
        /// </summary>
        private readonly bool usesNamedInvoker;

        public XmlMessageProducerFactory(IProtocolDialect dialect)
            : this(null, dialect, null)
        {
        }

        public XmlMessageProducerFactory(IProtocolDialectResolver dialectResolver)
            : this(null, dialectResolver, null)
        {
        }

        public XmlMessageProducerFactory(IProtocolDialect dialect, ILogger myLogger)
            : this(null, dialect, myLogger)
        {
        }

        public XmlMessageProducerFactory(IProtocolDialectResolver dialectResolver, ILogger myLogger)
            : this(null, dialectResolver, myLogger)
        {
        }

        /// <summary>
        /// Logging is enabled before the invoker is created, so the default invoker's child logger
        /// comes from the given logger when there is one.
        /// </summary>
        public XmlMessageProducerFactory(IAsyncInvoker invoker, IProtocolDialect dialect, ILogger myLogger)
        {
            if (myLogger != null)
            {
                EnableLogging(myLogger);
            }

            if (invoker == null)
            {
                invoker = InvokerFactory.NamedInvoker(DefaultInvokerName, Logger.CreateChildLogger("SingleThreadInvoker"));
                usesNamedInvoker = true;
            }

            this.invoker = invoker;
            this.dialect = dialect;
        }

        public XmlMessageProducerFactory(IAsyncInvoker invoker, IProtocolDialectResolver dialectResolver, ILogger myLogger)
        {
            if (myLogger != null)
            {
                EnableLogging(myLogger);
            }

            if (invoker == null)
            {
                invoker = InvokerFactory.NamedInvoker(DefaultInvokerName, Logger.CreateChildLogger("SingleThreadInvoker"));
                usesNamedInvoker = true;
            }

            this.invoker = invoker;
            this._dialectReolver = dialectResolver;
        }

        /// <summary>
        /// Read at each Create call, so a producer keeps the callback that was set when it was
        /// created.
        /// </summary>
        internal XmlMessageTransportImpl.CheckAttributeAcceptance OnCheckAttribute;

        /// <summary>
        /// Each call builds a new producer over len bytes of b starting at pos; all producers share
        /// this factory's invoker.
        /// </summary>
        public IMessageProducer Create(byte[] b, int pos, int len, IMessagePackager packager)
        {
            var xmlMessageProducerImpl = new XmlMessageProducerImpl(b, pos, len, packager);
            xmlMessageProducerImpl.OnCheckAttribute = OnCheckAttribute;
            xmlMessageProducerImpl.Invoker = invoker;
            xmlMessageProducerImpl.Dialect = dialect;
            xmlMessageProducerImpl.DialectResolver = _dialectReolver;
            if (Logger != null)
            {
                xmlMessageProducerImpl.EnableLogging(Logger.CreateChildLogger(typeof (XmlMessageProducerImpl).Name));
            }
            return xmlMessageProducerImpl;
        }

        bool disposing = false;
        /// <summary>
        /// The flag makes repeated calls release the named invoker at most once.
        /// </summary>
        public void Dispose()
        {
            if (!disposing)
            {
                disposing = true;
                // The default name is released only when this factory acquired the named invoker.
                if (usesNamedInvoker)
                {
                    InvokerFactory.ReleaseInvoker(DefaultInvokerName);
                }
                GC.SuppressFinalize(this);
            }
        }
    }
}
