/*
 * Describes attributes to delete (a name and a list of ids) as a serializable printable record
 * whose properties are marked for XML serialization. ToString() delegates to ToString(int) with
 * indent zero. That method emits a leading newline, then one Name=value line per non-null field at
 * the given indent.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	[Serializable]
	public class DeleteAttributesInfo: AbstractPrintable		
	{
		private string attrName;
		private StringList attrId;

		[XmlSerializable]
		public string AttrName
		{
			get { return attrName; }
			set { attrName = value; }
		}

		[XmlSerializable]
		public StringList AttrId
		{
			get { return attrId; }
			set { attrId = value; }
		}

        #region ToString

        /// <summary>
        ///  Generates String representation of Object 
        /// </summary>
        public override String ToString()
        {
            return ToString(0);
        }
        /// <summary>
        ///  Generates String representation of Object 
        /// </summary>
        /// <param name="ident">Ident for this level of structure</param>
    
        public override String ToString(int ident)
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");
			StringBuilder sbLocalIndent = ToStringHelper.CreateIndentBuffer(ident);
			
		   // Null fields produce no line, so an instance with both fields null prints as a lone
		   // newline.
		   if (attrName != null)
			   sb.AppendFormat("{0}AttrName={1}\n", sbLocalIndent, attrName.ToString());
		   

		   // The id list is printed with its parameterless ToString, so no indent level is passed
		   // down to it.
		   if (attrId != null)
			   sb.AppendFormat("{0}AttrId={1}\n", sbLocalIndent, attrId.ToString());
		   
		
            return sb.ToString();
        }       
        #endregion
   }
}
