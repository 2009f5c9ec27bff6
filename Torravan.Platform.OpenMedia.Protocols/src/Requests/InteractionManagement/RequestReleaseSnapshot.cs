using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Abstract face of request 124; it carries only the snapshot id on top of the fields every
	/// request shares.
	/// </summary>
	[System.Serializable]
	public abstract class RequestReleaseSnapshot : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{

		/// <summary>
		/// A constant string name of the request (i.e. "RequestReleaseSnapshot").
		/// </summary>
		public const string MessageName = "RequestReleaseSnapshot";

		/// <summary>
		/// A constant int ID of the request (i.e. 124).
		/// </summary>
		public const int MessageId = 124;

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

		internal RequestReleaseSnapshot()
		{
		}


		/// <summary>
		/// Factory method that creates an empty (initialized with default values) message of given type and version
		/// and is ready to serialize.
		/// </summary>
		/// <returns>The message of given type and version</returns>
		public static RequestReleaseSnapshot Create()
		{
			// With no arguments SnapshotId stays 0, so set it before sending.
			return new RequestReleaseSnapshotData();
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified parameters.
		/// </summary>
		/// <param name="proxyClientId">[o] proxyClientId</param>
		/// <param name="extension">[o] Optional parameters.</param>
		/// <param name="snapshotId">Identifier of the snapshot to release.</param>
		public static RequestReleaseSnapshot Create(int proxyClientId, KeyValueCollection extension, int snapshotId)
		{
			// Full form; proxyClientId and extension are optional.
			return new RequestReleaseSnapshotData(proxyClientId, extension, snapshotId);
		}

		/// <summary>
		/// Factory method that creates the message of given type and version, initialized with specified mandatory parameters.
		/// </summary>
		/// <param name="snapshotId">Identifier of the snapshot to release.</param>
		public static RequestReleaseSnapshot Create(int snapshotId)
		{
			// Only the snapshot id is required for a release.
			return new RequestReleaseSnapshotData(snapshotId);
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
