/*
 * Keeps the ten fields of an operation context in one name-keyed dictionary. The typed property
 * overrides, the string indexer and the IDataSupport members all share that dictionary. Getters
 * return the stored value, or NullValues.GetDefault for the field's type when the name is absent.
 * UserData, Extensions and the indexer first let the CodecLazyParser bound to this instance parse
 * an attribute that is still pending, then read the dictionary again. A static attrsInfo table
 * lists each field with its type and is exposed through AttrsInfo.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer
{
	[Serializable]
	internal sealed class OperationContextData : OperationContext, IDataSupport
	{
		/// <summary>
		/// Returns the parser built in the default constructor; the field is readonly, so it is the
		/// same instance for the object's whole life.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get 
			{
				return lazyParser;
			}
		}
	
	
		private readonly CodecLazyParser lazyParser;
	
		/// <summary>
		/// Resolves an enum value's text through RoutingServerEnumDescription; val is the raw
		/// integer, for example a CallType cast to int.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return RoutingServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Backing store for every field. A key stored with a null value still counts as set, so
		/// Contains is true and the typed getter returns that null instead of the type default.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private ArrayList packagers;
		
	
		/// <summary>
		/// Shared by all instances and filled once in the static constructor; its keys are the same
		/// names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
	
		public OperationContextData()
		{
			// The parameterized constructor chains here, so the parser exists before any value is
			// stored, and every getter, the indexer and Contains can call it.
			lazyParser = new CodecLazyParser(this);
		}
		
	
		/// <summary>
		/// Stores all ten arguments, nulls included. For example, passing aNI = null makes
		/// Contains("ANI") true and ANI return null rather than the string default.
		/// </summary>
		public OperationContextData(CallType callType, string thisQueue, string thisLocation, string otherDN, string aNI, string dNIS, string cED, string mediaType, KeyValueCollection userData, KeyValueCollection extensions)
			: this()
		{
			properties["CallType"] = callType;
			properties["ThisQueue"] = thisQueue;
			properties["ThisLocation"] = thisLocation;
			properties["OtherDN"] = otherDN;
			properties["ANI"] = aNI;
			properties["DNIS"] = dNIS;
			properties["CED"] = cED;
			properties["MediaType"] = mediaType;
			properties["UserData"] = userData;
			properties["Extensions"] = extensions;
		}
		
		static OperationContextData()
		{
			// Each entry holds a type, two names and four flags. The two collection fields use
			// CodecAttributeInfo with KeyValueCodec, while the eight scalar fields use plain
			// AttributeInfo.
			attrsInfo = new Hashtable();
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "CallType", "CallType", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "ThisQueue", "ThisQueue", false, false, true, false);
			attrsInfo["ThisLocation"] = new AttributeInfo(typeof(string), "ThisLocation", "ThisLocation", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "OtherDN", "OtherDN", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string), "ANI", "ANI", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "DNIS", "DNIS", false, false, true, false);
			attrsInfo["CED"] = new AttributeInfo(typeof(string), "CED", "CED", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(string), "MediaType", "MediaType", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "UserData", "UserData", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "Extensions", "Extensions", false, false, true, false);
		}
	
	
		/// <summary>
		/// Like every scalar getter here, it reads only the dictionary and never asks the lazy
		/// parser. A pending CallType therefore reads as the enum default until something parses
		/// it, for example a read through the indexer.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType")) 
				{
					return (CallType) properties["CallType"];
				}
				return (CallType) NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}
	
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue")) 
				{
					return (string) properties["ThisQueue"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}
	
		public override string ThisLocation
		{
			get
			{
				if (properties.Contains("ThisLocation")) 
				{
					return (string) properties["ThisLocation"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisLocation"] = value;
			}
		}
	
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN")) 
				{
					return (string) properties["OtherDN"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
	
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI")) 
				{
					return (string) properties["ANI"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ANI"] = value;
			}
		}
	
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS")) 
				{
					return (string) properties["DNIS"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}
	
		public override string CED
		{
			get
			{
				if (properties.Contains("CED")) 
				{
					return (string) properties["CED"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CED"] = value;
			}
		}
	
		public override string MediaType
		{
			get
			{
				if (properties.Contains("MediaType")) 
				{
					return (string) properties["MediaType"];
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}
	
		public override KeyValueCollection UserData
		{
			get
			{
				// Parses only when the value is pending and not yet stored, so a value set or
				// parsed earlier is not replaced by a second parse. The dictionary is then checked
				// again, so a value the parse stored is returned.
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData")) 
				{
					return (KeyValueCollection) properties["UserData"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
	
		public override KeyValueCollection Extensions
		{
			get
			{
				// Same lazy path as UserData, keyed on Extensions.
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions")) 
				{
					return (KeyValueCollection) properties["Extensions"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
	
		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it change what every getter
		/// and the indexer see.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the static table, so a change made through it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		public IList CustomPackagers
		{
			get 
			{
				return packagers;
			}
		}

		public override object this[string name]
		{
			get 
			{
			    // Stored values win. Otherwise a pending attribute is parsed and the dictionary
			    // read again. A name that is neither stored nor pending yields null rather than an
			    // exception, because HybridDictionary returns null for a missing key.
			    if(properties.Contains(name))
			        return properties[name];
			    if (lazyParser.HasAttribute(name))
			        lazyParser.Parse(name);
				return properties[name];
			}
			set 
			{
			    // Only the ten known names are stored, each cast to its field type. An unknown
			    // name is dropped silently, and so is a case variant such as "callType", because
			    // String.Compare here is case-sensitive. A wrongly typed value throws
			    // InvalidCastException, and a null for CallType throws because an enum cannot be
			    // unboxed from null.
			    if(0 == String.Compare(name,"CallType"))
			        properties[name] = (CallType)value;
			    else if(0 == String.Compare(name,"ThisQueue"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"ThisLocation"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"OtherDN"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"ANI"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"DNIS"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"CED"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"MediaType"))
			        properties[name] = (string)value;
			    else if(0 == String.Compare(name,"UserData"))
			        properties[name] = (KeyValueCollection)value;
			    else if(0 == String.Compare(name,"Extensions"))
			        properties[name] = (KeyValueCollection)value;
			}
		}


		/// <summary>
		/// Counts a pending, unparsed attribute as present, so this can be true while properties
		/// still lacks the key; reading that name through the indexer then parses it.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left to ToStringHelper, with hide and truncate passed through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
