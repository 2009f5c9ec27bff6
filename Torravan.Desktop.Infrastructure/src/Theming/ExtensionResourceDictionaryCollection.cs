/*
 * Configuration collection of extension resource dictionary entries, keyed by their Name. As a
 * BasicMap, entries are written directly as extensionResourceDictionary elements with no add,
 * remove or clear tags, and a repeated name throws instead of replacing the earlier entry.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class ExtensionResourceDictionaryCollection : ConfigurationElementCollection
    {
        public ExtensionResourceDictionaryCollection()
        { }

        public ExtensionResourceDictionaryCollection(ExtensionResourceDictionary[] extensionResourceDictionaries)
        {
            foreach (var item in extensionResourceDictionaries)
            {
                BaseAdd(item);
            }
        }

        protected override bool ThrowOnDuplicate { get { return true; } }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return ExtensionResourceDictionary.ExtensionResourceDictionaryElementName; }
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
        /// Looks the string up against the Name key of the entries.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Returns a new list, in collection order, of the entries the predicate accepts; it is
        /// empty when none do.
        /// </summary>
        public IList<ExtensionResourceDictionary> FindAll(Predicate<ExtensionResourceDictionary> match)
        {
            IList<ExtensionResourceDictionary> result = new List<ExtensionResourceDictionary>();

            foreach (ExtensionResourceDictionary item in this)
            {
                if (match.Invoke(item))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ExtensionResourceDictionary();
        }

        /// <summary>
        /// Collects each entry's path in collection order; an empty collection gives an empty
        /// array.
        /// </summary>
        public string[] GetExtensionResourceDictionariesPaths()
        {
            IList<string> dictionariesPath = new List<string>();

            for (int i = 0; i < this.Count; i++)
            {
                dictionariesPath.Add(this[i].Path);
            }

            return dictionariesPath.ToArray();
        }

        /// <summary>
        /// Name is the key, so it is what the duplicate check and Contains compare; two entries may
        /// share a path.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExtensionResourceDictionary)element).Name;
        }
    }
}
