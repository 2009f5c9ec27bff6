/*
 * Pairs an attribute name with an AttributesInfoList, and both are exposed for XML serialization.
 * The text form follows the same pattern as Attribute. ToString() asks for indent level 0.
 * ToString(ident) writes a leading newline, then a line for each non-null field.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// 	AttributesHeader structure
    /// </summary>
	[Serializable]
	public class AttributesHeader : AbstractPrintable
	{
        private String attrName;
        /// <summary>
        /// Stays null until assigned, and ToString(ident) then omits the list entirely.
        /// </summary>
        private AttributesInfoList attributesInfoList;

        /// <summary>
        /// 	Set the attribute names that contain a list of attributes for the contact attributes specified when requesting to retrieve contact attribute information.
        /// </summary>
        [XmlSerializable]
        public String AttrName
        {
            get { return attrName; }
            set { attrName = value; }
        }

        /// <summary>
        /// List of AttributesInfo..
        /// </summary>
        [XmlSerializable]
        public AttributesInfoList AttributesInfoList
        {
            get { return attributesInfoList; }
            set { attributesInfoList = value; }
        }


        public override string ToString()
        {
            return ToString(0);
        }

        public override string ToString(Int32 ident)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\n");
            // One indent buffer, built from ident, prefixes both top-level lines.
            StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);
            if (attrName != null)
            {
                strBuilder.AppendFormat("{0}AttrName={1}\n", indentBuffer, attrName.ToString());
            }
            if (attributesInfoList != null)
            {
                // Passing ident + 1 lets the list lay out its entries one level deeper than the
                // AttrName line.
                strBuilder.AppendFormat("{0}AttributesInfoList={1}\n", indentBuffer, attributesInfoList.ToString(ident + 1));
            }
            return strBuilder.ToString();
        }

    }
}
