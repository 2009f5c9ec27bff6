/*
 * Configuration element with two required attributes, "name" and "path";
 * ExtensionResourceDictionaryCollection keys entries by name.
 */
using System.Configuration;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class ExtensionResourceDictionary : ConfigurationElement
    {
        /// <summary>
        /// Tag under which the collection reads each entry.
        /// </summary>
        public const string ExtensionResourceDictionaryElementName = "extensionResourceDictionary";

        public ExtensionResourceDictionary()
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
