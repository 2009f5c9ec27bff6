/*
 * Holds one subscribe-all request as a keyed attribute dictionary, with typed properties that read
 * and write fixed keys in it. The static attribute table describes each attribute twice, once
 * under a numeric string id and once under its name. A lazily created parser is consulted before
 * dictionary reads through the indexer, and before the object is serialized. The endpoint,
 * protocol description and protocol id are written into base-class fields through the support
 * interfaces.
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
	/// Implementation of RequestSubscribeAll.
	 /// </summary>
	[Serializable]
	internal sealed class RequestSubscribeAllData : RequestSubscribeAll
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
		/// Created on first read of CustomPackagers, never serialized, and so null again after
		/// deserialization.
		/// </summary>
		[NonSerialized()] private ArrayList packagers;
		
		/// <summary>
		/// Restoring state is left to the base constructor; lazyParser and packagers stay null, so
		/// they are rebuilt on first use.
		/// </summary>
		protected RequestSubscribeAllData(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		
		/// <summary> 
		/// Access lazy parser, create it if it is needed
		 /// </summary>
		
		public CodecLazyParser LazyParser
		{
			get {
			
				// The volatile read lets callers skip the lock once a parser exists.
				if (lazyParser != null) 
				{
					return lazyParser;
				}
				
				
				lock(this) 
				{
					
					// Checked again under the lock so two racing callers end up sharing one parser
					// instead of each creating one.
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
			// The field is read once into a local, so the null check and the ParseAll call act on
			// the same instance.
			var parser = lazyParser;
			if (parser != null)
			{
				// lazyParser is marked NonSerialized, so any attribute it still holds unparsed
				// would not travel; parsing everything first avoids that.
				parser.ParseAll();
			}
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{
			get 
			{
				// Reports false when no parser has been created yet.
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
		public RequestSubscribeAllData()
		{
			// The type key is written only here; the indexer setter ignores "MessageType", so it
			// is fixed from construction on.
			properties["MessageType"] = MessageTypes.RequestSubscribeAll;
			properties["Priority"]= MessagePriority.High;
		}
		
		/// <summary>
		/// Constructor that populates mandatory fields
		 /// </summary>
		/// <param name="priority">
		///  Messages priority
		 /// </param>
		
		public RequestSubscribeAllData(MessagePriority priority):
			this()
		{
			// this() has already stored High; this line overwrites it with the caller's value.
			properties["Priority"]=priority;
		}
		
		static RequestSubscribeAllData()
		{
			attrsInfo = new Hashtable();
			var attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
			// The id entry and the name entry differ only in the ninth constructor argument, so a
			// lookup by "4" or by "MessageType" finds the same attribute.
			attrsInfo["4"] = attr0;
			attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
			attrsInfo["MessageType"] = attr0;
			var attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, true, false);
			attrsInfo["5"] = attr1;
			attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, true, false);
			attrsInfo["Priority"] = attr1;
		}

		protected override MessageTypes MessageType
		{
			get {
				if (properties.Contains("MessageType"))
				{
					return (MessageTypes)properties["MessageType"];
				}
				// Reached only if the key has been removed from the dictionary, since the
				// constructor always stores it.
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
				
				// Writes the base field directly, while the getter reads back through
				// base.Endpoint.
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
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		
		
		public override object this[string name]
		{
			get
			{
				// Parsing the requested name first means the dictionary read below follows
				// whatever the parser does for that name.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				
				return properties[name];
			}
			set
			{
				// "Priority" is the only name this setter accepts; any other name, including
				// "MessageType", is silently ignored. A value that is not a boxed MessagePriority
				// throws InvalidCastException.
				if (String.Compare(name, "Priority") == 0)
				{
					properties[name] = (MessagePriority)value;
				}
			}
		}
				
		

		public override bool Contains(string name)
		{
			// True when the name is either already stored or still held by an existing parser.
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
