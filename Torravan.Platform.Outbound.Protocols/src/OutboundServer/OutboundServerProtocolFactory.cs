/*
 * Maps numeric message ids of the Outbound server protocol to message objects and names.
 * CreateMessage and GetMessageName try the event table first and the request table second. Each
 * table returns null or an empty string for an unknown id so the next can be tried, and
 * ArgumentException is thrown when neither knows the id. The lookups are protected virtual, so the
 * internal subclass adds the client-registration request and the registered event and defers
 * everything else to the base tables.
 */
using System;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
   using Torravan.Platform.Outbound.Protocols.OutboundServer.Events;

   using Torravan.Platform.Outbound.Protocols.OutboundServer.Requests;

	public class OutboundServerProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
	{
        /// <summary>
        /// One static description shared by every factory instance and returned by
        /// ProtocolDescription.
        /// </summary>
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Outbound", "OutboundServer");

		/// <summary>
		/// Opaque per-instance slot; the factory itself never reads it.
		/// </summary>
		private object protocolData;

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescription; }
		}

		public string ProtocolVersion
		{
			get { return "7.6.000"; }
		}

		public object ProtocolData
		{
			get { return protocolData; }
			set { protocolData = value; }
		}

		/// <summary>
		/// Request ids 7 to 14, 29 and 36; any other id returns null rather than throwing, so
		/// callers can fall back to the other table.
		/// </summary>
		protected virtual IMessage CreateRequest(int id)
		{
			switch(id) 
			{
                case 7:
                    return RequestLoadCampaign.Create();
                case 8:
                    return RequestUnloadCampaign.Create();
                case 9:
                    return RequestStartDialing.Create();
                case 10:
                    return RequestStopDialing.Create();
                case 11:
                    return RequestSetDialingMode.Create();
                case 12:
                    return RequestGetCampaignStatus.Create();
                case 13:
                    return RequestRegisterCampaign.Create();
                case 14:
                    return RequestUnregisterCampaign.Create();
                case 29:
                    return RequestForceUnloadCampaign.Create();
                case 36:
                    return RequestCompleteCampaign.Create();
                default:
                    break;
            }
			return null;
		}

		/// <summary>
		/// Event ids 19 to 27, disjoint from the request ids, so the event-first order in
		/// CreateMessage never hides a request.
		/// </summary>
		protected virtual IMessage CreateEvent(int id)
		{
			switch(id) 
			{
				case 19:
					return (EventCampaignLoaded.Create());
				case 20:
					return (EventCampaignUnloaded.Create());
				case 21:
					return (EventDialingStarted.Create());
				case 22:
					return (EventDialingStopped.Create());
				case 23:
					return (EventDialingModeChanged.Create());
				case 24:
					return (EventCampaignStatus.Create());
				case 25:
					return (EventCampaignRegistered.Create());
				case 26:
					return (EventCampaignUnregistered.Create());
				case 27:
					return (EventError.Create());
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns an empty string for unknown ids, which GetMessageName treats as not found.
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			switch(id) 
			{
				case 19:
					return "EventCampaignLoaded";
				case 20:
					return "EventCampaignUnloaded";
				case 21:
					return "EventDialingStarted";
				case 22:
					return "EventDialingStopped";
				case 23:
					return "EventDialingModeChanged";
				case 24:
					return "EventCampaignStatus";
				case 25:
					return "EventCampaignRegistered";
				case 26:
					return "EventCampaignUnregistered";
				case 27:
					return "EventError";
				default:
					break;
			}
			return "";
		}

        protected virtual string GetRequestMessageName(int id)
		{
			switch(id) 
			{
				case 7:
					return "RequestLoadCampaign";
				case 8:
					return "RequestUnloadCampaign";
				case 9:
					return "RequestStartDialing";
				case 10:
					return "RequestStopDialing";
				case 11:
					return "RequestSetDialingMode";
				case 12:
					return "RequestGetCampaignStatus";
				case 13:
					return "RequestRegisterCampaign";
				case 14:
					return "RequestUnregisterCampaign";
				case 29:
					return "RequestForceUnloadCampaign";
				case 36:
					return "RequestCompleteCampaign";
				default:
					break;
			}
			return "";
		}

		/// <summary>
		/// Example: 27 gives "EventError" from the event table; 36 misses events and gives
		/// "RequestCompleteCampaign"; 5 misses both and throws.
		/// </summary>
		public string GetMessageName(int id)
		{
			string eventName = GetEventMessageName(id);
			if(eventName != string.Empty)
				return eventName;

			eventName = GetRequestMessageName(id);
			if(eventName == null || eventName == string.Empty)
				throw new ArgumentException("Protocol doesn't support message #" + id);

			return eventName;
		}

		public IMessage CreateMessage(int id)
		{
			IMessage msg = CreateEvent(id);
			if(msg != null)
				return msg;

			msg = CreateRequest(id);
			if(msg != null)
				return msg;

			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		/// <summary>
		/// A name starting with "Event" selects the event table first, and any other non-empty name
		/// the request table; a miss falls back to CreateMessage(id), which searches both. Example:
		/// id 7 with name "EventX" misses events and still returns RequestLoadCampaign.
		/// </summary>
		public IMessage CreateMessage(int id, string name)
		{
			// A null or empty name skips the hint entirely.
			if(name == null || name == string.Empty)
				return CreateMessage(id);

			IMessage msg = null;
			if(name.StartsWith("Event"))
				msg = CreateEvent(id);
			else
				msg = CreateRequest(id);

			if(msg == null)
				msg = CreateMessage(id);

			if(msg == null)
				throw new ArgumentException("Protocol doesn't support message #" + id);

			return msg;
		}

	}

	/// <summary>
	/// Overrides handle ids 6 and 18 before deferring to the base. Because the public methods call
	/// these virtual lookups, CreateMessage and GetMessageName on this type also resolve both ids.
	/// </summary>
	internal class OutboundServerInternalProtocolFactory : OutboundServerProtocolFactory
	{
        protected override IMessage CreateRequest(int id)
		{
			switch(id) 
			{
				case 6:
					return (RequestRegisterClient.Create());
				default:
					break;
			}
			return base.CreateRequest(id);
		}

		protected override IMessage CreateEvent(int id)
		{
			switch(id) 
			{
				case 18:
					return (EventRegistered.Create());
				default:
					break;
			}
			return base.CreateEvent(id);
		}

		protected override string GetEventMessageName(int id)
		{
			switch(id) 
			{
				case 18:
					return "EventRegistered";
				default:
					break;
			}
			return base.GetEventMessageName(id);
		}

        protected override string GetRequestMessageName(int id)
		{
			switch(id) 
			{
				case 6:
					return "RequestRegisterClient";
				default:
					break;
			}
			return base.GetRequestMessageName(id);
		}


	}

}
