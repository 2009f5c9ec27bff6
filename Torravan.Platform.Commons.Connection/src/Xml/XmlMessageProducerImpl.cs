/*
 * Turns one framed XML document into calls on a packager. The bytes are copied at construction,
 * and Parse either parses at once or hands DoParse to the invoker. DoParse loads the document,
 * picks a dialect (the set one, or one resolved from the header), validates the header, and opens
 * the message with the id that the dialect gives for the first body element's name. ParseContent
 * then reports that element's attributes and text and walks into nested elements through the
 * packager's structure-handler callbacks, filtered by OnCheckAttribute. Finally OnMessageEnd
 * receives the state that the callbacks threaded through.
 */
using System;
using System.IO;
using System.Xml;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Connection.Xml
{
    /// <summary>
    /// Parses one received XML document (see <see cref="XmlMessageTransportImpl"/>) into a
    /// packager: the body's element gives the message id through the dialect, its XML attributes
    /// and text become attributes, and nested elements go through the packager's
    /// <see cref="IXmlStructureHandler"/> callbacks. With an invoker the parsing runs on it, so the
    /// messages of one factory are parsed in order off the reading thread.
    /// </summary>
    internal class XmlMessageProducerImpl : AbstractLogEnabled, IMessageProducer
    {
        private readonly byte[] data;
        private readonly IMessagePackager packager;

        internal XmlMessageTransportImpl.CheckAttributeAcceptance OnCheckAttribute;

        public XmlMessageProducerImpl(byte[] b, int pos, int len, IMessagePackager packager)
        {
            // The bytes are copied because parsing may run later on the invoker, after the caller
            // has reused its buffer.
            data = new byte[len];
            Buffer.BlockCopy(b, pos, data, 0, len);
            this.packager = packager;
        }

        public IAsyncInvoker Invoker { get; set; }

        public IProtocolDialect Dialect { get; set; }

        public IProtocolDialectResolver DialectResolver { get; set; }

        public void Parse()
        {
            if (Invoker == null)
            {
                DoParse(null);
            }
            else
            {
                Invoker.Invoke(DoParse, null);
            }
        }

        private void DoParse(object unused)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                using (MemoryStream stream = new MemoryStream(data))
                {
                    doc.Load(stream);
                }
                XmlElement envelope = doc.DocumentElement;
                XmlElement header = envelope["header"];
                XmlElement body = envelope["body"];
                // A set Dialect takes precedence; otherwise DialectResolver must be set, since it
                // is then called without a check.
                IProtocolDialect dialect = Dialect ?? DialectResolver.GetDialect(header);
                dialect.ValidateHeader(header);
                XmlElement element = FirstElement(body);
                if (element == null)
                {
                    throw new MessageProducerException("XML message has no body element");
                }
                // The packager receives the document's byte length and the id that the dialect
                // maps from the element name.
                object state = packager.OnNewMessage(data.Length, dialect.GetMessageId(element.Name));
                state = ParseContent(state, element.Name, element);
                packager.OnMessageEnd(state);
            }
            catch (Exception e)
            {
                // Without an invoker the caller sees every failure as a MessageProducerException,
                // and an existing one is rethrown as is. With an invoker no caller is waiting, so
                // the error is only logged.
                if (Invoker == null)
                {
                    throw e as MessageProducerException ?? new MessageProducerException("Problems parsing XML message", e);
                }
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Problems parsing XML message", e);
                }
            }
        }

        private object ParseContent(object state, string messageName, XmlElement element)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (Accepts(messageName, attribute.Name))
                {
                    state = packager.OnAttribute(state, attribute.Name, attribute.Value);
                }
            }
            IXmlStructureHandler handler = packager as IXmlStructureHandler;
            foreach (XmlNode node in element.ChildNodes)
            {
                // Every text or CDATA node becomes its own XmlMessage.TEXT attribute, so mixed
                // content yields several.
                if (node is XmlText || node is XmlCDataSection)
                {
                    if (Accepts(messageName, XmlMessage.TEXT))
                    {
                        state = packager.OnAttribute(state, XmlMessage.TEXT, node.Value);
                    }
                    continue;
                }
                XmlElement child = node as XmlElement;
                // A child element is skipped when the packager has no structure handler, when
                // OnCheckAttribute refuses it, or when the handler declines it; skipped children
                // are not descended into.
                if (child == null || handler == null || !Accepts(messageName, child.Name)
                    || !handler.NeedsProcessing(state, child.Name, child))
                {
                    continue;
                }
                // A handler that returns null keeps the parent's state for the nested content.
                object childState = handler.OnComplexAttribute(state, child.Name, child) ?? state;
                // The top-level message name is passed down, so acceptance checks for nested
                // elements are asked with the message's name; the state returned for the child is
                // dropped.
                ParseContent(childState, messageName, child);
                // OnComplexEnd gets the parent's state, not the child's.
                handler.OnComplexEnd(state, child.Name);
            }
            return state;
        }

        private bool Accepts(string messageName, string attributeId)
        {
            // Copying the delegate to a local means a concurrent change cannot turn it null
            // between the check and the call.
            XmlMessageTransportImpl.CheckAttributeAcceptance check = OnCheckAttribute;
            return check == null || check(messageName, attributeId);
        }

        private static XmlElement FirstElement(XmlElement parent)
        {
            // A document without a body element also yields null, which DoParse reports as a
            // missing body element.
            if (parent == null)
            {
                return null;
            }
            // Whitespace, comments and other non-element nodes are skipped; only the first element
            // counts.
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
