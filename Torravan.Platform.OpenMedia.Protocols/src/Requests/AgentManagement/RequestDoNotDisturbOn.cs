using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	/// <summary>
	/// Abstract face of request 139. Its shape matches RequestDoNotDisturbOff and
	/// RequestAgentLogout, so the message id is the only difference.
	/// </summary>
	[System.Serializable]
	public abstract class RequestDoNotDisturbOn : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestDoNotDisturbOn").
		/// </summary>
		public const string MessageName = "RequestDoNotDisturbOn";

		/// <summary>
		/// A constant int ID of the request (i.e. 139).
		/// </summary>
		public const int MessageId = 139;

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

		internal RequestDoNotDisturbOn()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestDoNotDisturbOn Create()
		{
			// Default message with no reason.
			return new RequestDoNotDisturbOnData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This parameter may be used for reporting.</param>
		public static RequestDoNotDisturbOn Create(int proxyClientId, KeyValueCollection extension, ReasonInfo reason)
		{
			// Full form; every argument is optional.
			return new RequestDoNotDisturbOnData(proxyClientId, extension, reason);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This parameter may be used for reporting.</param>
		public static RequestDoNotDisturbOn Create(ReasonInfo reason)
		{
			// Reason may be null.
			return new RequestDoNotDisturbOnData(reason);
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
