/*
 * Describes one literal of a configuration enum of CLR type E as an integer attribute whose
 * default is the literal's own value. CfgDescriptionEnum.LoadItems creates these through
 * reflection and sets the enum description, name, default value and index. The Enum flag added to
 * the type mask is what CfgDescriptionEnum.AddItem checks before accepting an item.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// This is the Description of a single property of a <seealso cref="CfgDescriptionClass"/>
    /// </summary>
    public sealed class CfgDescriptionAttributeEnumItem<E> : CfgDescriptionAttributeInteger
    {
        #region private instance field

        private E enumDefault;
        private CfgDescriptionEnum<E> enumDescription;

        #endregion

        #region real non-public constructor

        internal CfgDescriptionAttributeEnumItem()
            : base(null, null, null, null, false, -99, 0, 360)
        {
        }
        #endregion

        #region public instance property

        public E DefaultEnumValue
        {
            get
            {
                if (!HasDefaultValue)
                    throw new NotSupportedException(NoDefaultValueString);
                return enumDefault;
            }

            internal set
            {
                // Mirrors the enum value as an Int32 into the inherited integer default, which
                // CfgDescriptionEnum.LoadLocales compares with dwID values.
                enumDefault = value;
                DefaultValue = Convert.ToInt32(value);
            }
        }

        public E GenericEnumDefaultValue
        {
            // Returns the stored value without the HasDefaultValue check that DefaultEnumValue
            // makes.
            get { return enumDefault; }
        }

        public CfgDescriptionEnum<E> EnumDescription
        {
            get { return enumDescription; }
            internal set { enumDescription = value; }
        }

        #endregion

        #region public instance method

        public E GetEnumValue(XElement parentElement)
        {
            string parentElementValue = getValueXAttributeValue(parentElement);
            // A non-empty value is parsed by Enum.Parse, which accepts a literal name or numeric
            // text and throws for unknown names. A missing or empty value falls back to
            // DefaultEnumValue, which throws when no default is set.
            if (!string.IsNullOrEmpty(parentElementValue))
            {
                return (E)Enum.Parse(typeof(E), parentElementValue);
            }
            return DefaultEnumValue;
        }
        #endregion

        #region inherited category* methods


        protected internal override void setTypeMask()
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Enum;
        }

        #endregion
    }
}
