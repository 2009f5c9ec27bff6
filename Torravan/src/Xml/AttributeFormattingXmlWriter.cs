/*
 * An indented XmlTextWriter that writes a line break and indentation after each attribute it ends,
 * so each attribute lands on its own line. depth counts open elements and sets how many indents
 * follow each attribute. The indents are written straight to the underlying TextWriter.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Torravan.Xml
{
    
#pragma warning disable 0618
    [Obsolete]
    public class AttributeFormattingXmlWriter : XmlTextWriter
    {
        private int depth = 0;
        private TextWriter tw = null;
        private string indent = null;

        public AttributeFormattingXmlWriter(TextWriter tw) : base(tw)
        {
            this.tw = tw;
            this.Formatting = Formatting.Indented;
        }

        private string IndentString
        {
            get
            {
                // Built once on first use from Indentation and IndentChar; later changes to those
                // properties do not affect it.
                if (indent == null)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < Indentation; i++)
                    {
                        sb.Append(IndentChar);
                    }
                    indent = sb.ToString();
                }
                return indent;
            }
        }

        public override void WriteEndAttribute()
        {
            base.WriteEndAttribute();
            tw.WriteLine();
            for (int i = 0; i < depth; i++)
            {
                tw.Write(IndentString);
            }
        }

        public override void WriteStartElement(String prefix, String localName, String ns)
        {
            base.WriteStartElement(prefix, localName, ns);
            // Incremented after the start tag, so the attributes of an element at nesting level n
            // are followed by n indents, with the root counting as 1.
            this.depth++;
        }

        public override void WriteEndElement()
        {
            base.WriteEndElement();
            // WriteEndElement and WriteFullEndElement each step back one level.
            this.depth--;
        }

        public override void WriteFullEndElement()
        {
            base.WriteFullEndElement();
            this.depth--;
        }

        public override void WriteString(string text)
        {
            // Element text is padded with one indent on each side, and these pads become part of
            // the element's text content. Attribute values are written without padding.
            bool pad = this.WriteState != WriteState.Attribute;
            if (pad) this.tw.Write(IndentString);
            base.WriteString(text);
            if (pad) this.tw.Write(IndentString);
        }
    }
#pragma warning restore 0618
}
