/*
 * Holds one interaction entry (an optional index, an id string and a list of attributes) as a
 * serializable printable record, with each property marked for XML serialization. Text output goes
 * through ToString(int), which the parameterless overload calls with indent zero. That method
 * nests the attribute list one indent level deeper.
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
	public class ContactInteraction: AbstractPrintable		
	{
		private NullableInt index;
		private string interactionId;
		private InteractionAttributeList interactionAttributes;

		[XmlSerializable]
		public NullableInt InteractionIndex
		{
			get { return index; }
			set { index = value; }
		}

		[XmlSerializable]
		public string InteractionId
		{
			get { return interactionId; }
			set { interactionId = value; }
		}

		[XmlSerializable]
		public InteractionAttributeList InteractionAttributes
		{
			get { return interactionAttributes; }
			set { interactionAttributes = value; }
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
			// The output always starts with a newline, so an instance with all three fields null
			// prints as just that newline.
			sb.Append("\n");
			StringBuilder sbLocalIndent = ToStringHelper.CreateIndentBuffer(ident);
			
		   // Each field is printed only when non-null, and the label written is Index, not the
		   // property name InteractionIndex. With index 3 and id "a", the result is a newline,
		   // then the indent plus Index=3, then the indent plus InteractionId=a, each line ending
		   // in a newline.
		   if (index != null)
			   sb.AppendFormat("{0}Index={1}\n", sbLocalIndent, index.ToString());
		   

		   if (interactionId != null)
			   sb.AppendFormat("{0}InteractionId={1}\n", sbLocalIndent, interactionId.ToString());
		   

		   // The attribute list receives ident+1, so its own lines are indented one level below
		   // this object's.
		   if (interactionAttributes != null)
			   sb.AppendFormat("{0}InteractionAttributes={1}\n", sbLocalIndent, interactionAttributes.ToString(ident+1));
		   
		
            return sb.ToString();
        }       
        #endregion
   }
}
