/*
 * Describes one field of a search index: its name and whether it is searchable and stored. Values
 * are kept in private fields, and ToString builds a text form listing only the fields that are
 * set.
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
	public class FieldData : AbstractPrintable
	{
	
		public FieldData()  : base()
		{
		}
		
		[XmlSerializable]
		public String FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		[XmlSerializable]
		public NullableBool IsSearchable
		{
			get { return isSearchable; }
			set { isSearchable = value; }
		}

		[XmlSerializable]
		public NullableBool IsStored
		{
			get { return isStored; }
			set { isStored = value; }
		}

		#region ToString()
		public override string ToString()
		{
			return ToString(0);
		}
		
		/// <summary>
		/// Begins with a newline, then writes an indented Name=value line for each non-null field
		/// in the order name, searchable, stored. A FieldData with nothing set prints just the
		/// newline.
		/// </summary>
		public override string ToString(int ident)
		{
			StringBuilder retValue = new StringBuilder();
			retValue.Append("\n");
			StringBuilder indentBuilder = ToStringHelper.CreateIndentBuffer(ident);
			if  (this.fieldName != null)
			{
				retValue.AppendFormat("{0}FieldName={1}\n",  indentBuilder, this.fieldName.ToString());
			}
			// A null NullableBool is skipped entirely rather than printed as false.
			if  (this.isSearchable != null)
			{
				retValue.AppendFormat("{0}IsSearchable={1}\n",  indentBuilder, this.isSearchable.ToString());
			}
			if  (this.isStored != null)
			{
				retValue.AppendFormat("{0}IsStored={1}\n",  indentBuilder, this.isStored.ToString());
			}
			return retValue.ToString();
		}
		#endregion


		String fieldName;
		NullableBool isSearchable;
		NullableBool isStored;

	}
}
