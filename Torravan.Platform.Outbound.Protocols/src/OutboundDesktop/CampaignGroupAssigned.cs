/*
 * Holds five optional fields describing an application, a campaign and a campaign group, each
 * exposed through a property marked XmlSerializable. ToString(ident) renders the fields that are
 * not null as NAME=value lines, using the upper-case key names rather than the property names, and
 * leaves out those that are null.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	[System.Serializable]
	public class CampaignGroupAssigned
	{

	    
		#region Properties
		/// <summary>
		/// A null reference here counts as unset, so ToString leaves this value out entirely.
		/// </summary>
		private Torravan.Platform.Commons.Collections.NullableInt gSW_APPLICATION_ID;
		[XmlSerializable]
		public Torravan.Platform.Commons.Collections.NullableInt ApplicationId
		{
			get
			{
				return this.gSW_APPLICATION_ID; 
			}
			set
			{
				gSW_APPLICATION_ID = value;
			}
		}

		private string gSW_CAMPAIGN_NAME;
		[XmlSerializable]
		public string CampaignName
		{
			get
			{
				return this.gSW_CAMPAIGN_NAME; 
			}
			set
			{
				gSW_CAMPAIGN_NAME = value;
			}
		}

		private string gSW_CAMPAIGN_DESCRIPTION;
		[XmlSerializable]
		public string CampaignDescription
		{
			get
			{
				return this.gSW_CAMPAIGN_DESCRIPTION; 
			}
			set
			{
				gSW_CAMPAIGN_DESCRIPTION = value;
			}
		}

		private string gSW_CAMPAIGN_GROUP_NAME;
		[XmlSerializable]
		public string CampaignGroupName
		{
			get
			{
				return this.gSW_CAMPAIGN_GROUP_NAME; 
			}
			set
			{
				gSW_CAMPAIGN_GROUP_NAME = value;
			}
		}

		private string gSW_CAMPAIGN_GROUP_DESCRIPTION;
		[XmlSerializable]
		public string CampaignGroupDescription
		{
			get
			{
				return this.gSW_CAMPAIGN_GROUP_DESCRIPTION; 
			}
			set
			{
				gSW_CAMPAIGN_GROUP_DESCRIPTION = value;
			}
		}

		#endregion

		public override string ToString()
		{
			// Renders with indent level 0.
			return ToString(0);
		}

		/// <summary>
		/// The output always starts with a newline and an unindented header, and only the field
		/// lines get the prefix. With every field null the result is just "\nCampaignGroupAssigned
		/// properties:\n".
		/// </summary>
		public string ToString(int ident)
		{
			System.Text.StringBuilder ret = new System.Text.StringBuilder();
			ret.Append("\n");

			System.Text.StringBuilder prfx = ToStringHelper.CreateIndentBuffer(ident);
			ret.Append("CampaignGroupAssigned properties:\n");

			// The cast to object makes this a plain reference test for null, so any equality
			// operator NullableInt may define is not used.
			if ((object)gSW_APPLICATION_ID != null)
			{
				ret.AppendFormat("{0}GSW_APPLICATION_ID={1}\n", prfx, gSW_APPLICATION_ID.ToString());
			}

			if (gSW_CAMPAIGN_NAME != null)
			{
				ret.AppendFormat("{0}GSW_CAMPAIGN_NAME={1}\n", prfx, gSW_CAMPAIGN_NAME.ToString());
			}

			if (gSW_CAMPAIGN_DESCRIPTION != null)
			{
				ret.AppendFormat("{0}GSW_CAMPAIGN_DESCRIPTION={1}\n", prfx, gSW_CAMPAIGN_DESCRIPTION.ToString());
			}

			if (gSW_CAMPAIGN_GROUP_NAME != null)
			{
				ret.AppendFormat("{0}GSW_CAMPAIGN_GROUP_NAME={1}\n", prfx, gSW_CAMPAIGN_GROUP_NAME.ToString());
			}

			if (gSW_CAMPAIGN_GROUP_DESCRIPTION != null)
			{
				ret.AppendFormat("{0}GSW_CAMPAIGN_GROUP_DESCRIPTION={1}\n", prfx, gSW_CAMPAIGN_GROUP_DESCRIPTION.ToString());
			}


			return ret.ToString();
		}

	}

}
