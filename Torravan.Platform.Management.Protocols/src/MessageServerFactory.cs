using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;

namespace Torravan.Platform.Management.Protocols
{
	/// <summary>
	/// 	<para>The Torravan.Platform.Management.Protocols.MessageServerFactory class
	/// represents protocol factory for protocol 'MessageServer'.</para>
	/// 	<para>The main purpose of the factory is creation of protocol request and event messages.
	/// The factory uses 'messageId' field of the messages to identify type of the messages.</para>
	/// 	<para>Thanks to 'extends' attribute of the protocol message definition from XML configuration
	/// file the implementation of the factory also implements all of the parent protocol factories.
	/// So this protocol factory is resposible for creation of messages that can be sent using
	/// current protocol and all derived ones.</para>
	/// </summary>
	public class MessageServerFactory : MessageServer.MessageServerProtocolFactory
	{
		/// <summary>
		/// Registers the message names this factory can build, so lookups by name resolve to these
		/// request and event types.
		/// </summary>
		static MessageServerFactory()
		{
			KnownClasses.Add("RequestConnect", typeof(RequestConnect));
			KnownClasses.Add("EventConnected", typeof(EventConnected));
			KnownClasses.Add("EventDisconnected", typeof(EventDisconnected));
		}

		/// <summary>
		/// Factory method that creates request message for this channel.
		/// </summary>
		/// <param name="id">Request identifier.</param>
		/// <returns>Null if requested request is not supported by the protocol.</returns>
		protected override IMessage CreateRequest(Int32 id)
		{
			// Only id 101 is handled here; every other request id falls through to the parent
			// factory, which may return null.
			switch(id)
			{
			case 101:
				return RequestConnect.Create();
			}
		
			return base.CreateRequest(id);
		}

		/// <summary>
		/// Factory method that creates event message for this channel.
		/// </summary>
		/// <param name="id">Event identifier.</param>
		/// <returns>EventSubscription if requested event is not otherwise known to the protocol.</returns>
		protected override IMessage CreateEvent(Int32 id)
		{
			IMessage retVal;

			switch(id)
			{
			case 102:
				return EventConnected.Create();
			
			case 103:
				return EventDisconnected.Create();
			
			// Any event id unknown here and to the parent factory is built as an
			// EventSubscription, so this method never returns null.
			default:
				if ((retVal = base.CreateEvent(id)) != null)
					return retVal;
				else
					return EventSubscription.Create();
			}
		}
		
		protected override String GetEventMessageName(Int32 id)
		{
			switch(id)
			{
			case 102:
				return "EventConnected";
			
			case 103:
				return "EventDisconnected";
			
			// An empty name from the parent factory means the id is unknown there, and the name
			// falls back to "EventSubscription" to match CreateEvent.
			default:
				string retVal = base.GetEventMessageName(id);
				if (retVal.Length > 0)
					return retVal;
				else
					return "EventSubscription";
			}
		}
		protected override String GetRequestMessageName(Int32 id)
		{
			switch(id)
			{
			case 101:
				return "RequestConnect";
			}

			// Ids other than 101 take whatever name the parent factory gives.
			return base.GetRequestMessageName(id);
		}

	}

}
