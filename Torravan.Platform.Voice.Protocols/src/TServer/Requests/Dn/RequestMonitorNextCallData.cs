/*
 * Holds the fields of a request to monitor a next call, such as two DN strings, a
 * MonitorNextCallType value and two key-value collections, in a dictionary keyed by attribute
 * name, with a static per-type table describing each attribute. Each typed property reads its key
 * or falls back to NullValues.GetDefault for its type. Only Reasons and Extensions, and any name
 * read through the indexer, trigger CodecLazyParser.Parse when the attribute is still encoded and
 * not yet stored. The indexer setter accepts only the six known names, casting the value to the
 * matching type.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class RequestMonitorNextCallData : RequestMonitorNextCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static and shared: every instance reports this one table through AttrsInfo, filled once
		/// when the type is first used.
		/// </summary>
		private static readonly Hashtable attrsInfo;
	
		/// <summary>
		/// Created with this instance in the parameterless constructor, which every other
		/// constructor chains to.
		/// </summary>
		private readonly CodecLazyParser lazyParser;		
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}		
	
		/// <summary>
		/// Holds both values set by callers and values decoded by the lazy parser; a stored null
		/// still makes the key present.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	
		private System.Collections.ArrayList packagers;
	
		public RequestMonitorNextCallData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Every argument is stored, nulls included, so later getters read these directly and never
		/// consult the parser for Reasons or Extensions.
		/// </summary>
		public RequestMonitorNextCallData(string thisDN, string otherDN, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, KeyValueCollection reasons, KeyValueCollection extensions) : this()
		{
			
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["MonitorNextCallType"] = monitorNextCallType;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
	
		//constructor
		static RequestMonitorNextCallData()
		{
			attrsInfo = new Hashtable();
			
				attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			
				attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			
				attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
			
				// MonitorNextCallType is described by a plain AttributeInfo even though it is an
				// enum, unlike the two collections, which carry KeyValueCodec.
				attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			
				attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			
				attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			}
		
		/// <summary>
		/// Without Reasons and Extensions arguments, those keys stay absent until set or parsed.
		/// </summary>
		public RequestMonitorNextCallData(string thisDN, string otherDN, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType) : this()
		{
			
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["MonitorNextCallType"] = monitorNextCallType;
		}
		
		
		
		/// <summary>
		/// An unset id reads as the Int32 default from NullValues, so a caller cannot tell 0 from
		/// "never set" here; RetrieveReference makes that distinction.
		/// </summary>
		public override int ReferenceID
		{
			get 
			{
				if(properties.Contains("ReferenceID"))
				{
				     return (Int32)properties["ReferenceID"];
				}
				else 
				{
					return (Int32) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		
		
		public override string ThisDN
		{
			get 
			{
				if(properties.Contains("ThisDN"))
				{
				     return (String)properties["ThisDN"];
				}
				else 
				{
					return (String) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		
		
		public override string OtherDN
		{
			get 
			{
				if(properties.Contains("OtherDN"))
				{
				     return (String)properties["OtherDN"];
				}
				else 
				{
					return (String) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
		
		
		/// <summary>
		/// Not backed by the lazy parser: if the key is absent, the value comes from NullValues for
		/// the enum type rather than from encoded data.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
		{
			get 
			{
				if(properties.Contains("MonitorNextCallType"))
				{
				     return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)properties["MonitorNextCallType"];
				}
				else 
				{
					return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));
				}
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}
		
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get 
			{
				// Checks "not stored yet" so that a repeated read, or a value assigned earlier,
				// never re-parses and overwrites the stored collection.
				if((lazyParser.HasAttribute("Reasons")) && (!properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				
				if(properties.Contains("Reasons"))
				{
				     return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				}
				else 
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				properties["Reasons"] = value;
			}
		}
		
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get 
			{
				if((lazyParser.HasAttribute("Extensions")) && (!properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				
				if(properties.Contains("Extensions"))
				{
				     return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
				}
				else 
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		
		
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
	
		
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		
		/// <summary>
		/// The getter reads through base.Endpoint, while the setter bypasses any base property
		/// logic by writing end_point.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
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
			get
			{
				return packagers;
			}
		}
		
		/// <summary>
		/// Null means no id was ever stored; otherwise the boxed Int32 from ReferenceID is
		/// returned.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceID")) 
			{
				return null;
			}
			
			return this.ReferenceID;
		}

		/// <summary>
		/// Ignores null so an unset reference never clears an id; a non-Int32 object throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			
			this.ReferenceID = (Int32) reference;
		}
		
		public override object this[string name]
		{
			get
			{				
				// A stored value is returned as is; an encoded one is parsed first and then read
				// from the dictionary.
				if(properties.Contains(name))
				{
				    return this.properties[name];
				}
				else if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
					return this.properties[name];
				}
				else
				{
					return this.properties[name];
				}
			}
			set
			{
				// Each known name is cast to its declared type before storing, so a mistyped value
				// fails here rather than on a later typed read; unknown names are dropped.
				if(string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (Int32) value;
					return;
				}
				else if(string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (String) value;
					return;
				}
				else if(string.Compare(name, "OtherDN") == 0)
				{
					this.properties[name] = (String) value;
					return;
				}
				else if(string.Compare(name, "MonitorNextCallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) value;
					return;
				}
				else if(string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}
				else if(string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}
				else
				{
					return;
				}
			}
		}
		
		/// <summary>
		/// Counts encoded-but-unparsed attributes as present without parsing them.
		/// </summary>
		public override bool Contains(string name)
		{
			if(properties.Contains(name))
			{
				return true;
			}
			else if(lazyParser.HasAttribute(name))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Formatting is delegated, with the hide and truncate flags passed through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}


#pragma warning restore 1591
