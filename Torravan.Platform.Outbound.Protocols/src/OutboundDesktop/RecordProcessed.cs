/*
 * Holds the fields of a processed-record request: a treatment, application and campaign
 * identifiers, a calling list, a record handle, and a free-form key/value collection. The
 * properties pass values straight through to private fields without checks. ToString(int) prints a
 * header line, then one indented line for each field that is not null, and finally the
 * collection's own text with no indent and no trailing newline.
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
	/// <p>To 'process' an outbound call record--that is, to fill in all information about a completed call from agent's side--the client application sends an EventRecordProcessed request</p>
	/// </summary>
	[Serializable]
	public class RecordProcessed
	{
		/// <summary>
		/// A null treatment leaves the GSW_TREATMENT line out of the dump. When set, its text comes
		/// from NullableTreatment's own ToString.
		/// </summary>
		NullableTreatment gSW_TREATMENT;
			[XmlSerializable]
        public NullableTreatment Treatment
        {
            get
            {
                return gSW_TREATMENT;
            }
            set
            {
             	gSW_TREATMENT = value;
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
			


		/// <summary>
		/// This is the extra key/value data. It is the only member here that ToString(int) prints
		/// without the indent prefix.
		/// </summary>
		Torravan.Platform.Commons.Collections.KeyValueCollection OtherFields_;
		/// <summary>
		/// Any additional data (list of key/value pairs)
		/// </summary>
		[XmlSerializable]
		public Torravan.Platform.Commons.Collections.KeyValueCollection OtherFields
		{
			get
			{
				return OtherFields_;
			}
			set
			{
				OtherFields_ = value;
			}
		}			public override string ToString()
			{
				return this.ToString(0);
			}

			/// <summary>
			/// Example: with Treatment and RecordHandle set and everything else null, the output is
			/// a newline, the header line, an indented GSW_TREATMENT line, and an indented
			/// GSW_RECORD_HANDLE line, in that order.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("RecordProcessed properties:\n");
				if (gSW_TREATMENT != null)
				{
					strb.AppendFormat("{0}GSW_TREATMENT={1}\n",strbident, gSW_TREATMENT.ToString());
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
				// No newline follows the collection text, so anything appended after this dump
				// continues on the collection's last line.
				if (OtherFields != null)
				{
					strb.AppendFormat("OtherFields={0}", OtherFields.ToString());
				}
				return strb.ToString();
			}
	}
}
