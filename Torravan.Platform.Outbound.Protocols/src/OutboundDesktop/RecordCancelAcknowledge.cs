using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
#region Using directives

using Torravan.Platform.Commons.Protocols.Internal;

#endregion



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// RecordCancelAcknowledge structure, description:
    /// </summary>
    [Serializable]
    public class RecordCancelAcknowledge
	{
		/// <summary>
		/// This value is optional. If it is specified, the Call Results and Attempts counter is updated according to these values
		/// </summary>
		private string gSW_PHONE;
		/// <summary>
		/// This value is optional. If it is specified, the specified chain attribute is assigned to the record
		/// </summary>
		private NullableChainAttribute gSW_CHAIN_ATTR;
		/// <summary>
		/// The message field has no description of its own; like the others it may be null and is
		/// then left out of the text form.
		/// </summary>
		private string gSW_MESSAGE;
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
		/// Extra keys beyond the named fields; null means none.
		/// </summary>
		private KeyValueCollection OtherFields_;


		/// <summary>
		/// GSW_PHONE
		///
		/// Description: This value is optional. If it is specified, the Call Results and Attempts counter is updated according to these values
		/// </summary>
		[XmlSerializable("GSW_PHONE")]
		public string Phone
		{
			get { return gSW_PHONE; }
			set { gSW_PHONE = value; }
		}

		/// <summary>
		/// GSW_CHAIN_ATTR
		///
		/// Description: This value is optional. If it is specified, the specified chain attribute is assigned to the record
		/// </summary>
		[XmlSerializable("GSW_CHAIN_ATTR")]
		public NullableChainAttribute ChainAttr
		{
			get { return gSW_CHAIN_ATTR; }
			set { gSW_CHAIN_ATTR = value; }
		}

		/// <summary>
		/// GSW_MESSAGE
		///
		/// </summary>
		[XmlSerializable("GSW_MESSAGE")]
		public string Message
		{
			get { return gSW_MESSAGE; }
			set { gSW_MESSAGE = value; }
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
		/// Description: Record handle is used to refer the record in requests of this type
		/// </summary>
		[XmlSerializable("GSW_RECORD_HANDLE")]
		public NullableInt RecordHandle
		{
			get { return gSW_RECORD_HANDLE; }
			set { gSW_RECORD_HANDLE = value; }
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
			// Prints at indent zero; nested output needs the overload with a caller-supplied
			// level.
			return ToString(0);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public string ToString(int ident)
		{
			var sb = new StringBuilder();
			// Leading newline keeps the block on its own line when appended after a parent's
			// label.
			sb.Append("\n");
			var identBuffer = ToStringHelper.CreateIndentBuffer(ident);

			sb.Append("RecordCancelAcknowledge properties:\n");
			// Phone and chain attribute are optional; when null they are skipped, so the dump
			// shows only what was set, in field order.
			if (gSW_PHONE != null)
			{
				sb.AppendFormat("{0}GSW_PHONE={1}\n", identBuffer, gSW_PHONE.ToString());
			}
			if (gSW_CHAIN_ATTR != null)
			{
				sb.AppendFormat("{0}GSW_CHAIN_ATTR={1}\n", identBuffer, gSW_CHAIN_ATTR.ToString());
			}
			// Message is printed verbatim; any newline inside it will break the
			// one-property-per-line layout.
			if (gSW_MESSAGE != null)
			{
				sb.AppendFormat("{0}GSW_MESSAGE={1}\n", identBuffer, gSW_MESSAGE.ToString());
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
			// This line has no indent and no trailing newline, so it does not align with the
			// indented fields and the next text joins it directly.
			if (OtherFields != null)
			{
				sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
			}

			return sb.ToString();
		}

	}
}
