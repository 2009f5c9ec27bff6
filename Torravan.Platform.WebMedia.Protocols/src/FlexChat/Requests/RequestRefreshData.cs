using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
	/// <summary>
	/// Request to the server to send outstanding events.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Serializable]
	internal sealed class RequestRefreshData : RequestRefresh, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private Members
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Keys must match
		/// those used in properties and in the indexer setter.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Holds only attributes that were set or already parsed. A missing key means "not present"
		/// and the getters return NullValues defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers = null;
		#endregion
		#region Public Properties
		public CodecLazyParser LazyParser
		{
		    get { return lazyParser; }
		}
		
		/// <summary>
		/// Returns the enum description string specified in the DescriptionAttribute, 
		/// or enum value as string if it has no description defined.
		/// </summary>
		/// <param name="enumType">Enum type</param>
		/// <param name="val">value of the enum</param>
		/// <returns>Enum description</returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return FlexChatEnumDescription.GetDescription(enumType, val);
		}

		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		public RequestRefreshData()
		{
			// Every other constructor chains here through this(), so the parser exists before any
			// attribute is stored.
			lazyParser = new CodecLazyParser(this);
		}
		#endregion
		#region Static Constructor
		static RequestRefreshData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),                           "ReferenceId",  "refId", false, false, true,
                false);
			attrsInfo["UserId"] = new AttributeInfo(typeof(string),                           "UserId",  "userId", false, false, true,
                false);
			// SecureKey is the only attribute here with its first and last flags set.
			attrsInfo["SecureKey"] = new AttributeInfo(typeof(string),                           "SecureKey",  "secureKey", true, false, true,
                true);
			attrsInfo["FromPosition"] = new AttributeInfo(typeof(int),                           "FromPosition",  "fromPosition", false, false, true,
                false);
			// UserData is the only attribute declared with a codec, and its getter is the only one
			// that triggers lazy parsing.
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection),                           "UserData",  "userData", false, false, true,
                false);
			attrsInfo["SessionId"] = new AttributeInfo(typeof(string),                           "SessionId",  "sessionId", false, false, true,
                false);
			// NoticeText and MessageText use the shorter AttributeInfo overload and carry their
			// own types rather than strings.
			attrsInfo["NoticeText"] = new AttributeInfo(typeof(NoticeText),                           "NoticeText",  "noticeText", false, true);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText),                           "MessageText",  "msgText", false, true);
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="noticeText"></param>
		/// <param name="messageText"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, NoticeText noticeText, MessageText messageText) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			// This overload stores both NoticeText and MessageText. Every other overload stores at
			// most one of them, leaving the other absent.
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["NoticeText"] = noticeText;
			properties["MessageText"] = messageText;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			// With neither text stored, this request carries only identity and position.
			properties["FromPosition"] = fromPosition;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="messageText"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, MessageText messageText) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["MessageText"] = messageText;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="noticeText"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, NoticeText noticeText) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["NoticeText"] = noticeText;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="noticeText"></param>
		/// <param name="userData"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, NoticeText noticeText, KeyValueCollection userData) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["NoticeText"] = noticeText;
			// UserData is stored as given, and a stored value keeps its getter from parsing wire
			// data.
			properties["UserData"] = userData;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="noticeText"></param>
		/// <param name="userData"></param>
		/// <param name="sessionId"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, NoticeText noticeText, KeyValueCollection userData, string sessionId) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["NoticeText"] = noticeText;
			properties["UserData"] = userData;
			// Only the overloads taking sessionId store SessionId; in all others it stays absent.
			properties["SessionId"] = sessionId;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRefreshData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="fromPosition"></param>
		/// <param name="messageText"></param>
		/// <param name="sessionId"></param>
		public RequestRefreshData(string userId, string secureKey, int fromPosition, MessageText messageText, string sessionId) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["FromPosition"] = fromPosition;
			properties["MessageText"] = messageText;
			properties["SessionId"] = sessionId;
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// Gets or sets the <see cref="ReferenceId"/> attribute.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					// An unset value and a value of 0 read the same through this getter; use
					// RetrieveReference to tell them apart.
					return (int)properties["ReferenceId"];
				}
				// default
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="UserId"/> attribute.
		/// </summary>
		public override string UserId
		{
			get
			{
				if (properties.Contains("UserId"))
				{
					return (string)properties["UserId"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserId"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="SecureKey"/> attribute.
		/// </summary>
		public override string SecureKey
		{
			get
			{
				if (properties.Contains("SecureKey"))
				{
					return (string)properties["SecureKey"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["SecureKey"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="FromPosition"/> attribute.
		/// </summary>
		public override int FromPosition
		{
			get
			{
				if (properties.Contains("FromPosition"))
				{
					return (int)properties["FromPosition"];
				}
				// default
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["FromPosition"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="NoticeText"/> attribute.
		/// </summary>
		public override NoticeText NoticeText
		{
			get
			{
				if (properties.Contains("NoticeText"))
				{
					return (NoticeText)properties["NoticeText"];
				}
				// default
				return (NoticeText)NullValues.GetDefault(typeof(NoticeText));
			}
			set
			{
				properties["NoticeText"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="MessageText"/> attribute.
		/// </summary>
		public override MessageText MessageText
		{
			get
			{
				if (properties.Contains("MessageText"))
				{
					return (MessageText)properties["MessageText"];
				}
				// default
				return (MessageText)NullValues.GetDefault(typeof(MessageText));
			}
			set
			{
				properties["MessageText"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="UserData"/> attribute.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				// Parses only when nothing is stored yet, so a locally set value is never replaced
				// by wire data.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
				    lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
				}
				// default
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="SessionId"/> attribute.
		/// </summary>
		public override string SessionId
		{
			get
			{
				if (properties.Contains("SessionId"))
				{
					return (string)properties["SessionId"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public IDictionary Properties
		{
			get { return properties; }
		}
        public IDictionary AttrsInfo
        {
		    get { return attrsInfo; }
		}
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			// Writes the base field, while the getter reads the base Endpoint property.
			set { end_point = value; }
		}
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		public IList CustomPackagers
		{
			get { return packagers; }
		}
        public object RetrieveReference()
        {
            // Returns null rather than 0 when ReferenceId was never set, so callers can tell "no
            // reference" from a reference of 0.
            if (!properties.Contains("ReferenceId"))
            {
                 return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceId unchanged. A value that is not a boxed int
			// throws InvalidCastException.
			if(reference == null)
				return;
			ReferenceId = (int)reference;    
		}

		#endregion
		#region Indexer
		/// <summary>
		/// Gets or sets the <c>System.Object</c> with the specified attribute name.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// Stored values win over anything the lazy parser could produce.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
				    lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key, so unknown names yield null
				// instead of throwing.
				return properties[name];
			}
			set
			{
				// Matching is case-sensitive, and unmatched names are dropped silently.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					// Unboxing null or a non-int throws here before anything is stored.
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "UserId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "SecureKey") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "FromPosition") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				// NoticeText and MessageText have no case here, so assigning them through the
				// indexer has no effect; they can only be set through their properties or
				// constructors.
				if (String.Compare(name, "SessionId") == 0)
				{
					properties[name] = (string)value;
				}
			}
		}
		#endregion
		#region Methods
		public override bool Contains(string name)
		{
			// Also true for attributes received but not yet parsed, so Contains can be true while
			// properties has no entry.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override String ToString(Boolean hide, Boolean truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
