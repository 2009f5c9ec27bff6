using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	#region EventGetAllCategories

	/// <summary>
	/// This class represents the EventGetAllCategories message.
	/// </summary>    
	[Serializable]
	public class EventGetAllCategories : AbstractMessage
	{
		public const string MessageName= "EventGetAllCategories";
		/// <summary>
		/// Reply to request 24, carrying the category tree together with its timestamp.
		/// </summary>
		public const int MessageId = 124;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventGetAllCategories"/> class
		/// </summary>
		public EventGetAllCategories()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public NullableDateTime LastUpdate
		{
			// The timestamp returned here can be stored and sent back as LastUpdate in a later
			// check for updates.
			get { return this["LastUpdate"] as NullableDateTime; }
			set { this["LastUpdate"] = value; }
		}

		[XmlSerializable]
		public CategoryList SRLContent
		{
			// SRLContent holds only the top level. Deeper categories and responses hang off each
			// Category's child lists.
			get { return this["SRLContent"] as CategoryList; }
			set { this["SRLContent"] = value; }
		}

		#endregion

		public static EventGetAllCategories Create()
		{
			return new EventGetAllCategories();
		}

		/// <summary>
		///  Gets the name of the message.
		/// </summary>
		/// <value> The name of the message. </value>
		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		///  Gets unique numeric ID of the message type. 
		/// </summary>
		/// <value> The ID of the message type. </value>
		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}
	#endregion
}
