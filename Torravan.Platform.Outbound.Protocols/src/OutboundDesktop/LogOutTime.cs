/*
 * Holds three optional values, a logout time, a campaign application ID and a campaign name,
 * exposed through XML-serializable properties. Both ToString overloads render them as text: the
 * parameterless one calls ToString(0), which writes a leading newline and then has
 * AddPropertiesToString append a header and one line per field that is not null.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using System.Text;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Outbound.Protocols;

    /// <summary>
    /// Provides the time remaining before logout
    /// </summary>
    [Serializable]
    public class LogOutTime
    {
        /// <summary>
        /// Each field stays null until its setter assigns it, and null fields are left out of the
        /// text form.
        /// </summary>
        private NullableInt gSW_LOGOUT_TIME;
        private NullableInt gSW_APPLICATION_ID;
        private string gSW_CAMPAIGN_NAME;

        [XmlSerializable]
        public NullableInt LogoutTime
        {
            get { return this.gSW_LOGOUT_TIME; }
            set { this.gSW_LOGOUT_TIME = value; }
        }

        [XmlSerializable]
        public NullableInt ApplicationId
        {
            get { return this.gSW_APPLICATION_ID; }
            set { this.gSW_APPLICATION_ID = value; }
        }

        [XmlSerializable]
        public string CampaignName
        {
            get { return this.gSW_CAMPAIGN_NAME; }
            set { this.gSW_CAMPAIGN_NAME = value; }
        }

        public override string ToString()
        {
            return this.ToString(0);
        }

        public string ToString(int ident)
        {
            StringBuilder sb = new StringBuilder();

            // Puts the header on a fresh line of its own.
            sb.Append("\n");
            this.AddPropertiesToString(ident, sb);

            return sb.ToString();
        }

        private void AddPropertiesToString(int ident, StringBuilder sb)
        {
            // Built once and used as the prefix of every field line; the header line gets no
            // prefix.
            StringBuilder sbIdent = ToStringHelper.CreateIndentBuffer(ident);

            sb.Append("LogOutTime properties:\n");
            // With LogoutTime set and the other two null, the output is the newline, the header
            // and a single GSW_LOGOUT_TIME line.
            if (gSW_LOGOUT_TIME != null)
            {
                sb.AppendFormat("{0}GSW_LOGOUT_TIME={1}\n", sbIdent, gSW_LOGOUT_TIME.ToString());
            }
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
