/*
 * Holds one contact attribute as a name paired with a KeyValueObject value, both exposed as
 * XML-serializable properties, and renders them as indented text. ToString() forwards to
 * ToString(0). ToString(ident) opens with a newline, adds a "Field=value" line for each field that
 * is set, and indents those lines using ToStringHelper.CreateIndentBuffer.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// 	AttributeInfo
    /// </summary>
	[Serializable]
	public class Attribute : AbstractPrintable
	{
        private String attributeName;
        private KeyValueObject attributeValue;

        /// <summary>
        /// 	(depends on the targetType field value) Business attribute name that exist in the Universal Contact Server configuration
        /// </summary>
        [XmlSerializable]
        public String AttributeName
        {
            get { return attributeName; }
            set { attributeName = value; }
        }

        /// <summary>
        /// 	Information about the attribute value.
        /// </summary>
        [XmlSerializable]
        public KeyValueObject AttributeValue
        {
            get { return attributeValue; }
            set { attributeValue = value; }
        }


        public override string ToString()
        {
            return ToString(0);
        }

        public override string ToString(Int32 ident)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\n");
            StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);
            // Null fields are left out, not printed as empty, so an instance with neither field
            // set renders as just "\n".
            if (attributeName != null)
            {
                strBuilder.AppendFormat("{0}AttributeName={1}\n", indentBuffer, attributeName.ToString());
            }
            if (attributeValue != null)
            {
                // The value gets ident + 1, so its own lines print one indent level deeper than
                // AttributeName.
                strBuilder.AppendFormat("{0}AttributeValue={1}\n", indentBuffer, attributeValue.ToString(ident + 1));
            }
            return strBuilder.ToString();
        }

    }
}
