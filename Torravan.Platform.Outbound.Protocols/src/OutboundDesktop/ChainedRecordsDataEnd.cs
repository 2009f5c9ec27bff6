namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// DTO containing information about the chain which has no more records to be sent
    /// </summary>
    [Serializable]
    public class ChainedRecordsDataEnd
    {
        /// <summary>
        /// Unique ID of the chained campaign group.
        /// </summary>
        private NullableInt gSW_CHAIN_ID;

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
        /// Gets or sets the value of the gSW_CHAIN_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ChainId
        {
            // Identifies the chain that has no more records; the other fields locate the campaign
            // and record it applies to.
            get { return this.gSW_CHAIN_ID; }
            set { this.gSW_CHAIN_ID = value; }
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
        /// Returns a text representation of the ChainedRecordsDataEnd public properties.
        /// </summary>
        public override string ToString()
        {
            // Equivalent to ToString(0): field lines carry the indent buffer built for level 0.
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the ChainedRecordsDataEnd public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Leading newline keeps the header on its own line when the dump is appended to a log
            // message.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Only non-null fields are written, in declaration order, each ending with a newline; with
        /// every field null only the header line remains.
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("ChainedRecordsDataEnd properties:\n");
            // Null check is on the NullableInt reference itself, so a wrapper holding no value but
            // not null would still be printed.
            if (gSW_CHAIN_ID != null)
            {
                sb.AppendFormat("{0}GSW_CHAIN_ID={1}\n", sbIdent, gSW_CHAIN_ID.ToString());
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
        }
    }
}
