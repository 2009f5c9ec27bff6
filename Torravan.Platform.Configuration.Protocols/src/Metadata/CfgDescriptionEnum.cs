/*
 * Describes one configuration enumeration whose literals are CfgDescriptionAttributeEnumItem<E>
 * entries. LoadItems finds the CLR enum named by Name in the namespace of CfgEnumType and creates
 * one item per literal through reflection. LoadLocales then fills in localized names from an XML
 * list of dwID-name pairs. It matches on each item's integer default, so it must run after
 * LoadItems. Lookups scan the item list in order and return the first item whose Name matches, or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;
namespace Torravan.Platform.Configuration.Protocols.Metadata
{
   /// <summary>
    /// This is the Description of a single property of a <seealso cref="CfgDescriptionClass"/>
    /// </summary>
    public sealed class CfgDescriptionEnum<E> : CfgDescription , ICfgEnum<CfgEnumType>
    {
        #region private const field

        /// <summary>
        /// Namespace in which LoadItems looks for the CLR enum type named by Name.
        /// </summary>
        internal static readonly string CfgEnumNs = typeof (CfgEnumType).Namespace;
        /// <summary>
        /// Open generic type, closed over the concrete enum at run time by LoadItems.
        /// </summary>
        internal static readonly Type EnumItemType = typeof (CfgDescriptionAttributeEnumItem<>);
        internal static readonly Type EnumType = typeof (CfgDescriptionEnum<>);        
        private const string WrongTypeString = "Enum item should be of type 'CfgDescriptionAttributeEnumItem'";
        #endregion

        #region private instance field

        private CfgEnumType enumType;
        /// <summary>
        /// Kept in the order added; AddItem does not reject duplicates.
        /// </summary>
        internal readonly IList<CfgDescriptionAttributeEnumItem<E>> items;

        #endregion

        #region real non-public constructor

        internal CfgDescriptionEnum(string name, CfgEnumType enumType, int protocolVersion) : base(name,(int) enumType, protocolVersion)
        {
            items = new List<CfgDescriptionAttributeEnumItem<E>>();
            this.enumType = enumType;
        }

        internal CfgDescriptionEnum()
            : this(null, CfgEnumType.CfgMaxEnumType, 360)
        {
        }

        #endregion

        #region public instance property

        public CfgEnumType CfgEnum
        {
            get { return enumType; }
            internal set { enumType = value; }
        }

        public IEnumerable<CfgDescriptionAttributeEnumItem<E>> Items
        {
            get { return items; }
        }

        public CfgDescriptionAttributeEnumItem<E> this[E enumItem]
        {
            // Compares each item's Name with the value's ToString() text. A value with no single
            // defined name formats as a number or a comma list, so it matches no item and gives
            // null.
            get { return Items.FirstOrDefault(item => item.Name == enumItem.ToString()); }
        }

        #endregion

        #region public instance method

        public CfgDescriptionAttributeEnumItem<E> GetItem(string enumLiteral)
        {
            return Items.FirstOrDefault(item => item.Name == enumLiteral);
        }

        #endregion

        #region inherited category* methods

        protected internal override void setTypeMask()
        {
            // Adds only the Enum flag and does not call the base setTypeMask.
            TypeMask |= CfgTypeMask.Enum;
        }

        protected internal override void setComparer()
        {
            // A new CfgBaseComparer is created on each call.
            Comparer = new CfgBaseComparer();
        }

        #endregion

        #region internal instance methods

        internal void LoadItems()
        {
            // Type.GetType with a name not qualified by an assembly finds only types in the
            // calling assembly or mscorlib. If none is found it returns null, and Enum.GetValues
            // then throws ArgumentNullException.
            Type enumType = Type.GetType(CfgEnumNs + '.' + Name);
            Array enumValues = Enum.GetValues(enumType);
            // Enum.GetValues and Enum.GetNames both sort by underlying value, so literalValues[i]
            // is the name of the i-th value.
            string[] literalValues = Enum.GetNames(enumType);
            int i = 0;
            foreach (Enum enumItem in enumValues)
            {
                Type enumItemType = EnumItemType.MakeGenericType(enumType);                
                object item = null;                
                // Created through the non-public parameterless constructor, and the internal
                // setters are reached by reflection. Index runs 0, 1, 2 and so on in value order.
                // If the CLR enum found is not E, the as cast gives null and AddItem throws
                // ArgumentNullException.
                item = Activator.CreateInstance(enumItemType, true);
                CfgUtilities.InvokePropertySetter(item, "EnumDescription", this);
                CfgUtilities.InvokePropertySetter(item, "Name", literalValues[i]);
                CfgUtilities.InvokePropertySetter(item, "DefaultEnumValue", enumItem);
                CfgUtilities.InvokePropertySetter(item, "Index", i++);
                AddItem(item as CfgDescriptionAttributeEnumItem<E>);
            }
        }

        internal void LoadLocales(XElement enumLocales)
        {
            // Each child of pEnumPairs is one pair. An item matches the first pair that has a dwID
            // child whose value attribute equals the item's integer default as text; value 2, for
            // example, matches dwID value="2". The matched item takes the value attribute of that
            // pair's name element as its localized name. Items without a match keep their current
            // localized name. A missing pEnumPairs element throws NullReferenceException.
            IEnumerable<XElement> enumLocaleItems = enumLocales.Element("pEnumPairs".GetXName()).Elements();
            foreach (CfgDescriptionAttributeEnumItem<E> item in Items)
            {
                XElement itemLocale = enumLocaleItems.FirstOrDefault(elem => elem.Elements().FirstOrDefault(elem2 => elem2.Name == "dwID".GetXName() && elem2.Attribute("value").Value == item.DefaultValue.ToString()) != null);
                if (itemLocale != null)
                {
                    item.LocalizedName = itemLocale.Element("name".GetXName()).Attribute("value").Value;
                }
            }
        }

        internal void AddItem(CfgDescriptionAttributeEnumItem<E> item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Only items whose type mask carries Enum, as
            // CfgDescriptionAttributeEnumItem.setTypeMask sets it, are accepted.
            if (!item.IsCfgType(CfgTypeMask.Enum))
                throw new ArgumentException(WrongTypeString);

            items.Add(item);
        }

        internal void RemoveItem(CfgDescriptionAttributeEnumItem<E> item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (!item.IsCfgType(CfgTypeMask.Enum))
                throw new ArgumentException(WrongTypeString);

            // Removing an item that is not in the list leaves the list unchanged.
            items.Remove(item);
        }
        #endregion
    }

}
