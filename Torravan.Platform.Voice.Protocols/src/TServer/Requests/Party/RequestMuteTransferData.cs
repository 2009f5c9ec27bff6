/*
 * Stores the fields of a RequestMuteTransfer message in a per-instance dictionary keyed by
 * attribute name. A static table describes each of the eight known attributes: its value type,
 * wire name, a number given as a string, and flags. Values set through constructors, typed
 * properties or the string indexer go straight into the dictionary. The connection id and the
 * three key-value collections may instead sit undecoded in a lazy parser. Their getters, and the
 * indexer, ask that parser to decode a name the first time it is read and is not yet stored.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	using System;
	using System.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	/// Every typed property is a view over the properties dictionary, so Contains, the indexer and
	/// the typed getters agree on which attributes are set.
	/// </summary>
	[global::System.Serializable]
	internal sealed class RequestMuteTransferData : RequestMuteTransfer, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Filled once by the static constructor and shared by all instances; AttrsInfo hands out
		/// this same table, so a change to it reaches every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		#region Fields
		/// <summary>
		/// A dictionary of data properties that maintains it's state 
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Created in the default constructor, to which both other constructors chain, so it is set
		/// before any property value is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private System.Collections.ArrayList  packagers;
		public CodecLazyParser LazyParser	
		{	
			get	
			{	
				return this.lazyParser;	
			}			
		}	

		#endregion ///< Fields

		/// <summary>
		/// Delegates to TServerEnumDescription with the enum type and integer value unchanged.
		/// </summary>
		public string GetEnumDescription( Type enumType, int val )
		{
			return TServerEnumDescription.GetDescription( enumType, val );
		}

		#region ConstructorsAndDestructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RequestMuteTransferData() : base()
		{
			lazyParser = new CodecLazyParser( this );
		}
		
		/// <summary>
		/// Every argument is stored even when null, so a null still makes Contains report that name
		/// and keeps the lazy parser from being consulted for it. ReferenceID is left unset.
		/// </summary>
		public RequestMuteTransferData(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions) : this()
		{
				this.properties["ThisDN"] = thisDN;
				this.properties["ConnID"] = connID;
				this.properties["OtherDN"] = otherDN;
				this.properties["Location"] = location;
				this.properties["UserData"] = userData;
				this.properties["Reasons"] = reasons;
				this.properties["Extensions"] = extensions;
		}

		/// <summary>
		/// Runs once before the type is first used. ConnID, UserData, Reasons and Extensions get
		/// codec-backed entries naming the codec for their value type; the other four are plain
		/// entries for int or string.
		/// </summary>
		static RequestMuteTransferData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo( typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo( typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo( typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo( typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		
		/// <summary>
		/// Constructor with mandatory properties.
		/// </summary>
		public RequestMuteTransferData(string thisDN, ConnectionId connID, string otherDN) : this()
		{
			// Only these three names are stored; the other attributes stay absent, so their
			// getters give NullValues defaults unless the lazy parser holds them.
			this.properties["ThisDN"] = thisDN;
			this.properties["ConnID"] = connID;
			this.properties["OtherDN"] = otherDN;

		}
		#endregion

		#region Properties

		/// <summary>
		/// Never lazily parsed; when unset it returns the NullValues default for int rather than
		/// throwing, so RetrieveReference is the way to tell unset from stored.
		/// </summary>
		public override int ReferenceID
		{
			get => this.properties.Contains("ReferenceID") ? (int)this.properties["ReferenceID"] : (int)NullValues.GetDefault( typeof(int) );
			set => this.properties["ReferenceID"] = value;
		}

		public override string ThisDN
		{
			get => this.properties.Contains("ThisDN") ? (string)this.properties["ThisDN"] : (string)NullValues.GetDefault( typeof(string) );
			set => this.properties["ThisDN"] = value;
		}

		/// <summary>
		/// Once ConnID is in properties the parser is no longer asked. A set before the first read
		/// therefore replaces the undecoded value, because the getter then finds the key already
		/// present.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				if ( this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID") )
				{
					this.lazyParser.Parse("ConnID");
				}
				// If the parser held no ConnID, or decoding left none in properties, the
				// NullValues default for ConnectionId is returned.
				return this.properties.Contains("ConnID") ? (ConnectionId)this.properties["ConnID"] : (ConnectionId)NullValues.GetDefault( typeof(ConnectionId) );
			}
			set => this.properties["ConnID"] = value;
		}

		public override string OtherDN
		{
			get => this.properties.Contains("OtherDN") ? (string)this.properties["OtherDN"] : (string)NullValues.GetDefault( typeof(string) );
			set => this.properties["OtherDN"] = value;
		}

		public override string Location
		{
			get => this.properties.Contains("Location") ? (string)this.properties["Location"] : (string)NullValues.GetDefault( typeof(string) );
			set => this.properties["Location"] = value;
		}

		/// <summary>
		/// Same lazy pattern as ConnID: the first read of an undecoded collection calls Parse, and
		/// later reads come from properties.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if ( this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData") )
				{
					this.lazyParser.Parse("UserData");
				}
				return this.properties.Contains("UserData") ? (KeyValueCollection)this.properties["UserData"] : (KeyValueCollection)NullValues.GetDefault( typeof(KeyValueCollection) );
			}
			set => this.properties["UserData"] = value;
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				if ( this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons") )
				{
					this.lazyParser.Parse("Reasons");
				}
				return this.properties.Contains("Reasons") ? (KeyValueCollection)this.properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault( typeof(KeyValueCollection) );
			}
			set => this.properties["Reasons"] = value;
		}

		public override KeyValueCollection Extensions
		{
			get
			{
				if ( this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions") )
				{
					this.lazyParser.Parse("Extensions");
				}
				return this.properties.Contains("Extensions") ? (KeyValueCollection)this.properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault( typeof(KeyValueCollection) );
			}
			set => this.properties["Extensions"] = value;
		}
		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Get the full list of data properties and their values
		/// </summary>
		/// <value>The data dictionary.</value>
		public IDictionary Properties => this.properties;

		/// <summary>
		/// Returns the shared static table itself, not a copy.
		/// </summary>
		public IDictionary AttrsInfo => attrsInfo;
		#endregion

		#region IProtocolDescriptionSupport Members
		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the inherited end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get => base.Endpoint;
		    set => end_point = value;
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IProtocolIdSupport Members
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

		public IList CustomPackagers => 			packagers;


		#region IReferenceable Members
		/// <summary>
		/// Returns the reference of the current message
		/// </summary>
		/// <returns>The reference.</returns>
		public object RetrieveReference()
		{
			// Checks the dictionary directly, so an unset reference gives null instead of the
			// default int the ReferenceID getter would return; a stored value comes back boxed.
			if (!properties.Contains("ReferenceID"))
				return null;
			return ReferenceID;
		}
		/// <summary>
		/// Updates the reference of the current message. If
		/// the reference parameter is null, the update is doing nothing.
		/// </summary>
		/// <param name="reference">The reference.</param>
		public void UpdateReference(object reference)
		{
			// A non-null reference must be a boxed int; any other type, such as a boxed long,
			// makes the unboxing cast throw InvalidCastException.
			if (reference == null) return;
			ReferenceID = (int) reference;
		}
		#endregion

		#region Specific Methods
		/// <summary>
		/// Get known or custom attribute value.
		/// </summary>
		/// <value>The attribute value.</value>
		public override object this[ string name ]
		{
			// A stored value wins. Otherwise the name is decoded if the parser has it, and the
			// dictionary is read again. A name neither stored nor known to the parser gives null
			// here, not a NullValues default.
			get
			{
                if (this.properties.Contains(name))
                {
                    return this.properties[name];
                }
                if (this.lazyParser.HasAttribute(name))
                {
                    this.lazyParser.Parse(name);
                }
                return this.properties[name];
            }
			// Only the eight known names, compared case-sensitively, are stored, each cast to its
			// attribute type. A value of the wrong type throws, as does null for ReferenceID. Any
			// other name is silently ignored.
			set
			{
            			if (string.Compare(name, "ReferenceID") == 0)
			{
				this.properties[name] = (int)value;
    }
			else
				if (string.Compare(name, "ThisDN") == 0)
			{
				this.properties[name] = (string)value;
    }
			else
				if (string.Compare(name, "ConnID") == 0)
			{
				this.properties[name] = (ConnectionId)value;
    }
			else
				if (string.Compare(name, "OtherDN") == 0)
			{
				this.properties[name] = (string)value;
    }
			else
				if (string.Compare(name, "Location") == 0)
			{
				this.properties[name] = (string)value;
    }
			else
				if (string.Compare(name, "UserData") == 0)
			{
				this.properties[name] = (KeyValueCollection)value;
    }
			else
				if (string.Compare(name, "Reasons") == 0)
			{
				this.properties[name] = (KeyValueCollection)value;
    }
			else
				if (string.Compare(name, "Extensions") == 0)
			{
				this.properties[name] = (KeyValueCollection)value;
    }
            }
        }

		/// <summary>
		/// Gets a value indicating whether this instance contains attribute with specified name
		/// </summary>
		/// <param name="name">The name of the attribute.</param>
		/// <returns>true if contains the specified attribute; otherwise, false.</returns>
		public override bool Contains(string name)		
		{
			// True for a name that is stored or still held undecoded by the lazy parser; this
			// check never triggers decoding.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}
		#endregion

		/// <summary>
		/// Formatting is left to ToStringHelper, which receives this instance and both flags.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
