using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// Error notice; every field may be absent, and only present fields are printed.
	/// </summary>
	[Serializable()]


	public class ErrorMessage
	{
		/// <summary>
		/// This class is any event/request containing an attribute nodeType="GSW_ERROR".
		/// It is used in direction(s): from GSW to GSD.
		/// </summary>

		#region Properties

		/// <summary>

		/// Indicates GSW_ERROR_NUMBER attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from GSW to GSD.
		/// The integer-typed GSW_ERROR_NUMBER property contains the code of Error Messages.

		/// </summary>

		private NullableInt gSW_ERROR_NUMBER;
		/// <summary>
		/// The XmlSerializable marker makes this property take part in wire encoding, so removing
		/// it drops the field from messages.
		/// </summary>
		[XmlSerializable()]

        public NullableInt ErrorNumber
		{
			get
			{
				return gSW_ERROR_NUMBER;
			}
			set
			{
				gSW_ERROR_NUMBER = value;
			}
		}


		/// <summary>

		/// Indicates GSW_ERROR attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from GSW to GSD.
		/// The string-typed GSW_ERROR property contains the text of Error Messages.

		/// </summary>

		private string gSW_ERROR;
		[XmlSerializable()]

        public string Error
		{
			get
			{
				return gSW_ERROR;
			}
			set
			{
				gSW_ERROR = value;
			}
		}

		#endregion

		/// <summary>
		/// Holds any fields that have no dedicated property; null when none were received.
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
		/// The ident value sets the indent of each field line; the leading newline starts the dump
		/// on its own line in logs.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");


			sb.Append("ErrorMessage properties:\n");

			// Null fields are skipped so absent attributes do not appear as empty entries.
			if (gSW_ERROR_NUMBER != null)
			sb.AppendFormat("{0}GSW_ERROR_NUMBER={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_ERROR_NUMBER.ToString());

			if (gSW_ERROR != null)
			sb.AppendFormat("{0}GSW_ERROR={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_ERROR.ToString());

			// OtherFields is printed without indent or trailing newline, so it must stay last.
			if (OtherFields != null)
			sb.AppendFormat("OtherFields={0}", OtherFields.ToString());

			return sb.ToString();
		}
	}
}
