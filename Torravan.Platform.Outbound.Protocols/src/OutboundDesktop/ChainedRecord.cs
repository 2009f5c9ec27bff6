namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// The ChainedRecord structure contains information about the currently called record.
    /// </summary>
    [Serializable]
    public class ChainedRecord
    {
        /// <summary>
        /// Phone number to be called
        /// </summary>
        private string gSW_PHONE;

        /// <summary>
        /// Call result of the record; left unset (null) it is omitted from the text dump.
        /// </summary>
        private NullableCallResult gSW_CALL_RESULT;

        /// <summary>
        /// Unique ID of the chained campaign group.
        /// </summary>
        private NullableInt gSW_CHAIN_ID;

        /// <summary>
        /// Record's time zone offset.
        /// </summary>
        private NullableInt gSW_TZ_OFFSET;

        /// <summary>
        /// Campaign application ID
        /// </summary>
        private NullableInt gSW_APPLICATION_ID;

        /// <summary>
        /// Campaign name
        /// </summary>
        private string gSW_CAMPAIGN_NAME;

        /// <summary>
        /// Calling list
        /// </summary>
        private string gSW_CALLING_LIST;

        /// <summary>
        /// Record Handle
        /// </summary>
        private NullableInt gSW_RECORD_HANDLE;

        /// <summary>
        /// Collection of additional attributes.
        /// </summary>
        private KeyValueCollection OtherFields_;

        /// <summary>
        /// Gets or sets the value of the gSW_PHONE property.
        /// </summary>
        [XmlSerializable]
        public string Phone
        {
            // Plain pass-through: no validation or normalisation, so null and empty strings are
            // stored as given.
            get { return this.gSW_PHONE; }
            set { this.gSW_PHONE = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_CALL_RESULT property.
        /// </summary>
        [XmlSerializable]
        public NullableCallResult CallResult
        {
            // Unlike the string fields, a NullableCallResult can itself be null; the dump checks
            // the reference, not any value inside it.
            get { return this.gSW_CALL_RESULT; }
            set { this.gSW_CALL_RESULT = value; }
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
        /// Gets or sets the value of the gSW_TZ_OFFSET property.
        /// </summary>
        [XmlSerializable]
        public NullableInt TzOffset
        {
            get { return this.gSW_TZ_OFFSET; }
            set { this.gSW_TZ_OFFSET = value; }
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
        /// Gets or sets the value of the gSW_CALLING_LIST property.
        /// </summary>
        [XmlSerializable]
        public string CallingList
        {
            get { return this.gSW_CALLING_LIST; }
            set { this.gSW_CALLING_LIST = value; }
        }
        /// <summary>
        /// Gets or sets the value of the gSW_RECORD_HANDLE property.
        /// </summary>
        [XmlSerializable]
        public NullableInt RecordHandle
        {
            get { return this.gSW_RECORD_HANDLE; }
            set { this.gSW_RECORD_HANDLE = value; }
        }
        /// <summary>
        /// Gets or sets the value of the OtherFields_ property.
        /// </summary>
        [XmlSerializable]
        public KeyValueCollection OtherFields
        {
            get { return OtherFields_; }
            set { OtherFields_ = value; }
        }

        /// <summary>
        /// Returns a text representation of the ChainedRecord public properties.
        /// </summary>
        public override string ToString()
        {
            // Indentation level 0 is the default, so nested dumps call ToString(int) directly with
            // a deeper level.
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the ChainedRecord public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // The dump always starts with a newline so it can follow a log prefix on the same
            // line.
            sb.Append("\n");
            // Fields are appended in declaration order; a field set to null produces no line at
            // all, so an all-null record prints only the header.
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            // The indent is built once and reused as the prefix of every field line.
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("ChainedRecord properties:\n");
            // Each field is skipped when null so the dump never shows "=null" entries; an empty
            // string still prints as "GSW_PHONE=".
            if (gSW_PHONE != null)
            {
                sb.AppendFormat("{0}GSW_PHONE={1}\n", sbIdent, gSW_PHONE.ToString());
            }
            if (gSW_CALL_RESULT != null)
            {
                sb.AppendFormat("{0}GSW_CALL_RESULT={1}\n", sbIdent, gSW_CALL_RESULT.ToString());
            }
            if (gSW_CHAIN_ID != null)
            {
                sb.AppendFormat("{0}GSW_CHAIN_ID={1}\n", sbIdent, gSW_CHAIN_ID.ToString());
            }
            if (gSW_TZ_OFFSET != null)
            {
                sb.AppendFormat("{0}GSW_TZ_OFFSET={1}\n", sbIdent, gSW_TZ_OFFSET.ToString());
            }
            if (gSW_APPLICATION_ID != null)
            {
                sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", sbIdent, gSW_APPLICATION_ID.ToString());
            }
            if (gSW_CAMPAIGN_NAME != null)
            {
                sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", sbIdent, gSW_CAMPAIGN_NAME.ToString());
            }
            if (gSW_CALLING_LIST != null)
            {
                sb.AppendFormat("{0}GSW_CALLING_LIST={1}\n", sbIdent, gSW_CALLING_LIST.ToString());
            }
            if (gSW_RECORD_HANDLE != null)
            {
                sb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n", sbIdent, gSW_RECORD_HANDLE.ToString());
            }
            // Reads through the property, which returns OtherFields_ unchanged.
            if (OtherFields != null)
            {
                // OtherFields gets no indent prefix and no trailing newline, unlike the fields
                // above, so it is kept last to avoid running into another line.
                sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
            }
        }
    }
}
