/*
 * Carries the result of an interaction search: a proxy client id, the found interactions and
 * extension data as key-value collections, and a flag saying whether more results remain. Values
 * live in one name-keyed dictionary read by the typed properties and the string indexer. A static
 * table shared by all instances describes each attribute's type, wire name and id string.
 * Extension and Interactions are decoded on demand through the lazy parser when first read, while
 * the integer and boolean attributes are read straight from the dictionary with a NullValues
 * default when absent.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
	#region Standart methods for ExtendedRequest data container

	/// <summary>
	/// Auto-generated class that encapsulates EventInteractionsFound message data
	/// </summary>
	[Serializable]
	internal sealed class EventInteractionsFoundData: EventInteractionsFound, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auxiliary attributes
	
		/// <summary>
		/// Filled once by the static constructor and read through AttrsInfo; it has five entries,
		/// one per wire attribute, ReferenceId included.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		private readonly CodecLazyParser lazyParser;
	    private ArrayList packagers;
	    public CodecLazyParser LazyParser
	    {
	        get { return lazyParser; }
	    }
	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }
		#endregion

		#region Ctor(s)

		/// <summary>
		/// Empty ctor. Initialize all its attributes with default values.
		/// When using this ctor user is supposed to initialize required attributes manually before sending
		/// </summary>
		public EventInteractionsFoundData(): base()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Auto-generated ctor for ExtendedRequest data container.
		/// Initialize all fields with specified values.
		/// </summary>
		public EventInteractionsFoundData(System.Int32 proxyClientId, Torravan.Platform.Commons.Collections.KeyValueCollection extension, Torravan.Platform.Commons.Collections.KeyValueCollection interactions, System.Boolean haveMoreInteractions): this()
		{
			// All four arguments are stored even when null; ReferenceId is left unset, so
			// RetrieveReference returns null until UpdateReference or the property assigns one.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["Interactions"] = interactions;
			properties["HaveMoreInteractions"] = haveMoreInteractions;
		}

		#endregion

		#region Descriptions
	
		static EventInteractionsFoundData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Interactions and Extension are the two codec-backed entries, and their getters are
			// the only ones in this class that call the lazy parser.
			attrsInfo["Interactions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_itx_list", "31", false, false, true, false);
			attrsInfo["HaveMoreInteractions"] = new AttributeInfo(typeof(System.Boolean), "attr_have_more_interactions", "97", false, false, true, false);
		}

		/// <summary>
        /// Object representation of attribute ReferenceId (System.Int32, attr_ref_id, DefaultAttrsIDs.Attr_ref_id = 2)
		/// </summary>
		public override System.Int32 ReferenceId
		{ 
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}

				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute ProxyClientId (System.Int32, attr_prxy_client_id, DefaultAttrsIDs.Attr_prxy_client_id = 51)
		/// </summary>
		public override System.Int32 ProxyClientId
		{ 
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (System.Int32)properties["ProxyClientId"];
				}

				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			
			set
			{
				properties["ProxyClientId"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute Extension (Torravan.Platform.Commons.Collections.KeyValueCollection, attr_extension, DefaultAttrsIDs.Attr_extension = 89)
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension	
		{ 
			get
			{
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

				if(properties.Contains("Extension"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
				}

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			
			set
			{
				properties["Extension"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute Interactions (Torravan.Platform.Commons.Collections.KeyValueCollection, attr_itx_list, DefaultAttrsIDs.Attr_itx_list = 31)
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Interactions	
		{ 
			get
			{
				// If Parse stores the value, later reads find it and skip this step; a value
				// assigned by the setter or constructor suppresses parsing entirely.
				if(lazyParser.HasAttribute("Interactions") && !properties.Contains("Interactions"))
				{
					lazyParser.Parse("Interactions");
				}

				// Falls back to the NullValues default for KeyValueCollection when neither the
				// dictionary nor the parser supplied a value.
				if(properties.Contains("Interactions"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Interactions"];
				}

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			
			set
			{
				properties["Interactions"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute HaveMoreInteractions (System.Boolean, attr_have_more_interactions, DefaultAttrsIDs.Attr_have_more_interactions = 97)
		/// </summary>
		public override System.Boolean HaveMoreInteractions
		{ 
			get
			{
				// Read only from the dictionary; to tell an unset flag from a stored one, use
				// Contains.
				if(properties.Contains("HaveMoreInteractions"))
				{
					return (System.Boolean)properties["HaveMoreInteractions"];
				}

				return (System.Boolean)NullValues.GetDefault(typeof(System.Boolean));
			}
			
			set
			{
				properties["HaveMoreInteractions"] = value;
			}
		}
		#endregion

		#region IDataSupport Members
		
		/// <summary>
		/// Storage for object attributes
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		/// <summary>
		/// Exposes the live dictionary, so callers can add or remove entries without the indexer's
		/// type casts.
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

		#region IEndpointSupport Members

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			// Writes skip the inherited Endpoint property and set the inherited end_point field
			// directly.
			set { end_point = value; }

		}

		#endregion

		#region IProtocolDescriptionSupport Members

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
            get { return packagers; }
        }

		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Null means ReferenceId was never stored; otherwise the stored id is returned boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if (properties.Contains("ReferenceId"))
				return ReferenceId;
			else
				return null;
		}

		/// <summary>
		/// Ignores null so an absent reference cannot clear the id; any non-int object fails the
		/// unboxing cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}
		#endregion	

		#region Accessor to properties
		
		/// <summary>
		/// Lookup order is stored value, then a lazy parse of that name, then a second read.
		/// Example: this["Interactions"] with nothing stored but held by the parser calls
		/// Parse("Interactions") and returns whatever that stored; this["Foo"] returns null.
		/// </summary>
		public override object this[string name]
        {
			get
			{
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}
			
			set
			{
				// Each recognised name is cast to its declared type before storing, so
				// this["HaveMoreInteractions"] = "true" throws InvalidCastException instead of
				// storing a string; unrecognised names are dropped without storing.
				if (String.Compare(name, "ReferenceId" ) == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}  
		
				if (String.Compare(name, "ProxyClientId" ) == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}  
		
				if (String.Compare(name, "Extension" ) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}  
		
				if (String.Compare(name, "Interactions" ) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}  
		
				if (String.Compare(name, "HaveMoreInteractions" ) == 0)
				{
					properties[name] = (System.Boolean)value;
					return;
				}  
			}
		}
		
		/// <summary>
		/// Also true for names the parser can still decode, so it may report an attribute that
		/// Properties does not yet contain.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
        /// <summary>
        /// Delegates formatting to ToStringHelper, passing hide and truncate unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
	}

	#endregion
}
