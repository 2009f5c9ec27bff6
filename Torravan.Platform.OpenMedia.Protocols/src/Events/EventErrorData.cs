/*
 * Error reply message that keeps its fields in a per-instance dictionary keyed by property name,
 * described by a static attribute table. It has three constructors: an empty one, one that takes
 * the full field set, and one that takes only an error code. All of them chain to the
 * parameterless one, which creates the lazy parser. The int and string properties read straight
 * from the dictionary and fall back to NullValues.GetDefault, while Extension is parsed on first
 * read through CodecLazyParser. The indexer and Contains offer the same data by name, and
 * RetrieveReference/UpdateReference treat ReferenceId as an optional object.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// This event informs that corresponding client's request was not successful
	/// and describes the error.
	/// </summary>	
	[Serializable]
	internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and returned by AttrsInfo; it lists five
		/// properties, each with its CLR type, and ReferenceId is included though no constructor
		/// sets it.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
		    get { return lazyParser; }
		}

	    /// <summary>
	    /// Returns description of enum.
	    /// </summary>
	    /// <param name="enumType">The type of enum.</param>
	    /// <param name="val">The value of element of enum.</param>
	    /// <returns>The description string.</returns>
	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }

	    /// <summary>
	    /// Holds every field value; an absent key means "not set or not yet parsed", which getters,
	    /// Contains and RetrieveReference rely on.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventErrorData"/> class.
		/// </summary>
		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventErrorData"/> class.
		/// </summary>
		public EventErrorData(int proxyClientId, KeyValueCollection extension, int errorCode, string errorDescription) : this()
		{
			// Every argument is stored even when null, so a null extension or errorDescription
			// still makes Contains true for that name, and the Extension getter then skips the
			// lazy parser.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["ErrorCode"] = errorCode;
			properties["ErrorDescription"] = errorDescription;
		}

		static EventErrorData()
		{
		    attrsInfo = new Hashtable();
		    attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
		    attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
		    attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
		    attrsInfo["ErrorCode"] = new AttributeInfo(typeof (int), "attr_error_code", "32", false, false, true, false);
		    attrsInfo["ErrorDescription"] = new AttributeInfo(typeof (string), "attr_error_desc", "33", false, false, true, false);
		}
		
		/// <summary> 
        /// Initializes a new instance of the <see cref="EventErrorData"/> class with 
        /// mandatory parameters.
		/// </summary>
        public EventErrorData(int errorCode)
            : this()
        {
            // Only ErrorCode is stored; the other getters return NullValues defaults until the
            // fields are assigned or parsed.
            properties["ErrorCode"] = errorCode;
        }

        // ID assigned to this request by its originator.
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

			set => properties["ReferenceId"] = value;
		}

		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
                    
				return (int)NullValues.GetDefault(typeof(int)); 
			}

			set => properties["ProxyClientId"] = value;
		}

		public override KeyValueCollection Extension
        {
			get
			{
				// Parse runs only while the parser still has the attribute and no value was
				// stored, so an assigned Extension wins over wire data; the following Contains
				// check expects Parse to have filled properties.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) 
				{
					lazyParser.Parse("Extension");
				}
                
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
                    
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}

			set => properties["Extension"] = value;
		}

        // The error code.
		public override int ErrorCode
        {
			get
			{
				if (properties.Contains("ErrorCode"))
                {
					return (int)properties["ErrorCode"];
                }
                    
				return (int)NullValues.GetDefault(typeof(int)); 
			}

			set => properties["ErrorCode"] = value;
		}

		public override string ErrorDescription
        {
			get
			{
				if (properties.Contains("ErrorDescription"))
                {
					return (string)properties["ErrorDescription"];
                }
                    
				// An absent description yields whatever NullValues gives for string, not an empty
				// dictionary lookup.
				return (string)NullValues.GetDefault(typeof(string)); 
			}

			set => properties["ErrorDescription"] = value;
		}

		public IDictionary Properties => properties;

		public IDictionary AttrsInfo => attrsInfo;

		Endpoint IEndpointSupport.Endpoint
		{
			get => base.Endpoint;
		    // The getter reads base.Endpoint while the setter writes the inherited end_point
		    // field.
		    set => end_point = value;
		}

		public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        // List of custom packager objects
        private System.Collections.ArrayList packagers;
        public IList CustomPackagers => packagers;
        

        /// <summary>
        /// Retrieves reference for stored message
        /// </summary>
        public object RetrieveReference()
        {
            // Returning null here, instead of 0 from the ReferenceId getter, lets callers
            // distinguish an unset reference from a real 0.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }        

		public void UpdateReference(object reference)
		{
			// Null is ignored; any other object must be a boxed int or the cast throws
			// InvalidCastException.
			if (reference == null)
			{
                return;
			}
            ReferenceId = (int)reference;
		}

        public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				
				// If neither the dictionary nor the parser knows the name, properties[name] on a
				// HybridDictionary yields null rather than throwing.
				if (lazyParser.HasAttribute(name)) 
				{
					lazyParser.Parse(name); 
				}
				
				return properties[name];
			}
			
			set
			{
				// Case-sensitive matching; an unlisted name is dropped without error. The int
				// casts unbox, so passing a boxed long such as 7L throws InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				// A null description passes the string cast and is stored as null, which still
				// makes Contains("ErrorDescription") true.
				if (string.Compare(name, "ErrorDescription") == 0)
				{
					properties[name] = (string)value;
				}
			}
		}
		
		public override bool Contains(string name)
		{
			// Counts both stored values and attributes the lazy parser has not yet materialised.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
