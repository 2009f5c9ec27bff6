/*
 * Configuration element for one XML dictionary, with required "name" (the key in
 * XmlDictionaryCollection) and "path" attributes; XmlDictionaryElementName is the tag the
 * collection reads.
 */
using System.Configuration;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class XmlDictionaryElement : ConfigurationElement
    {
        public const string XmlDictionaryElementName = "xmlDictionary";

        public XmlDictionaryElement()
        { }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("path", IsRequired = true)]
        public string Path
        {
            get { return (string)this["path"]; }
            set { this["path"] = value; }
        }
    }
}
