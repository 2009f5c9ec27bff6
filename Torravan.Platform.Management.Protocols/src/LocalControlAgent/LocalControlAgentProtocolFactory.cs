/*
 * Maps LocalControlAgent message ids and names to message objects and type names. Ids it does not
 * know become a generic unknown message or an ArgumentException. CreateMessage and GetMessageName
 * try the event switch first, then the request switch, then the unknown-message path, which a
 * static flag read at type initialization allows or forbids. GetClassByName resolves type names
 * through a fixed table, then through an optional caller-supplied resolver.
 * LocalControlAgentEnumDescription, which the event data classes call for enum text, returns an
 * empty string for every type and value.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Configuration;
using Torravan.Platform.Management.Protocols.LocalControlAgent.Events;
namespace Torravan.Platform.Management.Protocols.LocalControlAgent
{
	public class LocalControlAgentEnumDescription
	{
		public static System.String GetDescription(System.Type enumType, int value)
		{
			return "";
		}
	}

	public class LocalControlAgentProtocolFactory : IMessageFactory, IProtocolDescriptionSupport, IClassFactory
	{
		private const string EnabledProtocolUnknownMessageKey = "LocalControlAgentProtocolUnknownMessageEnabled";

		/// <summary>
		/// Maps message names to the base message types, not to the Data classes; GetClassByName
		/// checks this table before any resolver.
		/// </summary>
		protected static readonly OrderedHashtableImpl<string> KnownClasses =
				new OrderedHashtableImpl<string>
				{
					{ "RequestRegisterApplication", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestRegisterApplication) },
					{ "ResponseExecutionModeChanged", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Responses.ResponseExecutionModeChanged) },
					{ "RequestUpdateStatus", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestUpdateStatus) },
					{ "RequestSCSConnectionStatus", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestSCSConnectionStatus) },
					{ "EventApplicationRegistered", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventApplicationRegistered) },
					{ "EventChangeExecutionMode", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventChangeExecutionMode) },
					{ "EventSuspendApplication", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventSuspendApplication) },
					{ "EventInitHeartbeats", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventInitHeartbeats) },
					{ "EventHostUnderControl", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventHostUnderControl) },
					{ "EventNoControllingSCS", typeof(Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventNoControllingSCS) },
				};

		internal static readonly ProtocolDescription protocolDescription =
			new ProtocolDescription("Management", "LocalControlAgent");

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
			// Request and response ids; any other id returns null so that callers can fall through
			// to the event switch or the unknown-message path.
			switch (id)
			{
				case 0:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestRegisterApplication.Create();
				case 5:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Responses.ResponseExecutionModeChanged.Create();
				case 30:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestUpdateStatus.Create();
				case 43:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Requests.RequestSCSConnectionStatus.Create();
				default:
					return null;
			}
		}

		protected virtual IMessage CreateEvent(int id)
		{
			switch (id)
			{
				case 11:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventApplicationRegistered.Create();
				case 12:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventChangeExecutionMode.Create();
				case 32:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventSuspendApplication.Create();
				case 40:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventInitHeartbeats.Create();
				case 41:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventHostUnderControl.Create();
				case 42:
					return Torravan.Platform.Management.Protocols.LocalControlAgent.Events.EventNoControllingSCS.Create();
				default:
					return null;
			}
		}

		protected virtual string GetEventMessageName(int id)
		{
			// Returns an empty string, not null, for unknown ids; GetMessageName relies on this to
			// move on to the request names.
			switch (id)
			{
				case 11:
					return "EventApplicationRegistered";
				case 12:
					return "EventChangeExecutionMode";
				case 32:
					return "EventSuspendApplication";
				case 40:
					return "EventInitHeartbeats";
				case 41:
					return "EventHostUnderControl";
				case 42:
					return "EventNoControllingSCS";
				default:
					return "";
			}
		}

		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case 0:
					return "RequestRegisterApplication";
				case 5:
					return "ResponseExecutionModeChanged";
				case 30:
					return "RequestUpdateStatus";
				case 43:
					return "RequestSCSConnectionStatus";
				default:
					return "";
			}
		}

		/// <summary>
		/// Computed once at type initialization. The unknown-message path is enabled only when the
		/// global ProtocolUnknownMessageEnabled flag is true and the custom option under
		/// EnabledProtocolUnknownMessageKey also returns true. The custom option is not read when
		/// the global flag is false.
		/// </summary>
		private static bool _enabledProtocolUnknownMessage =
			PsdkCustomization.ProtocolUnknownMessageEnabled &&
			PsdkCustomization.CustomOption(EnabledProtocolUnknownMessageKey, true);

		/// <summary>
		/// Set as a side effect of CreateProtocolUnknownMessageAttributesInfo during static
		/// initialization, which runs in textual order. It has no initializer of its own, so
		/// nothing resets it afterwards.
		/// </summary>
		private static string _referenceAttributeName;
		private static readonly Hashtable ProtocolUnknownMessageAttributesInfo = CreateProtocolUnknownMessageAttributesInfo();

		Func<string, Type> _typeResolver;
		public Func<string, Type> GetClassFunction { set { _typeResolver = value; } }
		/// <summary>
		/// A null or empty name gives null. A type found in KnownClasses is returned directly;
		/// otherwise the resolver set through GetClassFunction is tried, and any exception it
		/// throws becomes null. Without a resolver, the table result is returned as is.
		/// </summary>
		public virtual Type GetClassByName(string className)
		{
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
			// Event names win over request names for the same id. An id in neither switch goes to
			// GetProtocolUnknownMessageName, which throws unless unknown messages are enabled.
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
			var msg = CreateEvent(id);
			if (msg != null)
			{
				return msg;
			}
			msg = CreateRequest(id);
			return msg ?? CreateProtocolUnknownMessage(id);
		}

		/// <summary>
		/// The name only decides which switch is tried first. For example, CreateMessage(41,
		/// "RequestX") finds nothing in CreateRequest, so CreateMessage(41) then returns
		/// EventHostUnderControl from the event switch. CreateMessage(5,
		/// "ResponseExecutionModeChanged") goes straight to CreateRequest, because the name does
		/// not start with "Event".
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
			// Throws ArgumentException when the flag is off; otherwise builds a generic message
			// that carries the id, the ReferenceId attribute table and this protocol's
			// description.
			if (!_enabledProtocolUnknownMessage)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return ProtocolUnknownMessage.Create(id, ProtocolUnknownMessageAttributesInfo, _referenceAttributeName, ProtocolDescription);
		}

		private string GetProtocolUnknownMessageName(int id)
		{
			if (!_enabledProtocolUnknownMessage)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return "ProtocolUnknownMessage";
		}

		private static Hashtable CreateProtocolUnknownMessageAttributesInfo()
		{
			var attributesInfo = new Hashtable();
			// Assigned before the table is built, because the same name serves as the table key
			// and is later passed to ProtocolUnknownMessage.Create.
			_referenceAttributeName = "ReferenceId";

			attributesInfo[_referenceAttributeName] =
				new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false);

			return attributesInfo;
		}
	}

	/// <summary>
	/// Adds nothing and behaves exactly like LocalControlAgentProtocolFactory.
	/// </summary>
	class LocalControlAgentInternalProtocolFactory : LocalControlAgentProtocolFactory
	{
	}
}
