/*
 * Two-valued selector with explicit values; AllChain is 0 and therefore the default.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public enum ChainAttribute
	{
	  AllChain = 0,
	  RecordOnly = 1,
	}
}
