using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event for a revoked interaction. It is created only through Create, which returns
	/// EventRevokedData.
	/// </summary>
	[Serializable]
	public abstract class EventRevoked : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventRevoked";
		/// <summary>
		/// Wire id 134, the value peers use to recognise this event.
		/// </summary>
		public const int MessageId = 134;

		/// <summary>
		/// Shared protocol description, taken once per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Not assigned here, so Endpoint is null and ProtocolId is 0 unless subclass code sets
		/// them.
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
		/// Operation code describing the assigned interaction event, field mandatory
		/// </summary>
		public abstract InteractionOperation Operation {get; set;}
		/// <summary>
		/// Time of event indicated by the source party, UTC, field mandatory
		/// </summary>
		public abstract DateTime EventTime {get; set;}
		/// <summary>
		/// Initial submission time to Router in UTC format, field optional
		/// </summary>
		public abstract DateTime SubmittedToRouterAt {get; set;}
		/// <summary>
		/// Interaction to which the event belongs, field mandatory
		/// </summary>
		public abstract InteractionProperties Interaction {get; set;}
		/// <summary>
		/// Actor initiated event, field mandatory
		/// </summary>
		public abstract ActorInfo Actor {get; set;}
		/// <summary>
		/// Party to which the event belongs, field mandatory
		/// </summary>
		public abstract PartyInfo Party {get; set;}
		/// <summary>
		/// Reason of the event, field optional
		/// </summary>
		public abstract ReasonInfo Reason {get; set;}
		/// <summary>
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}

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

		internal EventRevoked()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventRevoked Create()
		{
			// Empty message. Operation, EventTime, Interaction, Actor, Party and ProxyClientId are
			// mandatory.
			return new EventRevokedData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="operation">Operation code describing the assigned interaction event, field mandatory</param>
		/// <param name="eventTime">Time of event indicated by the source party, UTC, field mandatory</param>
		/// <param name="submittedToRouterAt">Initial submission time to Router in UTC format, field optional</param>
		/// <param name="interaction">Interaction to which the event belongs, field mandatory</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <param name="party">Party to which the event belongs, field mandatory</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <returns>New message instance</returns>
		public static EventRevoked Create(
			int proxyClientId,
			InteractionOperation operation,
			DateTime eventTime,
			DateTime submittedToRouterAt,
			InteractionProperties interaction,
			ActorInfo actor,
			PartyInfo party,
			ReasonInfo reason,
			KeyValueCollection extension)
		{
			// The eventTime and submittedToRouterAt arguments share a type and are both UTC, so
			// keep them in this order.
			return new EventRevokedData(proxyClientId, operation, eventTime, submittedToRouterAt, interaction, actor, party, reason, extension);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="eventTime">Time of event indicated by the source party, UTC, field mandatory</param>
		/// <param name="interaction">Interaction to which the event belongs, field mandatory</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <returns>New message instance</returns>
		public static EventRevoked Create(
			DateTime eventTime,
			InteractionProperties interaction,
			ActorInfo actor,
			ReasonInfo reason)
		{
			// Takes no party argument, so the mandatory Party field stays unset, along with
			// Operation and ProxyClientId.
			return new EventRevokedData(eventTime, interaction, actor, reason);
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
