/*
 * A configuration element that describes one extension resource dictionary through two required
 * attributes, name and path, both held in the base class's property bag under those attribute
 * names.
 */
namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Configuration;

    public class ExtensionResourceDictionary : ConfigurationElement
    {

        public ExtensionResourceDictionary()
        {

        }

        /// <summary>
        /// Name serves as the element's key in ExtensionResourceDictionaryCollection, so it must be
        /// unique there.
        /// </summary>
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
