using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// Acknowledges the end of preview dialing mode; unknown attributes are kept in OtherFields.
	/// </summary>
	[Serializable()]


	public class PreviewDialingModeOverAcknowledge
	{
		/// <summary>
		/// This class is any event/request containing an attribute nodeType="ORS_PREVIEW_DIALING_MODE_OVER_ACKNOWLEDGE".
		/// It is used in direction(s): from ORS to GSD.
		/// </summary>

		#region Properties

		/// <summary>

		/// Indicates GSW_APPLICATION_ID attribute presence in event/request.
		/// This attribute has <b>int32</b> type. Can be used in direction(s): from ORS to GSD.
		/// The integer-typed GSW_APPLICATION_ID property contains identifier of the application media server.

		/// </summary>

		private NullableInt gSW_APPLICATION_ID;
		/// <summary>
		/// Properties marked XmlSerializable are the ones encoded on the wire; an unmarked property
		/// is never sent or read.
		/// </summary>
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
		/// Null fields are skipped; OtherFields is printed last, unindented and without a trailing
		/// newline.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");


			sb.Append("PreviewDialingModeOverAcknowledge properties:\n");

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
