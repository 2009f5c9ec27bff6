namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// Client can use this message to log out a campaign after jobs are done.
    /// </summary>
    [Serializable]
    public class LogOutAcknowledge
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
        /// Collection of additional attributes.
        /// </summary>
        private KeyValueCollection OtherFields_;

        /// <summary>
        /// Gets or sets the value of the gSW_APPLICATION_ID property.
        /// </summary>
        [XmlSerializable]
        public NullableInt ApplicationId
        {
            // Application ID and campaign name identify which campaign is being logged out.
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
            // Stored by reference with no copy, so the caller and this message share the same
            // collection.
            get { return OtherFields_; }
            set { OtherFields_ = value; }
        }

        /// <summary>
        /// Returns a text representation of the LogOutAcknowledge public properties.
        /// </summary>
        public override string ToString()
        {
            // Indentation level 0 by default.
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a text representation of the LogOutAcknowledge public properties.
        /// </summary>
        /// <param name="ident">indentation level to start every new line with.</param>
        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Leading newline keeps the header off the caller's log line.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Non-null fields only, in declaration order; OtherFields is written last without indent
        /// or trailing newline.
        /// </summary>
        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("LogOutAcknowledge properties:\n");
            if (gSW_APPLICATION_ID != null)
            {
                sb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", sbIdent, gSW_APPLICATION_ID.ToString());
            }
            if (gSW_CAMPAIGN_NAME != null)
            {
                sb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", sbIdent, gSW_CAMPAIGN_NAME.ToString());
            }
            // Checked last so its unterminated output ends the dump rather than merging with
            // another field line.
            if (OtherFields != null)
            {
                sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
            }
        }
    }
}
