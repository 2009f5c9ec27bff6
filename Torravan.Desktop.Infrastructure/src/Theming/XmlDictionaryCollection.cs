/*
 * Configuration collection of xmlDictionary entries keyed by Name, stored as a BasicMap so entries
 * appear directly without add, remove or clear tags; a repeated name throws.
 * GetXmlDictionariesPaths flattens it to the list of paths.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class XmlDictionaryCollection : ConfigurationElementCollection
    {
        public XmlDictionaryCollection()
        { }

        public XmlDictionaryCollection(XmlDictionaryElement[] xmlDictionaries)
        {
            foreach (var item in xmlDictionaries)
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
            get { return XmlDictionaryElement.XmlDictionaryElementName; }
        }

        public XmlDictionaryElement this[int index]
        {
            get { return (XmlDictionaryElement)BaseGet(index); }
        }

        public void Add(XmlDictionaryElement element)
        {
            BaseAdd(element);
        }

        /// <summary>
        /// Checks the string against the Name key of the entries.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Returns a new list in collection order with the entries the predicate accepts; it is
        /// empty if none match.
        /// </summary>
        public IList<XmlDictionaryElement> FindAll(Predicate<XmlDictionaryElement> match)
        {
            IList<XmlDictionaryElement> result = new List<XmlDictionaryElement>();

            foreach (XmlDictionaryElement item in this)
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
            return new XmlDictionaryElement();
        }

        /// <summary>
        /// Paths come in collection order; an empty collection gives an empty array.
        /// </summary>
        public string[] GetXmlDictionariesPaths()
        {
            IList<string> dictionariesPath = new List<string>();

            for (int i = 0; i < this.Count; i++)
            {
                dictionariesPath.Add(this[i].Path);
            }

            return dictionariesPath.ToArray();
        }

        /// <summary>
        /// Name is the key, so duplicate detection and Contains work on it rather than on the path;
        /// two entries may share a path.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((XmlDictionaryElement)element).Name;
        }
    }
}
