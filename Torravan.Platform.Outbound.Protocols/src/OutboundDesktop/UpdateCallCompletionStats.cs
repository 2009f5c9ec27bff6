namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// Carries call completion statistics for a record.
    /// </summary>
    [Serializable]
    public class UpdateCallCompletionStats
    {
        /// <summary>
        /// Record Handle
        /// </summary>
        private NullableInt gSW_RECORD_HANDLE;

        /// <summary>
        /// Campaign application ID
        /// </summary>
        private NullableInt gSW_APPLICATION_ID;

        /// <summary>
        /// Campaign name
        /// </summary>
        private string gSW_CAMPAIGN_NAME;

        /// <summary>
        /// Collection of statistics name/value pairs.
        /// </summary>
        private KeyValueCollection OtherFields_;

        /// <summary>
        /// Gets or sets the value of the gSW_RECORD_HANDLE property.
        /// </summary>
        [XmlSerializable]
        public NullableInt RecordHandle
        {
            // Handle of the record the statistics belong to; null means no record is named and the
            // line is left out of the dump.
            get { return this.gSW_RECORD_HANDLE; }
            set { this.gSW_RECORD_HANDLE = value; }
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
            // Holds the statistics name/value pairs by reference; the setter accepts null, and the
            // dump then leaves the line out.
            get { return OtherFields_; }
            set { OtherFields_ = value; }
        }

        /// <summary>
        /// Returns a text representation of the UpdateCallCompletionStats public properties.
        /// </summary>
        public override string ToString()
        {
            // Same output as ToString(0).
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the UpdateCallCompletionStats public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Leading newline keeps the dump apart from preceding log text.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Header first, then non-null fields in declaration order; the statistics collection comes
        /// last with no indent or newline.
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("UpdateCallCompletionStats properties:\n");
            if (gSW_RECORD_HANDLE != null)
            {
                sb.AppendFormat("{0}GSW_RECORD_HANDLE={1}\n", sbIdent, gSW_RECORD_HANDLE.ToString());
            }
            if (gSW_APPLICATION_ID != null)
            {
                sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", sbIdent, gSW_APPLICATION_ID.ToString());
            }
            if (gSW_CAMPAIGN_NAME != null)
            {
                sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", sbIdent, gSW_CAMPAIGN_NAME.ToString());
            }
            // Kept last because its line is not terminated, so nothing else runs into it.
            if (OtherFields != null)
            {
                sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
            }
        }
    }
}
