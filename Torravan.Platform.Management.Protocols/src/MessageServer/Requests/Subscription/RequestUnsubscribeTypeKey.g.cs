using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	/// <summary>
	/// <para>
	/// Description: [Unsupported by Message Server. Reserved for Solution Control Server, T-Server, and Stat Server.]
	/// </para>
	/// </summary>
	[System.Serializable]
	internal sealed class RequestUnsubscribeTypeKeyData : RequestUnsubscribeTypeKey, IDataSupport, ILazyParsingActionAvailabilitySupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription
	{
		private static readonly System.Collections.Hashtable  attrsInfo;
		[System.NonSerialized]
		private volatile CodecLazyParser lazyParser = null;
		[System.NonSerialized]
		private System.Collections.ArrayList  packagers = null;
		private readonly System.Collections.IDictionary  properties = new OrderedHashtable(7);

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected RequestUnsubscribeTypeKeyData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		/// <summary>
		/// Provides access to the lazy parser
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this)
				{
					if (lazyParser != null)
						return lazyParser;
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;
			}
		}
		/// <summary>
		/// Ensures all lazy parsers action is called before message serialization.
		/// </summary>
		[System.Runtime.Serialization.OnSerializing]
		private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
		{
			var parser = lazyParser;
			if (parser != null)
				parser.ParseAll();
		}
		#region IDataSupport Members
		bool Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null && lazyParser.HasActions; }
		}
		#endregion	//IDataSupport Members


		#region IMessage Members
		public string GetEnumDescription(System.Type enumType, int val) { return MessageServerEnumDescription.GetDescription(enumType, val); }
		#endregion	//IMessage Members


		/// <summary>
		/// Initializes a new instance of the <see cref="RequestUnsubscribeTypeKeyData"/> class.
		/// </summary>
		public RequestUnsubscribeTypeKeyData()
		{
			this.properties["MessageType"] = MessageTypes.RequestUnsubscribeKey;
			this.properties["Priority"] = MessagePriority.High;
		
		}
		static RequestUnsubscribeTypeKeyData()
		{
			attrsInfo = new System.Collections.Hashtable();
			AttributeInfo attributeInfo = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
			attrsInfo["4"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
			attrsInfo["MessageType"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, true, false);
			attrsInfo["5"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, true, false);
			attrsInfo["Priority"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false);
			attrsInfo["14"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false);
			attrsInfo["SubscriberType"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", true, false, false);
			attrsInfo["7"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", false, false, false);
			attrsInfo["KeyFlags"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", true, false, false);
			attrsInfo["8"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", false, false, false);
			attrsInfo["KeyInteger"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", true, false, false);
			attrsInfo["9"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", false, false, false);
			attrsInfo["KeyLong"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", true, false, false);
			attrsInfo["10"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", false, false, false);
			attrsInfo["KeyString"] = attributeInfo;
			var codecAttributeInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", true, false, false);
			attrsInfo["11"] = codecAttributeInfo;
			codecAttributeInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", false, false, false);
			attrsInfo["KeyKVList"] = codecAttributeInfo;	
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestUnsubscribeTypeKeyData"/> class.
		/// </summary>
		public RequestUnsubscribeTypeKeyData(MessagePriority priority, int subscriberType, int keyFlags, int keyInteger, int keyLong, string keyString) : this()
		{
			this.properties["Priority"] = priority;
			this.properties["SubscriberType"] = subscriberType;
			this.properties["KeyFlags"] = keyFlags;
			this.properties["KeyInteger"] = keyInteger;
			this.properties["KeyLong"] = keyLong;
			this.properties["KeyString"] = keyString;
		}
		/// <summary>
		/// Gets or sets the <see cref="Torravan.Platform.Management.Protocols.MessageServer.MessageTypes"/> value.
		/// </summary>
		override protected MessageTypes MessageType
		{
			get
			{
				if (properties.Contains("MessageType"))
				{
					return (MessageTypes)properties["MessageType"];
				}
				else
				{
					return (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes));
				}
			}
			set
			{
				properties["MessageType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="Torravan.Platform.Management.Protocols.MessageServer.MessagePriority"/> value.
		/// </summary>
		override public Torravan.Platform.Management.Protocols.MessageServer.MessagePriority Priority
		{
			get
			{
				if (properties.Contains("Priority"))
				{
					return (MessagePriority)properties["Priority"];
				}
				else
				{
					return (Torravan.Platform.Management.Protocols.MessageServer.MessagePriority)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority));
				}
			}
			set
			{
				properties["Priority"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the subscriber type.
		/// </summary>
		override public int SubscriberType
		{
			get
			{
				if (properties.Contains("SubscriberType"))
				{
					return (int)properties["SubscriberType"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["SubscriberType"] = value;
			}
		}
		override public int KeyFlags
		{
			get
			{
				if (properties.Contains("KeyFlags"))
				{
					return (int)properties["KeyFlags"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["KeyFlags"] = value;
			}
		}
		override public int KeyInteger
		{
			get
			{
				if (properties.Contains("KeyInteger"))
				{
					return (int)properties["KeyInteger"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["KeyInteger"] = value;
			}
		}
		override public int KeyLong
		{
			get
			{
				if (properties.Contains("KeyLong"))
				{
					return (int)properties["KeyLong"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["KeyLong"] = value;
			}
		}
		override public string KeyString
		{
			get
			{
				if (properties.Contains("KeyString"))
				{
					return (string)properties["KeyString"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["KeyString"] = value;
			}
		}
		override public Torravan.Platform.Commons.Collections.KeyValueCollection KeyKVList
		{
			get
			{
				if(this.lazyParser != null) this.lazyParser.Parse("KeyKVList");
				if (properties.Contains("KeyKVList"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["KeyKVList"];
				}
				else
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				properties["KeyKVList"] = value;
			}
		}
		#region IMessage Members
		/// <summary>
		/// Gets the <see cref="System.Collections.IDictionary"/> instance that represents all fields.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		#endregion	//IMessage Members

		#region IDataSupport Members
		//IDataSupport.AttrsInfo
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion	//IDataSupport Members


		#region IEndpointSupport Members	
		//IEndpointSupport.Endpoint
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		#endregion	//IEndpointSupport.Endpoint

		#region IProtocolDescriptionSupport Members	
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}
		#endregion	//IProtocolDescriptionSupport Members

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region IAdvancedMessage Members

		public System.Collections.IList CustomPackagers
		{
			get
			{
				if (this.packagers == null)
				{
					this.packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}

		#endregion


		// IDataSupport
		public override object this[string name]
		{
			get
			{
				if(this.lazyParser != null) this.lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
			if( string.Compare(name, "Priority") == 0)
				{
					properties[name] = (Torravan.Platform.Management.Protocols.MessageServer.MessagePriority)value;
				}
				else				if( string.Compare(name, "SubscriberType") == 0)
				{
					properties[name] = (int)value;
				}
				else				if( string.Compare(name, "KeyFlags") == 0)
				{
					properties[name] = (int)value;
				}
				else				if( string.Compare(name, "KeyInteger") == 0)
				{
					properties[name] = (int)value;
				}
				else				if( string.Compare(name, "KeyLong") == 0)
				{
					properties[name] = (int)value;
				}
				else				if( string.Compare(name, "KeyString") == 0)
				{
					properties[name] = (string)value;
				}
				else				if( string.Compare(name, "KeyKVList") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
			}
		}
		/// <summary>
		/// Defines whether the message contains value of the specified attribute.
		/// </summary>
		override public bool Contains(string name)
		{
			return properties.Contains(name) || (this.lazyParser != null && this.lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
