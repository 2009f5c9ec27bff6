/*
 * Keeps a create-object request's values in a per-instance dictionary keyed by property name,
 * backed by a static table that gives each key its type, attribute name and codec. ConfObject and
 * Parameters are decoded by the CodecLazyParser only when a getter finds them missing from the
 * dictionary. The IReferenceable methods read and write ReferenceId, and the protocol setters
 * write fields of the RequestCreateObject base.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
	/// <summary>
	/// A key that was never set or parsed is absent from properties, and the typed getters then
	/// return NullValues.GetDefault for the property type rather than throw.
	/// </summary>
	[Serializable]
	internal sealed class RequestCreateObjectData :	RequestCreateObject, IDataSupport, IEndpointSupport,
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{   
		public CodecLazyParser LazyParser { get { return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

        private static readonly Hashtable attrsInfo;
		private readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		
		/// <summary>
		/// The other constructors chain here through this(), so lazyParser exists before any value
		/// is stored.
		/// </summary>
		public RequestCreateObjectData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestCreateObjectData(Int32 objectType,
			XDocument confObject,
			KeyValueCollection parameters):this()
		{
			properties["ObjectType"] = objectType;
			properties["ConfObject"] = confObject;
			properties["Parameters"] = parameters;
		}
		
		static RequestCreateObjectData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property key with its CLR type, an attribute name and an
			// identifier string; CodecAttributeInfo also names the codec type used for that value.
			attrsInfo["ReferenceId"] = new AttributeInfo(
				typeof(Int32),
				"IATRCFG_REQUESTID",
				"2",
				false, false, true, false);
                
			attrsInfo["ObjectType"] = new AttributeInfo(
				typeof(Int32),
				"IATRCFG_OBJECTTYPE",
				"10",
				false, false, true, false);
                
			attrsInfo["ConfObject"] = new CodecAttributeInfo<XDocumentCodecV7>(
				typeof(XDocument),
				"SATRCFG_OBJECT",
				"9",
				false, false, true, false);
                
			attrsInfo["Parameters"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),
				"BATRCFG_PARAMS",
				"62",
				false, false, true, false);
                
		}

		/// <summary>
		/// Leaves Parameters unset, so its getter falls back to the lazy parser or to the
		/// NullValues default.
		/// </summary>
		public RequestCreateObjectData(Int32 objectType, XDocument confObject)
			:this()
		{
			properties["ObjectType"] = objectType;
			properties["ConfObject"] = confObject;
		}


		/// <summary>
		/// Reads only the dictionary and, unlike ConfObject and Parameters, never asks the lazy
		/// parser.
		/// </summary>
		public override Int32 ReferenceId
		{
			get 
			{
				if (properties.Contains("ReferenceId"))
				{
					return (Int32)properties["ReferenceId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
				properties["ReferenceId"] = value;
			}
		}
        
		public override Int32 ObjectType
		{
			get 
			{
				if (properties.Contains("ObjectType"))
				{
					return (Int32)properties["ObjectType"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
				properties["ObjectType"] = value;
			}
		}
        
		public override XDocument ConfObject
		{
			get 
			{
				// Parses at most once per key, because a stored value skips the parser; the next
				// check reads whatever Parse stored and otherwise falls back to the default.
				if (lazyParser.HasAttribute("ConfObject") && !properties.Contains("ConfObject"))
				{
					lazyParser.Parse("ConfObject");
				}
				if (properties.Contains("ConfObject"))
				{
					return (XDocument)properties["ConfObject"];
				}
				return (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set 
			{
				properties["ConfObject"] = value;
			}
		}
        
		public override KeyValueCollection Parameters
		{
			get 
			{
				if (lazyParser.HasAttribute("Parameters") && !properties.Contains("Parameters"))
				{
					lazyParser.Parse("Parameters");
				}
				if (properties.Contains("Parameters"))
				{
					return (KeyValueCollection)properties["Parameters"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Parameters"] = value;
			}
		}
		
		public IDictionary Properties { get { return properties; } }
		
		public IDictionary AttrsInfo { get { return attrsInfo; } }
	      
		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { base.end_point = value; } }
	      
		public void SetProtocolDescription(ProtocolDescription pd) 
		{
			base.protocolDescr = pd;
		}
		   
		public void SetProtocolId(int prot_id) 
		{
			base.protId = prot_id;
		}
	                          
	    /// <summary>
	    /// Built on first read and then reused, so it starts with one XDocumentCodecV7 and keeps
	    /// anything a caller adds.
	    /// </summary>
	    public IList CustomPackagers 
	    { 
	        get 
	        {
	            if (packagers == null) 
	            {
			        packagers = new ArrayList();
                    packagers.Add(new XDocumentCodecV7());
	            }
		        return packagers;            
	        } 
	    } 
		
		/// <summary>
		/// Returns null when ReferenceId was never set, a case the ReferenceId getter hides behind
		/// its default; after UpdateReference(7) this returns a boxed 7.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		/// <summary>
		/// A null reference leaves any earlier ReferenceId in place; a non-int value makes the
		/// unboxing cast throw InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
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
				// A stored value wins; otherwise the attribute is parsed if the parser has it and
				// the dictionary is read again, which gives null for a name that is neither stored
				// nor parsed.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set 
			{
				// Only the four known names are stored, each cast to its property type so a wrong
				// type throws; any other name is dropped without error.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "ObjectType") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "ConfObject") == 0)
				{
					properties[name] = (XDocument)value;
					return;
				}
				if (string.Compare(name, "Parameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		/// <summary>
		/// Does not trigger parsing, so true may mean the value is still undecoded.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
