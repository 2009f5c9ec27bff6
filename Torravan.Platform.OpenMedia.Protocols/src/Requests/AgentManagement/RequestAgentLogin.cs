using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	/// <summary>
	/// Abstract face of request 135, the richest agent request, carrying tenant, place, agent,
	/// do-not-disturb, media list and reason.
	/// </summary>
	[System.Serializable]
	public abstract class RequestAgentLogin : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestAgentLogin").
		/// </summary>
		public const string MessageName = "RequestAgentLogin";

		/// <summary>
		/// A constant int ID of the request (i.e. 135).
		/// </summary>
		public const int MessageId = 135;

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
		/// Gets or sets the tenantId parameter.
		/// </summary>
		public abstract int TenantId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the placeId parameter.
		/// </summary>
		public abstract string PlaceId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the agentId parameter.
		/// </summary>
		public abstract string AgentId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the donotDisturb parameter.
		/// </summary>
		public abstract bool DonotDisturb
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the mediaList parameter.
		/// </summary>
		public abstract KeyValueCollection MediaList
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

		internal RequestAgentLogin()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestAgentLogin Create()
		{
			// Default message: TenantId is 0 and DonotDisturb is false.
			return new RequestAgentLoginData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="tenantId">Tenant ID of the place and agent logging in.</param>
		/// <param name="placeId">ID of the place at which the agent must be logged in.  (Currently, use the agent login ID instead.)</param>
		/// <param name="agentId">ID of an agent who attempts to log in.  Must be specified currently.</param>
		/// <param name="donotDisturb">Whether agent should be in do-not-disturb mode when logging in.  Valid values:  false, true.  Currently not implemented.  Default is false.</param>
		/// <param name="mediaList">[o] Valid values for keys in this collection are 'Chat', 'Email', 'Call', and 'Fax'.  Currently not implemented. Defines which media types the agent is logging in for.  (Reserved for future use).</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This parameter may be used for reporting.</param>
		public static RequestAgentLogin Create(int proxyClientId, KeyValueCollection extension, int tenantId, string placeId, string agentId, bool donotDisturb, KeyValueCollection mediaList, ReasonInfo reason)
		{
			// Argument order is tenantId, placeId, agentId. Both ids are strings, so swapping them
			// compiles silently.
			return new RequestAgentLoginData(proxyClientId, extension, tenantId, placeId, agentId, donotDisturb, mediaList, reason);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="tenantId">Tenant ID of the place and agent logging in.</param>
		/// <param name="placeId">ID of the place at which the agent must be logged in.  (Currently, use the agent login ID instead.)</param>
		/// <param name="reason">[o] See the ReasonInfo data type for a list of valid fields.  This parameter may be used for reporting.</param>
		public static RequestAgentLogin Create(int tenantId, string placeId, ReasonInfo reason)
		{
			// The short form leaves AgentId unset, even though its documentation says it must
			// currently be given; set it before sending.
			return new RequestAgentLoginData(tenantId, placeId, reason);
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
