/*
 * Holds the attributes of an agent logout request in a name-keyed dictionary, where only assigned
 * or parsed values are present. A static table shared by all instances describes the five
 * attributes, and Reasons and Extensions carry a key-value codec. Those two are decoded on demand
 * through a lazy parser tied to this object, which their getters, the string indexer and Contains
 * all consult. ThisDN and ThisQueue, by contrast, are read only from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Agent
{
	[Serializable]
	internal sealed class RequestAgentLogoutData : RequestAgentLogout,
		IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor; its keys match the dictionary keys used throughout
		/// this class.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		
		public string GetEnumDescription(Type enumType, Int32 val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// An absent key means the attribute was never assigned or parsed; getters then fall back
		/// to NullValues defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Default constructor
		/// </summary>
		public RequestAgentLogoutData() : base()
		{
			// Every other constructor chains here, so the parser exists before any attribute is
			// stored or read.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Constructor with all mandatory attributes specified
		/// </summary>
		public RequestAgentLogoutData(string @thisDN, string @thisQueue, Torravan.Platform.Commons.Collections.KeyValueCollection @reasons, Torravan.Platform.Commons.Collections.KeyValueCollection @extensions):this()
		{
			// All four arguments are stored even when null, so their keys count as present;
			// ReferenceID stays unset.
			properties["ThisDN"] = @thisDN;
			properties["ThisQueue"] = @thisQueue;
			properties["Reasons"] = @reasons;
			properties["Extensions"] = @extensions;
		}

		/// <summary>
		/// Static constructor with all attributes specified
		/// </summary>
		static RequestAgentLogoutData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			// Only these two entries use a codec, matching the two getters that parse lazily.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Constructor with mandatory attributes specified
		/// </summary>
		public RequestAgentLogoutData(string @thisDN):this()
		{
			// Only ThisDN is set; the other attributes read as NullValues defaults until assigned
			// or parsed.
			properties["ThisDN"] = @thisDN;
		}

		public override System.Int32 ReferenceID
		{
			get
			{
				// Falls back to the NullValues default when unset, which RetrieveReference
				// distinguishes by returning null instead.
				if (properties.Contains("ReferenceID"))
				{
					return (System.Int32)properties["ReferenceID"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		
		public override System.String ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (System.String)properties["ThisDN"];
				}
				return (System.String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		
		public override System.String ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (System.String)properties["ThisQueue"];
				}
				return (System.String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				// Parsing happens only when the parser has the attribute and the dictionary does
				// not, so a value set through the setter is never overwritten and a parsed value
				// is decoded just once.
				if ( LazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons") )
					LazyParser.Parse("Reasons");
				
				if (properties.Contains("Reasons"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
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
				if ( LazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions") )
					LazyParser.Parse("Extensions");
				
				if (properties.Contains("Extensions"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		#region IMessage Members
		
		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}
		
		public System.Collections.IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reads come from the base Endpoint property, while writes store into the inherited
		/// end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		
		#region IUpdatableProtocolId Members
		public void SetProtocolId( System.Int32 prot_id )
		{
			protId = prot_id;
		}
		#endregion
		
		#region IReferenceable Members
		
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		
		public object RetrieveReference() 
		{
			// Null signals that no ReferenceID was ever stored, which the ReferenceID getter alone
			// cannot show.
			if ( !properties.Contains("ReferenceID") )
				return null;
			return ReferenceID;
		}
		
		public void UpdateReference(object reference) 	
		{
			// A null reference is ignored, keeping any current ReferenceID; a value that is not a
			// boxed Int32 throws InvalidCastException.
			if ( reference == null ) return;
			ReferenceID = (Int32) reference;
		}
		#endregion

		public override object this[string name]
		{
			get
			{
				// The dictionary is checked before the parser, so set values win. If neither has
				// the name, the last lookup returns null.
				if ( properties.Contains(name) )
					return properties[name];
				
				if ( LazyParser.HasAttribute(name) )
					LazyParser.Parse(name);
				
				return properties[name];
			}
			set
			{
				// Matching is case-sensitive; unknown names are silently dropped. A null
				// ReferenceID fails the unboxing cast, while null passes for the string and
				// collection attributes.
				if ( string.Compare(name, "ReferenceID") == 0 )
				{
					properties[name] = (Int32) value;
				}
				else if ( string.Compare(name, "ThisDN") == 0 )
				{
					properties[name] = (System.String) value;
				}
				else if ( string.Compare(name, "ThisQueue") == 0 )
				{
					properties[name] = (System.String) value;
				}
				else if ( string.Compare(name, "Reasons") == 0 )
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
				else if ( string.Compare(name, "Extensions") == 0 )
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
			}
		}
		
		public override bool Contains(string name)
		{
			// Counts attributes the lazy parser holds but has not decoded, so this can be true
			// while Properties lacks the key.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
