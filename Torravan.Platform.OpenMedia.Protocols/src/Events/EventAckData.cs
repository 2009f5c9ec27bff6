/*
 * Acknowledgement message whose fields all live in one per-instance dictionary keyed by property
 * name, beside a static table that describes each attribute. Int properties read straight from
 * that dictionary and fall back to NullValues.GetDefault when a key is absent. The Extension
 * collection is parsed on first read through CodecLazyParser. The string indexer and Contains give
 * name-based access to the same store, and RetrieveReference/UpdateReference expose ReferenceId as
 * an object, with null meaning unset.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// This event acknowledges successful processing of a client's request that
	/// does not have a specific response event. 
	/// </summary>	
	[Serializable]
	internal sealed class EventAckData : EventAck, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by all instances, filled once by the static constructor and returned by
		/// AttrsInfo; each entry maps a property name to an AttributeInfo holding its CLR type.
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
	    /// Backing store for every field. A missing key means the field was never set or not yet
	    /// parsed, which is how the getters, Contains and RetrieveReference tell "unset" apart from
	    /// a stored zero.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventAckData"/> class.
		/// </summary>
		public EventAckData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventAckData"/> class.
		/// </summary>
		public EventAckData(int proxyClientId, KeyValueCollection extension) : this()
		{
			// Both keys are stored even when extension is null, so Contains("Extension") is then
			// true and the Extension getter returns null without consulting the lazy parser.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
		}

		static EventAckData()
		{
		    attrsInfo = new Hashtable();
		    attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
		    attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
		    attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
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
				// Parses only when the parser still holds the attribute and the dictionary lacks
				// it, so a value assigned earlier is not overwritten and repeated reads parse
				// once; the check below relies on Parse having put the result into properties.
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

		public IDictionary Properties => properties;

		public IDictionary AttrsInfo => attrsInfo;

		Endpoint IEndpointSupport.Endpoint
		{
			get => base.Endpoint;
		    // Reads go through the base Endpoint property, while writes set the inherited
		    // end_point field directly.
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
            // Null rather than ReferenceId's default, so a caller can tell a never-set reference
            // from a stored 0.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }        

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceId unchanged; a non-null value that is not a boxed
			// int throws InvalidCastException at the cast below.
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
				
				// After parsing, falls through to properties[name]. HybridDictionary returns null
				// for a missing key, so an unknown name yields null instead of throwing.
				if (lazyParser.HasAttribute(name)) 
				{
					lazyParser.Parse(name); 
				}
				
				return properties[name];
			}
			
			set
			{
				// Names match case-sensitively and unlisted names are silently ignored. The casts
				// unbox, so a boxed long 5L for ReferenceId throws InvalidCastException and null
				// for an int field throws NullReferenceException.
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
				}
			}
		}
		
		public override bool Contains(string name)
		{
			// Also true for attributes still pending in the lazy parser, so this can return true
			// while properties has no entry yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
