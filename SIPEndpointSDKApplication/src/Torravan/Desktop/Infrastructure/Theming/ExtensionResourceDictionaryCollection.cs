/*
 * A collection of extensionResourceDictionary configuration elements, keyed by each element's
 * Name. As a BasicMap, its entries appear directly as extensionResourceDictionary child elements
 * rather than through add, remove or clear tags, and a repeated name throws instead of replacing
 * the earlier entry. Callers can test membership by name, filter with a predicate, or take every
 * Path in stored order.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Configuration;
    using System.Linq;

    public class ExtensionResourceDictionaryCollection : ConfigurationElementCollection
    {
        public ExtensionResourceDictionaryCollection()
        {
            
        }

        /// <summary>
        /// Adds each element in array order; a second element with an already-used Name throws
        /// because ThrowOnDuplicate is true.
        /// </summary>
        public ExtensionResourceDictionaryCollection(ExtensionResourceDictionary[] extensionResourceDictionaries)
        {
            foreach (var xmlDict in extensionResourceDictionaries)
            {
                BaseAdd(xmlDict);
            }
        }

        protected override bool ThrowOnDuplicate
        {
            get { return true; }
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "extensionResourceDictionary"; }
        }

        public ExtensionResourceDictionary this[int index]
        {
            get { return (ExtensionResourceDictionary)BaseGet(index); }
        }

        public void Add(ExtensionResourceDictionary element)
        {
            BaseAdd(element);
        }

        /// <summary>
        /// The lookup goes through the key from GetElementKey, so the argument is compared against
        /// Name, not Path.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        public System.Collections.Generic.IList<ExtensionResourceDictionary> FindAll(System.Predicate<ExtensionResourceDictionary> match)
        {
            System.Collections.Generic.IList<ExtensionResourceDictionary> moduleElements = new System.Collections.Generic.List<ExtensionResourceDictionary>();
            // Enumerating the base collection yields untyped elements, hence the cast on each one.
            foreach (var element in this)
            {
                var extensionResource = (ExtensionResourceDictionary)element;
                if (match(extensionResource))
                {
                    moduleElements.Add(extensionResource);
                }
            }
            return moduleElements;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ExtensionResourceDictionary();
        }

        public string[] GetExtensionResourceDictionariesPaths()
        {
            System.Collections.Generic.IList<string> list = new System.Collections.Generic.List<string>();
            // For two entries with paths a.xaml and b.xaml, the result is {"a.xaml", "b.xaml"}; an
            // empty collection gives an empty array.
            for (int i = 0; i < Count; i++)
            {
                list.Add(this[i].Path);
            }
            return list.ToArray();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExtensionResourceDictionary)element).Name;
        }
    }
}
