/*
 * Defines the themes configuration section and two collections. ThemesSection exposes its default
 * collection of theme elements, which sit directly inside the section element with no wrapper tag.
 * ThemeCollection holds ThemeElement entries, and XmlDictionaryCollection holds the
 * XmlDictionaryElement entries behind ThemeElement.XmlDictionaries. Both are BasicMap collections
 * keyed by Name that throw on a repeated name and offer name lookup, predicate filtering and
 * indexed access.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Configuration;

    /// <summary>
    /// Root Themes element
    /// </summary>
    class ThemesSection : ConfigurationSection
    {
        /// <summary>
        /// Get the collection of ThemeElements defined in the configuration file.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public ThemeCollection Themes
        {
            // The empty property name binds this property to the section's default collection
            // declared by the attribute above.
            get { return (ThemeCollection)base[""]; }
            set
            {
                base[""] = value;
            }
        }
    }

    class ThemeCollection : ConfigurationElementCollection
    {
        public ThemeCollection()
        {

        }

        /// <summary>
        /// Adds themes in array order; a theme whose Name is already present throws because
        /// ThrowOnDuplicate is true.
        /// </summary>
        public ThemeCollection(ThemeElement[] themes)
        {
            foreach (var theme in themes)
            {
                BaseAdd(theme);
            }
        }

        protected override bool ThrowOnDuplicate
        {
            get { return true; }
        }

        /// <summary>
        /// BasicMap means entries are written as plain theme child elements, without add, remove or
        /// clear directives.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "theme"; }
        }

        public ThemeElement this[int index]
        {
            get { return (ThemeElement)BaseGet(index); }
        }

        public void Add(ThemeElement element)
        {
            BaseAdd(element);
        }

        /// <summary>
        /// Matches against the key returned by GetElementKey, so the argument is compared to theme
        /// names.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Returns a new list in collection order; when nothing matches, the list is empty, never
        /// null.
        /// </summary>
        public IList<ThemeElement> FindAll(Predicate<ThemeElement> match)
        {
            IList<ThemeElement> themeElement = new List<ThemeElement>();
            foreach (var element in this)
            {
                var moduleElement = (ThemeElement)element;
                if (match(moduleElement))
                {
                    themeElement.Add(moduleElement);
                }
            }
            return themeElement;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ThemeElement();
        }

        /// <summary>
        /// The theme's Name is the key used both for duplicate detection and for Contains.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ThemeElement)element).Name;
        }
    }

    public class XmlDictionaryCollection : ConfigurationElementCollection
    {
        public XmlDictionaryCollection()
        {

        }

        public XmlDictionaryCollection(XmlDictionaryElement[] xmlDictionaries)
        {
            foreach (var xmlDict in xmlDictionaries)
            {
                BaseAdd(xmlDict);
            }
        }

        /// <summary>
        /// A second xmlDictionary with the same Name throws rather than silently replacing the
        /// first.
        /// </summary>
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
            get { return "xmlDictionary"; }
        }

        public XmlDictionaryElement this[int index]
        {
            get { return (XmlDictionaryElement)BaseGet(index); }
        }

        public void Add(XmlDictionaryElement element)
        {
            BaseAdd(element);
        }

        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        public IList<XmlDictionaryElement> FindAll(Predicate<XmlDictionaryElement> match)
        {
            IList<XmlDictionaryElement> xmlDictionaryElement = new List<XmlDictionaryElement>();
            foreach (var element in this)
            {
                var moduleElement = (XmlDictionaryElement)element;
                if (match(moduleElement))
                {
                    xmlDictionaryElement.Add(moduleElement);
                }
            }
            return xmlDictionaryElement;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new XmlDictionaryElement();
        }

        /// <summary>
        /// Collects Path values by index in stored order; for entries named a and b with paths
        /// x.xml and y.xml, the result is {"x.xml", "y.xml"}.
        /// </summary>
        public string[] GetXmlDictionariesPaths()
        {
            IList<string> list = new List<string>();
            for (int i = 0; i < Count; i++)
            {
                list.Add(this[i].Path);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Keys by Name, not Path, so two entries may share a path as long as their names differ.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((XmlDictionaryElement)element).Name;
        }
    }
}
