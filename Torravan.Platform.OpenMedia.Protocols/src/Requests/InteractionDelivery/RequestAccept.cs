using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery
{
	/// <summary>
	/// Abstract face of request 128 in the delivery namespace. The ticket id, not the interaction
	/// id, identifies what is being accepted.
	/// </summary>
	[System.Serializable]
	public abstract class RequestAccept : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestAccept").
		/// </summary>
		public const string MessageName = "RequestAccept";

		/// <summary>
		/// A constant int ID of the request (i.e. 128).
		/// </summary>
		public const int MessageId = 128;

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
		/// Gets or sets the initialInFocusState parameter.
		/// </summary>
		public abstract bool InitialInFocusState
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

		internal RequestAccept()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestAccept Create()
		{
			// Default message: TicketId is 0 and InitialInFocusState is false.
			return new RequestAcceptData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="ticketId">ID of the ticket assigned to the interaction to accept.</param>
		/// <param name="interactionId">ID of the interaction to accept.  (Currently not in use but may be in the future.)</param>
		/// <param name="initialInFocusState">Valid values:  false, true.  True indicates that the interaction will be brought in focus when first shown.  False indicates the interaction will be shown in the background.  This parameter is currently not implemented.  Client applications should set this to false for information purposes only.</param>
		public static RequestAccept Create(int proxyClientId, KeyValueCollection extension, int ticketId, string interactionId, bool initialInFocusState)
		{
			// initialInFocusState has no effect on the server according to its documentation;
			// passing false is the documented choice.
			return new RequestAcceptData(proxyClientId, extension, ticketId, interactionId, initialInFocusState);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="ticketId">ID of the ticket assigned to the interaction to accept.</param>
		/// <param name="interactionId">ID of the interaction to accept.  (Currently not in use but may be in the future.)</param>
		public static RequestAccept Create(int ticketId, string interactionId)
		{
			// The short form never sets InitialInFocusState, so it keeps its default.
			return new RequestAcceptData(ticketId, interactionId);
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
