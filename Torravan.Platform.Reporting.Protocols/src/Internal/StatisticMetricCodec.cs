/*
 * Converts StatisticMetric values between object form, the connection transport, XML and log text.
 * EncodeForConnection hands the transport only the statistic type. EncodeToXml appends one child
 * element for each non-null string property. DecodeFromXml rebuilds an instance by copying each
 * child element's name and text into the new object's property map. Input of any other type is
 * returned unchanged by the connection encoder, ignored by the XML encoder, and turned into null
 * by the decoder.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Xml;
using Torravan.Platform.Reporting.Protocols.StatServer;
using System.Xml.XPath;
using System.Text;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
    internal class StatisticMetricCodec : ICustomTypeCodec, IPrintable
    {
        /// <summary>
        /// Only StatisticType reaches the transport, under one attribute key; the other four string
        /// properties are not sent by this method. The transportState argument is returned as
        /// received, whatever the object's type.
        /// </summary>
        public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            if (customTypeObject is StatisticMetric)
            {
                StatisticMetric statMetric = (StatisticMetric)customTypeObject;
                transport.OnAttribute(transportState, "36", statMetric.StatisticType);
            }
            return transportState;
        }

        /// <summary>
        /// Child elements are made by the attribute element's own document and in its namespace, so
        /// they can be appended directly. A null property adds no element, so on decode that
        /// property is left unset. For example, StatisticType "T" with a null Filter and null time
        /// fields gives a single StatisticType child.
        /// </summary>
        public void EncodeToXml(object customTypeObject, ref System.Xml.XmlElement attributeElement)
        {
            if (customTypeObject is StatisticMetric)
            {
                XmlDocument xmlDoc = attributeElement.OwnerDocument;

                StatisticMetric value = (StatisticMetric)customTypeObject;

                if (value.StatisticType != null)
                {
                    XmlElement element = xmlDoc.CreateElement("StatisticType", attributeElement.NamespaceURI);
                    XmlNode node = xmlDoc.CreateTextNode(value.StatisticType);

                    element.AppendChild(node);
                    attributeElement.AppendChild(element);
                }

                if (value.Filter != null)
                {
                    XmlElement element = xmlDoc.CreateElement("Filter", attributeElement.NamespaceURI);
                    XmlNode node = xmlDoc.CreateTextNode(value.Filter);

                    element.AppendChild(node);
                    attributeElement.AppendChild(element);
                }

                if (value.TimeProfile != null)
                {
                    XmlElement element = xmlDoc.CreateElement("TimeProfile", attributeElement.NamespaceURI);
                    XmlNode node = xmlDoc.CreateTextNode(value.TimeProfile);

                    element.AppendChild(node);
                    attributeElement.AppendChild(element);
                }

                if (value.TimeRange != null)
                {
                    XmlElement element = xmlDoc.CreateElement("TimeRange", attributeElement.NamespaceURI);
                    XmlNode node = xmlDoc.CreateTextNode(value.TimeRange);

                    element.AppendChild(node);
                    attributeElement.AppendChild(element);
                }

                if (value.TimeRange2 != null)
                {
                    XmlElement element = xmlDoc.CreateElement("TimeRange2", attributeElement.NamespaceURI);
                    XmlNode node = xmlDoc.CreateTextNode(value.TimeRange2);

                    element.AppendChild(node);
                    attributeElement.AppendChild(element);
                }
            }
        }

        /// <summary>
        /// The name test is an exact, case-sensitive match. Each child element name must equal a
        /// property key of StatisticMetricData, because it is used directly as the map key. The
        /// navigator is moved through the children and is not moved back afterwards.
        /// </summary>
        public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {
            if (attributeElement.Name.Equals("StatisticMetric"))
            {
                IDataSupport val = Torravan.Platform.Reporting.Protocols.StatServer.StatisticMetric.Create() as IDataSupport;

                attributeElement.MoveToFirstChild();
                do
                {
                    // Value is the element's text, so every decoded property is stored as a
                    // string.
                    val.Properties[attributeElement.Name] = attributeElement.Value;
                }
                while (attributeElement.MoveToNext());

                return val;
            }
            return null;
        }

        public string GetLogType()
        {
            return "StatisticMetric";
        }

        /// <summary>
        /// The object must be a non-null StatisticMetric, because the cast has no type check. The
        /// ident argument is not used.
        /// </summary>
        public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
        {
            buf.Append(((StatisticMetric)customTypeObject).ToString(hide, truncate));
        }

        /// <summary>
        /// The codec keeps no per-protocol or per-message state, so this method and SetMessage do
        /// nothing.
        /// </summary>
        public void SetProtocolData(object protocolData)
        {
        }

        public void SetMessage(IMessage message)
        {
        }
    }
}
