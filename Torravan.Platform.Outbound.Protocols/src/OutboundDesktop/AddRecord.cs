/*
 * Holds the fields of an add-record request as private fields behind get/set properties that do no
 * checks, and renders them as text. Any subset of properties may be set, in any order, before the
 * object is serialized or printed. Both ToString overloads end in ToString(int). That method
 * writes a header line, then one indented NAME=value line for each field that is not null, in the
 * order of its if-blocks, and puts the OtherFields text last.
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
	/// <p>To add an outbound call later after new call is delivered (not paused in campaign)– for example, a preview record–the client application sends an EventAddRecord request</p>
	/// </summary>
	[Serializable]
	public class AddRecord
	{
		/// <summary>
		/// This is the backing field for CallingList. Null means unset, and ToString(int) then
		/// leaves out the GSW_CALLING_LIST line; an empty string is not null, so it still prints as
		/// GSW_CALLING_LIST= with nothing after it.
		/// </summary>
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
             	// The value is stored exactly as given, with no trimming or validation. Assigning
             	// null again removes the field from the text dump.
             	gSW_CALLING_LIST = value;
            }
        }
			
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
			
		string gSW_TZ_NAME;
			[XmlSerializable]
        public string TzName
        {
            get
            {
                return gSW_TZ_NAME;
            }
            set
            {
             	gSW_TZ_NAME = value;
            }
        }
			
		/// <summary>
		/// Like the other Nullable* fields here, it is only compared with null in ToString(int).
		/// When it is set, the printed text comes from NullablePhoneType's own ToString.
		/// </summary>
		NullablePhoneType gSW_PHONE_TYPE;
			[XmlSerializable]
        public NullablePhoneType PhoneType
        {
            get
            {
                return gSW_PHONE_TYPE;
            }
            set
            {
             	gSW_PHONE_TYPE = value;
            }
        }
			
		NullableRecordType gSW_RECORD_TYPE;
			[XmlSerializable]
        public NullableRecordType RecordType
        {
            get
            {
                return gSW_RECORD_TYPE;
            }
            set
            {
             	gSW_RECORD_TYPE = value;
            }
        }
			
		NullableRecordStatus gSW_RECORD_STATUS;
			[XmlSerializable]
        public NullableRecordStatus RecordStatus
        {
            get
            {
                return gSW_RECORD_STATUS;
            }
            set
            {
             	gSW_RECORD_STATUS = value;
            }
        }
			
		NullableCallResult gSW_CALL_RESULT;
			[XmlSerializable]
        public NullableCallResult CallResult
        {
            get
            {
                return gSW_CALL_RESULT;
            }
            set
            {
             	gSW_CALL_RESULT = value;
            }
        }
			
		NullableInt gSW_ATTEMPTS;
			[XmlSerializable]
        public NullableInt Attempts
        {
            get
            {
                return gSW_ATTEMPTS;
            }
            set
            {
             	gSW_ATTEMPTS = value;
            }
        }
			
		/// <summary>
		/// Inside this class the simple name DateTime resolves to this property, so any code added
		/// here that needs System.DateTime must write the namespace out in full.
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
			
		NullableInt gSW_CALL_TIME;
			[XmlSerializable]
        public NullableInt CallTime
        {
            get
            {
                return gSW_CALL_TIME;
            }
            set
            {
             	gSW_CALL_TIME = value;
            }
        }
			
		/// <summary>
		/// No code ties From to Until: any pair, including From greater than Until, is stored and
		/// printed as given.
		/// </summary>
		NullableInt gSW_FROM;
			[XmlSerializable]
        public NullableInt From
        {
            get
            {
                return gSW_FROM;
            }
            set
            {
             	gSW_FROM = value;
            }
        }
			
		NullableInt gSW_UNTIL;
			[XmlSerializable]
        public NullableInt Until
        {
            get
            {
                return gSW_UNTIL;
            }
            set
            {
             	gSW_UNTIL = value;
            }
        }
			
		string gSW_AGENT_ID;
			[XmlSerializable]
        public string AgentId
        {
            get
            {
                return gSW_AGENT_ID;
            }
            set
            {
             	gSW_AGENT_ID = value;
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
			


		/// <summary>
		/// Unlike the gSW_ fields, this collection is printed without the indent buffer and without
		/// a trailing newline.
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
				// Delegates with level 0, so the default text uses the indent buffer that
				// ToStringHelper creates for level 0.
				return this.ToString(0);
			}

			/// <summary>
			/// The indent buffer is created once and reused as the prefix of every field line,
			/// while the header line gets no indent. Example: with only CampaignName set to
			/// "Spring", ToString(0) returns a newline, "AddRecord properties:", a newline, then
			/// the level-0 indent, "GSW_CAMPAIGN_NAME=Spring" and a newline.
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				// The leading newline makes the dump start on a line of its own when it is
				// appended after other text.
				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("AddRecord properties:\n");
				// Every block below follows one pattern: skip a null field, otherwise add one
				// line. The labels come from the field names, not the property names, so renaming
				// a property does not change its label.
				if (gSW_CALLING_LIST != null)
				{
					// Calling ToString on a string returns the same string, so the value is
					// printed as stored.
					strb.AppendFormat("{0}GSW_CALLING_LIST={1}\n",strbident, gSW_CALLING_LIST.ToString());
				}
				if (gSW_PHONE != null)
				{
					strb.AppendFormat("{0}GSW_PHONE={1}\n",strbident, gSW_PHONE.ToString());
				}
				if (gSW_TZ_NAME != null)
				{
					strb.AppendFormat("{0}GSW_TZ_NAME={1}\n",strbident, gSW_TZ_NAME.ToString());
				}
				if (gSW_PHONE_TYPE != null)
				{
					strb.AppendFormat("{0}GSW_PHONE_TYPE={1}\n",strbident, gSW_PHONE_TYPE.ToString());
				}
				if (gSW_RECORD_TYPE != null)
				{
					strb.AppendFormat("{0}GSW_RECORD_TYPE={1}\n",strbident, gSW_RECORD_TYPE.ToString());
				}
				if (gSW_RECORD_STATUS != null)
				{
					strb.AppendFormat("{0}GSW_RECORD_STATUS={1}\n",strbident, gSW_RECORD_STATUS.ToString());
				}
				if (gSW_CALL_RESULT != null)
				{
					strb.AppendFormat("{0}GSW_CALL_RESULT={1}\n",strbident, gSW_CALL_RESULT.ToString());
				}
				if (gSW_ATTEMPTS != null)
				{
					strb.AppendFormat("{0}GSW_ATTEMPTS={1}\n",strbident, gSW_ATTEMPTS.ToString());
				}
				if (gSW_DATE_TIME != null)
				{
					strb.AppendFormat("{0}GSW_DATE_TIME={1}\n",strbident, gSW_DATE_TIME.ToString());
				}
				if (gSW_CALL_TIME != null)
				{
					strb.AppendFormat("{0}GSW_CALL_TIME={1}\n",strbident, gSW_CALL_TIME.ToString());
				}
				if (gSW_FROM != null)
				{
					strb.AppendFormat("{0}GSW_FROM={1}\n",strbident, gSW_FROM.ToString());
				}
				if (gSW_UNTIL != null)
				{
					strb.AppendFormat("{0}GSW_UNTIL={1}\n",strbident, gSW_UNTIL.ToString());
				}
				if (gSW_AGENT_ID != null)
				{
					strb.AppendFormat("{0}GSW_AGENT_ID={1}\n",strbident, gSW_AGENT_ID.ToString());
				}
				if (gSW_APPLICATION_ID != null)
				{
					strb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n",strbident, gSW_APPLICATION_ID.ToString());
				}
				if (gSW_CAMPAIGN_NAME != null)
				{
					strb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n",strbident, gSW_CAMPAIGN_NAME.ToString());
				}
				// This tests the property, which returns the same backing field.
				// OtherFields.ToString() is called without ident, so the nesting level does not
				// reach the collection's own text.
				if (OtherFields != null)
				{
					strb.AppendFormat("OtherFields={0}", OtherFields.ToString());
				}
				// With every field null, the result is only the leading newline and the header
				// line.
				return strb.ToString();
			}
	}
}
