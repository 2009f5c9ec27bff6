/*
 * Holds phone, chain attribute, application id, campaign name, calling list and record handle
 * fields for a record-cancel request as unchecked get/set properties. ToString() delegates to
 * ToString(int) with level 0. ToString(int) writes a header line and then one indented NAME=value
 * line for each field that is not null, in the order of its if-blocks.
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
	/// <p>To cancel an outbound call record, the client application sends an EventRecordCancelRequest request</p>
	/// </summary>
	[Serializable]
	public class RequestRecordCancel
	{
		/// <summary>
		/// A plain string with no format check. Null omits the GSW_PHONE line, while an empty
		/// string prints GSW_PHONE= with no value.
		/// </summary>
		string gSW_PHONE;
			[XmlSerializable]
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
		/// Compared only with null here. When set, its printed form comes from
		/// NullableChainAttribute's own ToString.
		/// </summary>
		NullableChainAttribute gSW_CHAIN_ATTR;
			[XmlSerializable]
        public NullableChainAttribute ChainAttr
        {
            get
            {
                return gSW_CHAIN_ATTR;
            }
            set
            {
             	gSW_CHAIN_ATTR = value;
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
			/// Example: with Phone "123" and ChainAttr set, the output is a newline,
			/// "RequestRecordCancel properties:", a newline, an indented GSW_PHONE=123 line, and an
			/// indented GSW_CHAIN_ATTR line.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("RequestRecordCancel properties:\n");
				if (gSW_PHONE != null)
				{
					strb.AppendFormat("{0}GSW_PHONE={1}\n",strbident, gSW_PHONE.ToString());
				}
				if (gSW_CHAIN_ATTR != null)
				{
					strb.AppendFormat("{0}GSW_CHAIN_ATTR={1}\n",strbident, gSW_CHAIN_ATTR.ToString());
				}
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
				// If no field was set, only the leading newline and the header line are returned.
				return strb.ToString();
			}
	}
}
