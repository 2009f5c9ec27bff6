namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// This message informs the client that preview dialing mode is over.
    /// </summary>
    [Serializable]
    public class PreviewDialingModeOver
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
        /// Gets or sets the value of the gSW_APPLICATION_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ApplicationId
        {
            // Same campaign fields as PreviewDialingModeStart; the class type alone tells start
            // from end.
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
        /// Returns a text representation of the PreviewDialingModeOver public properties.
        /// </summary>
        public override string ToString()
        {
            // Same output as ToString(0).
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the PreviewDialingModeOver public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            // The string is built fresh on each call; nothing is cached between calls.
            StringBuilder sb = new StringBuilder();

            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Writes the header, then a line for each non-null field; an empty campaign name still
        /// prints "GSW_CAMPAIGN_NAME=".
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("PreviewDialingModeOver properties:\n");
            // Field order here fixes the line order of the dump.
            if (gSW_APPLICATION_ID != null)
            {
                sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", sbIdent, gSW_APPLICATION_ID.ToString());
            }
            if (gSW_CAMPAIGN_NAME != null)
            {
                sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", sbIdent, gSW_CAMPAIGN_NAME.ToString());
            }
        }
    }
}
