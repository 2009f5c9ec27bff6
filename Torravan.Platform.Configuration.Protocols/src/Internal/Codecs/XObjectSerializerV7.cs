/*
 * Converts between V7 configuration strings and XDocuments using class metadata. Serialize reads
 * tokens with TokenReader7 and can add several object elements of the class under one root.
 * Deserialize writes a single object from the document through the inherited WriteCfgString. Once
 * the element siblings run out, it uses the shared BaseObjectSerializer.InjectMissingElement for
 * the remaining attributes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using Torravan.Platform.Configuration.Protocols.Internal.TokenReaders;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal sealed class XObjectSerializerV7 : XObjectSerializer
    {
        public XObjectSerializerV7(CfgMetadata metadata, AesUtility aes, bool deltaCleanup) 
            : base(metadata, aes, deltaCleanup)
        {
        }

        public override XDocument Serialize(string className, string cfgStream)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("CfgString: <{0}>", cfgStream);
            }

            CfgDescriptionClass classDescription = Metadata.GetClass<CfgDescriptionClass>(className);
            // A class name beginning with DeltaPrefix switches the token reader to delta mode.
            var tokenReader = new TokenReader7(cfgStream, className.StartsWith(DeltaPrefix));
            var xobject = new XDocument(
                                new XDeclaration("1.0", "UTF-8", String.Empty)
                                );
            var xRoot = new XElement(RootName.GetXName());
            xobject.Add(xRoot);

            // Each pass consumes one token before its attribute tokens, and the loop condition
            // consumes another before the next object.
            do
            {
                if (!tokenReader.Read())
                {
                    break;
                }

                var xObjectElement = new XElement(classDescription.XName);
                foreach (CfgDescriptionAttribute attr in classDescription.Attributes)
                {
                    // A stream that ends inside an object returns at once, so that partial object
                    // is never added to the root.
                    if (!tokenReader.Read())
                    {
                        return xobject;
                    }

                    XElement xAttrElement = null;

                    // Unlike V6, an Empty token still yields an element when it carries data.
                    if (tokenReader.TokenType != TokenType.Empty || 
                        tokenReader.TokenData != null)
                    {
                        xAttrElement = CreateXElement(attr, tokenReader);
                        if (xAttrElement != null)
                        {
                            xObjectElement.Add(xAttrElement);
                        }
                    }
                }
                xRoot.Add(xObjectElement);
            }
            while (tokenReader.Read());

            return xobject;
        }

        public override string Deserialize(string className, XDocument xDocument)
        {
            var cfgWriter = new StringWriter(CultureInfo.InvariantCulture);
            CfgDescriptionClass desc = Metadata.GetClass<CfgDescriptionClass>(className);
            XPathNavigator nav = xDocument.CreateNavigator();
            // V7 opens the object with the delimiters at index 0 and 7 and closes it with index 1,
            // without writing an object name as V6 does.
            cfgWriter.Write(CharDelimiters.CfgLibV7[0]);
            cfgWriter.Write(CharDelimiters.CfgLibV7[7]);
            nav.MoveToFirstChild();   // JSON
            nav.MoveToFirstChild();   // Object

            if (nav.HasChildren)
            {
                nav.MoveToFirstChild();
                bool hasPrevous = true;
                foreach (CfgDescriptionAttribute attributeDescription in desc.Attributes)
                {
                    if (hasPrevous)
                    {
                        hasPrevous = WriteCfgString(attributeDescription, nav, cfgWriter);
                    }
                    else
                    {
                        // Each remaining attribute is written empty according to its type mask.
                        BaseObjectSerializer.InjectMissingElement(attributeDescription.TypeMask, cfgWriter);
                    }
                }
            }
            cfgWriter.Write(CharDelimiters.CfgLibV7[1]);

            // End
            var result = cfgWriter.ToString();
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("CfgString: <{0}>", result);
            }

            return result;
        }
    }
}
