/*
 * Carries a record handle, an application id and a campaign name as plain get/set properties.
 * ToString(int) prints them as a header line followed by one indented NAME=value line for each
 * field that is not null, in declaration order.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// <para>Available as of 8.0.000.05</para>
	/// <p>To open a chain for an an already offered outbound record, the client application sends an EventChainedRecordRequest request</p>
	/// </summary>
	[Serializable]
	public class ChainedRecordRequest
	{
		/// <summary>
		/// Null until set; a null handle is left out of the dump rather than printed as empty.
		/// </summary>
		NullableInt gSW_RECORD_HANDLE;
			[XmlSerializable]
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
			
		NullableInt gSW_APPLICATION_ID;
			[XmlSerializable]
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
			
		string gSW_CAMPAIGN_NAME;
			[XmlSerializable]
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
			
			public override string ToString()
			{
				return this.ToString(0);
			}

			/// <summary>
			/// Example: with RecordHandle set and the other two fields null, the output is a
			/// newline, the header line, and one indented GSW_RECORD_HANDLE line.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("ChainedRecordRequest properties:\n");
				if (gSW_RECORD_HANDLE != null)
				{
					strb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n",strbident, gSW_RECORD_HANDLE.ToString());
				}
				if (gSW_APPLICATION_ID != null)
				{
					strb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n",strbident, gSW_APPLICATION_ID.ToString());
				}
				if (gSW_CAMPAIGN_NAME != null)
				{
					strb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n",strbident, gSW_CAMPAIGN_NAME.ToString());
				}
				// If all three fields are null, only the newline and the header line are returned.
				return strb.ToString();
			}
	}
}
