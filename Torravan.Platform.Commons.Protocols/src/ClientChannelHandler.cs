/*
 * Client-side DuplexChannel built from a message factory, which it exposes publicly.
 */
namespace Torravan.Platform.Commons.Protocols
{
	public class ClientChannelHandler : DuplexChannel
	{
		public IMessageFactory MessageFactory
		{
			get { return base.MessageFactory; }
		}

		public ClientChannelHandler(IMessageFactory msgFactory)
			: base(msgFactory, null)
		{
		}
	}
}
