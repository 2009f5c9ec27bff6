/*
 * Holds the data of an objects-read event as named values in one HybridDictionary. The
 * constructors, typed setters and indexer fill it, and the typed getters, the indexer and Contains
 * read it back. ConfObject, ObjectPaths and FolderDbids can stay encoded. When one of them is
 * asked for and nothing is stored yet, its getter asks the CodecLazyParser built over this
 * instance to parse it, then reads the dictionary again. The static attrsInfo table lists each
 * property with its type and, for those three, its codec class. Endpoint, protocol description and
 * protocol id go into base-class fields through the interface members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{

	[Serializable]
	sealed class EventObjectsReadData : EventObjectsRead, IDataSupport,
		IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// Shared by every instance and returned by AttrsInfo. ConfObject, ObjectPaths and
        /// FolderDbids use CodecAttributeInfo with XDocumentCodecV7, PathArrayCodec and
        /// DbidArrayCodec respectively. The ConfObject entry passes one more boolean than the other
        /// entries. Keys must match the string literals used in the getters, setters and indexer.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable()
        {
                {"ReferenceId", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_REQUESTID", "2", false, false, true, false)}, 
                {"ObjectType", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_OBJECTTYPE", "10", false, false, true, false)}, 
                {"ObjectCount", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_OBJECTCOUNT", "16", false, false, true, false)}, 
                {"ConfObject", new CodecAttributeInfo<XDocumentCodecV7>(typeof(System.Xml.Linq.XDocument), "SATRCFG_OBJECT", "9", false, false, true, true, false)}, 
                {"ObjectTotalCount", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_TOTALCOUNT", "50", false, false, true, false)}, 
                {"ObjectPaths", new CodecAttributeInfo<PathArrayCodec>(typeof(System.Array), "SATRCFG_OBJECTPATH", "51", false, false, true, false)}, 
                {"FolderDbids", new CodecAttributeInfo<DbidArrayCodec>(typeof(System.Array), "SATRCFG_FOLDERDBIDS", "63", false, false, true, false)}, 
                {"Format", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "SATRCFG_FORMAT", "40", false, false, true, false)}
        };

		/// <summary>
		/// Created once in the default constructor over this instance. Both other constructors
		/// chain to it, so the parser exists before any value is stored.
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
        /// Backing store for every value. An absent key means the value is unset, and the getters
        /// then return NullValues.GetDefault for the property type.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Stays null until CustomPackagers is first read.
		/// </summary>
		private ArrayList packagers;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventObjectsReadData()
            : base()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

        /// <summary>
        /// Overloaded constructor
        /// </summary>
		public EventObjectsReadData(
		Int32 objectType, 
		Int32 objectCount, 
		System.Xml.Linq.XDocument confObject, 
		Int32 objectTotalCount)		
		: this()
		{
			// The four-argument form leaves ObjectPaths, FolderDbids, Format and ReferenceId
			// unset. Their getters then fall back to the lazy parser or to NullValues defaults.
			properties["ObjectType"] = objectType;
			properties["ObjectCount"] = objectCount;
			properties["ConfObject"] = confObject;
			properties["ObjectTotalCount"] = objectTotalCount;
		}

        /// <summary>
        /// Overloaded constructor
        /// </summary>
		public EventObjectsReadData(
		Int32 objectType, 
		Int32 objectCount, 
		System.Xml.Linq.XDocument confObject, 
		Int32 objectTotalCount, 
		System.Array objectPaths, 
		System.Array folderDbids, 
		string format)		
		: this()
		{
			// Every value given here is stored directly, so the getters never call the parser for
			// it. Passing null for an array or for format stores null, and Contains then reports
			// that name as present.
			properties["ObjectType"] = objectType;
			properties["ObjectCount"] = objectCount;
			properties["ConfObject"] = confObject;
			properties["ObjectTotalCount"] = objectTotalCount;
			properties["ObjectPaths"] = objectPaths;
			properties["FolderDbids"] = folderDbids;
			properties["Format"] = format;
		}

        #endregion

        #region Public Properties

        public override Int32 ReferenceId
		{
			// An absent key yields NullValues.GetDefault(typeof(int)), so an unset id reads the
			// same as one equal to that default. RetrieveReference returns null instead in that
			// case.
			get { return properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceId"] = value; }
		}

		public override Int32 ObjectType
		{
			get { return properties.Contains("ObjectType") ? (int)properties["ObjectType"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ObjectType"] = value; }
		}
		public override Int32 ObjectCount
		{
			get { return properties.Contains("ObjectCount") ? (int)properties["ObjectCount"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ObjectCount"] = value; }
		}
		public override System.Xml.Linq.XDocument ConfObject
		{
			// Decodes on first access. If the lazy parser holds ConfObject and nothing is stored,
			// Parse runs and the dictionary is read again. The result is whatever Parse stored, or
			// the NullValues default if it stored nothing. Later reads skip the parser.
			get { if( lazyParser.HasAttribute("ConfObject") && !properties.Contains("ConfObject")) {lazyParser.Parse("ConfObject");}return properties.Contains("ConfObject") ? (System.Xml.Linq.XDocument)properties["ConfObject"] : (System.Xml.Linq.XDocument)NullValues.GetDefault(typeof( System.Xml.Linq.XDocument)); }
			set { properties["ConfObject"] = value; }
		}
		public override Int32 ObjectTotalCount
		{
			get { return properties.Contains("ObjectTotalCount") ? (int)properties["ObjectTotalCount"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ObjectTotalCount"] = value; }
		}
		public override System.Array ObjectPaths
		{
			// Follows the same on-demand pattern as ConfObject. The decoded value is exposed only
			// as System.Array, so callers must cast its elements themselves.
			get { if( lazyParser.HasAttribute("ObjectPaths") && !properties.Contains("ObjectPaths")) {lazyParser.Parse("ObjectPaths");}return properties.Contains("ObjectPaths") ? (System.Array)properties["ObjectPaths"] : (System.Array)NullValues.GetDefault(typeof(System.Array)); }
			set { properties["ObjectPaths"] = value; }
		}
		public override System.Array FolderDbids
		{
			// Decoded through the parser the same way the first time it is read while not yet
			// stored.
			get { if( lazyParser.HasAttribute("FolderDbids") && !properties.Contains("FolderDbids")) {lazyParser.Parse("FolderDbids");}return properties.Contains("FolderDbids") ? (System.Array)properties["FolderDbids"] : (System.Array)NullValues.GetDefault(typeof(System.Array)); }
			set { properties["FolderDbids"] = value; }
		}
		public override String Format
		{
			// Format does not go through the lazy parser. An unset format reads as the NullValues
			// default for String.
			get { return properties.Contains("Format") ? (String)properties["Format"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["Format"] = value; }
		}
        #endregion

        #region IEventData Members
        /// <summary>
        /// Returns the live dictionary, not a copy. Writes made through it skip the casts that the
        /// indexer setter applies.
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
        /// Explicit implementation: reads come from base.Endpoint and writes go to the base field
        /// end_point. What is read back after a set depends on how base.Endpoint uses that field.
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
				// returned every time, so items a caller adds remain.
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
            // Tests the key directly, so an unset id gives null rather than a default. For
            // example, after new EventObjectsReadData(1, 2, doc, 10) this returns null, and after
            // UpdateReference(4) it returns a boxed 4.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return this.ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored id in place. Any other value must be a boxed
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
			    // unknown name reads as null.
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
                // Only the eight names in attrsInfo are accepted, matched case-sensitively, and
                // other names are ignored silently. Each cast throws on a wrongly typed value, and
                // the Int32 unboxing casts also throw on null.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ObjectType") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ObjectCount") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ConfObject") == 0)
                {
                    properties[name] = (System.Xml.Linq.XDocument)value;
                }else if (string.Compare(name, "ObjectTotalCount") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "ObjectPaths") == 0)
                {
                    properties[name] = (System.Array)value;
                }else if (string.Compare(name, "FolderDbids") == 0)
                {
                    properties[name] = (System.Array)value;
                }else if (string.Compare(name, "Format") == 0)
                {
                    properties[name] = (String)value;
                }
			}
		}

        public override bool Contains(string name)
        {
            // Returns true when the lazy parser holds the name, even before it has been parsed
            // into properties.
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
