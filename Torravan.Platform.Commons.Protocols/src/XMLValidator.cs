using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Checks an XML document against a list of schemas (XmlSchema objects or schema file names);
    /// the problems found are returned as text, one per line.
    /// </summary>
    internal class XMLValidator
    {
        public bool Validate(string file, IList schemas, ref string result)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            return Validate(doc, schemas, ref result);
        }

        public bool Validate(XmlDocument xml, IList schemas, ref string result)
        {
            foreach (object schema in schemas)
            {
                XmlSchema xmlSchema = schema as XmlSchema;
                if (xmlSchema != null)
                {
                    xml.Schemas.Add(xmlSchema);
                }
                else
                {
                    xml.Schemas.Add(null, schema.ToString());
                }
            }
            StringBuilder problems = new StringBuilder();
            xml.Validate((sender, e) => problems.AppendLine(e.Message));
            result = problems.ToString();
            return problems.Length == 0;
        }
    }
}
