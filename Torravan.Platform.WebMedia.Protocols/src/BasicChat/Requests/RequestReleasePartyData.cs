/*
 * Keeps the fields of a request to release a party from, or end, a chat session in a string-keyed
 * dictionary behind typed overrides of RequestReleaseParty. AfterAction is the only typed property
 * that consults the lazy parser, and it is decoded by the action enum codec listed in attrsInfo.
 * SessionId, UserId, MessageText and ReferenceId read the dictionary alone and fall back to
 * NullValues.GetDefault. Both parameterized constructors chain to the no-arg one that creates the
 * parser, and the indexer, Contains and reference methods work over the same dictionary.
 */
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
{
	/// <summary> Release from, or discontinue the current, session.
	/// <pre>       Typical destinations of the request:
	///  - Chat Server.
	///</pre>
	///</summary>
	[System.Serializable]
	internal sealed class RequestReleasePartyData : RequestReleaseParty, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Inner classes
		/// <summary>
		/// Shared by all instances; its keys match those used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
        private System.Collections.ArrayList packagers;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		#endregion 

		#region Fields

		/// <summary>
		/// Only fields that were set, passed to a constructor or parsed have keys here.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		#endregion 

		#region Constructors
		/// <summary>
		/// No-arg constructor of the RequestReleasePartyData class.
		/// </summary>

		public RequestReleasePartyData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		
		#region public RequestReleasePartyData(System.String sessionId, System.String userId, Torravan.Platform.WebMedia.Protocols.BasicChat.Action afterAction, Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText)
		
		/// <summary>
		/// Initializes a new instance of the RequestReleasePartyData class with the specified
		/// parameters.
		/// </summary>

		public RequestReleasePartyData(
			System.String sessionId,
			System.String userId,
			Torravan.Platform.WebMedia.Protocols.BasicChat.Action afterAction,
			Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText) : this()
		{
			// All four arguments are stored as given, so a null userId still makes
			// Contains("UserId") true.
			properties["SessionId"] = sessionId;
			properties["UserId"] = userId;
			properties["AfterAction"] = afterAction;
			properties["MessageText"] = messageText;
		}
		#endregion
		
		/// <summary>
		/// Runs once before the type is first used, regardless of where it sits among the instance
		/// constructors.
		/// </summary>
		static RequestReleasePartyData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "ReferenceId", "refId", false, false, true, false);
			attrsInfo["SessionId"] = new AttributeInfo(typeof(System.String), "SessionId", "sessionId", false, false, true, false);
			attrsInfo["UserId"] = new AttributeInfo(typeof(System.String), "UserId", "userId", false, false, true, false);
			// AfterAction uses XmlActionEnumCodec, not the XmlEnumCodec used for the other enum
			// fields in this document.
			attrsInfo["AfterAction"] = new CodecAttributeInfo<XmlActionEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Action), "AfterAction", "afterAction", false, false, true, false);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText), "MessageText", "msgText", false, true);
		}
		
		#region public RequestReleasePartyData(System.String sessionId)
		
		/// <summary>
		/// Initializes a new instance of the RequestReleasePartyData class with the specified
		/// parameters.
		/// </summary>

		public RequestReleasePartyData(
			System.String sessionId) : this()
		{
			// Only SessionId is set. UserId, AfterAction and MessageText stay absent and their
			// getters fall back to defaults, with AfterAction first trying the lazy parser.
			properties["SessionId"] = sessionId;
		}
		#endregion
		#endregion 
	
		#region Properties

		public override System.Int32 ReferenceId
		{
			get
			{ 
				// Tested first because a missing key reads as null, and unboxing null to Int32
				// would throw.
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
		
		public override System.String SessionId
		{
			get
			{ 
				if (properties.Contains("SessionId"))
				{
					return (System.String)properties["SessionId"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["SessionId"] = value;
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
		
		public override Torravan.Platform.WebMedia.Protocols.BasicChat.Action AfterAction
		{
			get
			{ 
				// Parse runs only when the parser holds AfterAction data and no value is stored,
				// so a value set through the setter or the constructor is kept.
				if ((lazyParser.HasAttribute("AfterAction")) && (!properties.Contains("AfterAction")))
				{
					lazyParser.Parse("AfterAction");
				}			
				// Rechecked because Parse may store nothing, in which case the default is returned
				// instead of unboxing null.
				if (properties.Contains("AfterAction"))
				{
					return (Torravan.Platform.WebMedia.Protocols.BasicChat.Action)properties["AfterAction"];
				}			
				
				return (Torravan.Platform.WebMedia.Protocols.BasicChat.Action)NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Action));
			}
		    set
			{

				properties["AfterAction"] = value;
			}
		}
		
		public override Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText MessageText
		{
			get
			{ 
				if (properties.Contains("MessageText"))
				{
					return (Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText)properties["MessageText"];
				}			
				return (Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText)NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText));
			}
		    set
			{
				properties["MessageText"] = value;
			}
		}
		#endregion 

		#region IPropertySupport

		/// <summary>
		/// This is the live dictionary, so writes through it bypass the indexer's casts.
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
		/// The getter uses base.Endpoint; the setter writes the inherited end_point field.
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
		/// Returns null rather than the ReferenceId default when the key is absent, so callers can
		/// tell an unset reference from a stored value.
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
		/// Null is ignored. Anything but a boxed int throws InvalidCastException, so
		/// UpdateReference(12) stores 12.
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
				// Stored values win. Otherwise the lazy parser is tried, and a name it cannot
				// supply comes back null.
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
				// Only ReferenceId, SessionId, UserId and AfterAction have branches. ReferenceId
				// and AfterAction throw on null, and any other name leaves the dictionary
				// unchanged.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (string.Compare(name, "SessionId") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "UserId") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "AfterAction") == 0)
				{
					properties[name] = (Torravan.Platform.WebMedia.Protocols.BasicChat.Action)value;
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
			// Also true for a field still waiting in the lazy parser and not yet parsed into
			// properties.
			return (this.properties.Contains(name)) || (lazyParser.HasAttribute(name));
		}
		#endregion

		// Returns String presentation of message
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting and the effect of hide and truncate belong to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}  // class RequestReleasePartyData
}  // namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
