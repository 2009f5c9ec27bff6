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
	/// Request to the server to join the chat.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Serializable]
	internal sealed class RequestJoinData : RequestJoin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private Members
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Keys must match the
		/// strings used in properties and in the indexer setter.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Holds only attributes that were set or already parsed. A missing key means "not
		/// present"; the getters then fall back to NullValues defaults.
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
		/// Initializes a new instance of the <see cref="RequestJoinData"/> class.
		/// </summary>
		public RequestJoinData()
		{
			// Every other constructor chains here through this(), so the parser exists before any
			// attribute is stored.
			lazyParser = new CodecLazyParser(this);
		}
		#endregion
		#region Static Constructor
		static RequestJoinData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),                           "ReferenceId",  "refId", false, false, true,
                false);
			attrsInfo["UserId"] = new AttributeInfo(typeof(string),                           "UserId",  "userId", false, false, true,
                false);
			// SecureKey is the only attribute here with its first and last flags set, which sets
			// it apart from the other string attributes.
			attrsInfo["SecureKey"] = new AttributeInfo(typeof(string),                           "SecureKey",  "secureKey", true, false, true,
                true);
			attrsInfo["SessionId"] = new AttributeInfo(typeof(string),                           "SessionId",  "sessionId", false, false, true,
                false);
			attrsInfo["QueueKey"] = new AttributeInfo(typeof(string),                           "QueueKey",  "queueKey", false, false, true,
                false);
			attrsInfo["Subject"] = new AttributeInfo(typeof(string),                           "Subject",  "subject", false, false, true,
                false);
			// FromPosition is not set by the five-argument constructor, so in that case it stays
			// absent rather than 0.
			attrsInfo["FromPosition"] = new AttributeInfo(typeof(int),                           "FromPosition",  "fromPosition", false, false, true,
                false);
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestJoinData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="sessionId"></param>
		/// <param name="queueKey"></param>
		/// <param name="subject"></param>
		public RequestJoinData(string userId, string secureKey, string sessionId, string queueKey, string subject) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["SessionId"] = sessionId;
			properties["QueueKey"] = queueKey;
			properties["Subject"] = subject;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestJoinData"/> class.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="secureKey"></param>
		/// <param name="sessionId"></param>
		/// <param name="queueKey"></param>
		/// <param name="subject"></param>
		/// <param name="fromPosition"></param>
		public RequestJoinData(string userId, string secureKey, string sessionId, string queueKey, string subject, int fromPosition) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserId"] = userId;
			properties["SecureKey"] = secureKey;
			properties["SessionId"] = sessionId;
			properties["QueueKey"] = queueKey;
			properties["Subject"] = subject;
			// This overload is the five-argument one plus FromPosition; the other keys are stored
			// the same way.
			properties["FromPosition"] = fromPosition;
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
		/// <summary>
		/// Gets or sets the <see cref="QueueKey"/> attribute.
		/// </summary>
		public override string QueueKey
		{
			get
			{
				if (properties.Contains("QueueKey"))
				{
					return (string)properties["QueueKey"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["QueueKey"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="Subject"/> attribute.
		/// </summary>
		public override string Subject
		{
			get
			{
				if (properties.Contains("Subject"))
				{
					return (string)properties["Subject"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Subject"] = value;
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
					// Returns the NullValues default when absent, which matches what the
					// five-argument constructor leaves.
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
				// Matching is case-sensitive and unmatched names are dropped silently, so a
				// misspelt key stores nothing.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					// Unboxing null or a non-int throws here before anything is stored; the string
					// cases accept null.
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
				if (String.Compare(name, "SessionId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "QueueKey") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "Subject") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "FromPosition") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}
		#endregion
		#region Methods
		public override bool Contains(string name)
		{
			// Also true for attributes received but not yet parsed.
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
