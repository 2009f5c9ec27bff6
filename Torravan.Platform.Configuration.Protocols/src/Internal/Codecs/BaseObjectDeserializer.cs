/*
 * Provides the shared pieces that turn configuration XML, read through an XPathNavigator, into the
 * delimited text form written to a StringWriter using the CharDelimiters.CfgLibV7 table. The
 * abstract methods are the per-type steps a derived serializer implements. The two concrete
 * methods here write key-value pairs and nested key-value lists. A str_pair whose key is
 * "password" is encrypted with the AES helper from the constructor when that helper is not null,
 * using the encoding set through IEncodingSupport.SetEncoding, so the encoding should be set
 * before such a value is written.
 */
using System;
using System.Text;
using System.Xml.XPath;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Metadata;
using System.IO;
using Torravan.Platform.Configuration.Protocols.Internal.TokenReaders;
using System.Globalization;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal abstract class BaseObjectDeserializer : AbstractLogEnabled, IEncodingSupport
    {
        protected AesUtility aes;
        protected Encoding encoding;

        protected abstract bool WriteCfgString(CfgDescriptionAttribute attributeDescription, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializePrimitive(string name, int typeDelimiter, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializeIntList(string name, XPathNavigator navigator, StringWriter cfgWriter);
        
        protected abstract bool DeserializeStrList(string name, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializeDbidList(string name, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializeObjList(CfgDescriptionAttributeReference parentAttributeDescription, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializePObject(CfgDescriptionAttributeReference parentAttributeDescription, XPathNavigator navigator, StringWriter cfgWriter);

        protected abstract bool DeserializeKvList(string name, XPathNavigator navigator, StringWriter cfgWriter);

        void IEncodingSupport.SetEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public BaseObjectDeserializer(AesUtility aes)
        {
            this.aes = aes;
        }

        /// <summary>
        /// Writes one pair as ListBegin, key, a type delimiter chosen by the element name, value
        /// and ListEnd. For example, &lt;str_pair key="a" value="b"/&gt; gives ListBegin a
        /// StringBegin b ListEnd. An element with no attributes yields just ListBegin ListEnd, and
        /// an element name other than the three pair names gets no type delimiter.
        /// </summary>
        internal void DeserializeKVPair(XPathNavigator navigator, StringWriter cfgWriter)
        {
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (navigator.HasAttributes)
            {
                cfgWriter.Write(navigator.GetAttribute("key", ""));
                if (navigator.Name == "str_pair")
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.StringBegin]);
                }
                else if (navigator.Name == "int_pair")
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.IntegerBegin]);
                }
                else if (navigator.Name == "bin_pair")
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.BinaryBegin]);
                }
                // Binary values are lowercased with the invariant culture so the case mapping does
                // not depend on the machine locale. KeyValueCodec2 uppercases binary text again
                // when it parses the delimited form.
                if (navigator.Name == "bin_pair")
                {
                    // convert to lower case
                    cfgWriter.Write(navigator.GetAttribute("value", "").ToLower(System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (navigator.Name == "str_pair" && navigator.GetAttribute("key", "") == "password")
                {
                    // Encryption applies only to a str_pair whose key is exactly "password".
                    // Without an AES helper the value is written unchanged.
                    cfgWriter.Write(aes != null ? aes.Encrypt(navigator.GetAttribute("value", ""), encoding) : navigator.GetAttribute("value", ""));
                }
                else
                {
                    cfgWriter.Write(navigator.GetAttribute("value", ""));
                }
            }
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);
        }

        /// <summary>
        /// This method is recursive. A list_pair child calls back into it and any other child is
        /// written as a single pair, so lists can nest to any depth. Example: &lt;list_pair
        /// key="k"&gt;&lt;str_pair key="a" value="b"/&gt;&lt;/list_pair&gt; gives ListBegin k
        /// KVListEqual ListBegin a StringBegin b ListEnd ListEnd.
        /// </summary>
        internal void DeserializeKVListPair(XPathNavigator navigator, StringWriter cfgWriter)
        {
            // open list container '['.
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (navigator.HasAttributes)
            {
                cfgWriter.Write(navigator.GetAttribute("key", ""));
            }

            // mark key end '=' 
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.KVListEqual]);

            // deal with children. Should be at least one 'str_pair' per list_pair.
            if (navigator.HasChildren)
            {
                navigator.MoveToFirstChild();
                do
                {
                    if (navigator.Name == "list_pair")
                    {
                        DeserializeKVListPair(navigator, cfgWriter);
                    }
                    else
                    {
                        DeserializeKVPair(navigator, cfgWriter);
                    }
                } while (navigator.MoveToNext());

                // Returning the cursor to the list_pair element lets the caller's MoveToNext
                // continue with that element's next sibling rather than with the last child.
                navigator.MoveToParent();
            }

            // close list container ']'.
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);
        }
    }
}
