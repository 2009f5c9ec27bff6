using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract agent activity report. It is created only through Create, which returns
	/// EventActivityReportData.
	/// </summary>
	[Serializable]
	public abstract class EventActivityReport : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventActivityReport";
		/// <summary>
		/// Wire id 131, which has to match the peer's value.
		/// </summary>
		public const int MessageId = 131;

		/// <summary>
		/// Shared protocol description, taken once per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Never set in this class. The defaults are a null Endpoint and a ProtocolId of 0.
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
		/// Party type, field mandatory
		/// </summary>
		public abstract PartyType PartyType {get; set;}
		/// <summary>
		/// Tenant ID, field mandatory
		/// </summary>
		public abstract int TenantId {get; set;}
		/// <summary>
		/// Place ID of a human, field mandatory
		/// </summary>
		public abstract string PlaceId {get; set;}
		/// <summary>
		/// Agent ID, field mandatory
		/// </summary>
		public abstract string AgentId {get; set;}
		/// <summary>
		/// Time of AgentDesktop state in UTC, field mandatory
		/// </summary>
		public abstract DateTime EventTime {get; set;}
		/// <summary>
		/// InteractionsInFocus, Key: interactionId, field optional
		/// </summary>
		public abstract KeyValueCollection InteractionsInFocus {get; set;}
		/// <summary>
		/// InteractionsOutFocus, Key: interactionId, field optional
		/// </summary>
		public abstract KeyValueCollection InteractionsOutOfFocus {get; set;}
		/// <summary>
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}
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

		internal EventActivityReport()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventActivityReport Create()
		{
			// Empty report. PartyType, TenantId, PlaceId, AgentId, EventTime and ProxyClientId are
			// mandatory and unset.
			return new EventActivityReportData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="partyType">Party type, field mandatory</param>
		/// <param name="tenantId">Tenant ID, field mandatory</param>
		/// <param name="placeId">Place ID of a human, field mandatory</param>
		/// <param name="agentId">Agent ID, field mandatory</param>
		/// <param name="eventTime">Time of AgentDesktop state in UTC, field mandatory</param>
		/// <param name="interactionsInFocus">InteractionsInFocus, Key: interactionId, field optional</param>
		/// <param name="interactionsOutOfFocus">InteractionsOutFocus, Key: interactionId, field optional</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <returns>New message instance</returns>
		public static EventActivityReport Create(
			int proxyClientId,
			PartyType partyType,
			int tenantId,
			string placeId,
			string agentId,
			DateTime eventTime,
			KeyValueCollection interactionsInFocus,
			KeyValueCollection interactionsOutOfFocus,
			KeyValueCollection extension,
			ReasonInfo reason)
		{
			// placeId and agentId are both strings, and the three collections share one type, so a
			// wrong argument order compiles but mislabels the data. eventTime is expected in UTC.
			return new EventActivityReportData(proxyClientId, partyType, tenantId, placeId, agentId, eventTime, interactionsInFocus, interactionsOutOfFocus, extension, reason);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="interactionsInFocus">InteractionsInFocus, Key: interactionId, field optional</param>
		/// <param name="interactionsOutOfFocus">InteractionsOutFocus, Key: interactionId, field optional</param>
		/// <returns>New message instance</returns>
		public static EventActivityReport Create(
			KeyValueCollection interactionsInFocus,
			KeyValueCollection interactionsOutOfFocus)
		{
			// Fills only the two optional focus lists, both keyed by interaction id. Every
			// mandatory field remains unset.
			return new EventActivityReportData(interactionsInFocus, interactionsOutOfFocus);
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
