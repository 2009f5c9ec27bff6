/*
 * Record kinds numbered 0 to 7, with NoRecordType as the zero default.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public enum RecordType
	{
	  NoRecordType = 0,
	  Unknown = 1,
	  General = 2,
	  CampaignRescheduled = 3,
	  PersonalRescheduled = 4,
	  PersonalCallBack = 5,
	  CampaignCallBack = 6,
	  NoCall = 7,
	}
}
