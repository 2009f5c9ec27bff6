using System;
using System.Text;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// 	AttributesInfo structure
    /// </summary>
	[Serializable]
	public class AttributesInfo : AbstractPrintable
	{
        /// <summary>
        /// Holds the per-entry data of a possibly multi-valued attribute.
        /// </summary>
        private NullableInt attrIndex;
        private String attrId;
        private StringBinary attrValue;
        private String mimeType;
        private String description;

        /// <summary>
        /// 	Set the attribute index. Attributes are stored in a List. When this field is returned with a list of attribute information, the number that accompanies this value is the index of this entry in the list.
        /// </summary>
        [XmlSerializable]
        public NullableInt AttrIndex
        {
            // Position of this entry within the attribute's list, so the entries can be told apart
            // under one name.
            get  { return attrIndex; }
            set { attrIndex = value; }
        }

        /// <summary>
        /// 	Set the attribute ID.
        /// </summary>
        [XmlSerializable]
        public String AttrId
        {
            get  { return attrId; }
            set { attrId = value; }
        }

        /// <summary>
        /// 	Set the attribute value. The byte array contains the attribute value.
        /// </summary>
        [XmlSerializable]
        public StringBinary AttrValue
        {
            // Binary-capable value; MimeType describes how to read it.
            get  { return attrValue; }
            set { attrValue = value; }
        }

        /// <summary>
        /// 	Specifies the value of the external service object, if one is defined; or the MIME associated with the binary content.
        /// </summary>
        [XmlSerializable]
        public String MimeType
        {
            get  { return mimeType; }
            set { mimeType = value; }
        }

        /// <summary>
        /// 	This field contains a description of the attribute.
        /// </summary>
        [XmlSerializable]
        public String Description
        {
            get  { return description; }
            set { description = value; }
        }

        public override String ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// Prints only the fields that are set, one per line, with the binary value nested one
        /// level deeper.
        /// </summary>
        public override string ToString(Int32 ident)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\n");
            StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);
            if (attrIndex != null)
            {
                strBuilder.AppendFormat("{0}AttrIndex={1}\n", indentBuffer, attrIndex.ToString());
            }
            if (attrId != null)
            {
                strBuilder.AppendFormat("{0}AttrId={1}\n", indentBuffer, attrId.ToString());
            }
            if (attrValue != null)
            {
                strBuilder.AppendFormat("{0}AttrValue={1}\n", indentBuffer, attrValue.ToString(ident + 1));
            }
            if (mimeType != null)
            {
                strBuilder.AppendFormat("{0}MimeType={1}\n", indentBuffer, mimeType.ToString());
            }
            if (description != null)
            {
                strBuilder.AppendFormat("{0}Description={1}\n", indentBuffer, description.ToString());
            }
            return strBuilder.ToString();
        }

    }
}
