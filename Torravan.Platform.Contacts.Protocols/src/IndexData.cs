/*
 * Describes a search index by name and description, plus a list of its field descriptions.
 * Properties read and write private fields, and ToString prints the ones that are set, nesting the
 * field list one indent level deeper.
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
	public class IndexData : AbstractPrintable
	{
	
		public IndexData()  : base()
		{
		}
		
		[XmlSerializable]
		public String IndexName
		{
			get { return indexName; }
			set { indexName = value; }
		}

		[XmlSerializable]
		public String Description
		{
			get { return description; }
			set { description = value; }
		}

		[XmlSerializable]
		public FieldDataList Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		#region ToString()
		public override string ToString()
		{
			return ToString(0);
		}
		
		/// <summary>
		/// Output begins with a newline; each non-null member adds an indented Name=value line, and
		/// null members are omitted.
		/// </summary>
		public override string ToString(int ident)
		{
			StringBuilder retValue = new StringBuilder();
			retValue.Append("\n");
			StringBuilder indentBuilder = ToStringHelper.CreateIndentBuffer(ident);
			if  (this.indexName != null)
			{
				retValue.AppendFormat("{0}IndexName={1}\n",  indentBuilder, this.indexName.ToString());
			}
			if  (this.description != null)
			{
				retValue.AppendFormat("{0}Description={1}\n",  indentBuilder, this.description.ToString());
			}
			if  (this.fields != null)
			{
				// Passing ident+1 makes the list render its entries one level deeper, so at level
				// 0 the fields print at level 1.
				retValue.AppendFormat("{0}Fields={1}\n",  indentBuilder, this.fields.ToString(ident+1));
			}
			return retValue.ToString();
		}
		#endregion


		String indexName;
		String description;
		FieldDataList fields;

	}
}
