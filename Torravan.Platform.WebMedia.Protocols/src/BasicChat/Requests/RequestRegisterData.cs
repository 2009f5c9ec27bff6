/*
 * Keeps the fields of a request that registers a chat client in a string-keyed dictionary behind
 * typed overrides of RequestRegister. These fields include nickname, user type, person id, time
 * zone offset, user data and user id. The no-arg constructor creates the lazy parser and seeds
 * ClientVersion, and both parameterized constructors chain to it, so every instance they build
 * starts with that entry. UserType and UserData carry codec types in the static attrsInfo table,
 * and their getters parse raw data on first read; the other getters read only the dictionary. The
 * name indexer, Contains and the reference methods share the same dictionary and parser.
 */
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
{
	/// <summary> Register an Interaction Server client to Chat Server.
	/// <pre>       Typical destinations of the request:
	///  - Chat Server.
	///</pre>
	///</summary>
	[System.Serializable]
	internal sealed class RequestRegisterData : RequestRegister, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Inner classes
		/// <summary>
		/// Filled once by the static constructor and shared by all instances. Its keys match the
		/// property names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
        private System.Collections.ArrayList packagers;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		#endregion 

		#region Fields

		/// <summary>
		/// Only fields that were set, passed in or parsed have keys here; ClientVersion is the one
		/// present from construction.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		#endregion 

		#region Constructors
		/// <summary>
		/// No-arg constructor of the RequestRegisterData class.
		/// </summary>

		public RequestRegisterData()
		{
			lazyParser = new CodecLazyParser(this);
			// Stored before any overload body runs. Afterwards it changes only through the
			// protected ClientVersion setter or the Properties dictionary, since the name indexer
			// setter has no ClientVersion branch.
			properties["ClientVersion"] = "102";
		}

		
		static RequestRegisterData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "ReferenceId", "refId", false, false, true, false);
			// Wire names can differ from property names, as with UserNickname, which is sent as
			// userNick.
			attrsInfo["UserNickname"] = new AttributeInfo(typeof(System.String), "UserNickname", "userNick", false, false, true, false);
			attrsInfo["UserType"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserType), "UserType", "userType", false, false, true, false);
			attrsInfo["PersonId"] = new AttributeInfo(typeof(System.String), "PersonId", "personId", false, false, true, false);
			attrsInfo["TimeZoneOffset"] = new AttributeInfo(typeof(System.Int32), "TimeZoneOffset", "timeZoneOffset", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "userData", false, false, true, false);
			// The third flag is false here, where every other entry in this table passes true.
			attrsInfo["ClientVersion"] = new AttributeInfo(typeof(System.String), "ClientVersion", "clientVersion", false, false, false, false);
			attrsInfo["UserId"] = new AttributeInfo(typeof(System.String), "UserId", "userId", false, false, true, false);
		}
		
		#region public RequestRegisterData(System.String userNickname, Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType, System.String personId, System.Int32 timeZoneOffset, KeyValueCollection userData)
		
		/// <summary>
		/// Initializes a new instance of the RequestRegisterData class with the specified
		/// parameters.
		/// </summary>

		public RequestRegisterData(
			System.String userNickname,
			Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType,
			System.String personId,
			System.Int32 timeZoneOffset,
			KeyValueCollection userData) : this()
		{
			// Values are stored even when null, so a null personId still makes
			// Contains("PersonId") true. UserId stays absent in this overload.
			properties["UserNickname"] = userNickname;
			properties["UserType"] = userType;
			properties["PersonId"] = personId;
			properties["TimeZoneOffset"] = timeZoneOffset;
			properties["UserData"] = userData;
		}
		#endregion
		#region public RequestRegisterData(System.String userNickname, Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType, System.String personId, System.Int32 timeZoneOffset, KeyValueCollection userData, System.String userId)
		
		/// <summary>
		/// Initializes a new instance of the RequestRegisterData class with the specified
		/// parameters.
		/// </summary>

		public RequestRegisterData(
			System.String userNickname,
			Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType,
			System.String personId,
			System.Int32 timeZoneOffset,
			KeyValueCollection userData,
			System.String userId) : this()
		{
			properties["UserNickname"] = userNickname;
			properties["UserType"] = userType;
			properties["PersonId"] = personId;
			properties["TimeZoneOffset"] = timeZoneOffset;
			properties["UserData"] = userData;
			properties["UserId"] = userId;
		}
		#endregion
		#endregion 
	
		#region Properties

		public override System.Int32 ReferenceId
		{
			get
			{ 
				// Presence is tested first because a missing key reads as null, and unboxing null
				// to Int32 would throw. The default from NullValues is returned instead.
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}			
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
		    set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		public override System.String UserNickname
		{
			get
			{ 
				if (properties.Contains("UserNickname"))
				{
					return (System.String)properties["UserNickname"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["UserNickname"] = value;
			}
		}
		
		public override Torravan.Platform.WebMedia.Protocols.BasicChat.UserType UserType
		{
			get
			{ 
				// Parse runs only when the lazy parser holds UserType data and no value is stored,
				// so an explicitly set UserType is kept.
				if ((lazyParser.HasAttribute("UserType")) && (!properties.Contains("UserType")))
				{
					lazyParser.Parse("UserType");
				}			
				// Rechecked after parsing, since Parse may store nothing and the cast below would
				// then unbox null.
				if (properties.Contains("UserType"))
				{
					return (Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)properties["UserType"];
				}			
				
				return (Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserType));
			}
		    set
			{

				properties["UserType"] = value;
			}
		}
		
		public override System.String PersonId
		{
			get
			{ 
				if (properties.Contains("PersonId"))
				{
					return (System.String)properties["PersonId"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["PersonId"] = value;
			}
		}
		
		public override System.Int32 TimeZoneOffset
		{
			get
			{ 
				if (properties.Contains("TimeZoneOffset"))
				{
					return (System.Int32)properties["TimeZoneOffset"];
				}			
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
		    set
			{
				properties["TimeZoneOffset"] = value;
			}
		}
		
		public override KeyValueCollection UserData
		{
			get
			{ 
				// Same parse-on-first-read rule as UserType, here decoding the key-value
				// collection with its codec.
				if ((lazyParser.HasAttribute("UserData")) && (!properties.Contains("UserData")))
				{
					lazyParser.Parse("UserData");
				}			
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}			
				
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
		    set
			{
				properties["UserData"] = value;
			}
		}
		
		/// <summary>
		/// Protected, so outside code can read the value only through the Properties dictionary or
		/// the name indexer getter.
		/// </summary>
		protected override System.String ClientVersion
		{
			get
			{ 
				if (properties.Contains("ClientVersion"))
				{
					return (System.String)properties["ClientVersion"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["ClientVersion"] = value;
			}
		}
		
		public override System.String UserId
		{
			get
			{ 
				if (properties.Contains("UserId"))
				{
					return (System.String)properties["UserId"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["UserId"] = value;
			}
		}
		#endregion 

		#region IPropertySupport

		/// <summary>
		/// The live dictionary is returned, so entries written through it are not type-checked.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		
		/// <summary>
		/// The getter reads base.Endpoint; the setter assigns the inherited end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}
		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

		#region Custom codec

		public System.Collections.IList CustomPackagers
		{
			get { return this.packagers; }
		}

		#endregion


		#region IReferenceable

		/// <summary>
		/// Null means no ReferenceId was ever stored, a case the ReferenceId getter hides by
		/// returning the type default.
		/// </summary>
		public object RetrieveReference()
		{
			if (false == this.properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}

		/// <summary>
		/// A null reference is ignored. Any boxed value that is not an int throws
		/// InvalidCastException at the cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}

			ReferenceId = (int)reference;
		}

		#endregion
		#region IIndexer
		public override object this[string name]
		{
			get
			{
				// A stored value is returned as is. Otherwise the parser is tried, and an unknown
				// or unparsed name yields null.
				if (this.properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Casts keep each entry at its declared type. ReferenceId, UserType and
				// TimeZoneOffset throw on null, while the strings and UserData accept it. Names
				// without a branch, ClientVersion among them, are dropped without effect.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (string.Compare(name, "UserNickname") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "UserType") == 0)
				{
					properties[name] = (Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)value;
					return;
				}
				if (string.Compare(name, "PersonId") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "TimeZoneOffset") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (value==null)?null:(KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "UserId") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
			}
		}
		#endregion
		#region IEnumDescriptor

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return BasicChatEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		#region IContainsChecker

		public override bool Contains(string name)
		{
			// Also true for a field the lazy parser holds but no getter has parsed yet.
			return (this.properties.Contains(name)) || (lazyParser.HasAttribute(name));
		}
		#endregion

		// Returns String presentation of message
		public override string ToString(bool hide, bool truncate)
		{
			// The output format and the effect of hide and truncate are decided by ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}  // class RequestRegisterData
}  // namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
