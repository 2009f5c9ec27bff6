/*
 * Extends the public StatServer message factory with the client registration messages: requests
 * 1024 and 1035 and event 11. Each override handles only its own ids and passes every other id to
 * the base tables, so the base lookup order and error handling still apply.
 */
using Torravan.Platform;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	internal class StatServerInternalProtocolFactory : StatServerProtocolFactory
	{
		protected override IMessage CreateRequest(int id)
		{
			switch (id)
			{
			case 1024:
				return RequestRegisterClient.Create();
			case 1035:
				return RequestUnRegisterClient.Create();
			default:
				// Lets the base request table, and its null for unknown ids, handle everything
				// else.
				return base.CreateRequest(id);
			}
		}

		protected override IMessage CreateEvent(int id)
		{
			switch (id)
			{
			case 11:
				return EventRegistered.Create();
			default:
				// Any other event id uses the base table.
				return base.CreateEvent(id);
			}
		}

		protected override string GetEventMessageName(int id)
		{
			switch (id)
			{
			case 11:
				return "EventRegistered";
			default:
				return base.GetEventMessageName(id);
			}
		}

		protected override string GetRequestMessageName(int id)
		{
			switch (id)
			{
			case 1024:
				return "RequestRegisterClient";
			case 1035:
				return "RequestUnRegisterClient";
			default:
				return base.GetRequestMessageName(id);
			}
		}
	}
}
