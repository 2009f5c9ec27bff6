using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor.HTMLConverter
{
    /// <summary>
    /// Reads HTML, even loosely written, into an "html" XML element: tags become elements with
    /// their attributes, text becomes text; an unclosed tag ends with its parent.
    /// </summary>
    public static class HtmlParser
    {
        private static readonly HashSet<string> EmptyTags = new HashSet<string> { "br", "hr", "img", "input", "meta", "link", "col", "area", "base", "param" };

        public static XmlElement ParseHtml(string html)
        {
            var document = new XmlDocument();
            var root = document.CreateElement("html");
            document.AppendChild(root);
            var open = new Stack<XmlElement>();
            open.Push(root);
            foreach (Match m in Regex.Matches(html ?? "", @"<!--.*?-->|<(/?)([A-Za-z][\w:-]*)([^>]*?)(/?)>|([^<]+|<)", RegexOptions.Singleline))
            {
                if (m.Groups[5].Success)
                {
                    open.Peek().AppendChild(document.CreateTextNode(WebUtility.HtmlDecode(m.Groups[5].Value)));
                    continue;
                }
                if (!m.Groups[2].Success) continue;
                string name = m.Groups[2].Value.ToLowerInvariant();
                if (m.Groups[1].Value == "/")
                {
                    if (open.Count > 1 && ContainsOpen(open, name))
                        while (open.Pop().Name != name) { }
                    continue;
                }
                var element = document.CreateElement(XmlConvert.EncodeLocalName(name));
                foreach (Match a in Regex.Matches(m.Groups[3].Value, @"([\w:-]+)\s*(?:=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?"))
                    element.SetAttribute(XmlConvert.EncodeLocalName(a.Groups[1].Value.ToLowerInvariant()), WebUtility.HtmlDecode(a.Groups[2].Value + a.Groups[3].Value + a.Groups[4].Value));
                open.Peek().AppendChild(element);
                if (m.Groups[4].Value != "/" && !EmptyTags.Contains(name)) open.Push(element);
            }
            return root;
        }

        private static bool ContainsOpen(IEnumerable<XmlElement> open, string name)
        {
            foreach (var element in open) if (element.Name == name) return true;
            return false;
        }
    }
}
