/*
 * Holds a record handle, a new date and time, a callback type, an application id and a campaign
 * name for a reschedule request. Each value is stored by a property without checks. ToString(int)
 * prints a header line followed by an indented NAME=value line for each field that is not null, in
 * declaration order.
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
	/// <p>To reschedule an already offered outbound call record, the client application sends an EventRecordReschedule request</p>
	/// </summary>
	[Serializable]
	public class RecordReschedule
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
		/// Inside this class the simple name DateTime means this property, so System.DateTime must
		/// be written out in full in any code added here.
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
		/// When set, the printed text comes from NullableCallbackType's own ToString. A null value
		/// omits the GSW_CALLBACK_TYPE line.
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
			/// Example: with RecordHandle and DateTime set, ToString(0) gives a newline, the header
			/// line, and indented GSW_RECORD_HANDLE and GSW_DATE_TIME lines. The date line uses
			/// whatever format NullableDateTime's ToString produces.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("RecordReschedule properties:\n");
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
				// With all five fields null, only the newline and the header line remain.
				return strb.ToString();
			}
	}
}
