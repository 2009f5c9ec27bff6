/*
 * Holds the details of one merge (merge id, description, source and destination contact ids,
 * reason and an optional merge date) as a serializable printable record. Unlike the message
 * classes, it keeps values in private fields behind XML-serializable properties. ToString() passes
 * indent zero to ToString(int). That method writes a leading newline and then one Name=value line
 * per non-null field in declaration order, all at the same indent.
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
	public class MergeDataDetails: AbstractPrintable		
	{
		private string mergeId;
		private string description;
		private string sourceContactId;
		private string destinationContactId;
		private string reason;
		/// <summary>
		/// The date is a nullable wrapper, so a merge without a date keeps null here and is left
		/// out of the text output.
		/// </summary>
		private NullableDateTime mergeDate;

		[XmlSerializable]
		public string MergeId
		{
			get { return mergeId; }
			set { mergeId = value; }
		}

		[XmlSerializable]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		[XmlSerializable]
		public string SourceContactId
		{
			get { return sourceContactId; }
			set { sourceContactId = value; }
		}

		[XmlSerializable]
		public string DestinationContactId
		{
			get { return destinationContactId; }
			set { destinationContactId = value; }
		}

		[XmlSerializable]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		[XmlSerializable]
		public NullableDateTime MergeDate
		{
			get { return mergeDate; }
			set { mergeDate = value; }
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
			
		   // With mergeId "m1" and reason "dup" set and the rest null, the result is a newline,
		   // then the indent with MergeId=m1, then the indent with Reason=dup, each ended by a
		   // newline.
		   if (mergeId != null)
			   sb.AppendFormat("{0}MergeId={1}\n", sbLocalIndent, mergeId.ToString());
		   

		   if (description != null)
			   sb.AppendFormat("{0}Description={1}\n", sbLocalIndent, description.ToString());
		   

		   if (sourceContactId != null)
			   sb.AppendFormat("{0}SourceContactId={1}\n", sbLocalIndent, sourceContactId.ToString());
		   

		   if (destinationContactId != null)
			   sb.AppendFormat("{0}DestinationContactId={1}\n", sbLocalIndent, destinationContactId.ToString());
		   

		   if (reason != null)
			   sb.AppendFormat("{0}Reason={1}\n", sbLocalIndent, reason.ToString());
		   

		   // The date is printed through the wrapper's own ToString, so its text format comes from
		   // that type.
		   if (mergeDate != null)
			   sb.AppendFormat("{0}MergeDate={1}\n", sbLocalIndent, mergeDate.ToString());
		   
		
            return sb.ToString();
        }       
        #endregion
   }
}
