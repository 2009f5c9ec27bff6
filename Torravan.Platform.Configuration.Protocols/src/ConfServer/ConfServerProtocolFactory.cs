/*
 * Maps numeric message ids of the configuration protocol to new message objects and to their
 * names. CreateMessage and GetMessageName try the event table first and the request table second,
 * and throw ArgumentException when neither table knows the id. The four table methods are virtual
 * and return null or an empty string on a miss. That lets the public methods fall through to the
 * next table, and lets a subclass handle extra ids before deferring to the base tables. The
 * internal subclass uses this to add registration, session and schema messages while keeping every
 * public id.
 */
using System;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Locale;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;

namespace Torravan.Platform.Configuration.Protocols.ConfServer
{
	public class ConfServerProtocolFactory : Torravan.Platform.Commons.Protocols.IMessageFactory, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport
	{
		/// <summary>
		/// Shared by every factory instance; it names the protocol family and protocol that the
		/// created messages belong to.
		/// </summary>
		internal static readonly Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescription = new Torravan.Platform.Commons.Protocols.ProtocolDescription("Configuration", "ConfServer");

		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription { get { return protocolDescription; } }

		/// <summary>
		/// Fixed string returned by every instance; nothing in this class reads it.
		/// </summary>
		public string ProtocolVersion { get { return "7.6.000"; } }

		/// <summary>
		/// Opaque value held for callers; the factory stores and returns it without reading it.
		/// </summary>
		private object protocolData;

		public object ProtocolData { get { return protocolData; } set { protocolData = value; } }

		/// <summary>
		/// Returns a new request for a known id and null for any other id, so callers can move on
		/// to another table; e.g. 10 gives RequestReadObjects and 11 gives null.
		/// </summary>
		protected virtual Torravan.Platform.Commons.Protocols.IMessage CreateRequest(int id)
		{
			switch (id)
			{
				case 7: return RequestCreateObject.Create();
				case 8: return RequestUpdateObject.Create();
				case 9: return RequestDeleteObject.Create();
				case 10: return RequestReadObjects.Create();
				case 24: return RequestReadPermissions.Create();
				case 26: return RequestUpdatePermissions.Create();
				case 28: return RequestGetBriefInfo.Create();
				case 30: return RequestReadAccount.Create();
				case 32: return RequestUpdateAccount.Create();
				case 36: return RequestChangeOperationalMode.Create();
				case 38: return RequestReadOperationalMode.Create();
				case 41: return RequestHistoryLog.Create();
				case 47: return RequestReadObjectPermissions.Create();
				case 58: return RequestReadLocale.Create();
				case 62: return RequestRegisterPermissionsNotification.Create();
				case 63: return RequestUnregisterPermissionsNotification.Create();
				case 69: return RequestAuthenticate.Create();
				case 77: return RequestUnregisterNotification.Create();
				case 78: return RequestRegisterNotification.Create();
				case 81: return RequestChangePassword.Create();
				case 83: return RequestReadObjects2.Create();
			}
			return null;
		}

		/// <summary>
		/// Same contract as CreateRequest for events: a new instance for a known id, null
		/// otherwise. Switch case order has no effect, so listing 13 before 12 changes nothing.
		/// </summary>
		protected virtual Torravan.Platform.Commons.Protocols.IMessage CreateEvent(int id)
		{
			switch (id)
			{
				case 2: return EventError.Create();
				case 4: return EventError2.Create();
				case 13: return EventNotificationRegistered.Create();
				case 12: return EventNotificationUnregistered.Create();
				case 16: return EventObjectDeleted.Create();
				case 20: return EventObjectsSent.Create();
				case 25: return EventPermissionsRead.Create();
				case 27: return EventPermissionsUpdated.Create();
				case 29: return EventBriefInfo.Create();
				case 31: return EventAccountRead.Create();
				case 33: return EventAccountUpdated.Create();
				case 37: return EventOperationalModeChanged.Create();
				case 39: return EventOperationalModeRead.Create();
				case 42: return EventHistoryLogSent.Create();
				case 48: return EventObjectPermissionsRead.Create();
				case 59: return EventLocaleRead.Create();
				case 64: return EventPermissionsNotificationRegistered.Create();
				case 65: return EventPermissionsNotificationUnregistered.Create();
				case 66: return EventPermissionsChanged.Create();
				case 70: return EventAuthenticated.Create();
				case 73: return EventObjectsRead.Create();
				case 74: return EventObjectCreated.Create();
				case 75: return EventObjectUpdated.Create();
				case 82: return EventPasswordChanged.Create();
			}
			return null;
		}

		/// <summary>
		/// An empty string, not null, marks an unknown id; GetMessageName depends on this to move
		/// on to the request names.
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			switch (id)
			{
				case 2: return "EventError";
				case 4: return "EventError2";
				case 13: return "EventNotificationRegistered";
				case 12: return "EventNotificationUnregistered";
				case 16: return "EventObjectDeleted";
				case 20: return "EventObjectsSent";
				case 25: return "EventPermissionsRead";
				case 27: return "EventPermissionsUpdated";
				case 29: return "EventBriefInfo";
				case 31: return "EventAccountRead";
				case 33: return "EventAccountUpdated";
				case 37: return "EventOperationalModeChanged";
				case 39: return "EventOperationalModeRead";
				case 42: return "EventHistoryLogSent";
				case 48: return "EventObjectPermissionsRead";
				case 59: return "EventLocaleRead";
				case 64: return "EventPermissionsNotificationRegistered";
				case 65: return "EventPermissionsNotificationUnregistered";
				case 66: return "EventPermissionsChanged";
				case 70: return "EventAuthenticated";
				case 73: return "EventObjectsRead";
				case 74: return "EventObjectCreated";
				case 75: return "EventObjectUpdated";
				case 82: return "EventPasswordChanged";
			}
			return "";
		}

		/// <summary>
		/// Its ids have to match those of CreateRequest, or GetMessageName and CreateMessage
		/// disagree on which ids exist.
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case 7: return "RequestCreateObject";
				case 8: return "RequestUpdateObject";
				case 9: return "RequestDeleteObject";
				case 10: return "RequestReadObjects";
				case 24: return "RequestReadPermissions";
				case 26: return "RequestUpdatePermissions";
				case 28: return "RequestGetBriefInfo";
				case 30: return "RequestReadAccount";
				case 32: return "RequestUpdateAccount";
				case 36: return "RequestChangeOperationalMode";
				case 38: return "RequestReadOperationalMode";
				case 41: return "RequestHistoryLog";
				case 47: return "RequestReadObjectPermissions";
				case 58: return "RequestReadLocale";
				case 62: return "RequestRegisterPermissionsNotification";
				case 63: return "RequestUnregisterPermissionsNotification";
				case 69: return "RequestAuthenticate";
				case 77: return "RequestUnregisterNotification";
				case 78: return "RequestRegisterNotification";
				case 81: return "RequestChangePassword";
				case 83: return "RequestReadObjects2";
			}
			return "";
		}

		/// <summary>
		/// Looks up the event name first, then the request name. No id appears in both base tables,
		/// so the order only matters if an id is added to both. Example: 82 gives
		/// EventPasswordChanged, 81 gives RequestChangePassword, and 5 throws ArgumentException.
		/// </summary>
		public string GetMessageName(int id)
		{
			string name = GetEventMessageName(id);
			if (name != string.Empty)
				return name;
			name = GetRequestMessageName(id);
			// Checks null as well as empty because an override may return null for an unknown id.
			if ((name == null) || (name == string.Empty))
				throw new ArgumentException("Protocol doesn't support message #" + id);
			return name;
		}

		/// <summary>
		/// Builds a fresh message, trying events first; an id unknown to both tables throws
		/// ArgumentException rather than returning null.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.IMessage CreateMessage(int id)
		{
			Torravan.Platform.Commons.Protocols.IMessage msg = CreateEvent(id);
			if (msg != null)
				return msg;
			msg = CreateRequest(id);
			if (msg != null)
				return msg;
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		/// <summary>
		/// The name only chooses which table is tried first: a name starting with Event picks
		/// CreateEvent, and anything else picks CreateRequest. The rest of the name is never
		/// compared. A miss falls back to CreateMessage(id), so the name "EventX" with id 7 still
		/// yields RequestCreateObject, and an unknown id throws there.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.IMessage CreateMessage(int id, string name)
		{
			// A null or empty name skips the prefix check and uses the id-only lookup.
			if ((name == null) || (name == string.Empty))
				return CreateMessage(id);
			Torravan.Platform.Commons.Protocols.IMessage msg;
			if (name.StartsWith("Event"))
				msg = CreateEvent(id);
			else
				msg = CreateRequest(id);
			if (msg == null)
				msg = CreateMessage(id);
			if (msg == null)
				throw new ArgumentException("Protocol doesn't support message #" + id);
			return msg;
		}
	}
	/// <summary>
	/// Each override handles its extra ids and passes every other id to the base table. The base
	/// public methods call these virtual methods, so on this type GetMessageName(19) returns
	/// EventClientRegistered and CreateMessage(103) builds RequestRegisterClient2. The base type
	/// throws for both.
	/// </summary>
	internal class ConfServerInternalProtocolFactory : ConfServerProtocolFactory
	{
		protected override Torravan.Platform.Commons.Protocols.IMessage CreateRequest(int id)
		{
			switch (id)
			{
				case 3: return RequestRegisterClient.Create();
				case 40: return RequestRestoreSession.Create();
				case 43: return RequestReadSchemaInfo.Create();
				case 49: return RequestProtocolVersion.Create();
				case 71: return RequestSchemaFile.Create();
				case 103: return RequestRegisterClient2.Create();
			}
			// Falling back to the base keeps all public request ids available here.
			return base.CreateRequest(id);
		}

		protected override Torravan.Platform.Commons.Protocols.IMessage CreateEvent(int id)
		{
			switch (id)
			{
				case 19: return EventClientRegistered.Create();
				case 44: return EventSchemaInfoRead.Create();
				case 50: return EventProtocolVersion.Create();
				case 72: return EventSchemaFile.Create();
			}
			return base.CreateEvent(id);
		}

		protected override string GetEventMessageName(int id)
		{
			switch (id)
			{
				case 19: return "EventClientRegistered";
				case 44: return "EventSchemaInfoRead";
				case 50: return "EventProtocolVersion";
				case 72: return "EventSchemaFile";
			}
			return base.GetEventMessageName(id);
		}

		protected override string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case 3: return "RequestRegisterClient";
				case 40: return "RequestRestoreSession";
				case 43: return "RequestReadSchemaInfo";
				case 49: return "RequestProtocolVersion";
				case 71: return "RequestSchemaFile";
				case 103: return "RequestRegisterClient2";
			}
			return base.GetRequestMessageName(id);
		}
	}
}
