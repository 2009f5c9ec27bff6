/*
 * Holds the cobrowse attribute VisitedURL, a DateTimeList behind a plain XmlSerializable property.
 * ToString appends "VisitedURL=" and the list's own text after a leading newline when the list is
 * non-null. When the list is null, ToString returns only the newline.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;


namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	[Serializable]
	public class CoBrowseEntityAttributes : BaseEntityAttributes, INullableAttributes, INullableAttributesEx

	{
		/// <summary>
		/// Returns the manager's record, the same object that the NullManager interface property
		/// exposes.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}


		private DateTimeList VisitedURL_;

		[XmlSerializable ]
		public DateTimeList VisitedURL
		{
			get { return VisitedURL_; }
			// The setter only stores the list.
			set { VisitedURL_= value; }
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
			if (VisitedURL != null)
			  sb.AppendFormat("VisitedURL={0}", VisitedURL.ToString());
		  return sb.ToString();
		}
		
		private NullAttributesManager nullManager = new NullAttributesManager();
		
	}
}
