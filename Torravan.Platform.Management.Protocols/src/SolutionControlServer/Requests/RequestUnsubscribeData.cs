/*
 * Carries an unsubscribe request's control object type and control object id, plus an optional
 * reference id, in one dictionary keyed by attribute name. Typed properties, the string indexer
 * and the reference hooks all read and write that dictionary. The static attrsInfo table lists
 * every attribute under both a numeric key and its name. A lazily created CodecLazyParser parses
 * single names on indexed reads and parses everything before serialization.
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
	/// Class RequestUnsubscribeData defines request  body's attributes of 
	/// RequestUnsubscribe message in Solution Control Server server protocol complex type.
	///</summary>
	internal sealed class RequestUnsubscribeData : RequestUnsubscribe, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		#region Instance fileds
			/// <summary>
			/// Not serialized and created only on demand. The volatile modifier makes the unlocked
			/// read in LazyParser see a complete instance.
			/// </summary>
			[NonSerialized] private volatile CodecLazyParser lazyParser;

			[NonSerialized] private ArrayList packagers;

			/// <summary>
			/// Values are keyed by property name, and an absent key stands for an unset attribute.
			/// </summary>
			private readonly IDictionary properties = new OrderedHashtable(7);

			#region Serialization constructors
			protected RequestUnsubscribeData(SerializationInfo info, StreamingContext context)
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
				// The lock plus the repeated null test ensure only one parser is ever assigned,
				// even when several threads race on first access.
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
			CodecLazyParser copy = lazyParser;
			// Any parser is told to parse all attributes before the object is written, since it is
			// excluded from serialization and its pending values would otherwise stay behind.
			if (copy != null)
				copy.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		#region Constructors

		public RequestUnsubscribeData()
		{
		}

		
		/// <summary>
		/// Only the two unsubscribe keys are stored. ReferenceId remains unset, so its getter
		/// returns the int default and RetrieveReference returns null.
		/// </summary>
		public RequestUnsubscribeData(
			ControlObjectType controlObjectType,
			int controlObjectId)
		: this()
		{
			properties["ControlObjectType"] = controlObjectType;
			properties["ControlObjectId"] = controlObjectId;
		}
		#endregion

		#region Attributes

		///<summary>
		/// List of information abouts attributes
		/// defined in RequestUnsubscribeData entity.
		///</summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		static RequestUnsubscribeData()
		{
			// Every attribute appears twice with the same description: under its numeric key ("0",
			// "1" or "2") with the ninth argument true, and under its name with it false.
			var itemInfo_1 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = itemInfo_1;
			itemInfo_1 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = itemInfo_1;
			var itemInfo_2 = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, true, false, "ControlObjectType", true, false, false);
			attrsInfo["1"] = itemInfo_2;
			itemInfo_2 = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, true, false, "ControlObjectType", false, false, false);
			attrsInfo["ControlObjectType"] = itemInfo_2;
			var itemInfo_3 = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["2"] = itemInfo_3;
			itemInfo_3 = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = itemInfo_3;
		}
		#endregion

        /// <summary>
        /// ReferenceId
        ///
        ///</summary>
		public override int ReferenceId
		{
			get
			{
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
        /// ControlObjectType
        /// </summary>
		public override ControlObjectType ControlObjectType
		{
			get
			{
                // Presence is checked by key first. A missing ControlObjectType yields whatever
                // NullValues.GetDefault returns for that enum type.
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
			// The setter assigns the base field end_point, and the getter returns the base
			// Endpoint property.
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
			// The null return marks an absent reference. A stored value of 0 still comes back as a
			// boxed 0.
			if (!properties.Contains("ReferenceId")) return null;
			return ReferenceId;
		}

		public void UpdateReference(Object reference)
		{
			// Passing null is a no-op. Anything else must unbox to int, or the cast throws.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] 
		{
        	get
        	{
        		// With a parser present, the requested name is parsed before the lookup. Otherwise
        		// the dictionary is read as it stands.
        		if (lazyParser != null)
					lazyParser.Parse(name);
				return properties[name];
        	}
			set
			{   
				// Values for the three known names are cast before storing, so a mismatched type
				// fails at assignment. Unknown names leave the dictionary unchanged.
				if (String.Compare(name, "ReferenceId") == 0) properties[name] = (int)value;
			else if (String.Compare(name, "ControlObjectType") == 0) properties[name] = (ControlObjectType)value;
			else if (String.Compare(name, "ControlObjectId") == 0) properties[name] = (int)value;
			} // Items indexer
		}

		public override bool Contains(string name)
		{
			// Counts an attribute the parser knows about but has not yet parsed, so this may be
			// true while Properties lacks the key.
			return properties.Contains(name) || 
				(lazyParser != null && lazyParser.HasAttribute(name));
		} // Contains(string)

		public override string ToString(bool hide, bool truncate) 
		{
			return ToStringHelper.ToString(this, hide, truncate);
		} // ToString()
	}
}
#pragma warning restore 1591
