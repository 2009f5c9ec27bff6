/*
 * Configuration element describing one theme: a required name, an optional family, a high contrast
 * flag, a display name key and a main resource dictionary, plus two nested collections of XML
 * dictionaries and extension resource dictionaries. ToString renders every value as tab-indented
 * lines, with one line per nested path.
 */
using System.Configuration;
using System.Text;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class ThemeElement : ConfigurationElement
    {
        /// <summary>
        /// Tag under which ThemeCollection reads each theme.
        /// </summary>
        public const string ThemeElementName = "theme";

        public ThemeElement()
        { }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        /// <summary>
        /// When the attribute is absent, Family returns "v85".
        /// </summary>
        [ConfigurationProperty("family", IsRequired = false, DefaultValue = "v85")]
        public string Family
        {
            get { return (string)this["family"]; }
            set { this["family"] = value; }
        }

        [ConfigurationProperty("isHighContrast", IsRequired = false)]
        public bool IsHighContrast
        {
            // base[...] and this[...] reach the same property store, so this reads like the other
            // properties.
            get { return (bool)base["isHighContrast"]; }
            set { base["isHighContrast"] = value; }
        }

        [ConfigurationProperty("displayNameKey", IsRequired = false)]
        public string DisplayNameKey
        {
            get { return (string)this["displayNameKey"]; }
            set { this["displayNameKey"] = value; }
        }

        [ConfigurationProperty("mainResourceDictionary", IsRequired = false)]
        public string MainResourceDictionary
        {
            get { return (string)this["mainResourceDictionary"]; }
            set { this["mainResourceDictionary"] = value; }
        }

        /// <summary>
        /// Nested collection whose entries are the xmlDictionary elements read by
        /// XmlDictionaryCollection.
        /// </summary>
        [ConfigurationProperty("xmlDictionaries", IsRequired = false)]
        public XmlDictionaryCollection XmlDictionaries
        {
            get { return (XmlDictionaryCollection)this["xmlDictionaries"]; }
            set { this["xmlDictionaries"] = value; }
        }

        [ConfigurationProperty("extensionResourceDictionaries", IsRequired = false)]
        public ExtensionResourceDictionaryCollection ExtensionResourceDictionaries
        {
            get { return (ExtensionResourceDictionaryCollection)this["extensionResourceDictionaries"]; }
            set { this["extensionResourceDictionaries"] = value; }
        }

        public string ToString()
        {
            var builder = new StringBuilder();

            // {0,-15} pads the label to 15 characters on the right, so "Name" gives "\n\tName
            // :" followed by the value; longer labels such as "MainResourceDictionary" (22
            // characters) are not cut and push the colon further out.
            builder.AppendFormat("\n\t{0,-15}:{1}", @"Name", Name);
            builder.AppendFormat("\n\t{0,-15}:{1}", @"DisplayNameKey", DisplayNameKey);
            builder.AppendFormat("\n\t{0,-15}:{1}", @"IsHighContrast", IsHighContrast);
            builder.AppendFormat("\n\t{0,-15}:{1}", @"Family", Family);
            builder.AppendFormat("\n\t{0,-15}:{1}", @"MainResourceDictionary", MainResourceDictionary);

            // Each nested collection prints a header line and then one further-indented "Path:"
            // line per entry, so an empty collection leaves only its header.
            builder.AppendFormat("\n\t{0,-15}:", @"XmlDictionaries");
            foreach (XmlDictionaryElement xmlDictionary in XmlDictionaries)
            {
                builder.AppendFormat("\n\t\t{0}:{1}", @"Path", xmlDictionary.Path);
            }

            builder.AppendFormat("\n\t{0,-15}:", @"ExtensionResourceDictionaries");
            foreach (ExtensionResourceDictionary extensionResourceDictionary in ExtensionResourceDictionaries)
            {
                builder.AppendFormat("\n\t\t{0}:{1}", @"Path", extensionResourceDictionary.Path);
            }

            return builder.ToString();
        }
    }
}
