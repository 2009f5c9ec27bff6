using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// A preview record sent to the desktop, with calling list, handles, phone, time zone, result
	/// and attempt data; every field is optional.
	/// </summary>
	[Serializable()]


	public class PreviewRecord
	{
		/// <summary>
		/// This class is any event/request containing an attribute nodeType="ORS_PREVIEW_RECORD".
		/// It is used in direction(s): from ORS to GSD.
		/// </summary>

		#region Properties

		/// <summary>

		/// Indicates GSW_CALLING_LIST attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CALLING_LIST property contains the records calling list name.

		/// </summary>

		private string gSW_CALLING_LIST;
		[XmlSerializable()]

        public string CallingList
		{
			get
			{
				return gSW_CALLING_LIST;
			}
			set
			{
				gSW_CALLING_LIST = value;
			}
		}


		/// <summary>

		/// Indicates GSW_RECORD_HANDLE attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_RECORD_HANDLE property contains the current record handle.

		/// </summary>

		private NullableInt gSW_RECORD_HANDLE;
		/// <summary>
		/// The record handle is an int32; a null value means the attribute was absent, which is
		/// different from zero.
		/// </summary>
		[XmlSerializable()]

        public NullableInt RecordHandle
		{
			get
			{
				return gSW_RECORD_HANDLE;
			}
			set
			{
				gSW_RECORD_HANDLE = value;
			}
		}


		/// <summary>

		/// Indicates GSW_PHONE attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_PHONE property contains the current record phone number.

		/// </summary>

		private string gSW_PHONE;
		[XmlSerializable()]

        public string Phone
		{
			get
			{
				return gSW_PHONE;
			}
			set
			{
				gSW_PHONE = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CHAIN_ID attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_CHAIN_ID property contains the current record chain handle.

		/// </summary>

		private NullableInt gSW_CHAIN_ID;
		/// <summary>
		/// The chain handle is optional and separate from the record handle; do not fill one in
		/// from the other.
		/// </summary>
		[XmlSerializable()]

        public NullableInt ChainId
		{
			get
			{
				return gSW_CHAIN_ID;
			}
			set
			{
				gSW_CHAIN_ID = value;
			}
		}


		/// <summary>

		/// Indicates GSW_TZ_OFFSET attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_TZ_OFFSET property contains the current record time zone offset.

		/// </summary>

		private NullableInt gSW_TZ_OFFSET;
		/// <summary>
		/// The time zone offset is a plain integer whose unit is not fixed here; it stays null when
		/// absent.
		/// </summary>
		[XmlSerializable()]

        public NullableInt TzOffset
		{
			get
			{
				return gSW_TZ_OFFSET;
			}
			set
			{
				gSW_TZ_OFFSET = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CALL_RESULT attribute presence in event/request.
		/// This attribute has <b>CallResult enum</b>. Can be used in direction(s): from ORS to GSD.

		/// </summary>

		private NullableCallResult gSW_CALL_RESULT;
		[XmlSerializable()]

        public NullableCallResult CallResult
		{
			get
			{
				return gSW_CALL_RESULT;
			}
			set
			{
				gSW_CALL_RESULT = value;
			}
		}


		/// <summary>

		/// Indicates GSW_ATTEMPTS attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_ATTEMPTS property contains the number of Call Attempts for the current record. (in other words indicates total number of calls to that record, regardless of Call result).

		/// </summary>

		private NullableInt gSW_ATTEMPTS;
		/// <summary>
		/// Counts every call made to this record, whatever the result; a null value means the
		/// attribute was absent, not zero attempts.
		/// </summary>
		[XmlSerializable()]

        public NullableInt Attempts
		{
			get
			{
				return gSW_ATTEMPTS;
			}
			set
			{
				gSW_ATTEMPTS = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CALL_ATTEMPT_GUID attribute presence in event/request.
		/// This attribute has <b>attributeStr</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CALL_ATTEMPT_GUID property contains ORf GUID as a String ("%08lX-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X").

		/// </summary>

		private string gSW_CALL_ATTEMPT_GUID;
		/// <summary>
		/// The GUID is kept as text exactly as received and is not parsed or checked against the
		/// documented layout.
		/// </summary>
		[XmlSerializable()]

        public string CallAttemptGuid
		{
			get
			{
				return gSW_CALL_ATTEMPT_GUID;
			}
			set
			{
				gSW_CALL_ATTEMPT_GUID = value;
			}
		}


		/// <summary>

		/// Indicates GSW_APPLICATION_ID attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_APPLICATION_ID property contains identifier of the application media server.

		/// </summary>

		private NullableInt gSW_APPLICATION_ID;
		[XmlSerializable()]

        public NullableInt ApplicationId
		{
			get
			{
				return gSW_APPLICATION_ID;
			}
			set
			{
				gSW_APPLICATION_ID = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CAMPAIGN_NAME attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CAMPAIGN_NAME property contains the campaign name.

		/// </summary>

		private string gSW_CAMPAIGN_NAME;
		[XmlSerializable()]

        public string CampaignName
		{
			get
			{
				return gSW_CAMPAIGN_NAME;
			}
			set
			{
				gSW_CAMPAIGN_NAME = value;
			}
		}

		#endregion

		/// <summary>
		/// Holds received attributes that have no dedicated property; it is null when there are
		/// none.
		/// </summary>
		[XmlSerializable()]
        public KeyValueCollection OtherFields
		{
			get
			{
				return OtherFields_;
			}
			set
			{
				OtherFields_ = value;
			}
		}
		private KeyValueCollection OtherFields_;

		public override string ToString()
		{
			//\n at begin -> easy to debug
			return ToString(0);
		}

		/// <summary>
		/// Fields print in declaration order, each only when set, and OtherFields comes last
		/// without an indent.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");


			sb.Append("PreviewRecord properties:\n");

			if (gSW_CALLING_LIST != null)
			sb.AppendFormat("{0}GSW_CALLING_LIST={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CALLING_LIST.ToString());

			if (gSW_RECORD_HANDLE != null)
			sb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_RECORD_HANDLE.ToString());

			if (gSW_PHONE != null)
			sb.AppendFormat("{0}GSW_PHONE={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_PHONE.ToString());

			if (gSW_CHAIN_ID != null)
			sb.AppendFormat("{0}GSW_CHAIN_ID={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CHAIN_ID.ToString());

			if (gSW_TZ_OFFSET != null)
			sb.AppendFormat("{0}GSW_TZ_OFFSET={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_TZ_OFFSET.ToString());

			if (gSW_CALL_RESULT != null)
			sb.AppendFormat("{0}GSW_CALL_RESULT={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CALL_RESULT.ToString());

			if (gSW_ATTEMPTS != null)
			sb.AppendFormat("{0}GSW_ATTEMPTS={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_ATTEMPTS.ToString());

			if (gSW_CALL_ATTEMPT_GUID != null)
			sb.AppendFormat("{0}GSW_CALL_ATTEMPT_GUID={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CALL_ATTEMPT_GUID.ToString());

			if (gSW_APPLICATION_ID != null)
			sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_APPLICATION_ID.ToString());

			if (gSW_CAMPAIGN_NAME != null)
			sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CAMPAIGN_NAME.ToString());

			if (OtherFields != null)
			sb.AppendFormat("OtherFields={0}", OtherFields.ToString());

			return sb.ToString();
		}
	}
}
