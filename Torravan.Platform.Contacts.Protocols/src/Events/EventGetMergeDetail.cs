using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// This event confirms the sending of contact information (a ContactInfo structure)
	/// for both contacts involved in a merge.
	/// This structure contains contact information for both contacts involved in a merge.
	/// </summary>
	[System.Serializable]
	public class EventGetMergeDetail : AbstractMessage
	{
		#region Constants
		/// <summary>
		/// Name and id identify this message on the wire; the id must stay unique within the
		/// protocol, and events use ids in the 150s while their matching requests use ids in the
		/// 50s.
		/// </summary>
		public const string MessageName = "EventGetMergeDetail";
        public const int	MessageId = 150;
    	#endregion

		#region Constructor
		public EventGetMergeDetail()
		{
			// Every message binds itself to the contact server protocol description so that it is
			// encoded and dispatched by that protocol.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
 		#endregion 
 		
		#region Properties							

		/// <summary>
		/// ID of the source contact for which to display merge detail.
		/// </summary>
        [XmlSerializable]
		public string SourceContactId
		{
			// Fields are kept in the message's own keyed store; the key string is the wire field
			// name, so renaming it breaks interchange. A missing or wrongly typed value reads as
			// null.
			get { return this["SourceContactId"] as string; }
			set { this["SourceContactId"] = value; }
		}

		/// <summary>
		/// ID of the destination contact for which to display merge detail.
		/// </summary>
        [XmlSerializable]
		public string DestinationContactId
		{
			get { return this["DestinationContactId"] as string; }
			set { this["DestinationContactId"] = value; }
		}

		/// <summary>
		/// ID of the agent who initiated the operation.
		/// This is the *PERSON* id.
		/// </summary>
        [XmlSerializable]
		public NullableInt AgentId
		{
			get { return this["AgentId"] as NullableInt; }
			set { this["AgentId"] = value; }
		}

		/// <summary>
		/// The date of the merge recorded in the log (in UTC), if the event comes from history log.
		/// The undefined value is possible (id it is for contact search, for example).
		/// </summary>
        [XmlSerializable]
		public NullableDateTime MergeDate
		{
			// Null when the detail does not come from the history log, so callers must check
			// before use.
			get { return this["MergeDate"] as NullableDateTime; }
			set { this["MergeDate"] = value; }
		}

		/// <summary>
		/// An optional string containing the reason of the merge read from the log, if the event comes from history log.
		/// The reason of the merge.
		/// </summary>
        [XmlSerializable]
		public String Reason
		{
			get { return this["Reason"] as String; }
			set { this["Reason"] = value; }
		}

		/// <summary>
		/// An optional string containing the description of the merge read from the log, if the event comes from history log.
		/// </summary>
        [XmlSerializable]
		public String Description
		{
			get { return this["Description"] as String; }
			set { this["Description"] = value; }
		}

		/// <summary>
		/// Contat structure of the source contact before the merge. It represents the status of the source contact before the merge.
		/// For example, it can have a different set of attributes than the destnatio contact.
		/// </summary>
        [XmlSerializable]
		public ContactInfo SourceContact
		{
			// Holds the source contact's state before the merge, not after it.
			get { return this["SourceContact"] as ContactInfo; }
			set { this["SourceContact"] = value; }
		}

		/// <summary>
		/// Contat structure of the destination contact before the merge.
		/// Status of the destination contact before the merge.
		/// For example, it can have a different set of attributes than the source contact.
		/// </summary>
        [XmlSerializable]
		public ContactInfo DestinationContact
		{
			get { return this["DestinationContact"] as ContactInfo; }
			set { this["DestinationContact"] = value; }
		}

		#endregion 

		#region Methods
		public static EventGetMergeDetail Create()
		{
			return new EventGetMergeDetail();
		}
		
		public override string Name
		{
			get { return MessageName; }
		}

		public override int Id
		{
			get { return MessageId; }
		}
		
		#endregion
    }
}
