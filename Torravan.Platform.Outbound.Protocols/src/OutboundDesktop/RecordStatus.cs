/*
 * Record states numbered 0 to 8, with NoRecordStatus as the zero default.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public enum RecordStatus
	{
	  NoRecordStatus = 0,
	  Ready = 1,
	  Retrieved = 2,
	  Updated = 3,
	  Stale = 4,
	  Cancelled = 5,
	  AgentError = 6,
	  ChainUpdated = 7,
	  MissedCallBack = 8,
	}
}
