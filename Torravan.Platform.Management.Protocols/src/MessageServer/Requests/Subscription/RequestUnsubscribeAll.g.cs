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
	internal sealed class RequestUnsubscribeAllData : RequestUnsubscribeAll, IDataSupport, ILazyParsingActionAvailabilitySupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription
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
		protected RequestUnsubscribeAllData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
		/// Initializes a new instance of the <see cref="RequestUnsubscribeAllData"/> class.
		/// </summary>
		public RequestUnsubscribeAllData()
		{
			this.properties["MessageType"] = MessageTypes.RequestUnsubscribeAll;
			this.properties["Priority"] = MessagePriority.High;
		
		}
	
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestUnsubscribeAllData"/> class.
		/// </summary>
		public RequestUnsubscribeAllData(MessagePriority priority) : this()
		{
			this.properties["Priority"] = priority;
		}
		static RequestUnsubscribeAllData()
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
