namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// This message notifies the client that preview dialing mode has started.
    /// </summary>
    [Serializable]
    public class PreviewDialingModeStart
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
            // Carries only campaign identification; the message type itself signals the mode
            // change.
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
        /// Returns a text representation of the PreviewDialingModeStart public properties.
        /// </summary>
        public override string ToString()
        {
            // Same output as ToString(0).
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the PreviewDialingModeStart public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Leading newline separates the dump from preceding log text.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// With both fields null the output is just the newline and the header line.
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("PreviewDialingModeStart properties:\n");
            // A null field is omitted, so an empty dump does not mean the message itself is null.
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
