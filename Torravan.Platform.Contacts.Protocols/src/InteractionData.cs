/*
 * Holds one interaction returned in a list: a contact index, a string id and a list of attributes.
 * Properties map to private fields, and ToString prints each value that is set, with the attribute
 * list indented one level deeper.
 */
#pragma warning disable 1591
using System;
using System.Text;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	[Serializable]
	public class InteractionData : AbstractPrintable
	{
	
		public InteractionData()  : base()
		{
		}
		
		[XmlSerializable]
		public NullableInt ContactIndex
		{
			get { return contactIndex; }
			set { contactIndex = value; }
		}

		/// <summary>
		/// This Id is a string and belongs to the data item; it is not the integer Id that the
		/// message classes override.
		/// </summary>
		[XmlSerializable]
		public String Id
		{
			get { return id; }
			set { id = value; }
		}

		[XmlSerializable]
		public InteractionAttributeList Attributes
		{
			get { return attribute; }
			set { attribute = value; }
		}

		#region ToString()
		public override string ToString()
		{
			return ToString(0);
		}
		
		public override string ToString(int ident)
		{
			StringBuilder retValue = new StringBuilder();
			retValue.Append("\n");
			StringBuilder indentBuilder = ToStringHelper.CreateIndentBuffer(ident);
			if  (this.contactIndex != null)
			{
				retValue.AppendFormat("{0}ContactIndex={1}\n",  indentBuilder, this.contactIndex.ToString());
			}
			if  (this.id != null)
			{
				retValue.AppendFormat("{0}Id={1}\n",  indentBuilder, this.id.ToString());
			}
			if  (this.attribute != null)
			{
				// The Attributes property is printed under the label Attribute, taken from its
				// backing field attribute.
				retValue.AppendFormat("{0}Attribute={1}\n",  indentBuilder, this.attribute.ToString(ident+1));
			}
			return retValue.ToString();
		}
		#endregion


		NullableInt contactIndex;
		String id;
		InteractionAttributeList attribute;

	}
}
