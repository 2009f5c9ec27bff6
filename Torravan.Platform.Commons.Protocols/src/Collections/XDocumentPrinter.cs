using System.Xml;
using System.Xml.Linq;

namespace Torravan.Platform.Commons.Collections.Xml
{
    /// <summary>
    /// Text form of a document value for the log: XML trees are printed indented, any other value
    /// through its own ToString.
    /// </summary>
    public static class XDocumentPrinter
    {
        /// <param name="shareKvPrinterFilters">Whether key-value print filters apply to chained
        /// attributes as well; trees are printed whole, so there is nothing to share.</param>
        public static string ToString(object value, bool shareKvPrinterFilters)
        {
            if (value == null)
            {
                return "null";
            }
            XNode node = value as XNode;
            if (node != null)
            {
                return node.ToString(SaveOptions.None);
            }
            XmlNode xml = value as XmlNode;
            if (xml != null)
            {
                return XDocument.Parse(xml.OuterXml).ToString(SaveOptions.None);
            }
            return value.ToString();
        }
    }
}
