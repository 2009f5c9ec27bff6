using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event that carries a page of interactions for one snapshot. It is built only
	/// through Create, which returns EventSnapshotInteractionsData.
	/// </summary>
	[Serializable]
	public abstract class EventSnapshotInteractions : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventSnapshotInteractions";
		/// <summary>
		/// Wire id 121. It has to match the peer's value, or the event will not decode.
		/// </summary>
		public const int MessageId = 121;

		/// <summary>
		/// Shared protocol description, taken once per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Not assigned here, so Endpoint returns null and ProtocolId returns 0 unless subclass
		/// code sets them.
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
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}
		/// <summary>
		/// Corresponding ID of snapshot, field mandatory
		/// </summary>
		public abstract int SnapshotId {get; set;}
		/// <summary>
		/// Interaction properties, Key: interaction id, field mandatory
		/// </summary>
		public abstract KeyValueCollection Interactions {get; set;}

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

		internal EventSnapshotInteractions()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventSnapshotInteractions Create()
		{
			// Empty message. SnapshotId and Interactions are mandatory and have to be filled in.
			return new EventSnapshotInteractionsData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="snapshotId">Corresponding ID of snapshot, field mandatory</param>
		/// <param name="interactions">Interaction properties, Key: interaction id, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventSnapshotInteractions Create(
			int proxyClientId,
			KeyValueCollection extension,
			int snapshotId,
			KeyValueCollection interactions)
		{
			// The keys of interactions are interaction ids. A SnapshotId that does not match an
			// existing snapshot is passed through as given.
			return new EventSnapshotInteractionsData(proxyClientId, extension, snapshotId, interactions);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="snapshotId">Corresponding ID of snapshot, field mandatory</param>
		/// <param name="interactions">Interaction properties, Key: interaction id, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventSnapshotInteractions Create(
			int snapshotId,
			KeyValueCollection interactions)
		{
			// Sets just the two mandatory payload fields and leaves ProxyClientId unset.
			return new EventSnapshotInteractionsData(snapshotId, interactions);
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
			// Always hides passwords and truncates long values.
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
