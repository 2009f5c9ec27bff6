using System;
using System.Text;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// 	ContactInfo
    /// </summary>
	[Serializable]
	public class Contact : AbstractPrintable
	{
        private String id;
        private NullableInt index;
        private ContactAttributeList contactAttributesList;

        /// <summary>
        /// Unique identifier of the contact
        /// </summary>
        [XmlSerializable]
        public String Id
        {
            get  { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Sequential number of  contact that returning the contact index can be useful when using the searching and sorting features
        /// </summary>
        [XmlSerializable]
        public NullableInt Index
        {
            get  { return index; }
            set { index = value; }
        }

        /// <summary>
        /// List of attributes that are associated with the contact.
        /// </summary>
        [XmlSerializable]
        public ContactAttributeList ContactAttributesList
        {
            get  { return contactAttributesList; }
            set { contactAttributesList = value; }
        }

        public override String ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// Each line is indented to the given level and the attribute list is printed one level
        /// deeper, so nested output lines up.
        /// </summary>
        public override string ToString(Int32 ident)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\n");
            StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);
            // Null fields are skipped, so an empty contact prints as a single newline.
            if (id != null)
            {
                strBuilder.AppendFormat("{0}Id={1}\n", indentBuffer, id.ToString());
            }
            if (index != null)
            {
                strBuilder.AppendFormat("{0}Index={1}\n", indentBuffer, index.ToString());
            }
            if (contactAttributesList != null)
            {
                // The list prints itself with ident + 1 so that its entries sit under this
                // contact.
                strBuilder.AppendFormat("{0}ContactAttributesList={1}\n", indentBuffer, contactAttributesList.ToString(ident + 1));
            }
            return strBuilder.ToString();
        }

    }
}
