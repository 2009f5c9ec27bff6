using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Define internal message factory for protocol TServer, v. 7.6.000.00
	/// </summary>
	internal class TServerInternalProtocolFactory: TServerProtocolFactory
	{
		/// <summary>
		/// Create internal message with specified instance.
		/// </summary>
		protected override IMessage CreateRequest(int id)
		{
			switch( id )
			{
				default: return base.CreateRequest(id);
			}
		}

		/// <summary>
		/// Create internal event message with specified instance.
		/// </summary>
		protected override IMessage CreateEvent(int id)
		{
			switch( id )
			{
				case EventType.Reserved_2: return EventReserved_2.Create();
				default: return base.CreateEvent(id);
			}
		}

		/// <summary>
		/// Provides internal event message name by it's ID. 
		/// </summary>
		protected override string GetEventMessageName(int id)
		{
			switch( id )
			{
				case EventType.Reserved_2: return "EventReserved_2";
				default: return base.GetEventMessageName(id);
			}
		}

		/// <summary>
		/// Provides internal request message name by it's ID. 
		/// </summary>
		protected override string GetRequestMessageName(int id)
		{
			switch( id )
			{
				default: return base.GetRequestMessageName(id);
			}
		}
	}
}
