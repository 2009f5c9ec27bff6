namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// Remove a call from a chain list by cancel it
    /// </summary>
    [Serializable]
    public class RecordCancel
    {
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
        /// Gets or sets the value of the gSW_APPLICATION_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ApplicationId
        {
            // Application ID, campaign name and calling list together scope which record the
            // handle refers to.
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
        /// Returns a text representation of the RecordCancel public properties.
        /// </summary>
        public override string ToString()
        {
            // Delegates with indentation level 0.
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the RecordCancel public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Starts with a newline so the header does not share a line with preceding log text.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Writes the header then one "name=value" line per non-null field; empty strings still
        /// produce a line with nothing after "=".
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("RecordCancel properties:\n");
            // Order of these checks fixes the order of lines in the dump.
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
