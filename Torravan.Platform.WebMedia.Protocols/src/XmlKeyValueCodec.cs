/*
 * Encodes a key-value collection as nested XML elements through an XML-aware transport and decodes
 * such elements back into a collection. Plain XML element conversion, XDocument conversion and
 * logging are handed to an inner key-value codec. Encoding walks the collection recursively and
 * opens one element for each non-null entry, with a key attribute and either a text attribute or
 * nested elements. Decoding is driven by the transport's structure callbacks: OnComplexAttribute
 * builds a fresh collection into a shared field that OnComplexEnd and GetList later read. A shared
 * depth counter rises on entering each entry and falls on leaving, and is passed to the
 * overridable naming and attribute hooks.
 */
using System;
using System.Text;
using System.Xml;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Connection.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Torravan.Platform.Commons;

namespace Torravan.Platform.WebMedia.Protocols
{
    public class XmlKeyValueCodec
            : ICustomTypeCodec
            , IPrintable
            , IXmlStructureHandler
            , IDisposable
            , IConfigurationSupport
            , IXDocumentCodec
    {
        /// <summary>
        /// The last configuration passed to Configure; null until then.
        /// </summary>
        private IConnectionConfiguration config;

        private IMessage message;

        /// <summary>
        /// The current nesting level; each walk raises it per entry and lowers it again afterwards,
        /// so it returns to its earlier value unless an exception escapes mid-walk.
        /// </summary>
        protected int depth;

        /// <summary>
        /// The collection from the most recent OnComplexAttribute call, read by OnComplexEnd and
        /// GetList; it is null before the first call and after Dispose.
        /// </summary>
        private KeyValueCollection list;

        /// <summary>
        /// Guards Dispose so its work runs once.
        /// </summary>
        private bool disposing = false;

        private bool useUtfSignature;

        /// <summary>
        /// Comes from the wrap-utf-string option; while false, values typed utf are decoded as
        /// plain strings.
        /// </summary>
        private bool wrapUtfString;

        /// <summary>
        /// The inner codec that does the XML element, XDocument and logging work; null after
        /// Dispose.
        /// </summary>
        private KeyValueCodec tkvCodec = new KeyValueCodec();
        private Encoding encoding = Encoding.Default;

        #region ICustomTypeCodec impl.
        public void SetProtocolData(object protocolData)
        {
            // Only forwarded; this codec keeps no protocol data of its own.
            tkvCodec.SetProtocolData(protocolData);
        }
        public void SetMessage(IMessage message)
        {
            // Kept here and also handed to the inner codec.
            this.message = message;
            tkvCodec.SetMessage(message);
        }
        #endregion

        #region XmlKVCodec overridable methods
        /// <summary>
        /// Gets the name of the key text in attribute node.
        /// Allow key name customization
        /// </summary>
        public virtual string GetKeyText(int depth)
        {
            // The attribute that carries an entry's key, used both when encoding and when
            // decoding.
            return "key";
        }

        /// <summary>
        /// The attribute read during decoding to choose how an entry's text is converted; the base
        /// encoder writes no type attribute itself and leaves that to SetAdditionalAttributes
        /// overrides.
        /// </summary>
        public virtual string GetTypeText(int depth)
        {
            return "type";
        }

        /// <summary>
        /// Gets the complex node name.
        /// Allow future complex node name customization for specific KVList element
        /// </summary>
        public virtual string GetNodeName(int depth, string key, object value)
        {
            // Gives the same name at every depth; overrides can vary it by depth, key or value.
            return "item";
        }

        /// <summary>
        /// ATTENTION This method will be call only for not NULL KVInfo values regardless of its type.
        /// </summary>
        public virtual void SetAdditionalAttributes(IMessageTransport transport, object transportState, string key, int depth)
        {
        }
        #endregion

        #region ICustomTypeCodec impl.
        /// <summary>
        /// Convert/Encode custom type for specific transport
        /// </summary>
        public virtual object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {

            // Structure callbacks are needed to open and close nested elements, so any other
            // transport is rejected.
            if (!(transport is IXmlStructureHandler))
            {
                throw new PlatformException("XmlKeyValueCodec works with xml transport only");
            }
            IXmlStructureHandler transportHandler =
                (IXmlStructureHandler)transport;

            // A null object writes nothing; a non-null one must be a KeyValueCollection or the
            // cast throws.
            if (null != customTypeObject)
            {
                KeyValueCollection kvList = (KeyValueCollection)customTypeObject;

                // The outer element is named by the attribute id, and its extra attributes get the
                // depth from before any entry is entered.
                transportHandler.OnComplexAttribute(
                    transportState
                    , id
                    , null
                    );
                SetAdditionalAttributes(transport, transportState, id, depth);
                EncodeForConnectionRec(kvList,
                                       id,
                                       transport,
                                       transportState);
                // The element is closed with the same id it was opened with.
                transportHandler.OnComplexEnd(transportState, id);
            }

            return transportState;
        }

        /// <summary>
        /// Emits one element per non-null entry. For Subject=Hi and Info={Size=3}, starting at
        /// depth 0, Subject becomes an item element at depth 1 with key Subject and text Hi. Info
        /// opens an element at depth 1 whose Size child is written at depth 2.
        /// </summary>
        private object EncodeForConnectionRec(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {

            IXmlStructureHandler transportHandler =
                (IXmlStructureHandler)transport;

            if (null != customTypeObject)
            {
                KeyValueCollection kvList = (KeyValueCollection)customTypeObject;

                foreach (string key in kvList.Keys)
                {
                    Object val = kvList[key];
                    // Null values produce no element at all, which is why SetAdditionalAttributes
                    // only ever sees non-null entries.
                    if (null == val)
                        continue;

                    // Raised before the hooks run so they see this entry's level, and lowered
                    // after the element closes.
                    ++depth;

                    transportHandler.OnComplexAttribute(
                        transportState,
                        GetNodeName(depth, key, val),
                        null
                        );

                    transport.OnAttribute(
                        transportState,
                        GetKeyText(depth),
                        key
                        );

                    SetAdditionalAttributes(transport, transportState, key, depth);

                    // Subclasses of KeyValueCollection are also nested rather than written as
                    // text.
                    if (val.GetType().IsSubclassOf(typeof(KeyValueCollection))
                        || val.GetType().Equals(typeof(KeyValueCollection)))
                    {
                        EncodeForConnectionRec(val, GetNodeName(depth, key, val), transport, transportState);
                    }
                    else
                    {
                        // Scalars are written with ToString, so their type is not recorded unless
                        // an additional attribute carries it.
                        transport.OnAttribute(transportState,
                                              "text",
                                              val.ToString());
                    }
                    // The closing name is computed separately from the opening one, so GetNodeName
                    // must return the same name for the same arguments.
                    transportHandler.OnComplexEnd(transportState, GetNodeName(depth, key, val));

                    --depth;
                }

            }

            return transportState;
        }

        /// <summary>
        /// Convert/Encode custom type for specific codec transport
        /// </summary>
        public virtual void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            // Plain XML element conversion is delegated entirely to the inner codec.
            tkvCodec.EncodeToXml(customTypeObject, ref attributeElement);
        }

        /// <summary>
        /// Convert/Decode custom type from specific codec transport
        /// </summary>
        public virtual object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {

            return tkvCodec.DecodeFromXml(attributeElement, ai);
        }
        #endregion

        #region IPrintable impl.
        public string GetLogType()
        {
            return tkvCodec.GetLogType();
        }

        public virtual void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            tkvCodec.AppendLogValue(buf, customTypeObject, indent, truncate, hide);
        }
        #endregion

        #region IXmlStructureHandler impl.
        /// <summary>
        /// Returns false only when the state supports data and the attribute id resolves to a
        /// property that already holds a value, so each attribute is decoded once; unresolved ids
        /// and other state types are always processed.
        /// </summary>
        public bool NeedsProcessing(object state, string attributeId, XmlElement complexElement)
        {
            //First attribute of KVList entry, that is empty value of attributeId or e.g userValue1
            //"string-attribute-name" - is not given in same structure as "string-attribute-value"
            if (state is IDataSupport)
            {
                string NameOfAttribute;
                ProtocolMessagePackagerImpl.AttributeById(state as IDataSupport,
                                          attributeId,
                                           out NameOfAttribute);

                if (string.IsNullOrEmpty(NameOfAttribute))
                {
                    return true;
                }
                return null == (state as IDataSupport).Properties[NameOfAttribute];
            }
            return true;
        }

        /// <summary>
        /// The shared list is replaced on every call, even when nothing is decoded, so OnComplexEnd
        /// after a non-matching element stores an empty collection rather than an older one.
        /// </summary>
        public virtual object OnComplexAttribute(object state, string attributeId, XmlElement complexElement)
        {
            list = new KeyValueCollection();
            // Decoding happens only when the element's name equals the attribute id.
            if (attributeId.Equals(complexElement.Name))
            {
                OnComplexAttributeRec(list, complexElement);
                string NameOfAttribute;
                ProtocolMessagePackagerImpl.AttributeById(state as IDataSupport,
                                          attributeId,
                                           out NameOfAttribute);

                // An id that resolves to no name leaves the properties untouched, but the
                // collection is still kept for GetList.
                if (!string.IsNullOrEmpty(NameOfAttribute))
                {
                    (state as IDataSupport).Properties[NameOfAttribute] = list;
                }

                return state;
            }
            return state;
        }

        /// <summary>
        /// Walks each child: a child whose first node is text becomes a typed value, any other
        /// child holding child nodes becomes a nested collection built from its own children, and an
        /// empty child is skipped.
        /// </summary>
        private void OnComplexAttributeRec(KeyValueCollection parent, XmlElement complexElement)
        {
            XmlNode node;

            node = complexElement.FirstChild;

            while (node != null)
            {
                // Depth rises for each child so the naming hooks see that child's level.
                ++depth;
                // GetAttribute gives an empty string when the attribute is missing, so a text
                // child without a key is dropped below.
                string key = ((XmlElement)node).GetAttribute(GetKeyText(depth));
                string type = ((XmlElement)node).GetAttribute(GetTypeText(depth));

                if (node.HasChildNodes)
                {
                    if (node.FirstChild.NodeType == XmlNodeType.Text)
                    {
                        string s = node.FirstChild.Value;
                        if (s == null) s = "";
                        if (null != key && !"".Equals(key))
                        {
                            // A utf value is wrapped only when wrap-utf-string is on; otherwise it
                            // falls through to a plain string.
                            if (!string.IsNullOrEmpty(type) && type == "utf" && wrapUtfString)
                            {
                                parent.Add(key, new UtfValue(s));
                            }
                            else if (!string.IsNullOrEmpty(type) && type == "int")
                            {
                                // Non-numeric text makes Int32.Parse throw out of the walk.
                                parent.Add(key, Int32.Parse(s));
                            }
                            else if (!string.IsNullOrEmpty(type) && type == "binary")
                            {
                                try
                                {
                                    // Text that is not valid Base64 is caught, and the entry is
                                    // left out of the collection.
                                    parent.Add(key, Convert.FromBase64String(s));
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // Any other or missing type, such as type="string", keeps the raw
                                // text.
                                parent.Add(key, s);
                            }
                        }
                    }
                    else
                    {
                        // Nested values are the item's own child items.
                        KeyValueCollection tElement = new KeyValueCollection();
                        OnComplexAttributeRec(tElement, (XmlElement)node);
                        // A nested entry is added even when its key is empty.
                        parent.Add(key, tElement);
                    }
                }

                node = node.NextSibling;
                // Depth is lowered for every child, skipped ones included, which matches the
                // increment at the top of the loop.
                --depth;
            }
        }

        /// <summary>
        /// Writes the collection from the last OnComplexAttribute call into the property named by
        /// the id; when there is no collection yet, the state is returned unchanged.
        /// </summary>
        public virtual object OnComplexEnd(object state, string attributeId)
        {
            if (null == list)
            {
                return state;
            }
            string NameOfAttribute;

            ProtocolMessagePackagerImpl.AttributeById(state as IDataSupport,
                                      attributeId,
                                        out NameOfAttribute);

            (state as IDataSupport).Properties[NameOfAttribute] = list;

            return state;
        }

        #endregion

        /// <summary>
        /// Returns the collection from the last OnComplexAttribute call, or null before one has
        /// run.
        /// </summary>
        public KeyValueCollection GetList()
        {
            return this.list;
        }

        public virtual void Dispose()
        {
            // Later calls do nothing; after disposal the XDocument methods become no-ops because
            // they check the inner codec for null.
            if (!disposing)
            {
                disposing = true;
                tkvCodec.Dispose();
                tkvCodec = null;
                this.message = null;
                this.list = null;
                GC.SuppressFinalize(this);
            }
        }

        public IConnectionConfiguration Configuration
        {
            get
            {
                return this.config;
            }
        }

        #region IConfigurationSupport impl.
        public void Configure(IConnectionConfiguration connectionConfiguration)
        {
            config = connectionConfiguration;
            // A null configuration keeps the current settings but is still passed on to the inner
            // codec.
            if (null!=config)
            {
                useUtfSignature = config.GetBoolean("UTF_STRING", false);
                string enc = config.GetOption("string-attribute-encoding");
                if (null != enc && enc.Length > 0)
                {
                    this.encoding = Encoding.GetEncoding(enc);
                }
                this.wrapUtfString = config.GetBoolean("wrap-utf-string", false);
            }
            if (null != tkvCodec)
            {
                tkvCodec.Configure(connectionConfiguration);
            }
        }
        #endregion
        #region IXDocumentCodec
        public void EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
        {
            // Nothing is written after Dispose.
            if (tkvCodec != null)
            {
                tkvCodec.EncodeToXDocument(customTypeObject, ref attributeElement);
            }
        }

        /// <summary>
        /// Convert/Decode custom type from specific codec transport
        /// </summary>
        public object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
        {
            // Returns null after Dispose.
            if (tkvCodec != null)
            {
                return tkvCodec.DecodeFromXDocument(attributeElement, ai);
            }
            return null;
        }
        #endregion
    }
}
