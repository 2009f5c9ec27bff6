using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery
{
	/// <summary>
	/// Abstract face of request 129, the counterpart of RequestAccept with a Reason in place of the
	/// focus flag.
	/// </summary>
	[System.Serializable]
	public abstract class RequestReject : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestReject").
		/// </summary>
		public const string MessageName = "RequestReject";

		/// <summary>
		/// A constant int ID of the request (i.e. 129).
		/// </summary>
		public const int MessageId = 129;

		/// <summary>
		/// Endpoint specified on client side for outbound messages.
		/// </summary>
		protected Endpoint end_point;
		
		/// <summary>
		/// Returned by ProtocolId and never assigned here, so it reads 0 unless a subclass sets it.
		/// </summary>
		protected int protId;


		/// <summary>
		/// Gets or sets the referenceId parameter.
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the proxyClientId parameter.
		/// </summary>
		public abstract int ProxyClientId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the extension parameter.
		/// </summary>
		public abstract KeyValueCollection Extension
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the ticketId parameter.
		/// </summary>
		public abstract int TicketId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the interactionId parameter.
		/// </summary>
		public abstract string InteractionId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the reason parameter.
		/// </summary>
		public abstract ReasonInfo Reason
		{
			get;
			set;
		}


		/// <summary>
		/// Name-keyed access to the same fields as the typed properties.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		public abstract bool Contains(string name);

		public abstract string ToString(bool hide, bool truncate);

		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		internal RequestReject()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestReject Create()
		{
			// Default message with TicketId 0.
			return new RequestRejectData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="ticketId">ID of the ticket assigned to the interaction to reject.</param>
		/// <param name="interactionId">ID of the interaction to reject.  (Currently not in use but reserved for future development.)</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.</param>
		public static RequestReject Create(int proxyClientId, KeyValueCollection extension, int ticketId, string interactionId, ReasonInfo reason)
		{
			// ticketId identifies the delivery to reject; interactionId is documented as unused.
			return new RequestRejectData(proxyClientId, extension, ticketId, interactionId, reason);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="ticketId">ID of the ticket assigned to the interaction to reject.</param>
		/// <param name="interactionId">ID of the interaction to reject.  (Currently not in use but reserved for future development.)</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.</param>
		public static RequestReject Create(int ticketId, string interactionId, ReasonInfo reason)
		{
			// Reason is optional and may be null.
			return new RequestRejectData(ticketId, interactionId, reason);
		}

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}


		/// <summary>
		/// Uses the hiding and truncating form.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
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

	}
}
