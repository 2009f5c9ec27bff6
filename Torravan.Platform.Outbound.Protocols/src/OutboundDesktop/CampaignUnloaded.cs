using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// Campaign unloaded notice; it has the same five optional fields as the loaded notice and
	/// prints them the same way.
	/// </summary>
	[Serializable()]


	public class CampaignUnloaded
	{
		/// <summary>
		/// This class is any event/request containing an attribute nodeType="ORS_CAMPAIGN_UNLOADED".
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


		/// <summary>

		/// Indicates GSW_CAMPAIGN_DESCRIPTION attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CAMPAIGN_DESCRIPTION property contains the campaign description if any.

		/// </summary>

		private string gSW_CAMPAIGN_DESCRIPTION;
		[XmlSerializable()]

        public string CampaignDescription
		{
			get
			{
				return gSW_CAMPAIGN_DESCRIPTION;
			}
			set
			{
				gSW_CAMPAIGN_DESCRIPTION = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CAMPAIGN_GROUP_NAME attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CAMPAIGN_GROUP_NAME property contains the campaign group name if any.

		/// </summary>

		private string gSW_CAMPAIGN_GROUP_NAME;
		[XmlSerializable()]

        public string CampaignGroupName
		{
			get
			{
				return gSW_CAMPAIGN_GROUP_NAME;
			}
			set
			{
				gSW_CAMPAIGN_GROUP_NAME = value;
			}
		}


		/// <summary>

		/// Indicates GSW_CAMPAIGN_GROUP_DESCRIPTION attribute presence in event/request.
		/// This attribute has <b>string</b> type. Can be used in direction(s): from ORS to GSD.
		/// The string-typed GSW_CAMPAIGN_GROUP_DESCRIPTION property contains the campaign group description if any.

		/// </summary>

		private string gSW_CAMPAIGN_GROUP_DESCRIPTION;
		[XmlSerializable()]

        public string CampaignGroupDescription
		{
			get
			{
				return gSW_CAMPAIGN_GROUP_DESCRIPTION;
			}
			set
			{
				gSW_CAMPAIGN_GROUP_DESCRIPTION = value;
			}
		}

		#endregion



		public override string ToString()
		{
			//\n at begin -> easy to debug
			return ToString(0);
		}

		/// <summary>
		/// The ident value indents every field line by the same amount; a dump with no fields set
		/// still prints the header line.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");


			sb.Append("CampaignUnloaded properties:\n");

			// Fields are printed in declaration order and skipped when null, so a missing
			// attribute leaves no line behind.
			if (gSW_APPLICATION_ID != null)
			sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_APPLICATION_ID.ToString());

			if (gSW_CAMPAIGN_NAME != null)
			sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CAMPAIGN_NAME.ToString());

			if (gSW_CAMPAIGN_DESCRIPTION != null)
			sb.AppendFormat("{0}GSW_CAMPAIGN_DESCRIPTION={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CAMPAIGN_DESCRIPTION.ToString());

			if (gSW_CAMPAIGN_GROUP_NAME != null)
			sb.AppendFormat("{0}GSW_CAMPAIGN_GROUP_NAME={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CAMPAIGN_GROUP_NAME.ToString());

			if (gSW_CAMPAIGN_GROUP_DESCRIPTION != null)
			sb.AppendFormat("{0}GSW_CAMPAIGN_GROUP_DESCRIPTION={1}\n", ToStringHelper.CreateIndentBuffer(ident), gSW_CAMPAIGN_GROUP_DESCRIPTION.ToString());

			return sb.ToString();
		}
	}
}
