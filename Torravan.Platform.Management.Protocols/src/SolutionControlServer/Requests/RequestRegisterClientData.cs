/*
 * Holds the attribute values of a client registration request in a dictionary keyed by attribute
 * name, with a static table that describes each attribute. The typed properties and the string
 * indexer read and write that same dictionary, so a value set through one is visible through the
 * other. Once LazyParser has created a CodecLazyParser, each indexed read first asks it to parse
 * the named attribute, and serialization first makes it parse everything. The reference, endpoint,
 * protocol id and description hooks let surrounding protocol code tag the request after it is
 * built.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests
{
	[Serializable]
	///<summary>
	/// Class RequestRegisterClientData defines request  body's attributes of 
	/// RequestRegisterClient message in Solution Control Server server protocol complex type.
	///</summary>
	internal sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		#region Instance fileds
			/// <summary>
			/// Created on first use of LazyParser and excluded from serialization. It is volatile
			/// so that a thread skipping the lock still sees a fully published instance.
			/// </summary>
			[NonSerialized] private volatile CodecLazyParser lazyParser;

			[NonSerialized] private ArrayList packagers;

			/// <summary>
			/// Every attribute value lives here under its name. An absent key means the attribute
			/// was never set, and the getters turn that into a type default.
			/// </summary>
			private readonly IDictionary properties = new OrderedHashtable(7);

			#region Serialization constructors
			/// <summary>
			/// Field initializers still run before this body, so properties starts as a new empty
			/// table, and nothing is added here beyond what the base constructor does.
			/// </summary>
			protected RequestRegisterClientData(SerializationInfo info, StreamingContext context)
			: base(info, context)
			{
			}
			#endregion

		#endregion

		#region Instance properties

		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null) return lazyParser;
				// Double-checked locking: the second test inside the lock stops two racing first
				// callers from each creating a parser.
				lock (this)
				{
					if (lazyParser != null) return lazyParser;
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;
			}
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// The field is read once into a local, so the null test and the call act on the same
			// instance.
			CodecLazyParser copy = lazyParser;
			// Parses everything still pending before the object is written, since the parser field
			// is not serialized and anything held only by it would not be carried along.
			if (copy != null)
				copy.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				// Answers false without creating a parser, unlike the LazyParser getter.
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		#region Constructors

		public RequestRegisterClientData()
		{
		}

		
		/// <summary>
		/// Stores the five given values. ReferenceId is left absent, so RetrieveReference returns
		/// null until UpdateReference or the setter supplies one.
		/// </summary>
		public RequestRegisterClientData(
			int controlObjectId,
			int connectCode,
			ControlObjectType controlObjectType,
			string userName,
			string applicationName)
		: this()
		{
			properties["ControlObjectId"] = controlObjectId;
			properties["ConnectCode"] = connectCode;
			properties["ControlObjectType"] = controlObjectType;
			properties["UserName"] = userName;
			properties["ApplicationName"] = applicationName;
		}
		#endregion

		#region Attributes

		///<summary>
		/// List of information abouts attributes
		/// defined in RequestRegisterClientData entity.
		///</summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		static RequestRegisterClientData()
		{
			// Each attribute is registered twice with the same type, wire name and numeric key
			// text: once under that numeric key and once under its property name. The two entries
			// differ only in the ninth argument, which is true for the numeric-key entry.
			var itemInfo_1 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = itemInfo_1;
			itemInfo_1 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = itemInfo_1;
			var itemInfo_2 = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["2"] = itemInfo_2;
			itemInfo_2 = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = itemInfo_2;
			var itemInfo_3 = new AttributeInfo(typeof(int), "attr_connect_code", "11", false, false, true, false, "ConnectCode", true, false, false);
			attrsInfo["11"] = itemInfo_3;
			itemInfo_3 = new AttributeInfo(typeof(int), "attr_connect_code", "11", false, false, true, false, "ConnectCode", false, false, false);
			attrsInfo["ConnectCode"] = itemInfo_3;
			var itemInfo_4 = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, true, false, "ControlObjectType", true, false, false);
			attrsInfo["1"] = itemInfo_4;
			itemInfo_4 = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, true, false, "ControlObjectType", false, false, false);
			attrsInfo["ControlObjectType"] = itemInfo_4;
			var itemInfo_5 = new AttributeInfo(typeof(string), "attr_sci_user_login", "14", false, false, true, false, "UserName", true, false, false);
			attrsInfo["14"] = itemInfo_5;
			itemInfo_5 = new AttributeInfo(typeof(string), "attr_sci_user_login", "14", false, false, true, false, "UserName", false, false, false);
			attrsInfo["UserName"] = itemInfo_5;
			var itemInfo_6 = new AttributeInfo(typeof(string), "attr_sci_app_name", "15", false, false, true, false, "ApplicationName", true, false, false);
			attrsInfo["15"] = itemInfo_6;
			itemInfo_6 = new AttributeInfo(typeof(string), "attr_sci_app_name", "15", false, false, true, false, "ApplicationName", false, false, false);
			attrsInfo["ApplicationName"] = itemInfo_6;
		}
		#endregion

		/// <summary>
		/// Constructor with minimal arguments set defined.
		/// </summary>
		public RequestRegisterClientData(
			int controlObjectId,
			int connectCode)
			: this()
		{
			// Only these two keys are added, so ControlObjectType, UserName and ApplicationName
			// read back as whatever NullValues.GetDefault gives for their types.
			properties["ControlObjectId"] = controlObjectId;
			properties["ConnectCode"] = connectCode;

		}

        /// <summary>
        /// ReferenceId
        ///
        ///</summary>
		public override int ReferenceId
		{
			get
			{
                // Presence is decided by Contains, not by the stored value. An absent key falls
                // back to NullValues.GetDefault for int, and every getter below follows this
                // pattern.
                if (properties.Contains("ReferenceId"))
                {
				    return (int)properties["ReferenceId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

        /// <summary>
        /// ControlObjectId
        ///
        ///</summary>
		public override int ControlObjectId
		{
			get
			{
                if (properties.Contains("ControlObjectId"))
                {
				    return (int)properties["ControlObjectId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ControlObjectId"] = value;
			}
		}

        /// <summary>
        /// ConnectCode
        ///
        ///</summary>
		public override int ConnectCode
		{
			get
			{
                if (properties.Contains("ConnectCode"))
                {
				    return (int)properties["ConnectCode"];
                }
                return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ConnectCode"] = value;
			}
		}

        /// <summary>
        /// ControlObjectType
        /// </summary>
		public override ControlObjectType ControlObjectType
		{
			get
			{
                if (properties.Contains("ControlObjectType"))
                {
				    return (ControlObjectType)properties["ControlObjectType"];
                }
                return (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType));
			}
			set
			{
				properties["ControlObjectType"] = value;
			}
		}

        /// <summary>
        /// UserName
        /// </summary>
		public override string UserName
		{
			get
			{
                // Because presence is tested by key, an explicitly stored null is returned as null
                // and is not replaced by the default.
                if (properties.Contains("UserName"))
                {
				    return (string)properties["UserName"];
                }
                return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserName"] = value;
			}
		}

        /// <summary>
        /// ApplicationName
        /// </summary>
		public override string ApplicationName
		{
			get
			{
                if (properties.Contains("ApplicationName"))
                {
				    return (string)properties["ApplicationName"];
                }
                return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

        /// <summary>
        /// Contains the dictionary fulfilled with attribute name-values pairs.
        /// </summary>
		public IDictionary Properties
		{
			[System.Diagnostics.DebuggerStepThrough]get {return properties;}
		}

		public IDictionary AttrsInfo
		{
			[System.Diagnostics.DebuggerStepThrough]get {return attrsInfo;}
		}

		Endpoint IEndpointSupport.Endpoint
		{
			// The setter writes the base class field directly, while the getter reads through the
			// base Endpoint property.
			set { end_point = value; }
            get { return base.Endpoint; }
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
			[System.Diagnostics.DebuggerStepThrough]get {return packagers;}
		}

		public Object RetrieveReference()
		{
			// Returns null, not the int default, when no reference was ever stored, so callers can
			// tell unset from a stored value. For example, after UpdateReference(12) this returns
			// a boxed 12.
			if (!properties.Contains("ReferenceId")) return null;
			return ReferenceId;
		}

		public void UpdateReference(Object reference)
		{
			// A null argument is ignored and leaves any stored ReferenceId in place. A non-null
			// argument that is not a boxed int throws InvalidCastException on the unboxing cast.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] 
		{
        	get
        	{
        		// When a parser exists, it is asked to parse just this name first, so the
        		// dictionary read below sees the decoded value. Without a parser, only values
        		// already stored are returned.
        		if (lazyParser != null)
					lazyParser.Parse(name);
				return properties[name];
        	}
			set
			{   
				// Only the six known names are stored, each cast to its declared type, so a value
				// of the wrong type throws here instead of on a later typed read. Any other name
				// is silently ignored: this["ConnectCode"] = 3 stores a boxed 3, while
				// this["Other"] = 3 changes nothing.
				if (String.Compare(name, "ReferenceId") == 0) properties[name] = (int)value;
			else if (String.Compare(name, "ControlObjectId") == 0) properties[name] = (int)value;
			else if (String.Compare(name, "ConnectCode") == 0) properties[name] = (int)value;
			else if (String.Compare(name, "ControlObjectType") == 0) properties[name] = (ControlObjectType)value;
			else if (String.Compare(name, "UserName") == 0) properties[name] = (string)value;
			else if (String.Compare(name, "ApplicationName") == 0) properties[name] = (string)value;
			} // Items indexer
		}

		public override bool Contains(string name)
		{
			// Asks the parser whether it has the attribute without parsing it, so this can be true
			// while properties still lacks the key.
			return properties.Contains(name) || 
				(lazyParser != null && lazyParser.HasAttribute(name));
		} // Contains(string)

		public override string ToString(bool hide, bool truncate) 
		{
			// Formatting is delegated to ToStringHelper, which receives the hide and truncate
			// flags unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		} // ToString()
	}
}
#pragma warning restore 1591
