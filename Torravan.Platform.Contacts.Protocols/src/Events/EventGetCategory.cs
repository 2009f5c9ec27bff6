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
	/// <p> Event from Contact Server which contains the requested </p>
	/// 				(by CategoryId) category parameters, children categories and
	/// 				children standard responses if it's requested. 
	/// 				
	/// 				Reserved :
	/// 
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				2. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 				3. ReturnChildrenSRInfo - subscripts grouped under standard responses
	/// 				for every category are optionally returned as well (if requested).
	/// </summary>
	[Serializable]
	public class EventGetCategory : AbstractMessage
	{
		public const string MessageName = "EventGetCategory";
		public const int MessageId = 148;
	
		public EventGetCategory() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventGetCategory Create()
		{
			return new  EventGetCategory();
		}

		/// <summary>
		/// Single category, with children filled in only if the request asked for them.
		/// </summary>
		[XmlSerializable]
		public Category Category
		{
			get
			{
				return this["Category"] as Category;
			}
			set
			{
				this["Category"] = value;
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
