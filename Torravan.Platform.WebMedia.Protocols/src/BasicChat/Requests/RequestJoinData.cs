/*
 * Keeps the fields of a chat join request in one string-keyed dictionary, with typed overrides of
 * the RequestJoin properties that read and write it by property name. A static attrsInfo table
 * describes each field by its value type, property name and wire name, and gives codec types for
 * Visibility and UserData. Those two getters, the name indexer and Contains also ask the lazy
 * parser whether raw data for a field is waiting. The parser is given this instance at
 * construction, and a field is parsed only when it is first read and not yet stored. The remaining
 * typed getters read the dictionary alone and fall back to NullValues.GetDefault for their type.
 */
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
{
	/// <summary> Join an existing session.
	/// <pre>       Typical destinations of the request:
	///  - Chat Server.
	///</pre>
	///</summary>
	[System.Serializable]
	internal sealed class RequestJoinData : RequestJoin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Inner classes
		/// <summary>
		/// Shared by all instances and filled once in the static constructor. Its keys are the same
		/// property-name strings used as keys in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the no-arg constructor. Both parameterized constructors chain to it, so it
		/// exists before their bodies store any field.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
        private System.Collections.ArrayList packagers;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		#endregion 

		#region Fields

		/// <summary>
		/// Holds only fields that were set, passed to a constructor or parsed. Contains,
		/// RetrieveReference and the typed getters test for an absent key to tell an unset field
		/// from a stored one.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		#endregion 

		#region Constructors
		/// <summary>
		/// No-arg constructor of the RequestJoinData class.
		/// </summary>

		public RequestJoinData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		
		static RequestJoinData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "ReferenceId", "refId", false, false, true, false);
			attrsInfo["SessionId"] = new AttributeInfo(typeof(System.String), "SessionId", "sessionId", false, false, true, false);
			// Visibility and UserData are the entries registered with a codec type, and they are
			// also the only typed properties whose getters consult the lazy parser.
			attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility), "Visibility", "visibility", false, false, true, false);
			attrsInfo["QueueKey"] = new AttributeInfo(typeof(System.String), "QueueKey", "queueKey", false, false, true, false);
			attrsInfo["Subject"] = new AttributeInfo(typeof(System.String), "Subject", "subject", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "userData", false, false, true, false);
			attrsInfo["FromPosition"] = new AttributeInfo(typeof(System.Int32), "FromPosition", "fromPosition", false, false, true, false);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText), "MessageText", "msgText", false, true);
		}
		
		#region public RequestJoinData(System.String sessionId, Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility, Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText)
		
		/// <summary>
		/// Initializes a new instance of the RequestJoinData class with the specified
		/// parameters.
		/// </summary>

		public RequestJoinData(
			System.String sessionId,
			Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility,
			Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText) : this()
		{
			// A null sessionId is still stored, so Contains("SessionId") becomes true. QueueKey
			// and Subject stay absent, and their getters return the type default.
			properties["SessionId"] = sessionId;
			properties["Visibility"] = visibility;
			properties["MessageText"] = messageText;
		}
		#endregion
		#region public RequestJoinData(Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility, System.String queueKey, System.String subject, Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText)
		
		/// <summary>
		/// Initializes a new instance of the RequestJoinData class with the specified
		/// parameters.
		/// </summary>

		public RequestJoinData(
			Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility,
			System.String queueKey,
			System.String subject,
			Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText) : this()
		{
			// This overload names the target by QueueKey and Subject and leaves SessionId unset.
			properties["Visibility"] = visibility;
			properties["QueueKey"] = queueKey;
			properties["Subject"] = subject;
			properties["MessageText"] = messageText;
		}
		#endregion
		#endregion 
	
		#region Properties

		public override System.Int32 ReferenceId
		{
			get
			{ 
				// Presence is tested first because a missing key reads as null, and unboxing null
				// to Int32 would throw.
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
		
		public override Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility Visibility
		{
			get
			{ 
				// Parse is called only when raw data for Visibility is waiting and nothing is
				// stored yet, so a value set through the setter is not replaced by the parsed one.
				if ((lazyParser.HasAttribute("Visibility")) && (!properties.Contains("Visibility")))
				{
					lazyParser.Parse("Visibility");
				}			
				// Checked again after parsing because Parse may store nothing. In that case the
				// default is returned instead of unboxing null.
				if (properties.Contains("Visibility"))
				{
					return (Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)properties["Visibility"];
				}			
				
				return (Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility));
			}
		    set
			{

				properties["Visibility"] = value;
			}
		}
		
		public override System.String QueueKey
		{
			get
			{ 
				if (properties.Contains("QueueKey"))
				{
					return (System.String)properties["QueueKey"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["QueueKey"] = value;
			}
		}
		
		public override System.String Subject
		{
			get
			{ 
				if (properties.Contains("Subject"))
				{
					return (System.String)properties["Subject"];
				}			
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
		    set
			{
				properties["Subject"] = value;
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
		
		public override KeyValueCollection UserData
		{
			get
			{ 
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
		
		public override System.Int32 FromPosition
		{
			get
			{ 
				if (properties.Contains("FromPosition"))
				{
					return (System.Int32)properties["FromPosition"];
				}			
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
		    set
			{
				properties["FromPosition"] = value;
			}
		}
		#endregion 

		#region IPropertySupport

		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it skip the casts that the
		/// name indexer setter applies.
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
		/// Reads through base.Endpoint but writes the inherited end_point field directly.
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
		/// Returns null when no ReferenceId was stored. The ReferenceId property cannot show this
		/// case, since it returns the type default instead.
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
		/// Null leaves any stored ReferenceId in place. Otherwise the value must be a boxed int, so
		/// UpdateReference(7) stores 7, while a boxed long or a string throws InvalidCastException.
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
				// A stored value wins. A missing name goes to the lazy parser, and a name that is
				// neither stored nor parsed comes back null from the dictionary.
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
				// Each known name is cast to its declared type before storing, so a wrong type
				// throws here. ReferenceId, Visibility and FromPosition throw on null, while the
				// string and collection fields accept it. Any other name leaves the dictionary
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
				if (string.Compare(name, "Visibility") == 0)
				{
					properties[name] = (Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)value;
					return;
				}
				if (string.Compare(name, "QueueKey") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "Subject") == 0)
				{
					properties[name] = (value==null)?null:(System.String)value;
					return;
				}
				if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (value==null)?null:(KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "FromPosition") == 0)
				{
					properties[name] = (System.Int32)value;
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
			// True for a field still waiting in the lazy parser, even before any getter has parsed
			// it into properties.
			return (this.properties.Contains(name)) || (lazyParser.HasAttribute(name));
		}
		#endregion

		// Returns String presentation of message
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}  // class RequestJoinData
}  // namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
