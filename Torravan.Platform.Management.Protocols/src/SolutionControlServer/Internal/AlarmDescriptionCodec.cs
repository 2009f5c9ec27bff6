/*
 * Converts AlarmDescription values to and from four forms: the binary connection form, XmlDocument
 * elements, XDocument elements and printable log text. Configure must run first to set the string
 * encoding and whether "utf" XML values are wrapped in UtfValue; without it, Encoding.Default and
 * plain strings are used. Binary decoding goes to AlarmDescriptionSerializer. The XML paths map
 * each table entry to one child element, named by the key, whose type attribute marks string, utf
 * or int. Objects that are not an AlarmDescription are passed over by every encoder and by the log
 * printer.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Utilities;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Internal
{
  internal class AlarmDescriptionCodec : IAttributeTypeCodec, ICustomTypeCodec, IPrintable, IDisposable, IConfigurationSupport, IXDocumentCodec
  {
    /// <summary>
    /// Used only for decoding binary string keys and values, and replaced when the configuration
    /// names another encoding.
    /// </summary>
    private Encoding encoding = Encoding.Default;
    private IMessage msg;
    private bool useUtfSignature = false;
    private bool wrapUtfString = false;
    private IConnectionConfiguration config;

    /// <summary>
    /// A null configuration keeps the current settings, and an empty or absent encoding name leaves
    /// the encoding unchanged.
    /// </summary>
    public void Configure(IConnectionConfiguration cfg)
    {
        config = cfg;

        if (config != null)
        {
            useUtfSignature = config.GetBoolean("UTF_STRING", false);

            string encodingName = config.GetOption("string-attribute-encoding");
            if (encodingName != null && encodingName.Length > 0)
            {
                encoding = EncodingUtil.GetEncoding(encodingName);
            }
            wrapUtfString = config.GetBoolean("wrap-utf-string", false);

        }
    }

    public IConnectionConfiguration Configuration
    {
        get
        {
            return config;
        }
    }

    /// <summary>
    /// Any other object returns the transport state untouched. Otherwise the serializer's result is
    /// handed to the transport as one attribute under id, which needs the transport to implement
    /// IMessageStructureHandler or the cast throws.
    /// </summary>
    public object EncodeForConnection(object customTypeObject, string id, Torravan.Platform.Commons.Connection.IMessageTransport transport, Object transportState)
    {
      if (customTypeObject is AlarmDescription)
      {
        AlarmDescription ad = (AlarmDescription)customTypeObject;

        byte[] b = AlarmDescriptionSerializer.GetBytes(ad);
        return ((IMessageStructureHandler)transport).OnAttribute(transportState, id, b);
      }
      return transportState;
    }

    /// <summary>
    /// Anything other than a byte array decodes to null. Malformed bytes throw the serializer's
    /// generic exception.
    /// </summary>
    public object DecodeFromConnection(Object obj, AttributeInfo ai)
    {
           if (obj is byte[])
           {
               byte[] b = (byte[])obj;
               return AlarmDescriptionSerializer.Deserialize(b, encoding);
           }
           return null;
    }


    /// <summary>
    /// Child elements take the namespace of the owning document's root element. Each key must be a
    /// valid XML name or CreateElement throws, and values are written with ToString.
    /// </summary>
    public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
    {
      if (customTypeObject is AlarmDescription)
      {
          AlarmDescription ad = (AlarmDescription)customTypeObject;

          XmlDocument targetDoc = attributeElement.OwnerDocument;
          XmlNode templateNode = attributeElement.OwnerDocument.DocumentElement;

          foreach (DictionaryEntry entry in ad.Dictionary)
          {
              XmlElement el = targetDoc.CreateElement((string)entry.Key, templateNode.NamespaceURI);
              // A string gets type string, a UtfValue gets utf, and an int gets int. Any other
              // value, such as a long or byte array from the binary form, gets no type attribute
              // and is skipped when decoded back.
              if (entry.Value is string)
              {
                  el.SetAttribute("type", "string");
              }
              if (entry.Value is UtfValue)
              {
                  el.SetAttribute("type", "utf");
              }
              else if (entry.Value is int)
              {
                  el.SetAttribute("type", "int");
              }
              el.InnerText = entry.Value.ToString();
              attributeElement.AppendChild(el);
          }
      }
    }

    /// <summary>
    /// Does the same as EncodeToXml with LINQ to XML, but uses the parent element's default
    /// namespace instead of the document root's.
    /// </summary>
    public void EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
    {
      if (customTypeObject is AlarmDescription)
      {
          AlarmDescription ad = (AlarmDescription)customTypeObject;

          foreach (DictionaryEntry entry in ad.Dictionary)
          {
              XElement el = new XElement(XName.Get((string)entry.Key, attributeElement.GetDefaultNamespace().NamespaceName));
              if (entry.Value is string)
              {
                  el.SetAttributeValue("type", "string");
              }
              if (entry.Value is UtfValue)
              {
                  el.SetAttributeValue("type", "utf");
              }
              else if (entry.Value is int)
              {
                  el.SetAttributeValue("type", "int");
              }
              el.SetValue(entry.Value.ToString());
              attributeElement.Add(el);
          }
      }
    }

    /// <summary>
    /// Keys come from each element's qualified name as written and are not upper-cased as in the
    /// binary form, so only names matching the constants update the typed properties. Elements with
    /// an unknown or missing type are skipped.
    /// </summary>
    public object DecodeFromXml(XPathNavigator xmlNav, AttributeInfo ai)
    {
      if( xmlNav == null ) {
        throw new ArgumentNullException("xmlNav");
      }
      AlarmDescription retVal = new AlarmDescription();

      try
      {
          // With no child elements, the result is the default-filled description.
          if (xmlNav.MoveToFirstChild())
          {
              do
              {
                  string name = xmlNav.Name;
                  string type = xmlNav.GetAttribute("type", String.Empty);
                  if (type == "string")
                  {
                      retVal[name] = xmlNav.Value;
                  }
                  if (type == "utf")
                  {
                      if (wrapUtfString)
                      {
                          // With wrapping on, a missing or empty value becomes an empty UtfValue
                          // rather than null.
                          retVal[name] = new UtfValue(string.IsNullOrEmpty(xmlNav.Value) ? "" : xmlNav.Value);
                      }
                      else
                      {
                          retVal[name] = xmlNav.Value;
                      }

                  }
                  else if (type == "int")
                  {
                      // int.Parse throws on text that is not a number; the catch then disposes the
                      // partial result and rethrows.
                      retVal[name] = int.Parse(xmlNav.Value);
                  }
              } while (xmlNav.MoveToNext());
          }
      }
      catch (Exception)
      {
          retVal.Dispose();
          throw;
      }
      return retVal;
    }

    /// <summary>
    /// Uses the same mapping as DecodeFromXml, but keys by local name and does no cleanup on
    /// failure. Elements without a type attribute are skipped.
    /// </summary>
    public object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
    {
      AlarmDescription retVal = new AlarmDescription();

        if (attributeElement.HasElements)
            {
                foreach(XElement element in attributeElement.Elements())
                {
                    string name = element.Name.LocalName;
                    XAttribute typeAttr = element.Attribute("type");
                    if (typeAttr != null)
                    {
                        string type = typeAttr.Value;
                        if (type == "string")
                        {
                            retVal[name] = element.Value;
                        }
                        if (type == "utf")
                        {
                            if (wrapUtfString)
                            {
                                retVal[name] = new UtfValue(string.IsNullOrEmpty(element.Value) ? "" : element.Value);
                            }
                            else
                            {
                                retVal[name] = element.Value;
                            }

                        }
                        if (type == "int")
                        {
                            retVal[name] = int.Parse(element.Value);
                        }
                    }
                }
            }

      return retVal;
    }

    public void SetProtocolData(Object protocolData)
    {
    }

    /// <summary>
    /// The message is kept for the codec's lifetime and released by Dispose.
    /// </summary>
    public void SetMessage(IMessage message)
    {
        msg = message;
    }

    #region IPrintable Members

    string IPrintable.GetLogType()
    {
      return "AlarmDescription";
    }

    /// <summary>
    /// Writes a header, an opening brace at indent, one line per entry at indent+1 in the form
    /// key[kind] = value, then a closing brace. For example, APP_DBID holding 0 prints as
    /// APP_DBID[int] = 0, and values that are neither string, UtfValue nor int print with empty
    /// brackets. Entry order follows Hashtable enumeration.
    /// </summary>
    public void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
    {
      if (customTypeObject is AlarmDescription)
        {
            buf.Append("AlarmDescription\n");
            buf.Append(ToStringHelper.CreateIndentBuffer(indent));
            buf.Append("{\n");

            StringBuilder b = ToStringHelper.CreateIndentBuffer(indent+1);

            AlarmDescription ad = (AlarmDescription)customTypeObject;

            foreach (DictionaryEntry entry in ad.Dictionary)
            {
                buf.Append(b);
                buf.AppendFormat("{0}[", entry.Key);
                if (entry.Value is string)
                {
                    buf.Append("str");
                }
                if (entry.Value is UtfValue)
                {
                    buf.Append("utf");
                }
                else if (entry.Value is int)
                {
                    buf.Append("int");
                }
                buf.AppendFormat("] = {0}\n", entry.Value);
            }

            buf.Append(ToStringHelper.CreateIndentBuffer(indent));
            buf.Append("}\n");
        }
    }

    #endregion

    /// <summary>
    /// Releases only the message reference; the configuration and encoding stay set.
    /// </summary>
    public void Dispose()
    {
        msg = null;
	}
 }
}
