using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Abstract face of request 118; every factory returns the concrete RequestTakeSnapshotData, so
	/// callers never see which subclass carries the fields.
	/// </summary>
	[System.Serializable]
	public abstract class RequestTakeSnapshot : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestTakeSnapshot").
		/// </summary>
		public const string MessageName = "RequestTakeSnapshot";

		/// <summary>
		/// A constant int ID of the request (i.e. 118).
		/// </summary>
		public const int MessageId = 118;

		/// <summary>
		/// Endpoint specified on client side for outbound messages.
		/// </summary>
		protected Endpoint end_point;
		
		/// <summary>
		/// Returned by ProtocolId; this class never assigns it, so it stays 0 unless a subclass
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
		/// Gets or sets the viewId parameter.
		/// </summary>
		public abstract string ViewId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the condition parameter.
		/// </summary>
		public abstract string Condition
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the order parameter.
		/// </summary>
		public abstract string Order
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the lock parameter.
		/// </summary>
		public abstract bool Lock
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the checkInteractionsState parameter.
		/// </summary>
		public abstract bool CheckInteractionsState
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
		/// Gets or sets the snapshotMaxInteractions parameter.
		/// </summary>
		public abstract int SnapshotMaxInteractions
		{
			get;
			set;
		}


		/// <summary>
		/// Name-based access to the same fields the typed properties expose, for generic code that
		/// walks a message by field name.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		public abstract bool Contains(string name);

		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Every instance points at the shared InteractionServerProtocolFactory description, so all
		/// requests of this protocol report the same one.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Internal constructor keeps subclassing inside this assembly; outside code must go
		/// through Create.
		/// </summary>
		internal RequestTakeSnapshot()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestTakeSnapshot Create()
		{
			// Returns a message with default field values: Lock false, SnapshotId 0 and empty
			// strings or nulls as the subclass sets them.
			return new RequestTakeSnapshotData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="viewId">[o] Identifier of tht View.  If specified, only interactions belonging to the View must be located in the snapshot.</param>
		/// <param name="condition">[o] SQL template used to initialize the 'Where' part of SQL statement used to generate the snapshot on Backup IS. It may be empty; if not empty, it must start with the 'AND' keyword.</param>
		/// <param name="order">[o] SQL template used to initialize the 'Order By' part of SQL statement used to generate the snapshot on Backup IS. It may be empty; if not empty, it must start with the 'AND' keyword.</param>
		/// <param name="lock1">Valid values:  false, true.  If true, view interactions are locked on request processing.</param>
		/// <param name="checkInteractionsState">Valid values:  false, true.  If true, only the interactions in QUEUED and INWORK states are added to the snapshot.</param>
		/// <param name="snapshotId">ID of the snapshot to be re-created.  If 0, a new snapshot must be generated on Backup IS.</param>
		/// <param name="snapshotMaxInteractions">[o] Maximum number of interactions to be placed in the snapshot.  If the limit is reached, the operation must be stopped and the status code, set to ICON_TOOMANYTOTAKE must return to the Client Application.</param>
		public static RequestTakeSnapshot Create(int proxyClientId, KeyValueCollection extension, string viewId, string condition, string order, bool lock1, bool checkInteractionsState, int snapshotId, int snapshotMaxInteractions)
		{
			// Arguments pass in the order the signature lists them; lock1 stands in for the
			// reserved word lock.
			return new RequestTakeSnapshotData(proxyClientId, extension, viewId, condition, order, lock1, checkInteractionsState, snapshotId, snapshotMaxInteractions);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="lock1">Valid values:  false, true.  If true, view interactions are locked on request processing.</param>
		public static RequestTakeSnapshot Create(bool lock1)
		{
			// Only Lock is set; SnapshotId stays at its default, which the documentation treats as
			// a request for a new snapshot.
			return new RequestTakeSnapshotData(lock1);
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
		/// Plain ToString passes true for both hide and truncate, so logging through it uses the
		/// hiding and truncating form.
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
