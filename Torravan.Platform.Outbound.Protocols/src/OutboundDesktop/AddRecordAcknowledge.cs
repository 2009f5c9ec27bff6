namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// Acknowledges a record added to the chain list.
    /// </summary>
    [Serializable]
    public class AddRecordAcknowledge
    {
        /// <summary>
        /// Calling list
        /// </summary>
        private string gSW_CALLING_LIST;

        /// <summary>
        /// Phone number to be called
        /// </summary>
        private string gSW_PHONE;

        /// <summary>
        /// Time zone
        /// </summary>
        private string gSW_TZ_NAME;

        /// <summary>
        /// Phone number type
        /// </summary>
        private NullablePhoneType gSW_PHONE_TYPE;

        /// <summary>
        /// Type of record
        /// </summary>
        private NullableRecordType gSW_RECORD_TYPE;

        /// <summary>
        /// Status of record
        /// </summary>
        private NullableRecordStatus gSW_RECORD_STATUS;

        /// <summary>
        /// Unique ID of the chained campaign group.
        /// </summary>
        private NullableInt gSW_CHAIN_ID;
        /// <summary>
        /// Number of the record in the chain group
        /// </summary>
        private NullableInt gSW_CHAIN_N;

        /// <summary>
        /// Call result carried back with the acknowledgement; null means not reported and is left
        /// out of the dump.
        /// </summary>
        private NullableCallResult gSW_CALL_RESULT;

        /// <summary>
        /// Number of call attempts made
        /// </summary>
        private NullableInt gSW_ATTEMPTS;

        /// <summary>
        /// Start time to process the record
        /// </summary>
        private NullableInt gSW_FROM;

        /// <summary>
        /// End time to process the record
        /// </summary>
        private NullableInt gSW_UNTIL;

        /// <summary>
        /// Campaign application ID
        /// </summary>
        private NullableInt gSW_APPLICATION_ID;

        /// <summary>
        /// Campaign name
        /// </summary>
        private string gSW_CAMPAIGN_NAME;

        /// <summary>
        /// Collection of additional attributes.
        /// </summary>
        private KeyValueCollection OtherFields_;

        /// <summary>
        /// Gets or sets the value of the gSW_CALLING_LIST property.
        /// </summary>
        [XmlSerializable]
        public string CallingList
        {
            // Setters store the value as given, so callers own any format rules for list names,
            // phones and time zone names.
            get { return this.gSW_CALLING_LIST; }
            set { this.gSW_CALLING_LIST = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_PHONE property.
        /// </summary>
        [XmlSerializable]
        public string Phone
        {
            get { return this.gSW_PHONE; }
            set { this.gSW_PHONE = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_TZ_NAME property.
        /// </summary>
        [XmlSerializable]
        public string TzName
        {
            get { return this.gSW_TZ_NAME; }
            set { this.gSW_TZ_NAME = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_PHONE_TYPE property.
        /// </summary>
        [XmlSerializable]
        public NullablePhoneType PhoneType
        {
            get { return this.gSW_PHONE_TYPE; }
            set { this.gSW_PHONE_TYPE = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_RECORD_TYPE property.
        /// </summary>
        [XmlSerializable]
        public NullableRecordType RecordType
        {
            get { return this.gSW_RECORD_TYPE; }
            set { this.gSW_RECORD_TYPE = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_RECORD_STATUS property.
        /// </summary>
        [XmlSerializable]
        public NullableRecordStatus RecordStatus
        {
            get { return this.gSW_RECORD_STATUS; }
            set { this.gSW_RECORD_STATUS = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_CHAIN_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ChainId
        {
            get { return this.gSW_CHAIN_ID; }
            set { this.gSW_CHAIN_ID = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_CHAIN_N property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ChainN
        {
            // Position of the record within the chain identified by ChainId; the two are meant to
            // be read together.
            get { return this.gSW_CHAIN_N; }
            set { this.gSW_CHAIN_N = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_CALL_RESULT property.
        /// </summary>
        [XmlSerializable]
        public NullableCallResult CallResult
        {
            get { return this.gSW_CALL_RESULT; }
            set { this.gSW_CALL_RESULT = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_ATTEMPTS property.
        /// </summary>
        [XmlSerializable]
        public NullableInt Attempts
        {
            // Attempts is a plain nullable int with no range check here, so negative values pass
            // through unchanged.
            get { return this.gSW_ATTEMPTS; }
            set { this.gSW_ATTEMPTS = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_FROM property.
        /// </summary>
        [XmlSerializable]
        public NullableInt From
        {
            // From and Until are stored as integers, not times; this class does no conversion or
            // ordering check between them.
            get { return this.gSW_FROM; }
            set { this.gSW_FROM = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_UNTIL property.
        /// </summary>
        [XmlSerializable]
        public NullableInt Until
        {
            get { return this.gSW_UNTIL; }
            set { this.gSW_UNTIL = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_APPLICATION_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ApplicationId
        {
            get { return this.gSW_APPLICATION_ID; }
            set { this.gSW_APPLICATION_ID = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_CAMPAIGN_NAME property.
        /// </summary>
        [XmlSerializable]
        public string CampaignName
        {
            get { return this.gSW_CAMPAIGN_NAME; }
            set { this.gSW_CAMPAIGN_NAME = value; }
        }
        /// <summary>
        /// Gets or sets the value of the OtherFields_ property.
        /// </summary>
        [XmlSerializable]
        public KeyValueCollection OtherFields
        {
            // The collection is stored by reference, so later changes by the caller show up in
            // this message and its dump.
            get { return OtherFields_; }
            set { OtherFields_ = value; }
        }

        /// <summary>
        /// Returns a text representation of the AddRecordAcknowledge public properties.
        /// </summary>
        public override string ToString()
        {
            // Uses indentation level 0 for every field line.
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the AddRecordAcknowledge public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Leading newline separates the dump from whatever text precedes it in a log line.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Appends a header and one line per non-null field in declaration order; OtherFields comes
        /// last and ends without a newline.
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("AddRecordAcknowledge properties:\n");
            if (gSW_CALLING_LIST != null)
            {
                sb.AppendFormat("{0}GSW_CALLING_LIST={1}\n", sbIdent, gSW_CALLING_LIST.ToString());
            }
            if (gSW_PHONE != null)
            {
                sb.AppendFormat("{0}GSW_PHONE={1}\n", sbIdent, gSW_PHONE.ToString());
            }
            if (gSW_TZ_NAME != null)
            {
                sb.AppendFormat("{0}GSW_TZ_NAME={1}\n", sbIdent, gSW_TZ_NAME.ToString());
            }
            // Enum-like wrappers print through their own ToString, so the text depends on those
            // types.
            if (gSW_PHONE_TYPE != null)
            {
                sb.AppendFormat("{0}GSW_PHONE_TYPE={1}\n", sbIdent, gSW_PHONE_TYPE.ToString());
            }
            if (gSW_RECORD_TYPE != null)
            {
                sb.AppendFormat("{0}GSW_RECORD_TYPE={1}\n", sbIdent, gSW_RECORD_TYPE.ToString());
            }
            if (gSW_RECORD_STATUS != null)
            {
                sb.AppendFormat("{0}GSW_RECORD_STATUS={1}\n", sbIdent, gSW_RECORD_STATUS.ToString());
            }
            if (gSW_CHAIN_ID != null)
            {
                sb.AppendFormat("{0}GSW_CHAIN_ID={1}\n", sbIdent, gSW_CHAIN_ID.ToString());
            }
            if (gSW_CHAIN_N != null)
            {
                sb.AppendFormat("{0}GSW_CHAIN_N={1}\n", sbIdent, gSW_CHAIN_N.ToString());
            }
            if (gSW_CALL_RESULT != null)
            {
                sb.AppendFormat("{0}GSW_CALL_RESULT={1}\n", sbIdent, gSW_CALL_RESULT.ToString());
            }
            if (gSW_ATTEMPTS != null)
            {
                sb.AppendFormat("{0}GSW_ATTEMPTS={1}\n", sbIdent, gSW_ATTEMPTS.ToString());
            }
            if (gSW_FROM != null)
            {
                sb.AppendFormat("{0}GSW_FROM={1}\n", sbIdent, gSW_FROM.ToString());
            }
            if (gSW_UNTIL != null)
            {
                sb.AppendFormat("{0}GSW_UNTIL={1}\n", sbIdent, gSW_UNTIL.ToString());
            }
            if (gSW_APPLICATION_ID != null)
            {
                sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", sbIdent, gSW_APPLICATION_ID.ToString());
            }
            if (gSW_CAMPAIGN_NAME != null)
            {
                sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", sbIdent, gSW_CAMPAIGN_NAME.ToString());
            }
            // No indent and no trailing newline here, so anything appended after this dump
            // continues on the same line.
            if (OtherFields != null)
            {
                sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
            }
        }
    }
}
