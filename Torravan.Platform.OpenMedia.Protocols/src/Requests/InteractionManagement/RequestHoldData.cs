/*
 * Three sealed request messages (hold, resume and find-interactions) keep every field value in a
 * per-instance HybridDictionary keyed by attribute name, beside a static table that maps the same
 * names to wire attribute descriptors. Typed getters read that dictionary and fall back to
 * NullValues.GetDefault for the field's type when a key is missing. Extension and the string
 * indexer first ask the instance's CodecLazyParser to decode a still-raw attribute, so values can
 * be filled in on first read. Every constructor chains to the parameterless one, which creates the
 * lazy parser that those reads depend on.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	
	/// <summary>
	/// Hold request whose fields live in the properties dictionary; the interfaces it implements
	/// expose that dictionary, the attribute table and hooks for endpoint, protocol id and
	/// reference id.
	/// </summary>
	[Serializable]
	internal sealed class RequestHoldData: RequestHold, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// Shared by all instances and filled once in the static constructor; keys match the keys
        /// used in properties and the names accepted by the indexer.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Built in the parameterless constructor with this instance, so every other constructor
        /// must chain through it before any getter or indexer touches the parser.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

	    /// <summary>
	    /// Passes the enum type and raw integer straight to InteractionServerEnumDescription and
	    /// returns its text unchanged.
	    /// </summary>
	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }				

	    /// <summary>
	    /// HybridDictionary compares keys case-sensitively by default, so "interactionid" and
	    /// "InteractionId" are different entries; a missing key reads back as null.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();
		
		ArrayList packagers;
		/// <summary>
        /// Constructor of RequestHold
		/// </summary>
		public RequestHoldData(): base()
		{
            // Runs after the base constructor, so the parser is ready before any field assignment
            // in the chained constructors below.
            lazyParser = new CodecLazyParser(this);
		}
				
		public RequestHoldData(int proxyClientId, 
                             string interactionId, 
                             KeyValueCollection extension, 
                             ReasonInfo reason): this()
		{
			// Stores every argument as given, including null for extension or reason; once a key
			// is present, the Extension getter skips the lazy parse and returns that stored null.
			properties["ProxyClientId"] = proxyClientId;
			properties["InteractionId"] = interactionId;
			properties["Extension"] = extension;
			properties["Reason"] = reason;
		}

        /// <summary>
        /// Runs once per class, before first use, and fills the table shared by all instances.
        /// </summary>
        static RequestHoldData()
        {
            attrsInfo = new Hashtable();
										
            // Each descriptor pairs the CLR type with a wire name, an id string and flags; the
            // keys must stay spelled exactly as the property and indexer keys, or lookups by name
            // will not line up.
            attrsInfo["ReferenceId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["InteractionId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), "attr_itx_id", "3", false, false, true, false);
            // Extension alone uses CodecAttributeInfo with KeyValueCodec, because its value is a
            // key-value collection rather than a scalar.
            attrsInfo["Extension"]  = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo< Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec >(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            // Reason uses the shorter constructor and an empty id string, unlike the other
            // entries.
            attrsInfo["Reason"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo), "Reason", "", false, true);
        }

		/// <summary>
		/// Sets only InteractionId; ProxyClientId and ReferenceId then read as the Int32 default,
		/// and Extension and Reason as the default for their types.
		/// </summary>
		public RequestHoldData(string interactionId): this()
		{
												properties["InteractionId"] = interactionId;
											}
			

		#region Public Properties
		
		/// <summary>
        /// Reference Id
        /// </summary>
		public override System.Int32 ReferenceId
		{
			get
			{
				// Contains is checked first so an unset field returns the type default instead of
				// failing the unboxing cast on null; a stored value that is not an Int32 throws
				// InvalidCastException.
				return (properties.Contains("ReferenceId")
					? (System.Int32) properties["ReferenceId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ReferenceId"] = value; }
		}
								
		/// <summary>
        /// A unique ProxyClientId
        /// </summary>
		public override System.Int32 ProxyClientId
		{
			get
			{
				return (properties.Contains("ProxyClientId")
					? (System.Int32) properties["ProxyClientId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ProxyClientId"] = value; }
		}
								
		/// <summary>
        /// Interaction ID
        /// </summary>
		public override System.String InteractionId
		{
			get
			{
				return (properties.Contains("InteractionId")
					? (System.String) properties["InteractionId"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String)) as System.String
				);
			}
			set { properties["InteractionId"] = value; }
		}
								
		/// <summary>
        /// Extension
        /// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				// Both conditions are needed: decode only when the parser still holds raw data for
				// Extension and nothing has been stored yet, so a value assigned by the setter or
				// constructor is never overwritten by a parse.
				if( lazyParser.HasAttribute( "Extension" ) && !properties.Contains( "Extension" ) )
					lazyParser.Parse( "Extension" );	

				// If the parse stored a value under "Extension" it is returned here; otherwise the
				// getter falls back to the default for KeyValueCollection.
				return (properties.Contains("Extension")
					? (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extension"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)) as Torravan.Platform.Commons.Collections.KeyValueCollection
				);
			}
			set { properties["Extension"] = value; }
		}
								
		public override global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo Reason
		{
			get
			{
				// Unlike Extension, Reason never consults the lazy parser in this getter; only the
				// string indexer can trigger a parse for it.
				return (properties.Contains("Reason")
					? (global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo) properties["Reason"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo)) as global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo
				);
			}
			set { properties["Reason"] = value; }
		}
		
		
		
		/// <summary>
		/// Returns the live dictionary, so a caller's changes appear in every getter with no type
		/// check.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region Implementation of IEndpointSupport

		/// <summary>
		/// Explicit implementation: reads go through the inherited Endpoint property, while writes
		/// assign the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			set { this.end_point = value; }
		}


		#endregion
		#endregion

		#region Implementation of IProtocolDescriptionsSupport

		/// <summary>
		/// Stores the description in the inherited protocolDescr field.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region Implementation of IUpdatableProtocolId

		/// <summary>
		/// Overwrites the inherited protId field with the given number.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region Implementation of ICustomEncoder

		public IList CustomPackagers { get { return packagers; } }

		#endregion

		#region Implementation of IReferenceable

		/// <summary>
		/// Returns null when ReferenceId was never stored, so callers can tell an unset id from an
		/// explicit 0; otherwise the boxed Int32 from the getter.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// A null reference is ignored and leaves any existing id unchanged; a boxed Int32 such as
		/// 42 becomes ReferenceId 42, while any other boxed type such as a long throws
		/// InvalidCastException on unboxing.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (Int32)reference;
		}

		#endregion
		
		#region Public Indexers
		/// <summary>
		/// Generic access by attribute name, shared by code that handles fields by name rather than
		/// by typed property.
		/// </summary>
		public override object this[string name]
		{
			get
			{
							// A value already stored wins and no parse happens, even when that
							// stored value is null.
							if ( properties.Contains( name ) )
				return properties[ name ];

				// Parses only names the parser reports as pending; for an unknown name nothing
				// happens and the next line yields null.
				if ( lazyParser.HasAttribute( name ) )
					lazyParser.Parse( name );

				return properties[ name ];
			}
			set
			{
															// Each recognised name is cast to its field type
															// before storing, so a wrong type throws
															// InvalidCastException and null for an Int32 field
															// throws NullReferenceException; string.Compare here
															// is case-sensitive.
															if (string.Compare(name, "ReferenceId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "ProxyClientId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "InteractionId") == 0) { properties[name] = (System.String)value; return;}
															// Any name not matched above, Reason included, falls
															// through and is ignored without storing anything or
															// raising an error.
															if (string.Compare(name, "Extension") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
														}

		}
		#endregion

		#region Public Methods
			
		/// <summary>
		/// True when the field is stored or still waiting in the parser; for example, a received
		/// message whose Extension has not yet been read answers true while properties lacks the
		/// key.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Formatting is done entirely by ToStringHelper, which gets this instance and the hide and
		/// truncate flags.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

    }

	/// <summary>
	/// Resume request with the same field set, attribute table and access rules as the hold
	/// request; only the base class and name differ.
	/// </summary>
	[Serializable]
	internal sealed class RequestResumeData: RequestResume, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        private static readonly Hashtable attrsInfo;

        private readonly CodecLazyParser lazyParser;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }				

	    /// <summary>
	    /// Same keyed storage as the hold request: case-sensitive keys, null for a missing key.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();
		
		ArrayList packagers;
		/// <summary>
        /// Constructor of RequestResume
		/// </summary>
		public RequestResumeData(): base()
		{
            // Creates the parser before the chained constructors assign fields, so every later
            // read can consult it.
            lazyParser = new CodecLazyParser(this);
		}
				
		/// <summary>
		/// Stores all four arguments, null ones included, so a null extension stays null instead of
		/// being lazily parsed.
		/// </summary>
		public RequestResumeData(int proxyClientId, 
                             string interactionId, 
                             KeyValueCollection extension, 
                             ReasonInfo reason): this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["InteractionId"] = interactionId;
			properties["Extension"] = extension;
			properties["Reason"] = reason;
		}

        /// <summary>
        /// Builds this class's own table, identical in keys and descriptors to the hold request's
        /// table.
        /// </summary>
        static RequestResumeData()
        {
            attrsInfo = new Hashtable();
										
            attrsInfo["ReferenceId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["InteractionId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), "attr_itx_id", "3", false, false, true, false);
            attrsInfo["Extension"]  = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo< Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec >(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            // Reason again carries an empty id string and the shorter descriptor constructor.
            attrsInfo["Reason"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo), "Reason", "", false, true);
        }

		/// <summary>
		/// Only InteractionId is set; the remaining fields read as type defaults until assigned.
		/// </summary>
		public RequestResumeData(string interactionId): this()
		{
												properties["InteractionId"] = interactionId;
											}
			

		#region Public Properties
		
		/// <summary>
        /// Reference Id
        /// </summary>
		public override System.Int32 ReferenceId
		{
			get
			{
				return (properties.Contains("ReferenceId")
					? (System.Int32) properties["ReferenceId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ReferenceId"] = value; }
		}
								
		/// <summary>
        /// A unique ProxyClientId
        /// </summary>
		public override System.Int32 ProxyClientId
		{
			get
			{
				return (properties.Contains("ProxyClientId")
					? (System.Int32) properties["ProxyClientId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ProxyClientId"] = value; }
		}
								
		/// <summary>
        /// Interaction ID
        /// </summary>
		public override System.String InteractionId
		{
			get
			{
				return (properties.Contains("InteractionId")
					? (System.String) properties["InteractionId"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String)) as System.String
				);
			}
			set { properties["InteractionId"] = value; }
		}
								
		/// <summary>
        /// Extension
        /// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				// Decodes Extension on first read only when raw data is pending and no value is
				// stored yet.
				if( lazyParser.HasAttribute( "Extension" ) && !properties.Contains( "Extension" ) )
					lazyParser.Parse( "Extension" );	

				return (properties.Contains("Extension")
					? (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extension"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)) as Torravan.Platform.Commons.Collections.KeyValueCollection
				);
			}
			set { properties["Extension"] = value; }
		}
								
		public override global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo Reason
		{
			get
			{
				return (properties.Contains("Reason")
					? (global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo) properties["Reason"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo)) as global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo
				);
			}
			set { properties["Reason"] = value; }
		}
		
		
		
		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region Implementation of IEndpointSupport

		/// <summary>
		/// Getter and setter reach the same endpoint through different inherited members: the
		/// Endpoint property and the end_point field.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			set { this.end_point = value; }
		}


		#endregion
		#endregion

		#region Implementation of IProtocolDescriptionsSupport

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region Implementation of IUpdatableProtocolId

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region Implementation of ICustomEncoder

		public IList CustomPackagers { get { return packagers; } }

		#endregion

		#region Implementation of IReferenceable

		/// <summary>
		/// Null means no ReferenceId was ever stored; a stored 0 comes back as boxed 0, not null.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// Ignores null; otherwise unboxes to Int32 and stores it through the ReferenceId setter.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (Int32)reference;
		}

		#endregion
		
		#region Public Indexers
		/// <summary>
		/// Stored values are returned as is; otherwise a pending raw attribute is parsed before the
		/// final lookup, which gives null when nothing was produced.
		/// </summary>
		public override object this[string name]
		{
			get
			{
							if ( properties.Contains( name ) )
				return properties[ name ];

				if ( lazyParser.HasAttribute( name ) )
					lazyParser.Parse( name );

				return properties[ name ];
			}
			set
			{
															// Casts to the field type before storing; names
															// beyond the four checked, Reason included, are
															// dropped silently.
															if (string.Compare(name, "ReferenceId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "ProxyClientId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "InteractionId") == 0) { properties[name] = (System.String)value; return;}
															if (string.Compare(name, "Extension") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
														}

		}
		#endregion

		#region Public Methods
			
		/// <summary>
		/// Reports a field as present whether it is already decoded or still raw in the parser.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

    }

	/// <summary>
	/// Find-interactions request carrying tenant, search condition, sort order, result limit and an
	/// ids-only flag besides the common fields; it is the only one of the three whose constructor
	/// presets values.
	/// </summary>
	[Serializable]
	internal sealed class RequestFindInteractionsData: RequestFindInteractions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        private static readonly Hashtable attrsInfo;

        private readonly CodecLazyParser lazyParser;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }				

	    /// <summary>
	    /// Keys here include TenantId, Condition, Order, FindMaxInteractions and FindIdsOnly in
	    /// addition to the shared names.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();
		
		ArrayList packagers;
		/// <summary>
        /// Constructor of RequestFindInteractions
		/// </summary>
		public RequestFindInteractionsData(): base()
		{
            // Parser creation comes first so the preset values below land in a fully built
            // instance.
            lazyParser = new CodecLazyParser(this);
					// Presets a limit of 1, so a request built with no arguments asks for at most
					// one interaction unless FindMaxInteractions is changed.
					properties["FindMaxInteractions"] = 1;
					// Presets the ids-only flag to 0; because both keys are now present, their
					// getters never reach NullValues.GetDefault and Contains reports them as set.
					properties["FindIdsOnly"] = 0;
				}
				
		/// <summary>
		/// Runs the parameterless constructor first, then overwrites both presets with the passed
		/// values; for example findMaxInteractions 50 replaces the preset 1.
		/// </summary>
		public RequestFindInteractionsData(int tenantId, 
                             int proxyClientId, 
                             KeyValueCollection extension, 
                             string condition, 
                             string order, 
                             int findMaxInteractions, 
                             int findIdsOnly, 
                             ReasonInfo reason): this()
		{
			// All eight values are stored as passed, so null strings or collections count as
			// present keys.
			properties["TenantId"] = tenantId;
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["Condition"] = condition;
			properties["Order"] = order;
			properties["FindMaxInteractions"] = findMaxInteractions;
			properties["FindIdsOnly"] = findIdsOnly;
			properties["Reason"] = reason;
		}

        /// <summary>
        /// Adds tenant, condition, order and the two search fields to the shared ReferenceId,
        /// ProxyClientId, Extension and Reason entries.
        /// </summary>
        static RequestFindInteractionsData()
        {
            attrsInfo = new Hashtable();
										
            attrsInfo["ReferenceId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["TenantId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_tenant_id", "12", false, false, true, false);
            attrsInfo["ProxyClientId"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["Extension"]  = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo< Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec >(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["Condition"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), "attr_condition", "64", false, false, true, false);
            attrsInfo["Order"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), "attr_order", "66", false, false, true, false);
            // The two search-control fields are plain Int32 attributes like the ids, so their
            // stored values must be boxed Int32 to satisfy the getters' casts.
            attrsInfo["FindMaxInteractions"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_find_max_interactions", "148", false, false, true, false);
            attrsInfo["FindIdsOnly"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "attr_find_ids_only", "149", false, false, true, false);
            attrsInfo["Reason"]  = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo), "Reason", "", false, true);
        }

		/// <summary>
		/// Sets TenantId only; FindMaxInteractions stays at the preset 1 and FindIdsOnly at 0 from
		/// the chained constructor.
		/// </summary>
		public RequestFindInteractionsData(int tenantId): this()
		{
															properties["TenantId"] = tenantId;
														}
			

		#region Public Properties
		
		/// <summary>
        /// Reference Id
        /// </summary>
		public override System.Int32 ReferenceId
		{
			get
			{
				return (properties.Contains("ReferenceId")
					? (System.Int32) properties["ReferenceId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ReferenceId"] = value; }
		}
								
		/// <summary>
        /// The tenant unique DBID
        /// </summary>
		public override System.Int32 TenantId
		{
			get
			{
				return (properties.Contains("TenantId")
					? (System.Int32) properties["TenantId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["TenantId"] = value; }
		}
								
		/// <summary>
        /// A unique ProxyClientId
        /// </summary>
		public override System.Int32 ProxyClientId
		{
			get
			{
				return (properties.Contains("ProxyClientId")
					? (System.Int32) properties["ProxyClientId"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["ProxyClientId"] = value; }
		}
								
		/// <summary>
        /// Extension
        /// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				if( lazyParser.HasAttribute( "Extension" ) && !properties.Contains( "Extension" ) )
					lazyParser.Parse( "Extension" );	

				return (properties.Contains("Extension")
					? (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extension"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)) as Torravan.Platform.Commons.Collections.KeyValueCollection
				);
			}
			set { properties["Extension"] = value; }
		}
								
		/// <summary>
        /// Interaction search condition
        /// </summary>
		public override System.String Condition
		{
			get
			{
				return (properties.Contains("Condition")
					? (System.String) properties["Condition"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String)) as System.String
				);
			}
			set { properties["Condition"] = value; }
		}
								
		/// <summary>
        /// Interaction search order
        /// </summary>
		public override System.String Order
		{
			get
			{
				return (properties.Contains("Order")
					? (System.String) properties["Order"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String)) as System.String
				);
			}
			set { properties["Order"] = value; }
		}
								
		/// <summary>
        /// Interaction search candidates
        /// </summary>
		public override System.Int32 FindMaxInteractions
		{
			get
			{
				// Reads 1 on a fresh instance because of the constructor preset, not the type
				// default.
				return (properties.Contains("FindMaxInteractions")
					? (System.Int32) properties["FindMaxInteractions"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["FindMaxInteractions"] = value; }
		}
								
		/// <summary>
        /// Flag to request only interaction ids
        /// </summary>
		public override System.Int32 FindIdsOnly
		{
			get
			{
				// Reads 0 on a fresh instance from the constructor preset; any Int32 assigned
				// through the setter or indexer is stored unchanged.
				return (properties.Contains("FindIdsOnly")
					? (System.Int32) properties["FindIdsOnly"]
					: (System.Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32))
				);
			}
			set { properties["FindIdsOnly"] = value; }
		}
								
		public override global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo Reason
		{
			get
			{
				return (properties.Contains("Reason")
					? (global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo) properties["Reason"]
					: Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo)) as global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.ReasonInfo
				);
			}
			set { properties["Reason"] = value; }
		}
		
		
		
		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region Implementation of IEndpointSupport

		/// <summary>
		/// Writes bypass the Endpoint property and set the inherited end_point field; reads use the
		/// property.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			set { this.end_point = value; }
		}


		#endregion
		#endregion

		#region Implementation of IProtocolDescriptionsSupport

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region Implementation of IUpdatableProtocolId

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region Implementation of ICustomEncoder

		public IList CustomPackagers { get { return packagers; } }

		#endregion

		#region Implementation of IReferenceable

		/// <summary>
		/// Returns null only when ReferenceId is absent from properties; presets never add that
		/// key.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// A null argument leaves ReferenceId untouched; a non-Int32 box throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (Int32)reference;
		}

		#endregion
		
		#region Public Indexers
		/// <summary>
		/// Condition, Order and the other fields are reachable by name; lookup falls back to a lazy
		/// parse, then to null.
		/// </summary>
		public override object this[string name]
		{
			get
			{
							if ( properties.Contains( name ) )
				return properties[ name ];

				if ( lazyParser.HasAttribute( name ) )
					lazyParser.Parse( name );

				return properties[ name ];
			}
			set
			{
															// Names are checked in declaration order and the
															// first match stores and returns; each cast enforces
															// the field type before the value is stored.
															if (string.Compare(name, "ReferenceId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "TenantId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "ProxyClientId") == 0) { properties[name] = (System.Int32)value; return;}
															if (string.Compare(name, "Extension") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
															if (string.Compare(name, "Condition") == 0) { properties[name] = (System.String)value; return;}
															if (string.Compare(name, "Order") == 0) { properties[name] = (System.String)value; return;}
															if (string.Compare(name, "FindMaxInteractions") == 0) { properties[name] = (System.Int32)value; return;}
															// Unmatched names, including Reason, are ignored and
															// leave properties unchanged.
															if (string.Compare(name, "FindIdsOnly") == 0) { properties[name] = (System.Int32)value; return;}
														}

		}
		#endregion

		#region Public Methods
			
		/// <summary>
		/// FindMaxInteractions and FindIdsOnly always count as present because the constructor
		/// stores them.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Delegates formatting, with the hide and truncate flags, to the shared helper.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

    }

}
