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
	/// Abstract routing invitation event. It is created only through Create, which returns
	/// EventInviteData.
	/// </summary>
	[Serializable]
	public abstract class EventInvite : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventInvite";
		/// <summary>
		/// Wire id 127, the value peers use to identify an invitation.
		/// </summary>
		public const int MessageId = 127;

		/// <summary>
		/// Shared protocol description, taken once per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Not assigned here. Endpoint is null and ProtocolId is 0 unless subclass code sets them.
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
		/// Identifier of ticket assigned by router, field mandatory
		/// </summary>
		public abstract int TicketId {get; set;}
		/// <summary>
		/// Initial submission time to Router in UTC format, field optional
		/// </summary>
		public abstract DateTime SubmittedToRouterAt {get; set;}
		/// <summary>
		/// Interaction properties, field mandatory
		/// </summary>
		public abstract InteractionProperties Interaction {get; set;}
		/// <summary>
		/// List of parties associated with interaction, the third element can include party properties. Key: mrdId, field mandatory
		/// </summary>
		public abstract KeyValueCollection Parties {get; set;}
		/// <summary>
		/// Interaction queues the interaction is assigned to as incoming interaction, field mandatory
		/// </summary>
		public abstract KeyValueCollection InQueues {get; set;}
		/// <summary>
		/// Interaction queues the interaction is assigned to as outgoing interaction, field mandatory
		/// </summary>
		public abstract KeyValueCollection OutQueues {get; set;}
		/// <summary>
		/// Determines interaction visibility of the interaction in snapshot, field optional
		/// </summary>
		public abstract VisibilityMode VisibilityMode {get; set;}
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

		internal EventInvite()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventInvite Create()
		{
			// Empty invitation. TicketId, Interaction, Parties, InQueues, OutQueues and
			// ProxyClientId are all mandatory and unset.
			return new EventInviteData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="ticketId">Identifier of ticket assigned by router, field mandatory</param>
		/// <param name="submittedToRouterAt">Initial submission time to Router in UTC format, field optional</param>
		/// <param name="interaction">Interaction properties, field mandatory</param>
		/// <param name="parties">List of parties associated with interaction, the third element can include party properties. Key: mrdId, field mandatory</param>
		/// <param name="inQueues">Interaction queues the interaction is assigned to as incoming interaction, field mandatory</param>
		/// <param name="outQueues">Interaction queues the interaction is assigned to as outgoing interaction, field mandatory</param>
		/// <param name="visibilityMode">Determines interaction visibility of the interaction in snapshot, field optional</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <returns>New message instance</returns>
		public static EventInvite Create(
			int proxyClientId,
			int ticketId,
			DateTime submittedToRouterAt,
			InteractionProperties interaction,
			KeyValueCollection parties,
			KeyValueCollection inQueues,
			KeyValueCollection outQueues,
			VisibilityMode visibilityMode,
			KeyValueCollection extension)
		{
			// Parties is keyed by mrdId. The three KeyValueCollection arguments (parties,
			// inQueues, outQueues) share one type, so swapping them compiles but sends the wrong
			// data.
			return new EventInviteData(proxyClientId, ticketId, submittedToRouterAt, interaction, parties, inQueues, outQueues, visibilityMode, extension);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="ticketId">Identifier of ticket assigned by router, field mandatory</param>
		/// <param name="interaction">Interaction properties, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventInvite Create(
			int ticketId,
			InteractionProperties interaction)
		{
			// Sets only TicketId and Interaction. Parties, InQueues and OutQueues are mandatory
			// but left unset, so the caller has to add them.
			return new EventInviteData(ticketId, interaction);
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
