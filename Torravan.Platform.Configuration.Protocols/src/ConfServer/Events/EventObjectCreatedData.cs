/*
 * Holds the data of a created-object event as named values in one HybridDictionary. The
 * constructors, the typed setters and the indexer write into that dictionary, and the typed
 * getters, the indexer and Contains read from it. ConfObject can stay encoded until it is needed.
 * When it is asked for and nothing is stored yet, its getter and the indexer call the
 * CodecLazyParser built over this instance, then read the dictionary again. The static attrsInfo
 * table describes every property name and is handed out through AttrsInfo. Endpoint, protocol
 * description and protocol id are written into base-class fields through the interface members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


using Torravan.Platform.Configuration.Protocols.Internal.Codecs;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{

	[Serializable]
	sealed class EventObjectCreatedData : EventObjectCreated, IDataSupport,
		IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// Shared by all instances and returned by AttrsInfo. Each key is a property name that must
        /// match the string literals used in the getters, setters and indexer below, so renaming a
        /// property means changing it in every place. Only ConfObject uses CodecAttributeInfo,
        /// which ties it to XDocumentCodecV7.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable()
        {
                {"ReferenceId", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_REQUESTID", "2", false, false, true, false)}, 
                {"ObjectType", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_OBJECTTYPE", "10", false, false, true, false)}, 
                {"ConfObject", new CodecAttributeInfo<XDocumentCodecV7>(typeof(System.Xml.Linq.XDocument), "SATRCFG_OBJECT", "9", false, false, true, false)}, 
                {"UnsolisitedEventNumber", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false)}, 
                {"FolderDbid", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_FOLDERDBID", "28", false, false, true, false)}, 
                {"Time", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_TIMESTAMP", "26", false, false, true, false)}, 
                {"IsHistoryLog", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(bool), "IATRCFG_HISTORYLOG", "52", false, false, true, false)}
        };

		/// <summary>
		/// Created once in the default constructor with this instance as its argument. Every other
		/// constructor chains to the default one, so the parser exists before any value is stored.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}


	    

        /// <summary>
        /// Resolves val for the given enum type through ConfServerEnumDescription; this class adds
        /// no lookup of its own.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }
        

        #region Data Fields

        /// <summary>
        /// Backing store for every value. A getter treats an absent key as unset and falls back to
        /// NullValues.GetDefault instead of failing.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Stays null until CustomPackagers is first read, then keeps the same list.
		/// </summary>
		private ArrayList packagers;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventObjectCreatedData()
            : base()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

        /// <summary>
        /// Overloaded constructor
        /// </summary>
		public EventObjectCreatedData(
		Int32 objectType, 
		System.Xml.Linq.XDocument confObject, 
		Int32 unsolisitedEventNumber, 
		Int32 folderDbid, 
		Int32 time, 
		bool isHistoryLog)		
		: this()
		{
			// Values given here go straight into properties, so the lazy parser is never consulted
			// for them. ReferenceId is left unset, so RetrieveReference returns null until
			// UpdateReference or the setter stores one.
			properties["ObjectType"] = objectType;
			properties["ConfObject"] = confObject;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
			properties["FolderDbid"] = folderDbid;
			properties["Time"] = time;
			properties["IsHistoryLog"] = isHistoryLog;
		}

        /// <summary>
        /// Overloaded constructor
        /// </summary>
		public EventObjectCreatedData(
		Int32 objectType, 
		System.Xml.Linq.XDocument confObject)		
		: this()
		{
			// Only ObjectType and ConfObject are stored. The other getters return NullValues
			// defaults until a value is set, and Contains stays false for those names unless the
			// lazy parser holds them.
			properties["ObjectType"] = objectType;
			properties["ConfObject"] = confObject;
		}

        #endregion

        #region Public Properties

        public override Int32 ReferenceId
		{
			// An absent key yields NullValues.GetDefault(typeof(int)), so this getter cannot tell
			// an unset id from one equal to that default. RetrieveReference makes that
			// distinction.
			get { return properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceId"] = value; }
		}

		public override Int32 ObjectType
		{
			get { return properties.Contains("ObjectType") ? (int)properties["ObjectType"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ObjectType"] = value; }
		}
		public override System.Xml.Linq.XDocument ConfObject
		{
			// Decodes on first access. If the lazy parser holds ConfObject and nothing is stored
			// yet, Parse is called and the dictionary is read again. The result is whatever Parse
			// stored, or the NullValues default if it stored nothing. Once a value is stored,
			// later reads skip the parser, and a value assigned through the setter takes
			// precedence over any undecoded one.
			get { if( lazyParser.HasAttribute("ConfObject") && !properties.Contains("ConfObject")) {lazyParser.Parse("ConfObject");}return properties.Contains("ConfObject") ? (System.Xml.Linq.XDocument)properties["ConfObject"] : (System.Xml.Linq.XDocument)NullValues.GetDefault(typeof( System.Xml.Linq.XDocument)); }
			set { properties["ConfObject"] = value; }
		}
		public override Int32 UnsolisitedEventNumber
		{
			get { return properties.Contains("UnsolisitedEventNumber") ? (int)properties["UnsolisitedEventNumber"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["UnsolisitedEventNumber"] = value; }
		}
		public override Int32 FolderDbid
		{
			get { return properties.Contains("FolderDbid") ? (int)properties["FolderDbid"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["FolderDbid"] = value; }
		}
		public override Int32 Time
		{
			get { return properties.Contains("Time") ? (int)properties["Time"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["Time"] = value; }
		}
		public override bool IsHistoryLog
		{
			get { return properties.Contains("IsHistoryLog") ? (bool)properties["IsHistoryLog"] : (bool)NullValues.GetDefault(typeof(bool)); }
			set { properties["IsHistoryLog"] = value; }
		}
        #endregion

        #region IEventData Members
        /// <summary>
        /// Returns the live dictionary, not a copy. Writes made through it skip the type casts that
        /// the indexer setter applies.
        /// </summary>
        public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion

        #region IEndpointSupport implementation

        /// <summary>
        /// Explicit implementation: reads come from base.Endpoint while writes go to the base field
        /// end_point. What is read back after a set therefore depends on how base.Endpoint uses
        /// that field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }

			set { this.end_point = value; }
		}

		#endregion

        #region IProtocolDescriptionSupport implementation

        public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		#endregion
		
		#region IUpdatableProtocolId implementation
		
		public void SetProtocolId(Int32 prot_id)
		{
			this.protId = prot_id;
		}
		
		#endregion
		
		#region ICustomPackageable implementation
		
		public IList CustomPackagers
		{
			get
			{
				// Built once. The first read adds a single XDocumentCodecV7, and the same list is
				// returned every time, so items a caller adds remain for later reads.
				if(packagers == null)
				{
					packagers = new ArrayList();
					packagers.Add(new XDocumentCodecV7());
				}
				
				return packagers;
			}
		}
		
		#endregion

        #region IReferenceable implementation

        public object RetrieveReference()
        {
            // Checks the key rather than calling the ReferenceId getter, so an unset id gives null
            // instead of a default. For example, after new EventObjectCreatedData(3, doc) this
            // returns null, and after UpdateReference(7) it returns a boxed 7.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return this.ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored id untouched. Any other value must be a boxed
            // Int32, or the cast throws.
            if (reference == null)
            {
                return;
            }
            this.ReferenceId = (Int32)reference;
        }

        #endregion



		#region Indexer properties
        public override object this[string name]
		{
			get
            {
			    // A stored value is returned first; only a missing name goes to the lazy parser.
			    // If neither has it, HybridDictionary returns null for the absent key, so an
			    // unknown name reads as null instead of throwing.
			    if (properties.Contains(name))
			    {
			        return properties[name];
			    }

                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

			    return properties[name];
            }
            set
            {
                // Only the seven names in attrsInfo are accepted, matched case-sensitively, and
                // any other name is ignored without error. Each cast throws if value has the wrong
                // type, and the Int32 and bool unboxing casts also throw on null.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ObjectType") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ConfObject") == 0)
                {
                    properties[name] = (System.Xml.Linq.XDocument)value;
                }else if (string.Compare(name, "UnsolisitedEventNumber") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "FolderDbid") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "Time") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "IsHistoryLog") == 0)
                {
                    properties[name] = (bool)value;
                }
			}
		}

        public override bool Contains(string name)
        {
            // Returns true as soon as the lazy parser holds the name, even before it has been
            // decoded into properties.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        #endregion

		#region Utility Methods

        /// <summary>
        /// Provides a string representation of the values of all available
        /// properties for items in AttrsInfo. Creates the string by calling
        /// ToStringHelper.ToString(Message, hide, truncate).
        /// </summary>
        public override String ToString(bool hide, bool truncate)
        {
        	// Formatting is fully delegated to ToStringHelper, with hide and truncate passed
        	// through unchanged.
        	return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
        
		#endregion
	}
}
