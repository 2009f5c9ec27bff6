/*
 * Maps numeric InteractionServer message ids to new message objects and to their type names.
 * Requests and events are kept in separate switch tables. CreateMessage and GetMessageName consult
 * the event table first and then the request table, and throw ArgumentException when neither knows
 * the id. The create and name tables cover the same ids, so each name returned is the class name
 * of the object CreateMessage builds for that id. The internal subclass at the end overrides all
 * four lookups by calling the base versions, so it answers exactly as the base does.
 */
using System;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement;
using IRequest = Torravan.Platform.Commons.Protocols.IMessage;
using IEvent = Torravan.Platform.Commons.Protocols.IMessage;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
	/// <summary>
	/// The four protected virtual lookups are the points a subclass can override to add or change
	/// ids, and both public CreateMessage overloads and GetMessageName route through them rather
	/// than through the switch tables directly.
	/// </summary>
	public class InteractionServerProtocolFactory: IMessageFactory, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Static, so every factory instance hands out the same description object, built once from
		/// the "OpenMedia" and "InteractionServer" strings when the type is initialized.
		/// </summary>
		internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("OpenMedia", "InteractionServer");
		public ProtocolDescription ProtocolDescription
		{
			get
			{ 
				return protocolDescription;
			}
		}
		/// <summary>
		/// A fixed string; nothing in this class varies or checks it.
		/// </summary>
		public string ProtocolVersion 
		{
			get
			{
			    return "7.6.000";
			}
		}
		/// <summary>
		/// Opaque value held for callers; nothing in this class reads it, and it starts null.
		/// </summary>
		private Object protocolData;
		public Object ProtocolData 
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
		/// Returns a fresh request for each known request id, or null for any other id, including
		/// every event id. Null is the miss signal that CreateMessage tests, so an override must
		/// return null rather than throw for ids it does not handle.
		/// </summary>
		protected virtual  IRequest CreateRequest(int id)
		{
		    switch (id)
		    {  
				case 100:
					return RequestRegisterClient.Create();
				case 101:
					return RequestSubmit.Create();
				case 102:
					return RequestStopProcessing.Create();
				case 103:
					return RequestChangeProperties.Create();
				case 105:
					return RequestPlaceInQueue.Create();
				case 106:
					return RequestPlaceInWorkbin.Create();
				case 107:
					return RequestDeliver.Create();
				case 108:
					return RequestPull.Create();
				case 110:
					return RequestTransfer.Create();
				case 111:
					return RequestConference.Create();
				case 112:
					return RequestLeaveInteraction.Create();
				case 113:
					return RequestGetWorkbinContent.Create();
				case 114:
					return RequestWorkbinNotifications.Create();
				case 115:
					return RequestCancelWorkbinNotifications.Create();
				case 118:
					return RequestTakeSnapshot.Create();
				case 120:
					return RequestGetSnapshotInteractions.Create();
				case 122:
					return RequestLockInteraction.Create();
				case 123:
					return RequestUnlockInteraction.Create();
				case 124:
					return RequestReleaseSnapshot.Create();
				case 128:
					return RequestAccept.Create();
				case 129:
					return RequestReject.Create();
				case 130:
					return RequestIntrude.Create();
				case 135:
					return RequestAgentLogin.Create();
				case 136:
					return RequestAgentLogout.Create();
				case 139:
					return RequestDoNotDisturbOn.Create();
				case 140:
					return RequestDoNotDisturbOff.Create();
				case 143:
					return RequestAddMedia.Create();
				case 144:
					return RequestRemoveMedia.Create();
				case 147:
					return RequestNotReadyForMedia.Create();
				case 148:
					return RequestCancelNotReadyForMedia.Create();
				case 151:
					return RequestChangeAgentStateReason.Create();
				case 153:
					return RequestChangeMediaStateReason.Create();
				case 156:
					return RequestAgentAvailable.Create();
				case 157:
					return RequestAgentNotAvailable.Create();
				case 169:
					return RequestStartPlaceAgentStateReporting.Create();
				case 170:
					return RequestStartPlaceAgentStateReportingAll.Create();
				case 171:
					return RequestStopPlaceAgentStateReporting.Create();
				case 172:
					return RequestStopPlaceAgentStateReportingAll.Create();
				case 174:
					return RequestUnregisterClient.Create();
				case 178:
					return RequestWorkbinTypesInfo.Create();
				case 180:
					return RequestWorkbinStatistic.Create();
				case 183:
					return RequestSubscribe.Create();
				case 184:
					return RequestUnsubscribe.Create();
				case 185:
					return RequestPublish.Create();
				case 188:
					return RequestGetInteractionProperties.Create();
				case 191:
					return RequestWorkflowConfiguration.Create();
				case 196:
					return RequestMoveInteractions.Create();
				case 198:
					return RequestHold.Create();
				case 199:
					return RequestResume.Create();
				case 202:
					return RequestFindInteractions.Create();
				case 204:
					return RequestDistributeEvent.Create();
				// Null here lets CreateMessage fall through to the other table or to its
				// ArgumentException.
				default:
					return null;
		    }
		}
		 
		/// <summary>
		/// Same contract as CreateRequest, for event ids: a new event instance, or null when the id
		/// is not an event. The cases are not in numeric order (189 comes first), but switch lookup
		/// does not depend on order. The event and request id sets here do not overlap, so an id
		/// resolves to at most one class.
		/// </summary>
		protected virtual  IEvent CreateEvent(int id)
		{
		    switch (id)
		    {  
			    case 189:
					return EventInteractionProperties.Create();
			    case 104:
					return EventPropertiesChanged.Create();
			    case 109:
					return EventPulledInteractions.Create();
			    case 116:
					return EventWorkbinContent.Create();
			    case 117:
					return EventWorkbinContentChanged.Create();
			    case 119:
					return EventSnapshotTaken.Create();
			    case 121:
					return EventSnapshotInteractions.Create();
			    case 125:
					return EventAck.Create();
			    case 126:
					return EventError.Create();
			    case 127:
					return EventInvite.Create();
			    case 131:
					return EventActivityReport.Create();
			    case 132:
					return EventPartyAdded.Create();
			    case 133:
					return EventPartyRemoved.Create();
			    case 134:
					return EventRevoked.Create();
			    case 137:
					return EventAgentLogin.Create();
				case 138:
					return EventAgentLogout.Create();
				case 141:
					return EventDoNotDisturbOn.Create();
				case 142:
					return EventDoNotDisturbOff.Create();
				 case 145:
					return EventMediaAdded.Create();
				case 146:
					return EventMediaRemoved.Create();
				case 149:
					return EventNotReadyForMedia.Create();
				case 150:
					return EventReadyForMedia.Create();
				case 152:
					return EventAgentStateReasonChanged.Create();
				case 154:
					return EventMediaStateReasonChanged.Create();
				case 155:
					return EventCurrentAgentStatus.Create();
				case 158:
					return EventAgentAvailable.Create();
				case 159:
					return EventAgentNotAvailable.Create();
				case 160:
					return EventInteractionSubmited.Create();
				case 161:
					return EventProcessingStopped.Create();
				case 162:
					return EventPlacedInQueue.Create();
				case 163:
					return EventPlacedInWorkbin.Create();
				case 164:
					return EventLocked.Create();
				case 165:
					return EventUnlocked.Create();
				case 166:
					return EventAgentInvited.Create();
				case 167:
					return EventAccepted.Create();
				case 168:
					return EventRejected.Create();
				case 173:
					return EventPlaceAgentState.Create();
				case 175:
					return EventMessagePing.Create();
				case 176:
					return EventCustom.Create();
				case 177:
					return EventTakenFromQueue.Create();
				case 179:
					return EventWorkbinTypesInfo.Create();
				case 181:
					return EventWorkbinStatistic.Create();
				case 182:
					return EventTakenFromWorkbin.Create();
				case 186:
					return EventUserEvent.Create();
				case 187:
					return EventForcedDisconnect.Create();
				case 190:
					return EventForcedAgentStateChange.Create();
				case 192:
					return EventWorkflowConfiguration.Create();
				case 193:
					return EventExternalServiceRequested.Create();
				case 194:
					return EventExternalServiceResponded.Create();
				case 195:
					return EventAgentConnectionClosed.Create();
				case 197:
					return EventInteractionsMoved.Create();
				case 200:
					return EventHeld.Create();
				case 201:
					return EventResumed.Create();
				case 203:
					return EventInteractionsFound.Create();
				case 205:
					return EventCustomReporting.Create();
				default:
					return null;
		    }
		}
		/// <summary>
		/// Returns the class name of the event CreateEvent would build for the id, and the empty
		/// string (not null) for anything else; GetMessageName treats the empty string as "not an
		/// event". Adding an event id means adding it here and in CreateEvent.
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
		    switch (id)
		    {
			    case 189:
					return "EventInteractionProperties";
			    case 104:
					return "EventPropertiesChanged";
			    case 109:
					return "EventPulledInteractions";
			    case 116:
					return "EventWorkbinContent";
			    case 117:
					return "EventWorkbinContentChanged";
			    case 119:
					return "EventSnapshotTaken";
			    case 121:
					return "EventSnapshotInteractions";
			    case 125:
					return "EventAck";
			    case 126:
					return "EventError";
			    case 127:
					return "EventInvite";
			    case 131:
					return "EventActivityReport";
			    case 132:
					return "EventPartyAdded";
			    case 133:
					return "EventPartyRemoved";
			    case 134:
					return "EventRevoked";
			    case 137:
					return "EventAgentLogin";
			    case 138:
					return "EventAgentLogout";
			    case 141:
					return "EventDoNotDisturbOn";
			     case 142:
					return "EventDoNotDisturbOff";
			    case 145:
					return "EventMediaAdded";
			     case 146:
					return "EventMediaRemoved";
			    case 149:
					return "EventNotReadyForMedia";
			     case 150:
					return "EventReadyForMedia";
			    case 152:
					return "EventAgentStateReasonChanged";
			    case 154:
					return "EventMediaStateReasonChanged";
			    case 155:
					return "EventCurrentAgentStatus";
			    case 158:
					return "EventAgentAvailable";
			    case 159:
					return "EventAgentNotAvailable";
			    case 160:
					return "EventInteractionSubmited";
			    case 161:
					return "EventProcessingStopped";
			    case 162:
					return "EventPlacedInQueue";
			    case 163:
					return "EventPlacedInWorkbin";
			    case 164:
					return "EventLocked";
			    case 165:
					return "EventUnlocked";
			    case 166:
					return "EventAgentInvited";
			    case 167:
					return "EventAccepted";
			    case 168:
					return "EventRejected";
			    case 173:
					return "EventPlaceAgentState";
			    case 175:
					return "EventMessagePing";
			    case 176:
					return "EventCustom";
			    case 177:
					return "EventTakenFromQueue";
			    case 179:
					return "EventWorkbinTypesInfo";
			    case 181:
					return "EventWorkbinStatistic";
			    case 182:
					return "EventTakenFromWorkbin";
			    case 186:
					return "EventUserEvent";
			    case 187:
					return "EventForcedDisconnect";
			    case 190:
					return "EventForcedAgentStateChange";
			    case 192:
					return "EventWorkflowConfiguration";
			    case 193:
					return "EventExternalServiceRequested";
			    case 194:
					return "EventExternalServiceResponded";
			     case 195:
					return "EventAgentConnectionClosed";
			    case 197:
					return "EventInteractionsMoved";
			    case 200:
					return "EventHeld";
			    case 201:
					return "EventResumed";
			    case 203:
					return "EventInteractionsFound";
			    case 205:
					return "EventCustomReporting";
		        default:
		            return "";
		    }
		}
		/// <summary>
		/// Request counterpart of GetEventMessageName, covering exactly the ids of CreateRequest;
		/// keep the two tables in step.
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
		    switch (id)
		    {
				case 100:
					return "RequestRegisterClient";
				case 101:
					return "RequestSubmit";
				case 102:
					return "RequestStopProcessing";
				case 103:
					return "RequestChangeProperties";
				case 105:
					return "RequestPlaceInQueue";
				case 106:
					return "RequestPlaceInWorkbin";
				case 107:
					return "RequestDeliver";
				case 108:
					return "RequestPull";
				case 110:
					return "RequestTransfer";
				case 111:
					return "RequestConference";
				case 112:
					return "RequestLeaveInteraction";
				case 113:
					return "RequestGetWorkbinContent";
				case 114:
					return "RequestWorkbinNotifications";
				case 115:
					return "RequestCancelWorkbinNotifications";
				case 118:
					return "RequestTakeSnapshot";
				case 120:
					return "RequestGetSnapshotInteractions";
				case 122:
					return "RequestLockInteraction";
				case 123:
					return "RequestUnlockInteraction";
				case 124:
					return "RequestReleaseSnapshot";
				case 128:
					return "RequestAccept";
				case 129:
					return "RequestReject";
				case 130:
					return "RequestIntrude";
				case 135:
					return "RequestAgentLogin";
				case 136:
					return "RequestAgentLogout";
				case 139:
					return "RequestDoNotDisturbOn";
				case 140:
					return "RequestDoNotDisturbOff";
				case 143:
					return "RequestAddMedia";
				case 144:
					return "RequestRemoveMedia";
				case 147:
					return "RequestNotReadyForMedia";
				case 148:
					return "RequestCancelNotReadyForMedia";
				case 151:
					return "RequestChangeAgentStateReason";
				case 153:
					return "RequestChangeMediaStateReason";
				case 156:
					return "RequestAgentAvailable";
				case 157:
					return "RequestAgentNotAvailable";
				case 169:
					return "RequestStartPlaceAgentStateReporting";
				case 170:
					return "RequestStartPlaceAgentStateReportingAll";
				case 171:
					return "RequestStopPlaceAgentStateReporting";
				case 172:
					return "RequestStopPlaceAgentStateReportingAll";
				case 174:
					return "RequestUnregisterClient";
				case 178:
					return "RequestWorkbinTypesInfo";
				case 180:
					return "RequestWorkbinStatistic";
				case 183:
					return "RequestSubscribe";
				case 184:
					return "RequestUnsubscribe";
				case 185:
					return "RequestPublish";
				case 188:
					return "RequestGetInteractionProperties";
				case 191:
					return "RequestWorkflowConfiguration";
				case 196:
					return "RequestMoveInteractions";
				case 198:
					return "RequestHold";
				case 199:
					return "RequestResume";
				case 202:
					return "RequestFindInteractions";
				case 204:
					return "RequestDistributeEvent";
				default:
					return "";
		    }
		}
		/// <summary>
		/// Resolves a name for any id of either table, events first. For example, 125 yields
		/// "EventAck" from the first lookup; 100 misses it and yields "RequestRegisterClient" from
		/// the second; an id in neither table, such as 99, reaches the throw.
		/// </summary>
		public string GetMessageName(int id)
		{
		    var res = GetEventMessageName(id);
		    // A match returns at once, so the request table is consulted only for ids the event
		    // table does not know.
		    if (!String.Empty.Equals(res)) return res;
		
		    res = GetRequestMessageName(id);
		    // A null from an overriding lookup is treated like the empty string, so either counts
		    // as unknown.
		    if (String.IsNullOrEmpty(res) || String.Empty.Equals(res))
		        throw new ArgumentException("Protocol doesn't support message #" + id);
		    return res;
		}
		
		/// <summary>
		/// Builds a new message for an id by trying the event table, then the request table. Unlike
		/// the protected lookups, it never returns null and throws ArgumentException for an unknown
		/// id.
		/// </summary>
		public IMessage CreateMessage(int id)
		{
		    IMessage res = CreateEvent(id);
		    if (res != null) return res;
		
		    res = CreateRequest(id);
		    if (res != null) return res;
		
		    throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		/// <summary>
		/// Uses the name only as a hint for which table to try first: a name starting with "Event"
		/// tries CreateEvent, and any other non-empty name tries CreateRequest. A miss falls back
		/// to CreateMessage(id), so a wrong hint still succeeds. For example, id 125 with name
		/// "RequestAccept" misses CreateRequest and then returns an EventAck. A null or empty name
		/// skips the hint.
		/// </summary>
		public IMessage CreateMessage(int id, string name) 
		{
		    if (String.IsNullOrEmpty(name) || String.Empty.Equals(name)) return CreateMessage(id);
		    IMessage res = null;
		    // The prefix test is case-sensitive, so a name such as "eventAck" takes the request
		    // branch first.
		    if (name.StartsWith("Event"))
		    {
		        res = CreateEvent(id);
		    }
		    else
		    {
		        res = CreateRequest(id);
		    }
		
		    // The fallback tries both tables in the usual order and throws ArgumentException when
		    // neither knows the id.
		    if (res == null) res = CreateMessage(id);
		
		    if (res == null)
		        throw new ArgumentException("Protocol doesn't support message #" + id);
		    return res;
		}
	}

	/// <summary>
	/// Each of the four overrides returns the base result unchanged, so this subclass builds and
	/// names exactly the same messages as the public factory.
	/// </summary>
	internal class InteractionServerInternalProtocolFactory : InteractionServerProtocolFactory
	{
		protected override IRequest CreateRequest(int id)
		{
			return base.CreateRequest(id);
		}
	 
		protected override IEvent CreateEvent(int id)
		{
			return base.CreateEvent(id);
		}
		
		protected override string GetEventMessageName(int id)
		{
			return base.GetEventMessageName(id);
		}
		
		protected override string GetRequestMessageName(int id)
		{
			return base.GetRequestMessageName(id);
		}
	}
}
