/*
 * Holds the data of a schema-file event in one HybridDictionary: SchemaFileName and
 * SchemaFileContent as strings, SchemaFileSize as an Int32, plus a ReferenceId. The constructors,
 * setters and indexer write to it. Every attrsInfo entry here is a plain AttributeInfo, and the
 * typed getters read only the dictionary. Only the indexer getter and Contains consult the
 * CodecLazyParser built over this instance. Endpoint, protocol description and protocol id are
 * written into base-class fields through the interface members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


using Torravan.Platform.Configuration.Protocols.Internal.Codecs;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable]
	sealed class EventSchemaFileData : EventSchemaFile, IDataSupport,
		IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// Shared by all instances and returned by AttrsInfo. No entry names a codec class. Keys
        /// must match the string literals used in the getters, setters and indexer.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable()
        {
                {"ReferenceId", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_REQUESTID", "2", false, false, true, false)}, 
                {"SchemaFileName", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "SATRCFG_SCHEMAFILENAME", "37", false, false, true, false)}, 
                {"SchemaFileSize", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Int32), "IATRCFG_SCHEMAFILESIZE", "60", false, false, true, false)}, 
                {"SchemaFileContent", new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "SATRCFG_SCHEMAFILECONTENT", "38", false, false, true, false)}
        };

		/// <summary>
		/// Created once in the default constructor over this instance. The three-argument
		/// constructor chains to it, so the parser always exists.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}


	    

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }
        

        #region Data Fields

        /// <summary>
        /// Backing store for every value. An absent key reads as the NullValues default for the
        /// property type.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Stays null until CustomPackagers is first read.
		/// </summary>
		private ArrayList packagers;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventSchemaFileData()
            : base()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

        /// <summary>
        /// Overloaded constructor
        /// </summary>
		public EventSchemaFileData(
		String schemaFileName, 
		Int32 schemaFileSize, 
		String schemaFileContent)		
		: this()
		{
			// Values go straight into properties. ReferenceId is left unset, so RetrieveReference
			// returns null until one is stored.
			properties["SchemaFileName"] = schemaFileName;
			properties["SchemaFileSize"] = schemaFileSize;
			properties["SchemaFileContent"] = schemaFileContent;
		}

        #endregion

        #region Public Properties

        public override Int32 ReferenceId
		{
			// An absent key yields NullValues.GetDefault(typeof(int)); RetrieveReference is the
			// way to tell unset from that default.
			get { return properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceId"] = value; }
		}

		public override String SchemaFileName
		{
			// Reads only stored values. If the lazy parser holds this name but it has not been
			// parsed, this getter returns the NullValues default, while the indexer would parse
			// it.
			get { return properties.Contains("SchemaFileName") ? (String)properties["SchemaFileName"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["SchemaFileName"] = value; }
		}
		public override Int32 SchemaFileSize
		{
			get { return properties.Contains("SchemaFileSize") ? (int)properties["SchemaFileSize"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["SchemaFileSize"] = value; }
		}
		public override String SchemaFileContent
		{
			get { return properties.Contains("SchemaFileContent") ? (String)properties["SchemaFileContent"] : (String)NullValues.GetDefault(typeof(String)); }
			set { properties["SchemaFileContent"] = value; }
		}
        #endregion

        #region IEventData Members
        /// <summary>
        /// Returns the live dictionary, not a copy. Writes made through it skip the indexer's
        /// casts.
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
        /// end_point.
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
				// Built empty once and reused. No packager is added, so the list stays empty
				// unless a caller adds one.
				if(packagers == null)
				{
					packagers = new ArrayList();
					
				}
				
				return packagers;
			}
		}
		
		#endregion

        #region IReferenceable implementation

        public object RetrieveReference()
        {
            // Tests the key directly, so an unset id gives null. For example, after new
            // EventSchemaFileData(name, 120, text) this returns null, and after UpdateReference(9)
            // it returns a boxed 9.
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
			    // A stored value wins; otherwise the lazy parser may fill it. If neither has the
			    // name, HybridDictionary yields null.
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
                // Only the four names in attrsInfo are accepted, matched case-sensitively, and
                // others are ignored. A wrongly typed value makes the cast throw, as does null for
                // SchemaFileSize or ReferenceId.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "SchemaFileName") == 0)
                {
                    properties[name] = (String)value;
                }else if (string.Compare(name, "SchemaFileSize") == 0)
                {
                    properties[name] = (Int32)value;
                }else if (string.Compare(name, "SchemaFileContent") == 0)
                {
                    properties[name] = (String)value;
                }
			}
		}

        public override bool Contains(string name)
        {
            // Returns true when the lazy parser holds the name, even if nothing is stored in
            // properties yet.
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
