#pragma warning disable 1591
using System;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// <p> Event from Contact Server that contains a list of </p>
	/// 			indexes with their properties.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 
	/// </summary>
	[Serializable]
	public class EventGetIndexProperties : AbstractMessage
	{
		public const string MessageName = "EventGetIndexProperties";
		public const int MessageId = 145;
	
		public EventGetIndexProperties() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventGetIndexProperties Create()
		{
			return new  EventGetIndexProperties();
		}

		/// <summary>
		/// Each entry describes one index and its fields.
		/// </summary>
		[XmlSerializable]
		public IndexList Indexes
		{
			get
			{
				return this["Indexes"] as IndexList;
			}
			set
			{
				this["Indexes"] = value;
			}
		}
		
		#region Base Property Overrides
		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
		#endregion

	}
}
