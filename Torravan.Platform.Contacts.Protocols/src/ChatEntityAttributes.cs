/*
 * Carries the two dates of a chat interaction, established and released. Each setter stores the
 * value and reports to its own NullAttributesManager whether it was null. ToString prints a set
 * date, prints "<null>" for a date the manager reports as null, and leaves out a date never
 * assigned.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;


namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	[Serializable]
	public class ChatEntityAttributes : BaseEntityAttributes, INullableAttributes, INullableAttributesEx

	{
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}


		private NullableDateTime establishedDate;
		private NullableDateTime releasedDate;

	
		[XmlSerializable ]
		public NullableDateTime EstablishedDate
		{
			get { return establishedDate; }
			set
			{
			  establishedDate = value;
			  // This name must match the one ToString queries, or an explicit null would print as
			  // if never set.
			  nullManager.SetValueFor("EstablishedDate", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableDateTime ReleasedDate
		{
			get { return releasedDate; }
			set
			{
			  releasedDate = value;
			  nullManager.SetValueFor("ReleasedDate", value == null);
			}
		}
	

		public override string ToString()
		{
		  return ToString(0);
		}

		public override string ToString(int ident)
		{
		  System.Text.StringBuilder sb = new System.Text.StringBuilder();
		  sb.Append("\n");
		  System.Text.StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			// If neither date was ever assigned, the result is just the leading newline.
			if (establishedDate != null)
			  sb.AppendFormat("{0}EstablishedDate={1}\n", indent, establishedDate);
			else if (nullManager.IsNull("EstablishedDate"))
			  sb.AppendFormat("{0}EstablishedDate={1}\n", indent, "<null>");
			if (releasedDate != null)
			  sb.AppendFormat("{0}ReleasedDate={1}\n", indent, releasedDate);
			else if (nullManager.IsNull("ReleasedDate"))
			  sb.AppendFormat("{0}ReleasedDate={1}\n", indent, "<null>");
		  return sb.ToString();
		}
		
		private NullAttributesManager nullManager = new NullAttributesManager();
		
	}
}
