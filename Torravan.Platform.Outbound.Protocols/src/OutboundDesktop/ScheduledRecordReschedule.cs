/*
 * Has the same five fields, types and output order as RecordReschedule, and differs only in class
 * name and header text. The properties store values without checks. ToString(int) prints a header
 * line, then one indented NAME=value line for each field that is not null, in declaration order.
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
	/// <p>To reschedule an already offered outbound call record, the client application sends an EventScheduledRecordReschedule request</p>
	/// </summary>
	[Serializable]
	public class ScheduledRecordReschedule
	{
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
			
		/// <summary>
		/// Inside this class the simple name DateTime refers to this property, so code added here
		/// that needs System.DateTime must write the namespace out in full.
		/// </summary>
		NullableDateTime gSW_DATE_TIME;
			[XmlSerializable]
        public NullableDateTime DateTime
        {
            get
            {
                return gSW_DATE_TIME;
            }
            set
            {
             	gSW_DATE_TIME = value;
            }
        }
			
		/// <summary>
		/// A null callback type leaves out the GSW_CALLBACK_TYPE line. When set, its text comes
		/// from NullableCallbackType's ToString.
		/// </summary>
		NullableCallbackType gSW_CALLBACK_TYPE;
			[XmlSerializable]
        public NullableCallbackType CallbackType
        {
            get
            {
                return gSW_CALLBACK_TYPE;
            }
            set
            {
             	gSW_CALLBACK_TYPE = value;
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
			/// Example: with only ApplicationId set, ToString(0) returns a newline,
			/// "ScheduledRecordReschedule properties:", a newline, and one indented
			/// GSW_APPLICATION_ID line.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("ScheduledRecordReschedule properties:\n");
				if (gSW_RECORD_HANDLE != null)
				{
					strb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n",strbident, gSW_RECORD_HANDLE.ToString());
				}
				if (gSW_DATE_TIME != null)
				{
					strb.AppendFormat("{0}GSW_DATE_TIME={1}\n",strbident, gSW_DATE_TIME.ToString());
				}
				if (gSW_CALLBACK_TYPE != null)
				{
					strb.AppendFormat("{0}GSW_CALLBACK_TYPE={1}\n",strbident, gSW_CALLBACK_TYPE.ToString());
				}
				if (gSW_APPLICATION_ID != null)
				{
					strb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n",strbident, gSW_APPLICATION_ID.ToString());
				}
				if (gSW_CAMPAIGN_NAME != null)
				{
					strb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n",strbident, gSW_CAMPAIGN_NAME.ToString());
				}
				// With every field null, only the newline and the header line are returned.
				return strb.ToString();
			}
	}
}
