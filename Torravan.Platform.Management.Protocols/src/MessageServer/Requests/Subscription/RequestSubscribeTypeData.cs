/*
 * Holds one subscribe-by-type request as a dictionary of named attributes, with typed properties
 * over the "MessageType", "Priority" and "SubscriberType" keys. A static table maps both the
 * numeric id string and the name of each attribute to its descriptor. Reads through the indexer
 * first ask a lazily created parser to parse the requested name, and serialization forces that
 * parser to parse everything. Setting through the indexer is limited to the priority and the
 * subscriber type.
 */
namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Internal;



	/// <summary>
	/// Implementation of RequestSubscribeType.
	 /// </summary>
	[Serializable]
	internal sealed class RequestSubscribeTypeData : RequestSubscribeType
		, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Container for message attributes
		 /// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Attributes description
		 /// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Lazy parser
		 /// </summary>
		[NonSerialized()] private volatile CodecLazyParser lazyParser;

		/// <summary>
		/// Custom packager list, allocated on the first CustomPackagers read; its NonSerialized
		/// mark means it is absent after deserialization.
		/// </summary>
		[NonSerialized()] private ArrayList packagers;
		
		/// <summary>
		/// Adds no work of its own; the NonSerialized parser and packager list begin null and are
		/// recreated lazily.
		/// </summary>
		protected RequestSubscribeTypeData(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		
		/// <summary> 
		/// Access lazy parser, create it if it is needed
		 /// </summary>
		
		public CodecLazyParser LazyParser
		{
			get {
			
				// Fast path without locking once the volatile field holds a parser.
				if (lazyParser != null) 
				{
					return lazyParser;
				}
				
				
				lock(this) 
				{
					
					// Second check inside the lock keeps a concurrent caller from replacing a
					// parser another thread just stored.
					if (lazyParser == null)
					{
						lazyParser = new CodecLazyParser(this);
					}
				}
				return lazyParser;
			}
		}
		

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// One read of the volatile field, so the check and the call cannot see different
			// parsers.
			var parser = lazyParser;
			if (parser != null)
			{
				// The parser itself is not serialized, so everything it still holds must be parsed
				// before the dictionary is written out.
				parser.ParseAll();
			}
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{
			get 
			{
				// No parser means no pending actions.
				return lazyParser != null && lazyParser.HasActions; 
			}
		}


		#region Enum descriptions support

		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion
		

		/// <summary>
		/// Default constructor
		 /// </summary>
		public RequestSubscribeTypeData()
		{
			// Only place the type key is set besides the MessageType property setter, since the
			// indexer does not accept it.
			properties["MessageType"] = MessageTypes.RequestSubscribeType;
			properties["Priority"]= MessagePriority.High;
		}
		
		/// <summary>
		/// Constructor that populates mandatory fields
		 /// </summary>
		/// <param name="priority">
		///  Messages priority
		 /// </param>
		/// <param name="subscriberType">
		///  Subscriber type
		 /// </param>
		
		public RequestSubscribeTypeData(MessagePriority priority, int subscriberType):
			this()
		{
			// Replaces the High priority stored by this(); SubscriberType is first stored here, as
			// the default constructor leaves it out.
			properties["Priority"]=priority;
			properties["SubscriberType"]=subscriberType;
		}
		
		static RequestSubscribeTypeData()
		{
					// Each attribute is registered under its id string and its name; the two
					// descriptors differ only in the ninth argument. Example: attrsInfo["14"] and
					// attrsInfo["SubscriberType"] both describe the int subscriber type.
					attrsInfo = new Hashtable();
			var attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
			attrsInfo["4"] = attr0;
			attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
			attrsInfo["MessageType"] = attr0;
			var attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, true, false);
			attrsInfo["5"] = attr1;
			attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, true, false);
			attrsInfo["Priority"] = attr1;
			var attr2 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false);
			attrsInfo["14"] = attr2;
			attr2 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false);
			attrsInfo["SubscriberType"] = attr2;
		}

		protected override MessageTypes MessageType
		{
			

			get {
				if (properties.Contains("MessageType"))
				{
					return (MessageTypes)properties["MessageType"];
				}
				return (MessageTypes)NullValues.GetDefault(typeof(MessageTypes));
				}
			set {
			
					properties["MessageType"] = value;
				
			}
		}
		public override MessagePriority Priority
		{
			

			get {
				if (properties.Contains("Priority"))
				{
					return (MessagePriority)properties["Priority"];
				}
				return (MessagePriority)NullValues.GetDefault(typeof(MessagePriority));
				}
			set {
				
					properties["Priority"] = value;
				
			}
		}
		public override int SubscriberType
		{
			

			get {
				if (properties.Contains("SubscriberType"))
				{
					return (int)properties["SubscriberType"];
				}
				// Used when the default constructor was called and SubscriberType was never set.
				return (int)NullValues.GetDefault(typeof(int));
				}
			set {
				
					properties["SubscriberType"] = value;
				
			}
		}
		public IDictionary Properties
		{
			get {
				return properties;
			}
		}
		public IDictionary AttrsInfo
		{
			get {
				return attrsInfo;
			}
		}
		
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			
			get {
				
				return base.Endpoint;
					
			}
			
			set {
				
				// Assigns the base field; the getter returns base.Endpoint.
				end_point = value;
			}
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
			
			get {
				
				if (packagers == null)
				{
					// Created without locking, on first access.
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		
		
		public override object this[string name]
		{
			get
			{
				if (lazyParser != null)
				{
					// The named attribute is parsed before the dictionary is read; with no parser
					// yet, the stored value is returned as it is.
					lazyParser.Parse(name);
				}
				
				return properties[name];
			}
			set
			{
				// Each accepted name returns right after storing, so at most one branch runs.
				// Names other than these two are ignored.
				if (String.Compare(name, "Priority") == 0)
				{
					properties[name] = (MessagePriority)value;
					return;
				}
				if (String.Compare(name, "SubscriberType") == 0)
				{
					// Unboxing needs an exact boxed int: this["SubscriberType"] = 3 stores 3,
					// while passing 3L throws InvalidCastException, and null throws
					// NullReferenceException.
					properties[name] = (int)value;
				}
			}
		}
				
		

		public override bool Contains(string name)
		{
			// Also true for a name that the parser still reports but that is not yet in the
			// dictionary.
			return properties.Contains(name) || ((lazyParser != null) && lazyParser.HasAttribute(name));
		}
		
		
		/// <summary>
		/// Returns string representation
		 /// </summary>
		/// <param name="hide">
		///  Replace secure data with '*'
		 /// </param>
		/// <param name="truncate">
		///  Reduce output in size. The truncate to size is defined by Torravan.Platform.Commons.Protocols.Message.ToStringMaxLen
		 /// </param>
		/// <returns>
		/// String representation of message
		 /// </returns>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
