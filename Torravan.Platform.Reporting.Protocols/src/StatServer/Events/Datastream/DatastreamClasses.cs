/*
 * Defines three sealed data classes for datastream events: opening failure, opened, and message.
 * Each keeps its values in a per-instance HybridDictionary keyed by property name. A static table
 * per class maps each of those names to an AttributeInfo built from a value type, an upper-case
 * name, an identifier string and four flags. Properties and AttrsInfo expose the live dictionary
 * and that table to outside code. Values enter through the constructors, the typed setters, the
 * string indexer, or a CodecLazyParser bound to the instance, which is consulted when a name is
 * not yet stored. Only the message class adds a DataStream key-value collection.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream
{
	/// <summary>
	/// EventDataStreamOpeningFailureData class.
	/// </summary> 
	[Serializable]
	internal sealed class EventDataStreamOpeningFailureData : EventDataStreamOpeningFailure, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private variables

		/// <summary>
		/// Built once by the static constructor and shared by every instance of this class; its
		/// keys are the same strings used as keys in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created by the parameterless constructor, which every other constructor chains to, so it
		/// is set before any constructor body runs.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// A missing key means the value was never set; typed getters then fall back to
		/// NullValues.GetDefault, and the indexer getter returns null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Stays null until CustomPackagers is first read.
		/// </summary>
		private ArrayList packagers = null;

		#endregion

		#region Structure attributes

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		#endregion

		#region Public properties

		/// <summary>
		/// Delegates to StatServerEnumDescription for any enum type and value passed in, not only
		/// those used by this class.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return( StatServerEnumDescription.GetDescription(enumType, val) );
		}

		#endregion

		#region Constructors

		public EventDataStreamOpeningFailureData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all five arguments, a null stringValue included, so Contains reports each key
		/// afterwards. ReferenceId is left unset, so RetrieveReference returns null until something
		/// assigns it.
		/// </summary>
		public EventDataStreamOpeningFailureData(int tag, int timestamp, int intervalLength, int intValue, String stringValue) : this()
		{	
			properties["Tag"] = tag;
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
			properties["StringValue"] = stringValue;
		}

		/// <summary>
		/// Tag and StringValue stay absent, so their getters return the NullValues.GetDefault
		/// result instead of a stored value.
		/// </summary>
		public EventDataStreamOpeningFailureData(int timestamp, int intervalLength, int intValue) : this()
		{	
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
		}

		#endregion

		#region Static attributes

		/// <summary>
		/// Runs once, before the class is first used. VoidValueEx is the only entry whose third
		/// flag is false.
		/// </summary>
		static EventDataStreamOpeningFailureData()
		{
			attrsInfo = new Hashtable();

   	attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);

   	attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);

   	attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);

   	attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);

   	attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);

   	attrsInfo["StringValue"] = new AttributeInfo(typeof(String), "STRING_VALUE", "26", false, false, true, false);


		attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
		}
		#endregion

		#region EventDataStreamOpeningFailure implementation


		/// <summary>
		/// Reads only the dictionary and never runs the lazy parser. An absent key yields
		/// NullValues.GetDefault(typeof(int)). The setter stores a boxed int, which is what makes
		/// RetrieveReference stop returning null.
		/// </summary>
		public override int ReferenceId
		{
			get 
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int) properties["ReferenceId"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["ReferenceId"] = value; }
		}

		public override int Tag
		{
			get 
			{
				if (properties.Contains("Tag"))
				{
					return (int) properties["Tag"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Tag"] = value; }
		}

		public override int Timestamp
		{
			get 
			{
				if (properties.Contains("Timestamp"))
				{
					return (int) properties["Timestamp"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Timestamp"] = value; }
		}

		public override int IntervalLength
		{
			get 
			{
				if (properties.Contains("IntervalLength"))
				{
					return (int) properties["IntervalLength"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntervalLength"] = value; }
		}

		public override int IntValue
		{
			get 
			{
				if (properties.Contains("IntValue"))
				{
					return (int) properties["IntValue"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntValue"] = value; }
		}

		/// <summary>
		/// A stored null comes back as null rather than the default, because Contains checks the
		/// key and not the value.
		/// </summary>
		public override String StringValue
		{
			get 
			{
				if (properties.Contains("StringValue"))
				{
					return (String) properties["StringValue"];
				}

				return (String) NullValues.GetDefault(typeof(String));
			}//get
			
			set { properties["StringValue"] = value; }
		}

		/// <summary>
		/// Protected, so it is reachable only from this class and its base hierarchy. It is also
		/// the one attribute the indexer setter ignores.
		/// </summary>
		protected override byte[] VoidValueEx
		{
			get 
			{
				if (properties.Contains("VoidValueEx"))
				{
					return (byte[]) properties["VoidValueEx"];
				}

				return (byte[]) NullValues.GetDefault(typeof(byte[]));
			}//get
			
			set { properties["VoidValueEx"] = value; }
		}
		#endregion
		
		#region IDataSupport implementation

		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it skip the casts the indexer
		/// setter applies.
		/// </summary>
		public IDictionary Properties { get { return properties;}}

		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance of
		/// this class.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo;}}

		#endregion

		#region IEndpointSupport implementation

		/// <summary>
		/// Explicit implementation: the setter writes the inherited end_point field, while the
		/// getter reads the base Endpoint property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { set { this.end_point= value;} get {return  this.Endpoint; } }

		#endregion

		#region IProtocolDescriptionSupport implementation

		public void SetProtocolDescription( ProtocolDescription pd )
		{ protocolDescr = pd; }

		#endregion

		#region IUpdatableProtocolId implementation
  
		public void SetProtocolId( int prot_id )
		{ protId = prot_id; }

		#endregion

		#region ICustomPackaged implementation

		/// <summary>
		/// Creates an empty ArrayList on the first read and returns that same list afterwards, so
		/// callers never get null.
		/// </summary>
		public IList CustomPackagers
		{
			get { if( packagers == null ) packagers = new ArrayList(); return packagers; }
		}

		#endregion

		#region IReferenceable implementation
		/// <summary>
		/// Separates "never set" from a stored value. With no key it returns null; otherwise it
		/// returns ReferenceId boxed as an int, for example 0 if 0 was stored.
		/// </summary>
		public Object RetrieveReference()
		{
			if (properties.Contains("ReferenceId")==false)
			{
				return null;
			}

			return ReferenceId;
		}
		
		/// <summary>
		/// A null argument is ignored and any existing ReferenceId is kept. Any other value must be
		/// a boxed int: a boxed long or a string makes the unboxing cast throw
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference( Object reference )
		{
			if (reference==null)
			{
				return;
			}

			ReferenceId = (int)reference;		
		}
#endregion

	
		#region Override EventDataStreamOpeningFailure methods


		/// <summary>
		/// A stored value wins. Otherwise, if the lazy parser reports the name, Parse(name) runs
		/// and the dictionary is read again. An unknown name, or one that Parse did not store,
		/// yields null, because HybridDictionary returns null for a missing key.
		/// </summary>
		public override Object this[ string name ]
		{
			get
			{
				if( properties.Contains(name) == true )
					return properties[name];

				if( lazyParser.HasAttribute(name) == true )
					lazyParser.Parse(name);
				
				return properties[name];
			}
			// String.Compare is case-sensitive here, so "tag" matches nothing. An unmatched name,
			// VoidValueEx included, is silently dropped. The casts enforce types: setting "Tag" to
			// null or to a string throws, while "StringValue" accepts null.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Tag") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Timestamp") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntervalLength") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntValue") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "StringValue") == 0)
				{
					properties[name] = (String) value;
					return;
				}}
		}

		/// <summary>
		/// True when the value is stored or still available from the parser, so it can be true
		/// before anything has been parsed into the dictionary.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left entirely to ToStringHelper, which receives this instance and both
		/// flags unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate );
		}

		#endregion

 }


	/// <summary>
	/// EventDataStreamOpenedData class.
	/// </summary> 
	[Serializable]
	internal sealed class EventDataStreamOpenedData : EventDataStreamOpened, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private variables

		/// <summary>
		/// A separate table from the failure class, filled with the same seven entries.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Bound to this instance and consulted by the indexer getter and by Contains.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Per-instance store; the constructors, typed setters and indexer setter all write into
		/// it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private ArrayList packagers = null;

		#endregion

		#region Structure attributes

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		#endregion

		#region Public properties

		/// <summary>
		/// Same delegation as in the other classes; it does not depend on any instance state.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return( StatServerEnumDescription.GetDescription(enumType, val) );
		}

		#endregion

		#region Constructors

		public EventDataStreamOpenedData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Arguments come in the order tag, timestamp, interval length, int value, string value.
		/// ReferenceId stays unset.
		/// </summary>
		public EventDataStreamOpenedData(int tag, int timestamp, int intervalLength, int intValue, String stringValue) : this()
		{	
			properties["Tag"] = tag;
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
			properties["StringValue"] = stringValue;
		}

		/// <summary>
		/// Tag and StringValue are not stored by this overload.
		/// </summary>
		public EventDataStreamOpenedData(int timestamp, int intervalLength, int intValue) : this()
		{	
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
		}

		#endregion

		#region Static attributes

		/// <summary>
		/// The entries and flags match the failure class, but the tables are separate objects, so
		/// editing one does not change the other.
		/// </summary>
		static EventDataStreamOpenedData()
		{
			attrsInfo = new Hashtable();

   	attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);

   	attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);

   	attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);

   	attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);

   	attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);

   	attrsInfo["StringValue"] = new AttributeInfo(typeof(String), "STRING_VALUE", "26", false, false, true, false);


		attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
		}
		#endregion

		#region EventDataStreamOpened implementation


		/// <summary>
		/// An unset id reads as NullValues.GetDefault(typeof(int)), so this getter cannot tell
		/// unset from that value; RetrieveReference can.
		/// </summary>
		public override int ReferenceId
		{
			get 
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int) properties["ReferenceId"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["ReferenceId"] = value; }
		}

		public override int Tag
		{
			get 
			{
				if (properties.Contains("Tag"))
				{
					return (int) properties["Tag"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Tag"] = value; }
		}

		public override int Timestamp
		{
			get 
			{
				if (properties.Contains("Timestamp"))
				{
					return (int) properties["Timestamp"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Timestamp"] = value; }
		}

		public override int IntervalLength
		{
			get 
			{
				if (properties.Contains("IntervalLength"))
				{
					return (int) properties["IntervalLength"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntervalLength"] = value; }
		}

		public override int IntValue
		{
			get 
			{
				if (properties.Contains("IntValue"))
				{
					return (int) properties["IntValue"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntValue"] = value; }
		}

		/// <summary>
		/// A null passed to the setter is stored as a key with a null value.
		/// </summary>
		public override String StringValue
		{
			get 
			{
				if (properties.Contains("StringValue"))
				{
					return (String) properties["StringValue"];
				}

				return (String) NullValues.GetDefault(typeof(String));
			}//get
			
			set { properties["StringValue"] = value; }
		}

		/// <summary>
		/// Not accepted by the indexer setter, so it can only be set here or by writing directly
		/// into Properties.
		/// </summary>
		protected override byte[] VoidValueEx
		{
			get 
			{
				if (properties.Contains("VoidValueEx"))
				{
					return (byte[]) properties["VoidValueEx"];
				}

				return (byte[]) NullValues.GetDefault(typeof(byte[]));
			}//get
			
			set { properties["VoidValueEx"] = value; }
		}
		#endregion
		
		#region IDataSupport implementation

		/// <summary>
		/// Same live dictionary the typed properties read from.
		/// </summary>
		public IDictionary Properties { get { return properties;}}

		public IDictionary AttrsInfo { get { return attrsInfo;}}

		#endregion

		#region IEndpointSupport implementation

		/// <summary>
		/// Reads and writes go through different members: the inherited end_point field for set,
		/// the base Endpoint property for get.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { set { this.end_point= value;} get {return  this.Endpoint; } }

		#endregion

		#region IProtocolDescriptionSupport implementation

		/// <summary>
		/// Stores the description in the inherited protocolDescr field as given.
		/// </summary>
		public void SetProtocolDescription( ProtocolDescription pd )
		{ protocolDescr = pd; }

		#endregion

		#region IUpdatableProtocolId implementation
  
		/// <summary>
		/// Overwrites the inherited protId field on every call.
		/// </summary>
		public void SetProtocolId( int prot_id )
		{ protId = prot_id; }

		#endregion

		#region ICustomPackaged implementation

		/// <summary>
		/// Created only on demand, so an instance nobody asks for packagers never allocates the
		/// list.
		/// </summary>
		public IList CustomPackagers
		{
			get { if( packagers == null ) packagers = new ArrayList(); return packagers; }
		}

		#endregion

		#region IReferenceable implementation
		/// <summary>
		/// Checks the key, not the value, before reading ReferenceId.
		/// </summary>
		public Object RetrieveReference()
		{
			if (properties.Contains("ReferenceId")==false)
			{
				return null;
			}

			return ReferenceId;
		}
		
		/// <summary>
		/// The cast to int runs only for a non-null argument.
		/// </summary>
		public void UpdateReference( Object reference )
		{
			if (reference==null)
			{
				return;
			}

			ReferenceId = (int)reference;		
		}
#endregion

	
		#region Override EventDataStreamOpened methods


		/// <summary>
		/// If Parse stores the value, this read also leaves the entry in properties, so later reads
		/// and Properties show it.
		/// </summary>
		public override Object this[ string name ]
		{
			get
			{
				if( properties.Contains(name) == true )
					return properties[name];

				if( lazyParser.HasAttribute(name) == true )
					lazyParser.Parse(name);
				
				return properties[name];
			}
			// Accepts six names. Each branch returns right after storing, so the order of the
			// checks does not change the result.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Tag") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Timestamp") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntervalLength") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntValue") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "StringValue") == 0)
				{
					properties[name] = (String) value;
					return;
				}}
		}

		/// <summary>
		/// Short-circuits: the parser is asked only when the dictionary lacks the name.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// The hide and truncate flags are passed through untouched.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate );
		}

		#endregion

 }


	/// <summary>
	/// EventDataStreamMessageData class.
	/// </summary> 
	[Serializable]
	internal sealed class EventDataStreamMessageData : EventDataStreamMessage, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private variables

		/// <summary>
		/// This table has eight entries; the extra DataStream entry uses a codec-typed attribute
		/// info.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private readonly IDictionary properties = new HybridDictionary();
		private ArrayList packagers = null;

		#endregion

		#region Structure attributes

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		#endregion

		#region Public properties

		public string GetEnumDescription(Type enumType, int val)
		{
			return( StatServerEnumDescription.GetDescription(enumType, val) );
		}

		#endregion

		#region Constructors

		public EventDataStreamMessageData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// The collection is stored as given, even when null. The other five values follow the same
		/// order as in the other classes.
		/// </summary>
		public EventDataStreamMessageData(KeyValueCollection dataStream, int tag, int timestamp, int intervalLength, int intValue, String stringValue) : this()
		{	
			properties["DataStream"] = dataStream;
			properties["Tag"] = tag;
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
			properties["StringValue"] = stringValue;
		}

		/// <summary>
		/// Stores DataStream, timestamp, interval length and int value; Tag and StringValue stay
		/// absent.
		/// </summary>
		public EventDataStreamMessageData(KeyValueCollection dataStream, int timestamp, int intervalLength, int intValue) : this()
		{	
			properties["DataStream"] = dataStream;
			properties["Timestamp"] = timestamp;
			properties["IntervalLength"] = intervalLength;
			properties["IntValue"] = intValue;
		}

		#endregion

		#region Static attributes

		/// <summary>
		/// Same seven entries as the other classes, plus DataStream.
		/// </summary>
		static EventDataStreamMessageData()
		{
			attrsInfo = new Hashtable();

   	// Its generic argument names StatKeyValueCodec; no other entry in any of the three tables
   	// carries a codec type.
   	attrsInfo["DataStream"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.StatKeyValueCodec>(typeof(KeyValueCollection), "XAB_DS_DATA", "55", false, false, true, false);

   	attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);

   	attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);

   	attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);

   	attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);

   	attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);

   	attrsInfo["StringValue"] = new AttributeInfo(typeof(String), "STRING_VALUE", "26", false, false, true, false);


		attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
		}
		#endregion

		#region EventDataStreamMessage implementation


		/// <summary>
		/// The only typed getter here that runs the lazy parser. If the parser reports the name and
		/// the dictionary lacks it, Parse runs first; then a stored value is returned, otherwise
		/// NullValues.GetDefault(typeof(KeyValueCollection)). Once the value is stored, later reads
		/// skip the parser.
		/// </summary>
		public override KeyValueCollection DataStream
		{
			get
			{
				if (lazyParser.HasAttribute("DataStream")==true && !properties.Contains("DataStream"))
				{
					lazyParser.Parse("DataStream");
				}
				if (properties.Contains("DataStream"))
				{
					return (KeyValueCollection) properties["DataStream"];
				}

				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}//get
			
			// Assigning any value, null included, stores the key, so later reads return it without
			// parsing.
			set
			{ properties["DataStream"] = value; }
		}

		public override int ReferenceId
		{
			get 
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int) properties["ReferenceId"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["ReferenceId"] = value; }
		}

		public override int Tag
		{
			get 
			{
				if (properties.Contains("Tag"))
				{
					return (int) properties["Tag"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Tag"] = value; }
		}

		public override int Timestamp
		{
			get 
			{
				if (properties.Contains("Timestamp"))
				{
					return (int) properties["Timestamp"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["Timestamp"] = value; }
		}

		public override int IntervalLength
		{
			get 
			{
				if (properties.Contains("IntervalLength"))
				{
					return (int) properties["IntervalLength"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntervalLength"] = value; }
		}

		public override int IntValue
		{
			get 
			{
				if (properties.Contains("IntValue"))
				{
					return (int) properties["IntValue"];
				}

				return (int) NullValues.GetDefault(typeof(int));
			}//get
			
			set { properties["IntValue"] = value; }
		}

		public override String StringValue
		{
			get 
			{
				if (properties.Contains("StringValue"))
				{
					return (String) properties["StringValue"];
				}

				return (String) NullValues.GetDefault(typeof(String));
			}//get
			
			set { properties["StringValue"] = value; }
		}

		protected override byte[] VoidValueEx
		{
			get 
			{
				if (properties.Contains("VoidValueEx"))
				{
					return (byte[]) properties["VoidValueEx"];
				}

				return (byte[]) NullValues.GetDefault(typeof(byte[]));
			}//get
			
			set { properties["VoidValueEx"] = value; }
		}
		#endregion
		
		#region IDataSupport implementation

		public IDictionary Properties { get { return properties;}}

		public IDictionary AttrsInfo { get { return attrsInfo;}}

		#endregion

		#region IEndpointSupport implementation

		Endpoint IEndpointSupport.Endpoint { set { this.end_point= value;} get {return  this.Endpoint; } }

		#endregion

		#region IProtocolDescriptionSupport implementation

		public void SetProtocolDescription( ProtocolDescription pd )
		{ protocolDescr = pd; }

		#endregion

		#region IUpdatableProtocolId implementation
  
		public void SetProtocolId( int prot_id )
		{ protId = prot_id; }

		#endregion

		#region ICustomPackaged implementation

		public IList CustomPackagers
		{
			get { if( packagers == null ) packagers = new ArrayList(); return packagers; }
		}

		#endregion

		#region IReferenceable implementation
		/// <summary>
		/// Returns a boxed int, not the KeyValueCollection or any other field.
		/// </summary>
		public Object RetrieveReference()
		{
			if (properties.Contains("ReferenceId")==false)
			{
				return null;
			}

			return ReferenceId;
		}
		
		/// <summary>
		/// Writes through the ReferenceId setter, so the new id lands in properties.
		/// </summary>
		public void UpdateReference( Object reference )
		{
			if (reference==null)
			{
				return;
			}

			ReferenceId = (int)reference;		
		}
#endregion

	
		#region Override EventDataStreamMessage methods


		/// <summary>
		/// Same two-step lookup, so DataStream read by name is parsed just as through the typed
		/// getter.
		/// </summary>
		public override Object this[ string name ]
		{
			get
			{
				if( properties.Contains(name) == true )
					return properties[name];

				if( lazyParser.HasAttribute(name) == true )
					lazyParser.Parse(name);
				
				return properties[name];
			}
			// Accepts seven names. DataStream must be a KeyValueCollection or null; any other type
			// throws InvalidCastException.
			set
			{
				if (String.Compare(name, "DataStream") == 0)
				{
					properties[name] = (KeyValueCollection) value;
					return;
				}
	
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Tag") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "Timestamp") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntervalLength") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "IntValue") == 0)
				{
					properties[name] = (int) value;
					return;
				}
	
				if (String.Compare(name, "StringValue") == 0)
				{
					properties[name] = (String) value;
					return;
				}}
		}

		/// <summary>
		/// Reports DataStream as present whenever the parser holds it, even before any getter has
		/// parsed it.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Whatever ToStringHelper does with the DataStream collection is decided there, not here.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate );
		}

		#endregion

 }

}
