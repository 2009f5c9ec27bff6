/*
 * A configuration element that names one XML dictionary file through two required attributes, name
 * and path, held in the base class's property bag. Name is its key within XmlDictionaryCollection,
 * and Path is the value that GetXmlDictionariesPaths collects.
 */
namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Configuration;

    public class XmlDictionaryElement : ConfigurationElement
    {

        public XmlDictionaryElement()
        {

        }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get
            {
                return (string)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        [ConfigurationProperty("path", IsRequired = true)]
        public string Path
        {
            get
            {
                return (string)this["path"];
            }
            set
            {
                this["path"] = value;
            }
        }
    }
}
