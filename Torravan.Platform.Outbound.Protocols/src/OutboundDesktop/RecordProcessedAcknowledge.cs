using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
#region Using directives

using Torravan.Platform.Commons.Protocols.Internal;

#endregion



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// RecordProcessedAcknowledge structure, description:
    /// </summary>
    [Serializable]
    public class RecordProcessedAcknowledge
	{
		/// <summary>
		/// Treatment for the record. This value is optional. If it is specified, Treatment request is sent to Outbound Contact Server to assign the treatment for the record
		/// </summary>
		private NullableTreatment gSW_TREATMENT;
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
		/// The GSW_RECORD_HANDLE key is used to refer to the record in requests of this type
		/// </summary>
		private NullableInt gSW_RECORD_HANDLE;
		/// <summary>
		/// Extra keys not covered by the named fields; may be null and is then left out of the text
		/// form.
		/// </summary>
		private KeyValueCollection OtherFields_;


		/// <summary>
		/// GSW_TREATMENT
		///
		/// Description: Treatment for the record. This value is optional. If it is specified, Treatment request is sent to Outbound Contact Server to assign the treatment for the record
		/// </summary>
		[XmlSerializable("GSW_TREATMENT")]
		public NullableTreatment Treatment
		{
			get { return gSW_TREATMENT; }
			set { gSW_TREATMENT = value; }
		}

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
		/// Description: The GSW_RECORD_HANDLE key is used to refer to the record in requests of this type
		/// </summary>
		[XmlSerializable("GSW_RECORD_HANDLE")]
		public NullableInt RecordHandle
		{
			get { return gSW_RECORD_HANDLE; }
			set { gSW_RECORD_HANDLE = value; }
		}

		/// <summary>
		/// Carries the serialized key OtherFields alongside the GSW_ keys.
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
			// Delegates with indent zero; nested callers should use the overload with their own
			// level.
			return ToString(0);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public string ToString(int ident)
		{
			var sb = new StringBuilder();
			// Leading newline separates this dump from any label a parent writes before it.
			sb.Append("\n");
			var identBuffer = ToStringHelper.CreateIndentBuffer(ident);

			sb.Append("RecordProcessedAcknowledge properties:\n");
			// Treatment is listed first, matching field order; it is optional and only printed
			// when set, so its absence does not show as an empty line.
			if (gSW_TREATMENT != null)
			{
				sb.AppendFormat("{0}GSW_TREATMENT={1}\n", identBuffer, gSW_TREATMENT.ToString());
			}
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
			// Unlike the named fields, this line gets no indent and no trailing newline, so text
			// appended afterwards continues on the same line.
			if (OtherFields != null)
			{
				sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
			}

			return sb.ToString();
		}

	}
}
