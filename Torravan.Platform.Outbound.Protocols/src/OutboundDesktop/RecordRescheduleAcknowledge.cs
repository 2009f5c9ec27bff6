using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
#region Using directives

using Torravan.Platform.Commons.Protocols.Internal;

#endregion



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// RecordRescheduleAcknowledge structure, description:
    /// </summary>
    [Serializable]
    public class RecordRescheduleAcknowledge
	{
		/// <summary>
		/// Auxiliary ID of the Outbound Contact Server application
		/// </summary>
		private NullableInt gSW_APPLICATION_ID;
		/// <summary>
		/// Name of the campaign that the requested record belongs to
		/// </summary>
		private string gSW_CAMPAIGN_NAME;
		/// <summary>
		/// Name of the calling list that contains the record
		/// </summary>
		private string gSW_CALLING_LIST;
		/// <summary>
		/// Record handle is used to refer the record in requests of this type
		/// </summary>
		private NullableInt gSW_RECORD_HANDLE;
		/// <summary>
		/// Attempt time, described on its property as UTC seconds; null means it is not set and it
		/// is not printed.
		/// </summary>
		private NullableDateTime gSW_DATE_TIME;
		/// <summary>
		/// Callback type has no description; null leaves it out of both text and, depending on the
		/// serializer, the message.
		/// </summary>
		private NullableCallbackType gSW_CALLBACK_TYPE;
		/// <summary>
		/// Additional keys beyond the named fields; may be null.
		/// </summary>
		private KeyValueCollection OtherFields_;


		/// <summary>
		/// GSW_APPLICATION_ID
		///
		/// Description: Auxiliary ID of the Outbound Contact Server application
		/// </summary>
		[XmlSerializable("GSW_APPLICATION_ID")]
		public NullableInt ApplicationId
		{
			get { return gSW_APPLICATION_ID; }
			set { gSW_APPLICATION_ID = value; }
		}

		/// <summary>
		/// GSW_CAMPAIGN_NAME
		///
		/// Description: Name of the campaign that the requested record belongs to
		/// </summary>
		[XmlSerializable("GSW_CAMPAIGN_NAME")]
		public string CampaignName
		{
			get { return gSW_CAMPAIGN_NAME; }
			set { gSW_CAMPAIGN_NAME = value; }
		}

		/// <summary>
		/// GSW_CALLING_LIST
		///
		/// Description: Name of the calling list that contains the record
		/// </summary>
		[XmlSerializable("GSW_CALLING_LIST")]
		public string CallingList
		{
			get { return gSW_CALLING_LIST; }
			set { gSW_CALLING_LIST = value; }
		}

		/// <summary>
		/// GSW_RECORD_HANDLE
		///
		/// Description: Record handle is used to refer the record in requests of this type
		/// </summary>
		[XmlSerializable("GSW_RECORD_HANDLE")]
		public NullableInt RecordHandle
		{
			get { return gSW_RECORD_HANDLE; }
			set { gSW_RECORD_HANDLE = value; }
		}

		/// <summary>
		/// GSW_DATE_TIME
		///
		/// Description: Call attempt time in UTC seconds
		/// </summary>
		[XmlSerializable("GSW_DATE_TIME")]
		public NullableDateTime DateTime
		{
			get { return gSW_DATE_TIME; }
			set { gSW_DATE_TIME = value; }
		}

		/// <summary>
		/// GSW_CALLBACK_TYPE
		///
		/// </summary>
		[XmlSerializable("GSW_CALLBACK_TYPE")]
		public NullableCallbackType CallbackType
		{
			get { return gSW_CALLBACK_TYPE; }
			set { gSW_CALLBACK_TYPE = value; }
		}

		/// <summary>
		/// Serialized under the key OtherFields rather than a GSW_ name.
		/// </summary>
		[XmlSerializable("OtherFields")]
		public KeyValueCollection OtherFields
		{
			get { return OtherFields_; }
			set { OtherFields_ = value; }
		}


		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public override string ToString()
		{
			// Indent level zero; use the overload to nest within another object's dump.
			return ToString(0);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public string ToString(int ident)
		{
			var sb = new StringBuilder();
			// Newline first so the block starts on its own line when embedded.
			sb.Append("\n");
			var identBuffer = ToStringHelper.CreateIndentBuffer(ident);

			sb.Append("RecordRescheduleAcknowledge properties:\n");
			if (gSW_APPLICATION_ID != null)
			{
				sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", identBuffer, gSW_APPLICATION_ID.ToString());
			}
			if (gSW_CAMPAIGN_NAME != null)
			{
				sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", identBuffer, gSW_CAMPAIGN_NAME.ToString());
			}
			if (gSW_CALLING_LIST != null)
			{
				sb.AppendFormat("{0}GSW_CALLING_LIST={1}\n", identBuffer, gSW_CALLING_LIST.ToString());
			}
			if (gSW_RECORD_HANDLE != null)
			{
				sb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n", identBuffer, gSW_RECORD_HANDLE.ToString());
			}
			// The date is shown through its own ToString, so its text form is decided by
			// NullableDateTime, not here.
			if (gSW_DATE_TIME != null)
			{
				sb.AppendFormat("{0}GSW_DATE_TIME={1}\n", identBuffer, gSW_DATE_TIME.ToString());
			}
			if (gSW_CALLBACK_TYPE != null)
			{
				sb.AppendFormat("{0}GSW_CALLBACK_TYPE={1}\n", identBuffer, gSW_CALLBACK_TYPE.ToString());
			}
			// Printed without indent or closing newline, so it differs from the lines above it.
			if (OtherFields != null)
			{
				sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
			}

			return sb.ToString();
		}

	}
}
