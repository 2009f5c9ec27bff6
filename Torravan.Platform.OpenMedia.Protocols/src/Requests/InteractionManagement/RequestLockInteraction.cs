using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Abstract face of request 122; Create returns RequestLockInteractionData.
	/// </summary>
	[System.Serializable]
	public abstract class RequestLockInteraction : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestLockInteraction").
		/// </summary>
		public const string MessageName = "RequestLockInteraction";

		/// <summary>
		/// A constant int ID of the request (i.e. 122).
		/// </summary>
		public const int MessageId = 122;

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
		/// Gets or sets the snapshotId parameter.
		/// </summary>
		public abstract int SnapshotId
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

		internal RequestLockInteraction()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestLockInteraction Create()
		{
			// Default message: InteractionId and Reason are left as the subclass initialises them,
			// and SnapshotId is 0.
			return new RequestLockInteractionData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="interactionId">ID of the interaction which must be locked.</param>
		/// <param name="snapshotId">Identifier of the snapshot where interaction has been locked.</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This field value may be used for reporting on unlock operation.</param>
		public static RequestLockInteraction Create(int proxyClientId, KeyValueCollection extension, string interactionId, int snapshotId, ReasonInfo reason)
		{
			// The parameters run interactionId then snapshotId, while the properties are declared
			// the other way round; keep call sites in the factory order.
			return new RequestLockInteractionData(proxyClientId, extension, interactionId, snapshotId, reason);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="interactionId">ID of the interaction which must be locked.</param>
		/// <param name="snapshotId">Identifier of the snapshot where interaction has been locked.</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This field value may be used for reporting on unlock operation.</param>
		public static RequestLockInteraction Create(string interactionId, int snapshotId, ReasonInfo reason)
		{
			// Reason is the only optional argument here, so null can be passed for it.
			return new RequestLockInteractionData(interactionId, snapshotId, reason);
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
