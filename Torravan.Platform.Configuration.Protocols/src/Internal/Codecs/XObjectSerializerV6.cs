/*
 * Converts between a V6 configuration string and an XDocument, using class metadata from
 * CfgMetadata. Serialize tokenizes the string with TokenReader6 and builds a root element that
 * holds one object element, with one child per attribute token. Deserialize walks the object
 * element's children with an XPathNavigator in the metadata's attribute order. WriteCfgString
 * picks a writer by type mask, and the writers emit name=value pieces framed by entries of
 * CharDelimiters.CfgLibV6. Each writer's boolean result tells the caller whether the navigator
 * still sits on an unconsumed sibling, and once siblings run out, InjectMissingElement writes
 * empty placeholders for the remaining attributes.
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
    internal sealed class XObjectSerializerV6 : XObjectSerializer
    {
        protected override bool WriteCfgString(CfgDescriptionAttribute attributeDescription, 
                                               XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool hasElement = false;
            if (! attributeDescription.IsCfgType(CfgTypeMask.List))
            {
                // Enum, integer and link attributes share one encoding: the bare value, since
                // delimiter index 0 adds no prefix. This test comes before the Class test, so any
                // description with the Link bit is written as a primitive.
                if (attributeDescription.IsCfgType(CfgTypeMask.Enum |
                                                   CfgTypeMask.Integer |
                                                   CfgTypeMask.Link))
                {
                    hasElement = DeserializePrimitive(attributeDescription.Name, 0, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.String))
                {
                    // Index 8 makes DeserializePrimitive write the string prefix delimiter before
                    // the value.
                    hasElement = DeserializePrimitive(attributeDescription.Name, 8, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.Class))
                {
                    hasElement = DeserializePObject((CfgDescriptionAttributeReference)attributeDescription, navigator, cfgWriter);
                }
                else
                {
                    throw new NotSupportedException("Type [" + attributeDescription.TypeMask + "] is not supported.");
                }
            }
            else
            {
                // Inside lists V6 encodes only object lists, and the Str, Int and Dbid list
                // writers below throw.
                if (attributeDescription.IsCfgType(CfgTypeMask.Class))
                {
                    hasElement = DeserializeObjList((CfgDescriptionAttributeReference)attributeDescription, navigator, cfgWriter);
                }
                else
                {
                    throw new NotSupportedException("Type [" + attributeDescription.TypeMask + "] is not supported.");
                }
            }

            // do return value alteration
            if (! hasElement)
            {
                // An unmatched element has not been consumed, so returning true lets the caller
                // try the same element against the next attribute.
                return true;
            }

            // A matched element is consumed, so move to the next sibling; false means the elements
            // are exhausted and the caller switches to InjectMissingElement. Example: attributes
            // a, b, c against elements <a/><c/>: a matches and moves to <c/>, b misses and writes
            // b=0 plus terminator, c matches and MoveToNext fails.
            return navigator.MoveToNext();
        }

        /// <summary>
        /// Writes the empty form of an attribute absent from the XML: empty list brackets, empty
        /// object brackets, an empty string, or 0, each string or 0 followed by the field
        /// terminator at index 1. List is tested before Class, so an object list gets list
        /// brackets.
        /// </summary>
        private static void InjectMissingElement(CfgDescriptionAttribute attributeDescription, StringWriter cfgWriter)
        {
            cfgWriter.Write(attributeDescription.Name);
            cfgWriter.Write('=');
            if (attributeDescription.IsCfgType(CfgTypeMask.List))
            {
                cfgWriter.Write(CharDelimiters.CfgLibV6[4]);
                cfgWriter.Write(CharDelimiters.CfgLibV6[5]);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.Class))
            {
                cfgWriter.Write(CharDelimiters.CfgLibV6[6]);
                cfgWriter.Write(CharDelimiters.CfgLibV6[7]);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.String))
            {
                cfgWriter.Write(CharDelimiters.CfgLibV6[8]);
                cfgWriter.Write(CharDelimiters.CfgLibV6[1]);
            }
            else
            {
                // Encode all other cases as 0 for V6 protocol
                cfgWriter.Write('0');
                cfgWriter.Write(CharDelimiters.CfgLibV6[1]);
            }
        }

        /// <summary>
        /// Writes name=value for a scalar. The value comes from the attribute named by Value only
        /// when the navigator's element name equals the attribute name; GetAttribute returns an
        /// empty string if that attribute is absent. Otherwise a string gets an empty value after
        /// its prefix and other types get 0. Example: for "dbid" on a dbid element whose Value
        /// attribute is 101, this writes dbid=101 plus the terminator and returns true.
        /// </summary>
        protected override bool DeserializePrimitive(string name, int typeDelimiter, XPathNavigator navigator,
                                                     StringWriter cfgWriter)
        {
            bool hasElems = false;

            cfgWriter.Write(name);
            cfgWriter.Write('=');
            if (typeDelimiter == 8)
            {
                cfgWriter.Write(CharDelimiters.CfgLibV6[typeDelimiter]);
            }
            if (name == navigator.Name)
            {
                cfgWriter.Write(navigator.GetAttribute(Value, String.Empty));
                hasElems = true;
            }
            else if (typeDelimiter != 8)
            {
                // Encode all other cases as 0 for V6 protocol
                cfgWriter.Write('0');
            }
            cfgWriter.Write(CharDelimiters.CfgLibV6[1]);

            return hasElems;
        }

        /// <summary>
        /// V6 supports only object lists; every other list kind throws.
        /// </summary>
        protected override bool DeserializeStrList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            throw new NotSupportedException("Serializer V6 does not support Str lists");
        }

        protected override bool DeserializeIntList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            throw new NotSupportedException("Serializer V6 does not support Int lists");
        }

        protected override bool DeserializeDbidList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            throw new NotSupportedException("Serializer V6 does not support Dbid lists");
        }

        /// <summary>
        /// Returns true only when the list element was found. When it is missing, an empty list is
        /// written and the navigator stays on the current element for the next attribute.
        /// </summary>
        protected override bool DeserializeObjList(CfgDescriptionAttributeReference parentAttributeDescription, 
                                                   XPathNavigator navigator, StringWriter cfgWriter)
        {
            cfgWriter.Write(parentAttributeDescription.Name);
            cfgWriter.Write('=');
            cfgWriter.Write(CharDelimiters.CfgLibV6[4]);

            // Children are processed only when the current element is this list, and each child is
            // written as one object of the referenced class. Their match results are ignored, so a
            // child with another name still yields an empty object entry.
            if (parentAttributeDescription.Name == navigator.Name)
            {
                if (navigator.HasChildren)
                {
                    navigator.MoveToFirstChild();
                    do
                    {
                        DeserializePObject(parentAttributeDescription, navigator, cfgWriter);
                    }
                    while (navigator.MoveToNext());
                    // Returns to the list element so that the caller's MoveToNext continues among
                    // the list's siblings.
                    navigator.MoveToParent();
                }
            }
            cfgWriter.Write(CharDelimiters.CfgLibV6[5]);

            // Evaluated after MoveToParent, with the navigator back on the list element, so this
            // equals the match test above.
            return parentAttributeDescription.Name == navigator.Name;
        }

        /// <summary>
        /// The key is taken from the referenced class name in the metadata. If the current element's
        /// name does not match the referenced class, an empty object is written and false is
        /// returned.
        /// </summary>
        protected override bool DeserializePObject(CfgDescriptionAttributeReference parentAttributeDescription,
                                                   XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool hasElems = false;
            cfgWriter.Write(parentAttributeDescription.Class.Name);
            cfgWriter.Write('=');
            cfgWriter.Write(CharDelimiters.CfgLibV6[6]);
            
            if (parentAttributeDescription.Class.Name == navigator.Name)
            {
                if (navigator.HasChildren)
                {
                    // Children are matched in metadata attribute order with the same
                    // match-and-advance rule as Deserialize. After the first false from
                    // WriteCfgString, each remaining attribute is written empty.
                    navigator.MoveToFirstChild();
                    bool hasPrevous = true;
                    foreach (CfgDescriptionAttribute subAttribute in parentAttributeDescription.Class.Attributes)
                    {
                        if (hasPrevous)
                        {
                            hasPrevous = WriteCfgString(subAttribute, navigator, cfgWriter);
                        }
                        else
                        {
                            InjectMissingElement(subAttribute, cfgWriter);
                        }
                    }
                    // Restores the navigator to the object element for the caller.
                    navigator.MoveToParent();
                }
                // A matching element with no children still counts as found and yields an empty
                // object with no placeholders.
                hasElems = true;
            }
            cfgWriter.Write(CharDelimiters.CfgLibV6[7]);

            return hasElems;
        }

        protected override bool DeserializeKvList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            throw new NotSupportedException("Serializer V6 does not support KvLists");
        }

        public XObjectSerializerV6(CfgMetadata metadata, AesUtility aes, bool deltaCleanup) 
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
            var tokenReader = new TokenReader6(cfgStream);
            var xobject = new XDocument(
                                new XDeclaration("1.0", "UTF-8", String.Empty)
                                );

            var xRoot = new XElement(RootName.GetXName());
            xobject.Add(xRoot);

            // One token is consumed before any attribute; an empty stream yields a document
            // holding only the root.
            if (! tokenReader.Read())
            {
                return xobject;
            }

            var xObjectElement = new XElement(classDescription.XName);

            // Tokens are read one per metadata attribute in order; a shorter stream stops early
            // and keeps only the attributes read so far.
            foreach (CfgDescriptionAttribute attr in classDescription.Attributes)
            {
                if (! tokenReader.Read())
                {
                    break;
                }

                XElement xAttrElement = null;

                // Empty tokens add no child, and neither does a null result from CreateXElement.
                if (tokenReader.TokenType != TokenType.Empty)
                {
                    xAttrElement = CreateXElement(attr, tokenReader);
                    if (xAttrElement != null)
                    {
                        xObjectElement.Add(xAttrElement);
                    }
                }
            }

            // The object element is added even when it has no children.
            xRoot.Add(xObjectElement);

            return xobject;
        }


        public override string Deserialize(string className, XDocument xDocument)
        {
            var cfgWriter = new StringWriter(CultureInfo.InvariantCulture);
            CfgDescriptionClass desc = Metadata.GetClass<CfgDescriptionClass>(className);
            XPathNavigator nav = xDocument.CreateNavigator();
            nav.MoveToFirstChild();   // JSON
            nav.MoveToFirstChild();   // Object

            // The object key comes from the element's own name, while the attribute list comes
            // from className's metadata.
            cfgWriter.Write(nav.Name);
            cfgWriter.Write('=');
            cfgWriter.Write(CharDelimiters.CfgLibV6[6]);

            // Without children nothing is written for any attribute. This differs from children
            // running out midway, which injects placeholders.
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
                        InjectMissingElement(attributeDescription, cfgWriter);
                    }
                }
            }
            cfgWriter.Write(CharDelimiters.CfgLibV6[7]);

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
