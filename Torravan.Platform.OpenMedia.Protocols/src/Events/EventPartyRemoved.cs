using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event for a party leaving an interaction. It is created only through Create, which
	/// returns EventPartyRemovedData.
	/// </summary>
	[Serializable]
	public abstract class EventPartyRemoved : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventPartyRemoved";
		/// <summary>
		/// Wire id 133, which has to match the peer's value.
		/// </summary>
		public const int MessageId = 133;

		/// <summary>
		/// Shared protocol description, captured per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Never assigned in this class. The defaults are a null Endpoint and a ProtocolId of 0.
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

		internal EventPartyRemoved()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventPartyRemoved Create()
		{
			// Empty message. Operation, EventTime, Interaction, Actor, Party and ProxyClientId are
			// mandatory.
			return new EventPartyRemovedData();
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
		public static EventPartyRemoved Create(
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
			// Same field layout as EventPartyAdded but without InitialInFocusState. eventTime
			// comes before submittedToRouterAt, and both are UTC.
			return new EventPartyRemovedData(proxyClientId, operation, eventTime, submittedToRouterAt, interaction, actor, party, reason, extension);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="eventTime">Time of event indicated by the source party, UTC, field mandatory</param>
		/// <param name="interaction">Interaction to which the event belongs, field mandatory</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <param name="party">Party to which the event belongs, field mandatory</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <returns>New message instance</returns>
		public static EventPartyRemoved Create(
			DateTime eventTime,
			InteractionProperties interaction,
			ActorInfo actor,
			PartyInfo party,
			ReasonInfo reason)
		{
			// Sets the interaction, the party and when the removal happened. Operation and
			// ProxyClientId are still unset.
			return new EventPartyRemovedData(eventTime, interaction, actor, party, reason);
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
