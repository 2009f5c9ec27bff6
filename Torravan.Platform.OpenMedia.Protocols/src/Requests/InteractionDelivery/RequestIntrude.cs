using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery
{
	/// <summary>
	/// Abstract face of request 130; it names the interaction directly, with no ticket id.
	/// </summary>
	[System.Serializable]
	public abstract class RequestIntrude : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestIntrude").
		/// </summary>
		public const string MessageName = "RequestIntrude";

		/// <summary>
		/// A constant int ID of the request (i.e. 130).
		/// </summary>
		public const int MessageId = 130;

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
		/// Gets or sets the visibilityMode parameter.
		/// </summary>
		public abstract VisibilityMode VisibilityMode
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

		internal RequestIntrude()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestIntrude Create()
		{
			// Default message; VisibilityMode takes whatever default the subclass gives it.
			return new RequestIntrudeData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="visibilityMode">Visibility mode for the intrusion.  This parameter currently is not in use by the server.</param>
		/// <param name="interactionId">ID of the interaction in which to intrude.</param>
		public static RequestIntrude Create(int proxyClientId, KeyValueCollection extension, VisibilityMode visibilityMode, string interactionId)
		{
			// visibilityMode is still required here even though the server does not use it,
			// according to its documentation.
			return new RequestIntrudeData(proxyClientId, extension, visibilityMode, interactionId);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="visibilityMode">Visibility mode for the intrusion.  This parameter currently is not in use by the server.</param>
		/// <param name="interactionId">ID of the interaction in which to intrude.</param>
		public static RequestIntrude Create(VisibilityMode visibilityMode, string interactionId)
		{
			// Both arguments are mandatory in this form.
			return new RequestIntrudeData(visibilityMode, interactionId);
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
