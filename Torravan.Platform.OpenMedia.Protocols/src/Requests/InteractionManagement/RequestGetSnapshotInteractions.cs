using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Abstract face of request 120; the factories return RequestGetSnapshotInteractionsData, which
	/// holds the field values.
	/// </summary>
	[System.Serializable]
	public abstract class RequestGetSnapshotInteractions : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestGetSnapshotInteractions").
		/// </summary>
		public const string MessageName = "RequestGetSnapshotInteractions";

		/// <summary>
		/// A constant int ID of the request (i.e. 120).
		/// </summary>
		public const int MessageId = 120;

		/// <summary>
		/// Endpoint specified on client side for outbound messages.
		/// </summary>
		protected Endpoint end_point;
		
		/// <summary>
		/// Returned by ProtocolId and never assigned in this class, so it reads 0 unless a subclass
		/// sets it.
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
		/// Gets or sets the startFrom parameter.
		/// </summary>
		public abstract int StartFrom
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the numberOfInteractions parameter.
		/// </summary>
		public abstract int NumberOfInteractions
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the getIdentifierOnly parameter.
		/// </summary>
		public abstract bool GetIdentifierOnly
		{
			get;
			set;
		}


		/// <summary>
		/// Field access by name, paired with Contains, for code that handles messages generically.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		public abstract bool Contains(string name);

		public abstract string ToString(bool hide, bool truncate);

		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		internal RequestGetSnapshotInteractions()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestGetSnapshotInteractions Create()
		{
			// Returns a message with default values; StartFrom 0 means paging begins at the first
			// interaction.
			return new RequestGetSnapshotInteractionsData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="snapshotId">Identifier of the snapshot to get.</param>
		/// <param name="startFrom">Start offset (0 to begin with first interaction).</param>
		/// <param name="numberOfInteractions">[o] Number of interactions which to return.  If not specified, all interactions starting from first one i.e. 'StartFrom' must be returned (if exist).</param>
		/// <param name="getIdentifierOnly">[o] Valid values:  false, true.  If true, only identifier of the interactions must be returned.</param>
		public static RequestGetSnapshotInteractions Create(int proxyClientId, KeyValueCollection extension, int snapshotId, int startFrom, int numberOfInteractions, bool getIdentifierOnly)
		{
			// Argument order must match the subclass constructor, since four of the parameters are
			// ints and a swap still compiles.
			return new RequestGetSnapshotInteractionsData(proxyClientId, extension, snapshotId, startFrom, numberOfInteractions, getIdentifierOnly);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="snapshotId">Identifier of the snapshot to get.</param>
		/// <param name="startFrom">Start offset (0 to begin with first interaction).</param>
		/// <param name="numberOfInteractions">[o] Number of interactions which to return.  If not specified, all interactions starting from first one i.e. 'StartFrom' must be returned (if exist).</param>
		public static RequestGetSnapshotInteractions Create(int snapshotId, int startFrom, int numberOfInteractions)
		{
			// snapshotId, startFrom and numberOfInteractions are all int, so swapping them
			// compiles silently. For example, Create(7, 0, 50) asks snapshot 7 for 50 items
			// starting at offset 0.
			return new RequestGetSnapshotInteractionsData(snapshotId, startFrom, numberOfInteractions);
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
		/// Uses the hiding and truncating form, the same as every request in this set.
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
