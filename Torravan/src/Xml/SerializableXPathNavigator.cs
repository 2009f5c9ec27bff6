/*
 * Wraps another XPathNavigator and forwards navigation and node queries to it, but builds OuterXml
 * and InnerXml with its own recursive walk over the wrapped navigator. _WriteTo writes one node
 * with its attributes and descendants. _WriteContentTo writes only the children, calling _WriteTo
 * for each, and the two recurse into each other down the tree. Clone, MoveTo and IsSamePosition
 * keep wrappers paired with wrappers by cloning or unwrapping the inner navigator.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Torravan.Xml
{
#pragma warning disable 0618
    
    [Obsolete]
    public class SerializableXPathNavigator : XPathNavigator
    {
        readonly XPathNavigator _nav;

        /// <summary>
        /// The navigator is kept, not cloned, so the wrapper and the caller share one position.
        /// </summary>
        public SerializableXPathNavigator(XPathNavigator navigator)
        {
            this._nav = navigator;
        }

        // below copied from the base class, but need to overrise to pick up the serializable native navigator
        public override string OuterXml
        {
            get
            {
                // Closing the writer before reading the StringWriter ends any open tags and
                // flushes them into it; the default XmlTextWriter adds no indentation.
                StringWriter sw = new StringWriter();
                XmlWriter w = new XmlTextWriter(sw);
                _WriteTo(_nav, w);
                w.Close();
                return sw.ToString();
            }
        }

        public override string InnerXml
        {
            get
            {
                StringWriter sw = new StringWriter();
                XmlWriter w = new XmlTextWriter(sw);
                // Unlike OuterXml, this passes the wrapped navigator itself, and _WriteContentTo
                // moves it onto the child nodes while walking.
                _WriteContentTo(_nav, w);
                w.Close();
                return sw.ToString();
            }
        }

        public virtual void WriteTo(XmlWriter w)
        {
            _WriteTo(_nav, w);
        }

        public virtual void WriteContentTo(XmlWriter w)
        {
            _WriteContentTo(_nav, w);
        }

        /// <summary>
        /// Writes the node at nav's position; namespace nodes and any type not listed write
        /// nothing.
        /// </summary>
        void _WriteTo(XPathNavigator nav, XmlWriter w)
        {
            switch (nav.NodeType)
            {
                case XPathNodeType.Attribute:
                    w.WriteAttributeString(nav.Prefix, nav.LocalName, nav.NamespaceURI, nav.Value);
                    return;
                case XPathNodeType.Comment:
                    w.WriteComment(nav.Value);
                    return;
                // Example: for <a x="1">t</a>, this writes the start tag, the x attribute, the
                // text t through _WriteContentTo, and then the end tag.
                case XPathNodeType.Element:
                    w.WriteStartElement(nav.Prefix, nav.LocalName, nav.NamespaceURI);
                    if (nav.HasAttributes)
                    {
                        // Attributes are visited by moving nav itself, and MoveToParent brings it
                        // back to the element, so the content step that follows starts from the
                        // element.
                        nav.MoveToFirstAttribute();
                        do
                        {
                            _WriteTo(nav, w);
                        }
                        while (nav.MoveToNextAttribute());
                        nav.MoveToParent();
                    }
                    if (!nav.IsEmptyElement)
                    {
                        // A clone is walked for the children, leaving nav on the element; together
                        // with the attribute step, this is why OuterXml leaves the wrapped
                        // navigator where it was.
                        _WriteContentTo(nav.Clone(), w);
                    }
                    w.WriteEndElement();
                    return;
                case XPathNodeType.ProcessingInstruction:
                    w.WriteProcessingInstruction(nav.Name, nav.Value);
                    return;
                case XPathNodeType.Root:
                    // The root has no markup of its own; only its children are written.
                    _WriteContentTo(nav.Clone(), w);
                    return;
                case XPathNodeType.SignificantWhitespace:
                case XPathNodeType.Text:
                    // Significant whitespace is written as escaped text, plain whitespace through
                    // WriteWhitespace.
                    w.WriteString(nav.Value);
                    return;
                case XPathNodeType.Whitespace:
                    w.WriteWhitespace(nav.Value);
                    return;
            }
        }

        /// <summary>
        /// Moves nav to each child in turn, so nav ends on the last child of an element that has
        /// children.
        /// </summary>
        void _WriteContentTo(XPathNavigator nav, XmlWriter w)
        {
            // Text, comments and other leaf nodes fall outside both cases and write nothing.
            switch (nav.NodeType)
            {
                case XPathNodeType.Attribute:
                    // For an attribute, the content is just its value written as text.
                    w.WriteString(nav.Value);
                    return;
                case XPathNodeType.Root:
                case XPathNodeType.Element:
                    if (nav.MoveToFirstChild())
                    {
                        do
                        {
                            _WriteTo(nav, w);
                        } while (nav.MoveToNext());
                    }
                    return;
            }
        }

        // The rest simply passes through to the base native navigator

        public override XPathNavigator Clone()
        {
            // The clone wraps a copy of the inner navigator, so moving the clone leaves the
            // original where it is.
            return new SerializableXPathNavigator(this._nav.Clone());
        }

        /// <summary>
        /// Each move below changes the shared wrapped navigator. A move made through this wrapper
        /// is seen by every property read through it, and by any code holding the wrapped navigator
        /// directly.
        /// </summary>
        public override XPathNodeType NodeType
        {
            get { return this._nav.NodeType; }
        }

        public override string LocalName
        {
            get { return this._nav.LocalName; }
        }

        public override string Name
        {
            get { return this._nav.Name; }
        }

        public override string NamespaceURI
        {
            get { return this._nav.NamespaceURI; }
        }

        public override string Prefix
        {
            get { return this._nav.Prefix; }
        }

        public override string Value
        {
            get { return this._nav.Value; }
        }

        public override string BaseURI
        {
            get { return this._nav.BaseURI; }
        }

        public override bool IsEmptyElement
        {
            get { return this._nav.IsEmptyElement; }
        }

        public override string XmlLang
        {
            get { return this._nav.XmlLang; }
        }

        public override XmlNameTable NameTable
        {
            get { return this._nav.NameTable; }
        }

        public override bool HasAttributes
        {
            get { return this._nav.HasAttributes; }
        }

        public override string GetAttribute(string localName, string namespaceURI)
        {
            return this._nav.GetAttribute(localName, namespaceURI);
        }

        public override bool MoveToAttribute(string localName, string namespaceURI)
        {
            return this._nav.MoveToAttribute(localName, namespaceURI);
        }

        public override bool MoveToFirstAttribute()
        {
            return this._nav.MoveToFirstAttribute();
        }

        public override bool MoveToNextAttribute()
        {
            return this._nav.MoveToNextAttribute();
        }

        public override string GetNamespace(string localname)
        {
            return this._nav.GetNamespace(localname);
        }

        public override bool MoveToNamespace(string @namespace)
        {
            return this._nav.MoveToNamespace(@namespace);
        }

        public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
        {
            return this._nav.MoveToFirstNamespace(namespaceScope);
        }

        public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
        {
            return this._nav.MoveToNextNamespace(namespaceScope);
        }

        public override bool MoveToNext()
        {
            return this._nav.MoveToNext();
        }

        public override bool MoveToPrevious()
        {
            return this._nav.MoveToPrevious();
        }

        public override bool MoveToFirst()
        {
            return this._nav.MoveToFirst();
        }

        public override bool MoveToFirstChild()
        {
            return this._nav.MoveToFirstChild();
        }

        public override bool MoveToParent()
        {
            return this._nav.MoveToParent();
        }

        public override void MoveToRoot()
        {
            this._nav.MoveToRoot();
        }

        /// <summary>
        /// other is passed to the inner navigator; when other is itself a wrapper, its inner
        /// navigator is passed instead.
        /// </summary>
        public override bool MoveTo(XPathNavigator other)
        {
            SerializableXPathNavigator wrapper = other as SerializableXPathNavigator;
            // Unwrapping lets the inner navigator compare against a navigator of its own kind
            // rather than against this wrapper type.
            return this._nav.MoveTo(wrapper != null ? wrapper._nav : other);
        }

        public override bool MoveToId(string id)
        {
            return this._nav.MoveToId(id);
        }

        /// <summary>
        /// Same as MoveTo: a wrapper passed here is unwrapped before comparing.
        /// </summary>
        public override bool IsSamePosition(XPathNavigator other)
        {
            SerializableXPathNavigator wrapper = other as SerializableXPathNavigator;
            return this._nav.IsSamePosition(wrapper != null ? wrapper._nav : other);
        }

        public override bool HasChildren
        {
            get { return this._nav.HasChildren; }
        }
    }
#pragma warning restore 0618
}
