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
	/// <p> Event from Contact Server which contains requested </p>
	/// 			category parameters of all root categories for the specified
	/// 			tenant and subscriber.
	/// 				
	/// 				Reserved :
	/// 
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				
	/// </summary>
	[Serializable]
	public class EventGetRootCategories : AbstractMessage
	{
		public const string MessageName = "EventGetRootCategories";
		public const int MessageId = 147;
	
		public EventGetRootCategories() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventGetRootCategories Create()
		{
			return new  EventGetRootCategories();
		}

		/// <summary>
		/// Root categories only; child categories come from RequestGetCategory.
		/// </summary>
		[XmlSerializable]
		public CategoryList Categories
		{
			get
			{
				return this["Categories"] as CategoryList;
			}
			set
			{
				this["Categories"] = value;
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
