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
	/// Request to the server to log in.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Serializable]
	internal sealed class RequestLoginData : RequestLogin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private Members
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Each key must match
		/// the key used in properties and in the indexer, or that attribute gets no serialization
		/// info.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Holds only the attributes that were set or already parsed. An absent key means "not
		/// present", not "default value"; the getters and RetrieveReference rely on this.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Holds attributes that are on the wire but not yet decoded. Contains and the indexer
		/// consult it after properties.
		/// </summary>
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
		/// Initializes a new instance of the <see cref="RequestLoginData"/> class.
		/// </summary>
		public RequestLoginData()
		{
			// Runs before the other constructor's body through this(), so every instance has a
			// parser and a ClientVersion before the mandatory attributes are stored.
			lazyParser = new CodecLazyParser(this);
			// Properties initialization
			properties["ClientVersion"] = "102";
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestLoginData"/> class.
		/// </summary>
		/// <param name="userNickname"></param>
		/// <param name="timezoneOffset"></param>
		/// <param name="userData"></param>
		public RequestLoginData(string userNickname, int timezoneOffset, KeyValueCollection userData) : this()
		{
			// Mandatory Attributes Initialization
			properties["UserNickname"] = userNickname;
			properties["TimezoneOffset"] = timezoneOffset;
			properties["UserData"] = userData;
		}
		#endregion
		#region Static Constructor
		static RequestLoginData()
		{
			// The second name is the key stored in properties and the third is the wire name, e.g.
			// "TimezoneOffset" goes out as "timeZoneOffset". ClientVersion is the only entry here
			// whose third flag is false.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),                           "ReferenceId",  "refId", false, false, true,
                false);
			attrsInfo["UserNickname"] = new AttributeInfo(typeof(string),                           "UserNickname",  "userNick", false, false, true,
                false);
			attrsInfo["TimezoneOffset"] = new AttributeInfo(typeof(int),                           "TimezoneOffset",  "timeZoneOffset", false, false, true,
                false);
			// UserData is the only attribute declared with a codec, and its getter is the only one
			// that triggers lazy parsing.
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection),                           "UserData",  "userData", false, false, true,
                false);
			attrsInfo["ClientVersion"] = new AttributeInfo(typeof(string),                           "ClientVersion",  "clientVersion", false, false, false,
                false);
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
		/// Gets or sets the <see cref="UserNickname"/> attribute.
		/// </summary>
		public override string UserNickname
		{
			get
			{
				if (properties.Contains("UserNickname"))
				{
					return (string)properties["UserNickname"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserNickname"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="TimezoneOffset"/> attribute.
		/// </summary>
		public override int TimezoneOffset
		{
			get
			{
				if (properties.Contains("TimezoneOffset"))
				{
					return (int)properties["TimezoneOffset"];
				}
				// default
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TimezoneOffset"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="UserData"/> attribute.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				// Parses only when nothing is stored yet, so a value set locally is never replaced
				// by data from the wire.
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
		/// Gets or sets the <see cref="ClientVersion"/> attribute.
		/// </summary>
		protected override string ClientVersion
		{
			get
			{
				if (properties.Contains("ClientVersion"))
				{
					return (string)properties["ClientVersion"];
				}
				// default
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ClientVersion"] = value;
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
			// A null reference leaves the current ReferenceId unchanged. Any value that is not a
			// boxed int throws InvalidCastException.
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
				// HybridDictionary returns null for a missing key, so an unknown or absent name
				// yields null instead of throwing.
				return properties[name];
			}
			set
			{
				// String.Compare here is case-sensitive, so "referenceid" matches nothing and the
				// assignment is silently dropped.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					// Unboxing null or a non-int throws here, before anything is stored.
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "UserNickname") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "TimezoneOffset") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				// ClientVersion and any other name fall through without effect; ClientVersion can
				// only be changed through its property.
				if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
			}
		}
		#endregion
		#region Methods
		public override bool Contains(string name)
		{
			// True also for attributes received but not yet parsed, so Contains can be true while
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
