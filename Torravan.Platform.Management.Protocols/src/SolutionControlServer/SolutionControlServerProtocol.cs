/*
 * Maps Solution Control Server message ids and class names to message objects for the protocol
 * layer. CreateMessage and GetMessageName try the event switch first and the request switch
 * second. Only then do they fall back to a generic unknown-message object, which is allowed only
 * when a static flag read from customization settings is on; otherwise they throw
 * ArgumentException. GetClassByName looks names up in a static table filled once by the static
 * constructor, then falls back to a resolver supplied by the caller. The static constructor must
 * set the flag, the attribute table and the reference attribute name before any instance creates
 * an unknown message.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Permissions;
using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;




namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
	/// <summary>
	/// Each instance keeps its own protocol data and resolver. The class table, the protocol
	/// description and the unknown-message settings are static and shared by every instance,
	/// including those of the internal subclass.
	/// </summary>
	public class SolutionControlServerProtocolFactory : IMessageFactory, IProtocolDescriptionSupport, IClassFactory
	{
		/// <summary>
		/// Key of the customization option that, together with the global unknown-message switch,
		/// decides in the static constructor whether unrecognised ids produce a generic message or
		/// an exception.
		/// </summary>
		private const string EnabledProtocolUnknownMessageKey = "SolutionControlServerProtocolUnknownMessageEnabled";
        
		/// <summary>
		/// Name-to-type table used by GetClassByName. Its keys are the same strings that
		/// GetEventMessageName and GetRequestMessageName return, so a name from GetMessageName can
		/// be turned into a Type. It is filled by the static constructor and is protected, so a
		/// subclass can see it.
		/// </summary>
		protected static readonly OrderedHashtableImpl<string> KnownClasses = new OrderedHashtableImpl<string>();


        /// <summary>
        /// A single description object returned by the ProtocolDescription property of every
        /// instance and passed into each generic unknown message.
        /// </summary>
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Management", "SolutionControlServer");

		/// <summary>
		/// Field initializers for KnownClasses and protocolDescription run before this body, so the
		/// table exists when it is filled. The flag is true only when both
		/// PsdkCustomization.ProtocolUnknownMessageEnabled and the custom option read under
		/// EnabledProtocolUnknownMessageKey are true.
		/// </summary>
		static SolutionControlServerProtocolFactory()
		{
			_enabledProtocolUnknownMessage = PsdkCustomization.ProtocolUnknownMessageEnabled &&
				PsdkCustomization.CustomOption(EnabledProtocolUnknownMessageKey, true);
			// Building the attribute table also sets _referenceAttributeName as a side effect, so
			// this call must stay ahead of any use of CreateProtocolUnknownMessage.
			ProtocolUnknownMessageAttributesInfo = CreateProtocolUnknownMessageAttributesInfo();

			// GetClassByName can resolve a name from GetMessageName without the resolver only if
			// that name is listed here. A message added to the name switches therefore also needs
			// an entry in this list.
			KnownClasses.Add("RequestStartSolution", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStartSolution));
			KnownClasses.Add("RequestStopSolution", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStopSolution));
			KnownClasses.Add("RequestGetSolutionInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestGetSolutionInfo));
			KnownClasses.Add("RequestGetHostInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Hosts.RequestGetHostInfo));
			KnownClasses.Add("RequestRegisterClient", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestRegisterClient));
			KnownClasses.Add("RequestSubscribe", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestSubscribe));
			KnownClasses.Add("RequestUnsubscribe", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestUnsubscribe));
			KnownClasses.Add("RequestGetApplicationInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestGetApplicationInfo));
			KnownClasses.Add("RequestStartApplication", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStartApplication));
			KnownClasses.Add("RequestStopApplication", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopApplication));
			KnownClasses.Add("RequestStopAllApplications", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopAllApplications));
			KnownClasses.Add("RequestChangeExecutionMode", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestChangeExecutionMode));
			KnownClasses.Add("RequestStopApplicationGracefully", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopApplicationGracefully));
			KnownClasses.Add("RequestStopSolutionGracefully", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStopSolutionGracefully));
			KnownClasses.Add("RequestCustomCommand", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestCustomCommand));
			KnownClasses.Add("RequestRetrieveEnvironment", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestRetrieveEnvironment));
			KnownClasses.Add("RequestGetActiveAlarms", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestGetActiveAlarms));
            KnownClasses.Add("RequestActivateApplicationAlarm", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestActivateApplicationAlarm));
			KnownClasses.Add("RequestDeactivateApplicationAlarm", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateApplicationAlarm));
            KnownClasses.Add("RequestDeactivateApplicationAlarms", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateApplicationAlarms));
            KnownClasses.Add("RequestDeactivateAlarm", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateAlarm));
            KnownClasses.Add("RequestDeactivateAlarms", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateAlarms));
			KnownClasses.Add("RequestXRequest", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestXRequest));
            KnownClasses.Add("EventInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventInfo));
			KnownClasses.Add("EventClientRegistered", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventClientRegistered));
			KnownClasses.Add("EventAlarmInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventAlarmInfo));
            KnownClasses.Add("EventError", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventError));
			KnownClasses.Add("EventXResponse", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventXResponse));
            KnownClasses.Add("EventCustomInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventCustomInfo));
			KnownClasses.Add("EventEnvironmentInfo", typeof(Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventEnvironmentInfo));    }
        
		#region IProtocolDescriptionSupport Members

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescription;
			}
		}

      /**
   	   *  \brief Returns version of protocol
       */ 
        public string ProtocolVersion
        {
            // Returns a fixed string that does not depend on the message set, the settings or the
            // protocol data.
            get
            {
                return "7.6.000";
            }
        }
		
		/// <summary>
		/// Opaque value stored and handed back as it is; it stays null until a caller sets it.
		/// </summary>
		private object protocolData;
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
		/// Fallback lookup set through the write-only GetClassFunction property. While it is null,
		/// GetClassByName relies on KnownClasses alone.
		/// </summary>
		private Func<string, Type> _typeResolver;
		#endregion

#region IMessageFactory Members

      /**
       *  \brief Creating SCS-message according Id
    	 */ 		
		protected virtual IMessage CreateRequest(int id)
		{
			// Each call returns a new message from that type's static Create. Any id not listed,
			// including every event id, yields null, which CreateMessage takes as the signal to
			// try the next source. Being virtual, the method lets a subclass add ids and defer to
			// base for the rest.
			switch (id)
			{
                case ((int)EMessageID.EmidRequestStartSolution):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStartSolution.Create();
                case ((int)EMessageID.EmidRequestStopSolution):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStopSolution.Create();
                case ((int)EMessageID.EmidRequestGetSolutionInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestGetSolutionInfo.Create();
                case ((int)EMessageID.EmidRequestGetHostInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Hosts.RequestGetHostInfo.Create();
                case ((int)EMessageID.EmidRequestRegisterClient):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestRegisterClient.Create();
                case ((int)EMessageID.EmidRequestSubscribe):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestSubscribe.Create();
                case ((int)EMessageID.EmidRequestUnsubscribe):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestUnsubscribe.Create();
                case ((int)EMessageID.EmidRequestGetApplicationInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestGetApplicationInfo.Create();
                case ((int)EMessageID.EmidRequestStartApplication):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStartApplication.Create();
                case ((int)EMessageID.EmidRequestStopApplication):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopApplication.Create();
                case ((int)EMessageID.EmidRequestStopAllApplications):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopAllApplications.Create();
                case ((int)EMessageID.EmidRequestChangeExecutionMode):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestChangeExecutionMode.Create();
                case ((int)EMessageID.EmidRequestStopApplicationGracefully):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestStopApplicationGracefully.Create();
                case ((int)EMessageID.EmidRequestStopSolutionGracefully):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions.RequestStopSolutionGracefully.Create();
                case ((int)EMessageID.EmidRequestCustomCommand):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications.RequestCustomCommand.Create();
                case ((int)EMessageID.EmidRequestRetrieveEnvironment):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestRetrieveEnvironment.Create();
                case ((int)EMessageID.EmidRequestGetActiveAlarms):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestGetActiveAlarms.Create();
                case ((int)EMessageID.EmidRequestActivateApplicationAlarm):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestActivateApplicationAlarm.Create();
                case ((int)EMessageID.EmidRequestDeactivateApplicationAlarm):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateApplicationAlarm.Create();
                case ((int)EMessageID.EmidRequestDeactivateApplicationAlarms):
                    return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateApplicationAlarms.Create();
                case ((int)EMessageID.EmidRequestDeactivateAlarm):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateAlarm.Create();
                case ((int)EMessageID.EmidRequestDeactivateAlarms):
                    return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms.RequestDeactivateAlarms.Create();
				case ((int)EMessageID.EmidRequestXRequest):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestXRequest.Create();
	            default:
					return null;
			}

		}

		protected virtual IMessage CreateEvent(int id)
		{
			// Same pattern as CreateRequest, covering the seven event ids; CreateMessage(int) asks
			// this switch before the request switch.
			switch (id)
			{
                case ((int)EMessageID.EmidEventInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventInfo.Create();
                case ((int)EMessageID.EmidEventClientRegistered):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventClientRegistered.Create();
                case ((int)EMessageID.EmidEventAlarmInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventAlarmInfo.Create();
                case ((int)EMessageID.EmidEventError):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventError.Create();
                case ((int)EMessageID.EmidEventXResponse):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventXResponse.Create();
                case ((int)EMessageID.EmidEventCustomInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventCustomInfo.Create();
                case ((int)EMessageID.EmidEventEnvironmentInfo):
					return Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventEnvironmentInfo.Create();
	            default:
					return null;
			}

		}

		/// <summary>
		/// Returns the empty string, not null, for ids it does not know. GetMessageName compares
		/// this result with string.Empty only, so an override that returned null would have that
		/// null returned as the name instead of falling through to the request names.
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			switch (id)
			{
                case ((int)EMessageID.EmidEventInfo):
					return "EventInfo";
                case ((int)EMessageID.EmidEventClientRegistered):
					return "EventClientRegistered";
                case ((int)EMessageID.EmidEventAlarmInfo):
					return "EventAlarmInfo";
                case ((int)EMessageID.EmidEventError):
					return "EventError";
                case ((int)EMessageID.EmidEventXResponse):
					return "EventXResponse";
                case ((int)EMessageID.EmidEventCustomInfo):
					return "EventCustomInfo";
                case ((int)EMessageID.EmidEventEnvironmentInfo):
					return "EventEnvironmentInfo";
				default:
					return "";
			}
		}

		/// <summary>
		/// Returns the empty string for unknown ids. GetMessageName checks this result with
		/// IsNullOrEmpty, so either null or empty lets it go on to the unknown-message name.
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
                case ((int)EMessageID.EmidRequestStartSolution):
					return "RequestStartSolution";
                case ((int)EMessageID.EmidRequestStopSolution):
					return "RequestStopSolution";
                case ((int)EMessageID.EmidRequestGetSolutionInfo):
					return "RequestGetSolutionInfo";
                case ((int)EMessageID.EmidRequestGetHostInfo):
					return "RequestGetHostInfo";
                case ((int)EMessageID.EmidRequestRegisterClient):
					return "RequestRegisterClient";
                case ((int)EMessageID.EmidRequestSubscribe):
					return "RequestSubscribe";
                case ((int)EMessageID.EmidRequestUnsubscribe):
					return "RequestUnsubscribe";
                case ((int)EMessageID.EmidRequestGetApplicationInfo):
					return "RequestGetApplicationInfo";
                case ((int)EMessageID.EmidRequestStartApplication):
					return "RequestStartApplication";
                case ((int)EMessageID.EmidRequestStopApplication):
					return "RequestStopApplication";
                case ((int)EMessageID.EmidRequestStopAllApplications):
					return "RequestStopAllApplications";
                case ((int)EMessageID.EmidRequestChangeExecutionMode):
					return "RequestChangeExecutionMode";
                case ((int)EMessageID.EmidRequestStopApplicationGracefully):
					return "RequestStopApplicationGracefully";
                case ((int)EMessageID.EmidRequestStopSolutionGracefully):
					return "RequestStopSolutionGracefully";
                case ((int)EMessageID.EmidRequestCustomCommand):
					return "RequestCustomCommand";
                case ((int)EMessageID.EmidRequestRetrieveEnvironment):
					return "RequestRetrieveEnvironment";
                case ((int)EMessageID.EmidRequestGetActiveAlarms):
					return "RequestGetActiveAlarms";
                case ((int)EMessageID.EmidRequestActivateApplicationAlarm):
					return "RequestActivateApplicationAlarm";
                case ((int)EMessageID.EmidRequestDeactivateApplicationAlarm):
					return "RequestDeactivateApplicationAlarm";
                case ((int)EMessageID.EmidRequestDeactivateApplicationAlarms):
                    return "RequestDeactivateApplicationAlarms";
                case ((int)EMessageID.EmidRequestDeactivateAlarm):
					return "RequestDeactivateAlarm";
                case ((int)EMessageID.EmidRequestDeactivateAlarms):
                    return "RequestDeactivateAlarms";
                case ((int)EMessageID.EmidRequestXRequest):
					return "RequestXRequest";
				default:
					return "";
			}
		}
		#endregion
		#region IClassFactory Members

		/// <summary>
		/// Write-only hook; GetClassByName reads the current resolver on each call, so replacing it
		/// affects later lookups.
		/// </summary>
		public Func<string, Type> GetClassFunction
		{
			set
			{
				_typeResolver = value;
			}
		}
		
		public virtual Type GetClassByName(string className)
		{
			// A null or empty name returns null without consulting the table or the resolver.
			if (String.IsNullOrEmpty(className))
			{
				return null;
			}
			else
			{
				// The built-in table takes precedence: the resolver is asked only when the table
				// lookup yields no Type.
				Type res = KnownClasses[className] as Type;
				if (res == null && _typeResolver != null)
				{
					// Any exception from the resolver is caught and the method returns res, which
					// is null at that point. A null returned by the resolver itself is passed
					// straight back.
					try
					{
						return _typeResolver(className);
					}
					catch (Exception)
					{
					}
				}
				// Reached for a known name, or for an unknown name when no resolver is set, in
				// which case the result is null.
				return res;
			}
		}
		#endregion
		
		#region IMessageFactory Members
		
		public string GetMessageName(int id)
		{
			// The lookup order is events, then requests, then the unknown-message name. For
			// example, an id that is in neither switch gives "ProtocolUnknownMessage" when the
			// fallback is enabled and an ArgumentException otherwise.
			string evtName = GetEventMessageName(id);
			if (evtName != string.Empty)
			{
				return evtName;
			}
			
			string requestName = GetRequestMessageName(id);
			if (!string.IsNullOrEmpty(requestName))
			{
				return requestName;
			}
			
			return GetProtocolUnknownMessageName(id);
		}
		
		public IMessage CreateMessage(int id)
		{
			// Events are tried before requests. When both return null, the id goes to
			// CreateProtocolUnknownMessage, which throws ArgumentException if the fallback is
			// disabled.
			IMessage evt = CreateEvent(id);
			if (evt != null)
			{
				return evt;
			}
			
			IMessage request = CreateRequest(id);
			if (request !=  null)
			{
				return request;
			}
			
			return CreateProtocolUnknownMessage(id);
		}

		public IMessage CreateMessage(int id, string name)
		{
			// A null or empty name gives exactly the behaviour of CreateMessage(int).
			if ((name == null) || (name == string.Empty))
			{
				return CreateMessage(id);
			}
			
			IMessage message = null;
			// The name only chooses which switch is tried first; the id still decides the type.
			// StartsWith here is case-sensitive, so "eventInfo" goes to CreateRequest. For
			// example, the name "EventError" paired with a request id makes CreateEvent return
			// null, and the fallback below then builds the request.
			if (name.StartsWith("Event"))
			{
				message = CreateEvent(id);
			}
			else
			{
				message = CreateRequest(id);
			}
			
			// When the chosen switch has no match, CreateMessage(int) tries both switches and then
			// the unknown-message path, so a name that points at the wrong switch is tolerated.
			if (message == null)
			{
				message = CreateMessage(id);
			}
			
			return message != null ? message : CreateProtocolUnknownMessage(id);
		}
		#endregion

		#region Protocol support
		/// <summary>
		/// Computed once in the static constructor. When it is false, every unmatched id makes both
		/// CreateMessage and GetMessageName throw ArgumentException.
		/// </summary>
		private static readonly bool _enabledProtocolUnknownMessage;
		/// <summary>
		/// Attribute descriptions handed to each generic unknown message; the table is built once
		/// and shared by all of them.
		/// </summary>
		private static readonly Hashtable ProtocolUnknownMessageAttributesInfo;
		/// <summary>
		/// Not readonly and not initialised here. Its value comes from
		/// CreateProtocolUnknownMessageAttributesInfo, called in the static constructor, and it is
		/// the key used in that table.
		/// </summary>
		private static string _referenceAttributeName;

		private IMessage CreateProtocolUnknownMessage(int id)
		{
			// The flag is checked on each call. With the fallback disabled, the exception text
			// names the id, so id 42 gives "Protocol doesn't support message #42".
			if (!_enabledProtocolUnknownMessage)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			
			// The generic message receives the id, the shared attribute table, the reference
			// attribute name and this factory's description.
			return Torravan.Platform.Commons.Protocols.Custom.ProtocolUnknownMessage.Create(id, ProtocolUnknownMessageAttributesInfo,
				_referenceAttributeName, ProtocolDescription);
		}

		private string GetProtocolUnknownMessageName(int id)
		{
			if (!_enabledProtocolUnknownMessage)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			
			// Every unmatched id gets this same name, so callers cannot tell unknown ids apart by
			// name alone.
			return "ProtocolUnknownMessage";
		}
		
		private static Hashtable CreateProtocolUnknownMessageAttributesInfo()
		{
			// The table holds a single entry keyed by the reference attribute name. The name is
			// stored in the static field first, so CreateProtocolUnknownMessage later passes the
			// same key.
			Hashtable result = new Hashtable();
			_referenceAttributeName = "ReferenceId";
			result[_referenceAttributeName] = new AttributeInfo(typeof (int), "attr_ref_id", "0", false, false, true, false);
			return result;
		}
		#endregion
	}
	
	/// <summary>
	/// Adds no members, so it behaves exactly like the public factory and shares its static table
	/// and settings.
	/// </summary>
	internal class SolutionControlServerInternalProtocolFactory : SolutionControlServerProtocolFactory
	{
	}
}
