/*
 * Describes one string attribute of a configuration class, built from its XML description element.
 * The optional default comes from the element's default attribute. GetPrimitiveValue reads the
 * attribute's value from a class element and falls back to that default when the value is absent.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// This is the Description of a single property of a <seealso cref="CfgDescriptionClass"/>
    /// </summary>
    public sealed class CfgDescriptionAttributeString : CfgDescriptionAttributePrimitive<string>
    {
        #region private instance field
        private string @default;
        #endregion

        #region real non-public constructor

        /// <summary>
        /// The name, mapping and libid attributes must exist, since their Value is read directly.
        /// The key flag is true only for the exact text "yes". minVersion is parsed with int.Parse
        /// and is 0 when absent.
        /// </summary>
        internal CfgDescriptionAttributeString(CfgDescriptionClass parent, XElement attrInfo,
            int index)
            : base(
            parent,
            attrInfo.Attribute("name").Value,
            attrInfo.Attribute("mapping").Value,
            attrInfo.Attribute("libid").Value,
            "change", // default
            attrInfo.Attribute("key") != null? (attrInfo.Attribute("key").Value.Equals("yes") ? true : false):false,
            index, 
            attrInfo.Attribute("minVersion")!=null?int.Parse(attrInfo.Attribute("minVersion").Value):0)
        {
            // A missing default attribute leaves null, meaning no default. An empty default
            // attribute gives a real default of "".
            @default = (attrInfo.Attribute("default") != null)
                                    ? attrInfo.Attribute("default").Value
                                    : null;
        }
        #endregion
        #region override HasDefaultValue

        public override bool HasDefaultValue
        {
            get { return @default != null; }
        }

        public override string DefaultValue
        {
            // Throws NotSupportedException when no default was given; GenericDefaultValue returns
            // null in that case instead.
            get { if (@default == null)
                  throw new NotSupportedException(NoDefaultValueString);
                return @default;
            }

            internal set { @default = value; }
        }

        public override string GenericDefaultValue
        {
            get { return HasDefaultValue ? DefaultValue : null; }
        }

        #endregion

        #region public instance method

        public override string GetPrimitiveValue(XElement parentClass)
        {
            string attributeValue = getValueXAttributeValue(parentClass);
            // Only a null value triggers the fallback, so an empty string is returned as is.
            // Without a default, a missing value yields null.
            return (attributeValue == null) ? GenericDefaultValue : attributeValue;
        }
        #endregion

        #region inherited category* methods

        protected internal override void setTypeMask()
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.String;
        }

        #endregion
    }

}
