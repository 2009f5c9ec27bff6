using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract agent login event. It is created only through Create, which returns
	/// EventAgentLoginData.
	/// </summary>
	[Serializable]
	public abstract class EventAgentLogin : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventAgentLogin";
		/// <summary>
		/// Wire id 137, which has to match the peer's value.
		/// </summary>
		public const int MessageId = 137;

		/// <summary>
		/// Shared protocol description, taken once per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Never set in this class, so Endpoint defaults to null and ProtocolId to 0.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties

		/// <summary>
		/// This message unique identifier, field mandatory
		/// </summary>
		public abstract int ReferenceId {get; set;}
		/// <summary>
		/// Connection identifier related to the Router, that allows the message recipient to respond, field mandatory
		/// </summary>
		public abstract int ProxyClientId {get; set;}
		/// <summary>
		/// Determines agent availability status while being logged in, field mandatory
		/// </summary>
		public abstract bool DonotDisturb {get; set;}
		/// <summary>
		/// List of media supported by agent, field mandatory
		/// </summary>
		public abstract KeyValueCollection MediaList {get; set;}
		/// <summary>
		/// Time of event indicated by the source party, UTC, field mandatory
		/// </summary>
		public abstract DateTime EventTime {get; set;}
		/// <summary>
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}
		/// <summary>
		/// Agent description, field optional
		/// </summary>
		public abstract AgentDescription AgentDescription {get; set;}
		/// <summary>
		/// Actor initiated event, field mandatory
		/// </summary>
		public abstract ActorInfo Actor {get; set;}
		/// <summary>
		/// Reason of the event, field optional
		/// </summary>
		public abstract ReasonInfo Reason {get; set;}

		/// <summary>
		/// Custom Field Access
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Checks whether the named field is present
		/// </summary>
		public abstract bool Contains(string name);

		#endregion

		#region Constructors

		internal EventAgentLogin()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventAgentLogin Create()
		{
			// Empty message. DonotDisturb, MediaList, EventTime, Actor and ProxyClientId are
			// mandatory.
			return new EventAgentLoginData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="donotDisturb">Determines agent availability status while being logged in, field mandatory</param>
		/// <param name="mediaList">List of media supported by agent, field mandatory</param>
		/// <param name="eventTime">Time of event indicated by the source party, UTC, field mandatory</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="agentDescription">Agent description, field optional</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <returns>New message instance</returns>
		public static EventAgentLogin Create(
			int proxyClientId,
			bool donotDisturb,
			KeyValueCollection mediaList,
			DateTime eventTime,
			KeyValueCollection extension,
			AgentDescription agentDescription,
			ActorInfo actor,
			ReasonInfo reason)
		{
			// donotDisturb is a mandatory bool, so false is a real value that gets sent, not a
			// sign that the field is absent. eventTime is UTC.
			return new EventAgentLoginData(proxyClientId, donotDisturb, mediaList, eventTime, extension, agentDescription, actor, reason);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="eventTime">Time of event indicated by the source party, UTC, field mandatory</param>
		/// <param name="agentDescription">Agent description, field optional</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventAgentLogin Create(
			DateTime eventTime,
			AgentDescription agentDescription,
			ActorInfo actor)
		{
			// Leaves the mandatory MediaList and ProxyClientId unset, and DonotDisturb at false.
			return new EventAgentLoginData(eventTime, agentDescription, actor);
        }
		#endregion

		#region IMessage Members

        /// <summary>
		/// Accesses message name
		/// </summary>
		public String Name
		{
			get { return MessageName; }
		}

		/// <summary>
        /// Accesses message ID
        /// <remarks>
        /// Service assigned ID, used to identify message in serialized form
		/// </remarks>
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the string which contains all the message attributes and their values
		/// </summary>
		public override String ToString()
		{
			// Hides passwords and truncates long values.
			return ToString(true,true);
		}

		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}


		/// <summary>
		/// Returns the string which contains all the message attribute names and their values
		/// </summary>
		/// <param name="hide">if true, hides password glyphs</param>
		/// <param name="truncate">if true, truncates long values</param>
		public abstract String ToString(Boolean hide, Boolean truncate);

		#endregion
	}
}
