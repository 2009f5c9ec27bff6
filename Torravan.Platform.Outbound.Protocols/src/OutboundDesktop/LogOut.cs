using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// <para>Available as of 8.0.000.05</para>
	/// <p>To log out of an Outbound Contact Server with agent UI, the client application sends an EventDesktopLogout message to the Server, receiving an EventAck in response.</p>
	/// </summary>
	[Serializable]
	public class LogOut
	{
		/// <summary>
		/// LogOut carries only the application id and the campaign name, and both may be left null.
		/// </summary>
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
			
			public override string ToString()
			{
				return this.ToString(0);
			}

			/// <summary>
			/// With both fields null, the output is just "\nLogOut properties:\n".
			/// </summary>
			public string ToString(int ident)
			{
				StringBuilder strb = new StringBuilder();

				strb.Append("\n");
				System.Text.StringBuilder strbident = ToStringHelper.CreateIndentBuffer(ident);

				strb.Append("LogOut properties:\n");
				if (gSW_APPLICATION_ID != null)
				{
					strb.AppendFormat("{0}GSW_APPLICATION_ID={1}\n",strbident, gSW_APPLICATION_ID.ToString());
				}
				if (gSW_CAMPAIGN_NAME != null)
				{
					strb.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n",strbident, gSW_CAMPAIGN_NAME.ToString());
				}
				return strb.ToString();
			}
	}
}
