using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event that reports a snapshot's size. Instances are built only through Create,
	/// which returns EventSnapshotTakenData.
	/// </summary>
	[Serializable]
	public abstract class EventSnapshotTaken : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventSnapshotTaken";
		/// <summary>
		/// Wire id 119. Peers identify the serialized event by this value, so it cannot change on
		/// one side alone.
		/// </summary>
		public const int MessageId = 119;

		/// <summary>
		/// Shared protocol description, captured per instance when the field initializer runs.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Never assigned in this class. Endpoint reads null and ProtocolId reads 0 unless subclass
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
		/// Size of the interaction list, field mandatory
		/// </summary>
		public abstract int NumberOfInteractions {get; set;}
		/// <summary>
		/// Flag that indicates that number of interactions to return is greater than list size, field optional
		/// </summary>
		public abstract bool HaveMoreInteractions {get; set;}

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

		internal EventSnapshotTaken()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventSnapshotTaken Create()
		{
			// Sets nothing, so SnapshotId and NumberOfInteractions both have to be set before the
			// message counts as complete.
			return new EventSnapshotTakenData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="snapshotId">Corresponding ID of snapshot, field mandatory</param>
		/// <param name="numberOfInteractions">Size of the interaction list, field mandatory</param>
		/// <param name="haveMoreInteractions">Flag that indicates that number of interactions to return is greater than list size, field optional</param>
		/// <returns>New message instance</returns>
		public static EventSnapshotTaken Create(
			int proxyClientId,
			KeyValueCollection extension,
			int snapshotId,
			int numberOfInteractions,
			bool haveMoreInteractions)
		{
			// HaveMoreInteractions is optional and only meaningful alongside NumberOfInteractions.
			// For example, a count of 50 with the flag true means more than 50 interactions
			// matched.
			return new EventSnapshotTakenData(proxyClientId, extension, snapshotId, numberOfInteractions, haveMoreInteractions);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="snapshotId">Corresponding ID of snapshot, field mandatory</param>
		/// <param name="numberOfInteractions">Size of the interaction list, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventSnapshotTaken Create(
			int snapshotId,
			int numberOfInteractions)
		{
			// Sets only the two mandatory snapshot fields. ProxyClientId and ReferenceId stay
			// unset.
			return new EventSnapshotTakenData(snapshotId, numberOfInteractions);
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
			// Hides passwords and truncates long values, which suits log output.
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
