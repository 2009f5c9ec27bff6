/*
 * Reads themes from configuration. ThemesSection exposes one unnamed default collection, so theme
 * elements sit directly inside the section element. ThemeCollection holds them as a BasicMap keyed
 * by theme name, where a repeated name throws rather than replacing the earlier theme.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Torravan.Desktop.Infrastructure.Theming
{
    internal class ThemesSection :  ConfigurationSection
    {
        /// <summary>
        /// The empty property name together with IsDefaultCollection is what lets theme entries
        /// appear without a wrapping collection element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public ThemeCollection Themes
        {
            get { return (ThemeCollection)base[""]; }
            set { base[""] = value; }
        }
    }

    internal class ThemeCollection : ConfigurationElementCollection
    {
        public ThemeCollection()
        { }

        public ThemeCollection(ThemeElement[] themes)
        {
            foreach (var item in themes)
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
            get { return ThemeElement.ThemeElementName; }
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
        /// Compares the string with the Name key of each theme.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Builds a new list in collection order; it is empty when the predicate accepts nothing.
        /// </summary>
        public IList<ThemeElement> FindAll(Predicate<ThemeElement> match)
        {
            IList<ThemeElement> result = new List<ThemeElement>();

            foreach (ThemeElement item in this)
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
            return new ThemeElement();
        }

        /// <summary>
        /// The theme name is the key used for duplicate checks and Contains.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ThemeElement)element).Name;
        }
    }
}
