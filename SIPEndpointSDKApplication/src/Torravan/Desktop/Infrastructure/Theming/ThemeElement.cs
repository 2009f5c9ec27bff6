/*
 * A configuration element for one theme: a required name, an optional display-name key, family,
 * high-contrast flag and main resource dictionary, plus nested collections of XML dictionaries and
 * extension resource dictionaries. All values live in the base class's property bag under their
 * attribute names. ToString renders a subset of them as an indented multi-line text block.
 */
namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Configuration;
    using System.Text;

    public class ThemeElement : ConfigurationElement
	{
        public ThemeElement()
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

        [ConfigurationProperty("displayNameKey", IsRequired = false)]
        public string DisplayNameKey
        {
            get
            {
                return (string)this["displayNameKey"];
            }
            set
            {
                this["displayNameKey"] = value;
            }
        }

        /// <summary>
        /// When the attribute is absent, the getter returns the declared default value instead of
        /// null.
        /// </summary>
        [ConfigurationProperty("family", IsRequired = false, DefaultValue = "v85")]
        public string Family
        {
            get
            {
                return (string)this["family"];
            }
            set
            {
                this["family"] = value;
            }
        }

        [ConfigurationProperty("isHighContrast", IsRequired = false)]
        public bool IsHighContrast
        {
            get
            {
                return (bool)this["isHighContrast"];
            }
            set
            {
                this["isHighContrast"] = value;
            }
        }

        [ConfigurationProperty("mainResourceDictionary", IsRequired = false)]
        public string MainResourceDictionary
        {
            get
            {
                return (string)this["mainResourceDictionary"];
            }
            set
            {
                this["mainResourceDictionary"] = value;
            }
        }


        /// <summary>
        /// This is a nested element-typed property. When the child element is missing from the
        /// configuration, the configuration system supplies an empty collection, so the loops in
        /// ToString add nothing rather than failing.
        /// </summary>
        [ConfigurationProperty("xmlDictionaries", IsRequired = false)]
        public XmlDictionaryCollection XmlDictionaries
        {
            get
            {
                return (XmlDictionaryCollection)this["xmlDictionaries"];
            }
            set
            {
                this["xmlDictionaries"] = value;
            }
        }

        [ConfigurationProperty("extensionResourceDictionaries", IsRequired = false)]
        public ExtensionResourceDictionaryCollection ExtensionResourceDictionaries
        {
            get
            {
                return (ExtensionResourceDictionaryCollection)this["extensionResourceDictionaries"];
            }
            set
            {
                this["extensionResourceDictionaries"] = value;
            }
        }

        public string ToString()
        {
            // Family and IsHighContrast are not included in the output.
            var builder = new StringBuilder();

            // The {0,-15} format left-aligns each label in a 15-character field, so "Name" gains
            // 11 spaces before the colon; longer labels such as "MainResourceDictionary" are not
            // cut and simply push the colon to the right.
            builder.AppendFormat("\n\t{0,-15}:{1}", "Name", Name);
            builder.AppendFormat("\n\t{0,-15}:{1}", "DisplayNameKey", DisplayNameKey);
            builder.AppendFormat("\n\t{0,-15}:{1}", "MainResourceDictionary", MainResourceDictionary);

            builder.AppendFormat("\n\t{0,-15}:", "XmlDictionaries");
            // Each nested entry is written one tab deeper and shows only its Path.
            foreach (XmlDictionaryElement element in XmlDictionaries)
            {
                builder.AppendFormat("\n\t\t{0}:{1}", "Path", element.Path);
            }

            builder.AppendFormat("\n\t{0,-15}:", "ExtensionResourceDictionaries");
            foreach (ExtensionResourceDictionary element in ExtensionResourceDictionaries)
            {
                builder.AppendFormat("\n\t\t{0}:{1}", "Path", element.Path);
            }

            return builder.ToString();
        }
    }
}
