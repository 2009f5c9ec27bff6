/*
 * Maps StatServer message ids to new message instances and to message names, using separate event
 * and request tables that a subclass may extend. Creation and naming both try the event table
 * first and the request table second, so an id found in both would resolve to the event unless a
 * name picks the request. Unknown ids give null or an empty string from the tables, and the public
 * methods turn that into an ArgumentException.
 */
using System;
using Torravan.Platform;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	public class StatServerProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Shared by every factory instance.
		/// </summary>
		internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Reporting", "StatServer");

		private object protocolData;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescription;
			}
		}

		public string ProtocolVersion
		{
			get
			{
				return "8.0.000";
			}
		}

		public object ProtocolData
		{
			get
			{
				return protocolData;
			}
			set
			{
				protocolData = value;
			}
		}

		/// <summary>
		/// Returns null for an unknown id; CreateMessage uses that null to move on to the next
		/// table.
		/// </summary>
		protected virtual IMessage CreateRequest(int id)
		{
			switch (id)
			{
			case 1025:
				return RequestGetStatisticEx.Create();
			case 1026:
				return RequestOpenStatisticEx.Create();
			case 1027:
				return RequestPeekStatistic.Create();
			case 1028:
				return RequestCloseStatistic.Create();
			case 1029:
				return RequestGetStatisticProfile.Create();
			case 1033:
				return RequestGetStatistic.Create();
			case 1034:
				return RequestOpenStatistic.Create();
			case 1040:
				return Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream.RequestDataStreamOpen.Create();
			case 1041:
				return Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream.RequestDataStreamSend.Create();
			case 1042:
				return Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream.RequestDataStreamClose.Create();
			case 1044:
				return RequestSuspendNotification.Create();
			case 1045:
				return RequestResumeNotification.Create();
			default:
				return null;
			}
		}

		/// <summary>
		/// Returns null for an unknown id, so CreateMessage can try the request table next.
		/// </summary>
		protected virtual IMessage CreateEvent(int id)
		{
			switch (id)
			{
			case 1:
				return EventError.Create();
			case 2:
				return EventInfo.Create();
			case 3:
				return EventStatisticClosed.Create();
			case 4:
				return EventStatisticProfile.Create();
			case 9:
				return EventStatisticValid.Create();
			case 10:
				return EventStatisticInvalid.Create();
			case 13:
				return Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.EventDataStreamOpeningFailure.Create();
			case 14:
				return Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.EventDataStreamOpened.Create();
			case 15:
				return Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.EventDataStreamMessage.Create();
			case 16:
				return Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.EventDataStreamClosed.Create();
			case 17:
				return EventCurrentTargetStateSnapshot.Create();
			case 18:
				return EventCurrentTargetStateTargetAdded.Create();
			case 19:
				return EventCurrentTargetStateTargetUpdated.Create();
			case 20:
				return EventCurrentTargetStateTargetRemoved.Create();
			case 22:
				return EventStatisticOpened.Create();
			case 23:
				return EventServerMode.Create();
			default:
				return null;
			}
		}

		/// <summary>
		/// An empty string, not null, marks an unknown id, because GetMessageName compares with
		/// string.Empty.
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			switch (id)
			{
			case 1:
				return "EventError";
			case 2:
				return "EventInfo";
			case 3:
				return "EventStatisticClosed";
			case 4:
				return "EventStatisticProfile";
			case 9:
				return "EventStatisticValid";
			case 10:
				return "EventStatisticInvalid";
			case 13:
				return "EventDataStreamOpeningFailure";
			case 14:
				return "EventDataStreamOpened";
			case 15:
				return "EventDataStreamMessage";
			case 16:
				return "EventDataStreamClosed";
			case 17:
				return "EventCurrentTargetStateSnapshot";
			case 18:
				return "EventCurrentTargetStateTargetAdded";
			case 19:
				return "EventCurrentTargetStateTargetUpdated";
			case 20:
				return "EventCurrentTargetStateTargetRemoved";
			case 22:
				return "EventStatisticOpened";
			case 23:
				return "EventServerMode";
			default:
				return "";
			}
		}

		/// <summary>
		/// Returns an empty string for an unknown id.
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
			case 1025:
				return "RequestGetStatisticEx";
			case 1026:
				return "RequestOpenStatisticEx";
			case 1027:
				return "RequestPeekStatistic";
			case 1028:
				return "RequestCloseStatistic";
			case 1029:
				return "RequestGetStatisticProfile";
			case 1033:
				return "RequestGetStatistic";
			case 1034:
				return "RequestOpenStatistic";
			case 1040:
				return "RequestDataStreamOpen";
			case 1041:
				return "RequestDataStreamSend";
			case 1042:
				return "RequestDataStreamClose";
			case 1044:
				return "RequestSuspendNotification";
			case 1045:
				return "RequestResumeNotification";
			default:
				return "";
			}
		}

		public string GetMessageName(int id)
		{
			// Example: 1025 gives "" from the event table, then "RequestGetStatisticEx" from the
			// request table. 5 gives "" from both and throws.
			string eventMessageName = GetEventMessageName(id);
			if (eventMessageName != string.Empty)
			{
				return eventMessageName;
			}
			eventMessageName = GetRequestMessageName(id);
			// A null name from an override counts as unknown, the same as an empty name.
			if (eventMessageName == null || eventMessageName == string.Empty)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return eventMessageName;
		}

		public IMessage CreateMessage(int id)
		{
			// Example: 2 gives EventInfo; 1033 gives null here and then RequestGetStatistic; 5
			// gives null from both and throws.
			IMessage iMessage = CreateEvent(id);
			if (iMessage != null)
			{
				return iMessage;
			}
			iMessage = CreateRequest(id);
			if (iMessage != null)
			{
				return iMessage;
			}
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		public IMessage CreateMessage(int id, string name)
		{
			// With no name, the plain lookup order is used, events first.
			if (name == null || name == string.Empty)
			{
				return CreateMessage(id);
			}
			IMessage iMessage = null;
			// A name starting with "Event" picks the event table; any other name picks the request
			// table. Example on the internal factory: (11, "RequestRegisterClient") finds nothing
			// among requests, falls back, and returns EventRegistered.
			iMessage = ((!name.StartsWith("Event")) ? CreateRequest(id) : CreateEvent(id));
			if (iMessage == null)
			{
				// The fallback tries both tables and throws if neither knows the id.
				iMessage = CreateMessage(id);
			}
			if (iMessage == null)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return iMessage;
		}
	}
}
