using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
#region Using directives

using Torravan.Platform.Commons.Protocols.Internal;

#endregion



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// ScheduledRecordRescheduleAcknowledge structure, description:
    /// </summary>
    [Serializable]
    public class ScheduledRecordRescheduleAcknowledge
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
		/// Attempt time, described on its property as UTC seconds; printed only when set.
		/// </summary>
		private NullableDateTime gSW_DATE_TIME;
		/// <summary>
		/// Callback type has no description; null leaves it out of the text form.
		/// </summary>
		private NullableCallbackType gSW_CALLBACK_TYPE;
		/// <summary>
		/// Extra keys beyond the named fields; null means none.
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
		/// Serialized under the key OtherFields alongside the GSW_ keys.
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
			// Prints at indent zero; nested callers pass their level to the overload.
			return ToString(0);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public string ToString(int ident)
		{
			var sb = new StringBuilder();
			// Leading newline separates this block from a parent's label.
			sb.Append("\n");
			var identBuffer = ToStringHelper.CreateIndentBuffer(ident);

			sb.Append("ScheduledRecordRescheduleAcknowledge properties:\n");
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
			// Date and callback type follow the record fields, matching declaration order; each is
			// skipped when null.
			if (gSW_DATE_TIME != null)
			{
				sb.AppendFormat("{0}GSW_DATE_TIME={1}\n", identBuffer, gSW_DATE_TIME.ToString());
			}
			if (gSW_CALLBACK_TYPE != null)
			{
				sb.AppendFormat("{0}GSW_CALLBACK_TYPE={1}\n", identBuffer, gSW_CALLBACK_TYPE.ToString());
			}
			// No indent and no trailing newline here, unlike every named field.
			if (OtherFields != null)
			{
				sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
			}

			return sb.ToString();
		}

	}
}
