/*
 * Holds the application id, campaign name, calling list and record handle of a reject request as
 * unchecked get/set properties. ToString(int) renders them as a header line plus one indented
 * NAME=value line for each field that is not null, in declaration order.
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
	/// <p>To proceed with an outbound call record that the agerent application  cannot handle--that is, to reject the offered call record--the client applicaion sends an EventRecordReject requests</p>
	/// </summary>
	[Serializable]
	public class RecordReject
	{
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
			
		string gSW_CALLING_LIST;
			[XmlSerializable]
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
		/// A null handle is simply left out of the dump. No code here requires it to be set before
		/// the object is printed or serialized.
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
			
			public override string ToString()
			{
				return this.ToString(0);
			}

			/// <summary>
			/// Example: with CampaignName "Spring" and CallingList "L1", the output is a newline,
			/// "RecordReject properties:", a newline, then indented GSW_CAMPAIGN_NAME=Spring and
			/// GSW_CALLING_LIST=L1 lines.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("RecordReject properties:\n");
				if (gSW_APPLICATION_ID != null)
				{
					strb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n",strbident, gSW_APPLICATION_ID.ToString());
				}
				if (gSW_CAMPAIGN_NAME != null)
				{
					strb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n",strbident, gSW_CAMPAIGN_NAME.ToString());
				}
				if (gSW_CALLING_LIST != null)
				{
					strb.AppendFormat("{0}GSW_CALLING_LIST={1}\n",strbident, gSW_CALLING_LIST.ToString());
				}
				if (gSW_RECORD_HANDLE != null)
				{
					strb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n",strbident, gSW_RECORD_HANDLE.ToString());
				}
				// If every field is null, the result is only the leading newline and the header
				// line.
				return strb.ToString();
			}
	}
}
