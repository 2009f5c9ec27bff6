/*
 * Keeps a delete-object request's values in a per-instance dictionary keyed by property name, with
 * a static table giving each key's type, attribute name and codec. Only Parameters goes through
 * the CodecLazyParser; ReferenceId, ObjectType and Dbid are read straight from the dictionary.
 * ReferenceId is also reachable through IReferenceable, and the protocol and endpoint setters
 * write fields of the RequestDeleteObject base.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
	/// <summary>
	/// Typed getters return NullValues.GetDefault for their type whenever the key is absent, so an
	/// unset Dbid cannot be told from a stored default by the getter alone.
	/// </summary>
	[Serializable]
	internal sealed class RequestDeleteObjectData :	RequestDeleteObject, IDataSupport, IEndpointSupport,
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
		
		public RequestDeleteObjectData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// new RequestDeleteObjectData(5, 101, null) stores ObjectType 5, Dbid 101 and a null
		/// Parameters entry, so Contains("Parameters") is true while the getter returns null.
		/// </summary>
		public RequestDeleteObjectData(Int32 objectType,
			Int32 dbid,
			KeyValueCollection parameters):this()
		{
			properties["ObjectType"] = objectType;
			properties["Dbid"] = dbid;
			properties["Parameters"] = parameters;
		}
		
		static RequestDeleteObjectData()
		{
			// Runs once for the type; every instance and every AttrsInfo read share this one
			// Hashtable.
			attrsInfo = new Hashtable();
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
                
			// Dbid is a plain AttributeInfo with no codec, like the other Int32 entries.
			attrsInfo["Dbid"] = new AttributeInfo(
				typeof(Int32),
				"IATRCFG_DBID",
				"12",
				false, false, true, false);
                
			attrsInfo["Parameters"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),
				"BATRCFG_PARAMS",
				"62",
				false, false, true, false);
                
		}

		/// <summary>
		/// Leaves Parameters unset; it can still come from the lazy parser.
		/// </summary>
		public RequestDeleteObjectData(Int32 objectType, Int32 dbid)
			:this()
		{
			properties["ObjectType"] = objectType;
			properties["Dbid"] = dbid;
		}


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
        
		/// <summary>
		/// Like ReferenceId and ObjectType, reads only the dictionary and never consults the lazy
		/// parser.
		/// </summary>
		public override Int32 Dbid
		{
			get 
			{
				if (properties.Contains("Dbid"))
				{
					return (Int32)properties["Dbid"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
				properties["Dbid"] = value;
			}
		}
        
		public override KeyValueCollection Parameters
		{
			get 
			{
				// The parser is skipped once the key is stored, so repeated reads decode at most
				// once.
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
	    /// Created on first read and reused; unlike the create and update requests it starts empty.
	    /// </summary>
	    public IList CustomPackagers 
	    { 
	        get 
	        {
	            if (packagers == null) 
	            {
			        packagers = new ArrayList();
	            }
		        return packagers;            
	        } 
	    } 
		
		/// <summary>
		/// Separates an unset ReferenceId, reported as null, from one that was set; e.g. after
		/// UpdateReference(3) this returns a boxed 3.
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
		/// Null is ignored; a value that is not a boxed int throws InvalidCastException on the
		/// unboxing cast.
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
				// A name neither stored nor known to the parser yields null from the dictionary
				// lookup.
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
				// Names other than the four known keys are ignored; a value of the wrong type
				// throws on its cast.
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
				if (string.Compare(name, "Dbid") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "Parameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Checks without parsing.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
