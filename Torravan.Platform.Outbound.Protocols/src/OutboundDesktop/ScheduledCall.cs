using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
#region Using directives

using Torravan.Platform.Commons.Protocols.Internal;

#endregion



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// ScheduledCall structure, description:
    /// </summary>
    [Serializable]
    public class ScheduledCall
	{
		/// <summary>
		/// This value is optional. If it is specified, the Call Results and Attempts counter is updated according to these values
		/// </summary>
		private string gSW_PHONE;
		/// <summary>
		/// This value is optional. If it is specified, the Call counter is updated according to the value
		/// </summary>
		private NullableCallResult gSW_CALL_RESULT;
		/// <summary>
		/// Chain ID of the record
		/// </summary>
		private NullableInt gSW_CHAIN_ID;
		/// <summary>
		/// Time zone offset where the number is placed in seconds
		/// </summary>
		private NullableInt gSW_TZ_OFFSET;
		/// <summary>
		/// Value is ignored
		/// </summary>
		private NullableCallbackType gSW_CALLBACK_TYPE;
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
		/// Extra keys beyond the named fields; null means none and nothing is printed.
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
		/// GSW_CALL_RESULT
		///
		/// Description: This value is optional. If it is specified, the Call counter is updated according to the value
		/// </summary>
		[XmlSerializable("GSW_CALL_RESULT")]
		public NullableCallResult CallResult
		{
			get { return gSW_CALL_RESULT; }
			set { gSW_CALL_RESULT = value; }
		}

		/// <summary>
		/// GSW_CHAIN_ID
		///
		/// Description: Chain ID of the record
		/// </summary>
		[XmlSerializable("GSW_CHAIN_ID")]
		public NullableInt ChainId
		{
			get { return gSW_CHAIN_ID; }
			set { gSW_CHAIN_ID = value; }
		}

		/// <summary>
		/// GSW_TZ_OFFSET
		///
		/// Description: Time zone offset where the number is placed in seconds
		/// </summary>
		[XmlSerializable("GSW_TZ_OFFSET")]
		public NullableInt TzOffset
		{
			// The offset is in seconds, so an hour east of UTC would be 3600 if the sign follows
			// that convention; the sign convention is not fixed by this class.
			get { return gSW_TZ_OFFSET; }
			set { gSW_TZ_OFFSET = value; }
		}

		/// <summary>
		/// GSW_CALLBACK_TYPE
		///
		/// Description: Value is ignored
		/// </summary>
		[XmlSerializable("GSW_CALLBACK_TYPE")]
		public NullableCallbackType CallbackType
		{
			// Described as ignored for this message, yet it is still serialized and printed when
			// set.
			get { return gSW_CALLBACK_TYPE; }
			set { gSW_CALLBACK_TYPE = value; }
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
			// Indent level zero; use the overload to nest the output.
			return ToString(0);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		public string ToString(int ident)
		{
			var sb = new StringBuilder();
			// Newline first so this block begins on its own line when embedded.
			sb.Append("\n");
			var identBuffer = ToStringHelper.CreateIndentBuffer(ident);

			sb.Append("ScheduledCall properties:\n");
			// Phone, call result, chain ID, offset and callback type are all optional; each is
			// printed only when non-null, in declaration order.
			if (gSW_PHONE != null)
			{
				sb.AppendFormat("{0}GSW_PHONE={1}\n", identBuffer, gSW_PHONE.ToString());
			}
			if (gSW_CALL_RESULT != null)
			{
				sb.AppendFormat("{0}GSW_CALL_RESULT={1}\n", identBuffer, gSW_CALL_RESULT.ToString());
			}
			if (gSW_CHAIN_ID != null)
			{
				sb.AppendFormat("{0}GSW_CHAIN_ID={1}\n", identBuffer, gSW_CHAIN_ID.ToString());
			}
			if (gSW_TZ_OFFSET != null)
			{
				sb.AppendFormat("{0}GSW_TZ_OFFSET={1}\n", identBuffer, gSW_TZ_OFFSET.ToString());
			}
			// Printed even though the value is described as ignored, so its presence in the dump
			// says nothing about its effect.
			if (gSW_CALLBACK_TYPE != null)
			{
				sb.AppendFormat("{0}GSW_CALLBACK_TYPE={1}\n", identBuffer, gSW_CALLBACK_TYPE.ToString());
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
			// Printed without indent and without a trailing newline, so following text continues
			// on the same line.
			if (OtherFields != null)
			{
				sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
			}

			return sb.ToString();
		}

	}
}
