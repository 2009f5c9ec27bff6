/*
 * Maps MessageServer message ids and names to message objects and type names. Creation and naming
 * try the event switch first, then the request switch. Any id found in neither throws
 * ArgumentException, because this factory has no unknown-message fallback. The ids include -1 for
 * EventSubscription and 11101 for EventLogMessage, so callers must not assume ids are positive or
 * small. GetClassByName uses a fixed name table, then an optional resolver.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
namespace Torravan.Platform.Management.Protocols.MessageServer
{
	public class MessageServerProtocolFactory : IMessageFactory, IProtocolDescriptionSupport, IClassFactory
	{
		/// <summary>
		/// Includes the subscription requests from their own namespace; only names listed here are
		/// found without a resolver.
		/// </summary>
		protected static readonly OrderedHashtableImpl<string> KnownClasses =
				new OrderedHashtableImpl<string>
				{
					{ "RequestLogMessage", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.RequestLogMessage) },
					{ "RequestConnect", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.RequestConnect) },
					{ "RequestSubscribeAll", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeAll) },
					{ "RequestSubscribeType", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeType) },
					{ "RequestSubscribeTypeKey", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeTypeKey) },
					{ "RequestUnsubscribeAll", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeAll) },
					{ "RequestUnsubscribeType", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeType) },
					{ "RequestUnsubscribeTypeKey", typeof(Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeTypeKey) },
					{ "EventSubscription", typeof(Torravan.Platform.Management.Protocols.MessageServer.Events.EventSubscription) },
					{ "EventError", typeof(Torravan.Platform.Management.Protocols.MessageServer.Events.EventError) },
					{ "EventConnected", typeof(Torravan.Platform.Management.Protocols.MessageServer.Events.EventConnected) },
					{ "EventDisconnected", typeof(Torravan.Platform.Management.Protocols.MessageServer.Events.EventDisconnected) },
					{ "EventLogMessage", typeof(Torravan.Platform.Management.Protocols.MessageServer.Events.EventLogMessage) },
				};

		internal static readonly ProtocolDescription protocolDescription =
			new ProtocolDescription("Management", "MessageServer");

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

		protected virtual IMessage CreateRequest(int id)
		{
			// Subscription requests use 201 to 203 and 250 to 252; any other id returns null so
			// that CreateMessage can try elsewhere.
			switch (id)
			{
				case 1101:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.RequestLogMessage.Create();
				case 101:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.RequestConnect.Create();
				case 201:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeAll.Create();
				case 202:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeType.Create();
				case 203:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestSubscribeTypeKey.Create();
				case 250:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeAll.Create();
				case 251:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeType.Create();
				case 252:
					return Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription.RequestUnsubscribeTypeKey.Create();
				default:
					return null;
			}
		}

		protected virtual IMessage CreateEvent(int id)
		{
			switch (id)
			{
				// An id of -1 builds EventSubscription rather than being treated as invalid.
				case -1:
					return EventSubscription.Create();
				case 104:
					return EventError.Create();
				case 102:
					return EventConnected.Create();
				case 103:
					return Torravan.Platform.Management.Protocols.MessageServer.Events.EventDisconnected.Create();
				case 11101:
					return EventLogMessage.Create();
				default:
					return null;
			}
		}

		protected virtual string GetEventMessageName(int id)
		{
			// Returns an empty string for unknown ids, which GetMessageName tests against
			// string.Empty.
			switch (id)
			{
				case -1:
					return "EventSubscription";
				case 104:
					return "EventError";
				case 102:
					return "EventConnected";
				case 103:
					return "EventDisconnected";
				case 11101:
					return "EventLogMessage";
				default:
					return "";
			}
		}

		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case 1101:
					return "RequestLogMessage";
				case 101:
					return "RequestConnect";
				case 201:
					return "RequestSubscribeAll";
				case 202:
					return "RequestSubscribeType";
				case 203:
					return "RequestSubscribeTypeKey";
				case 250:
					return "RequestUnsubscribeAll";
				case 251:
					return "RequestUnsubscribeType";
				case 252:
					return "RequestUnsubscribeTypeKey";
				default:
					return "";
			}
		}

		Func<string, Type> _typeResolver;
		public Func<string, Type> GetClassFunction { set { _typeResolver = value; } }
		public virtual Type GetClassByName(string className)
		{
			// A null or empty name gives null, and a table hit is returned directly. Otherwise the
			// resolver from GetClassFunction is tried, with any exception it throws turned into
			// null.
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			var type = KnownClasses[className] as Type;
			if (type != null || _typeResolver == null)
			{
				return type;
			}
			try
			{
				return _typeResolver(className);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public string GetMessageName(int id)
		{
			// For example, GetMessageName(101) finds no event name and returns "RequestConnect",
			// while GetMessageName(999) matches neither switch and throws.
			var msg = GetEventMessageName(id);
			if (msg != string.Empty)
			{
				return msg;
			}
			msg = GetRequestMessageName(id);
			return !string.IsNullOrEmpty(msg) 
				? msg 
				: GetProtocolUnknownMessageName(id);
		}

		public IMessage CreateMessage(int id)
		{
			// For example, id 102 yields EventConnected from the event switch, while id 1101 falls
			// through to the request switch and yields RequestLogMessage.
			var msg = CreateEvent(id);
			if (msg != null)
			{
				return msg;
			}
			msg = CreateRequest(id);
			return msg ?? CreateProtocolUnknownMessage(id);
		}

		/// <summary>
		/// A name starting with "Event" tries the event switch first, and any other name tries the
		/// request switch. On a miss, CreateMessage(id) tries both, so the name never stops a
		/// message with that id from being built; an unmatched id throws.
		/// </summary>
		public IMessage CreateMessage(int id, string name)
		{
			if (name == null || name == string.Empty)
			{
				return CreateMessage(id);
			}

			IMessage msg = null;
			if (name.StartsWith("Event"))
			{
				msg = CreateEvent(id);
			}
			else // Response or Request
			{
				msg = CreateRequest(id);
			}
			if (msg == null)
			{
				msg = CreateMessage(id);
			}
			return msg ?? CreateProtocolUnknownMessage(id);
		}

		private IMessage CreateProtocolUnknownMessage(int id)
		{
			// Always throws, so the ?? fallbacks in CreateMessage end in an ArgumentException
			// naming the id rather than returning null.
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		private string GetProtocolUnknownMessageName(int id)
		{
			// Always throws, so GetMessageName never returns a name for an unknown id.
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}
	}
}
