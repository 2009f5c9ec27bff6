/*
 * Holds the attributes of an agent login request in a name-keyed dictionary, so only values that
 * were assigned or parsed are present. A static table shared by all instances gives each attribute
 * name its type, attribute name and tag string, and gives Reasons and Extensions a key-value
 * codec. Those two collection attributes are decoded on demand: their getters, the string indexer
 * and Contains consult the lazy parser, which is built around this object, for attributes it holds
 * that are not yet in the dictionary. Typed properties, the indexer and the reference methods all
 * read and write that one dictionary.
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
	internal sealed class RequestAgentLoginData : RequestAgentLogin,
		IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Filled once by the static constructor and shared by every instance; its keys are the
		/// same strings the properties and the indexer use as dictionary keys.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		
		public string GetEnumDescription(Type enumType, Int32 val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Holds only attributes that were assigned or parsed, so a missing key is how an unset
		/// attribute is told apart from one set to its default value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Created in the default constructor, which every other constructor chains to through
		/// this(), so it exists before any attribute is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Default constructor
		/// </summary>
		public RequestAgentLoginData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Constructor with all mandatory attributes specified
		/// </summary>
		public RequestAgentLoginData(string @thisDN, AgentWorkMode @agentWorkMode, string @thisQueue, string @agentID, string @password, Torravan.Platform.Commons.Collections.KeyValueCollection @reasons, Torravan.Platform.Commons.Collections.KeyValueCollection @extensions):this()
		{
			// Every argument is stored, even a null one, so after this constructor all seven keys
			// are present and Contains is true for each; ReferenceID stays absent.
			properties["ThisDN"] = @thisDN;
			properties["AgentWorkMode"] = @agentWorkMode;
			properties["ThisQueue"] = @thisQueue;
			properties["AgentID"] = @agentID;
			properties["Password"] = @password;
			properties["Reasons"] = @reasons;
			properties["Extensions"] = @extensions;
		}

		/// <summary>
		/// Static constructor with all attributes specified
		/// </summary>
		static RequestAgentLoginData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs the .NET type with the attribute name and tag string; the indexer
			// setter casts to these same types.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			// Password's entry sets its first and last flags to true, unlike the other entries in
			// this table.
			attrsInfo["Password"] = new AttributeInfo(typeof(string), "AttributePassword", "36", true, false, true, true);
			// Reasons and Extensions use CodecAttributeInfo with KeyValueCodec, and they are the
			// only attributes in this class whose getters consult the lazy parser.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Constructor with mandatory attributes specified
		/// </summary>
		public RequestAgentLoginData(string @thisDN, AgentWorkMode @agentWorkMode):this()
		{
			// Only these two keys are set; ThisQueue, AgentID, Password, Reasons and Extensions
			// stay absent and read back as NullValues defaults until assigned.
			properties["ThisDN"] = @thisDN;
			properties["AgentWorkMode"] = @agentWorkMode;
		}

		public override System.Int32 ReferenceID
		{
			get
			{
				// An unset ReferenceID reads as the NullValues default for Int32, so this getter
				// cannot tell unset from that value; RetrieveReference makes that distinction.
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
				// The string and enum getters read only the dictionary and never call the lazy
				// parser.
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
		
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				}
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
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
		
		public override System.String AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (System.String)properties["AgentID"];
				}
				return (System.String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["AgentID"] = value;
			}
		}
		
		public override System.String Password
		{
			get
			{
				if (properties.Contains("Password"))
				{
					return (System.String)properties["Password"];
				}
				return (System.String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["Password"] = value;
			}
		}
		
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				// The first read of an attribute the parser holds but the dictionary lacks decodes
				// it once; later reads find it in the dictionary and skip parsing. A value
				// assigned through the setter wins, because the dictionary check comes first.
				if ( LazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons") )
					LazyParser.Parse("Reasons");
				
				if (properties.Contains("Reasons"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				}
				// Reached when neither an assigned value nor a parsed one exists.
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
		/// Explicit implementation: reads go through the base Endpoint property, while writes go
		/// straight to the inherited end_point field.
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
			// Returns null rather than the Int32 default when no ReferenceID was stored, so
			// callers can tell an unset reference from a set one.
			if ( !properties.Contains("ReferenceID") )
				return null;
			return ReferenceID;
		}
		
		public void UpdateReference(object reference) 	
		{
			// A null reference leaves any existing ReferenceID untouched; a value that is not a
			// boxed Int32 throws InvalidCastException at the unboxing cast.
			if ( reference == null ) return;
			ReferenceID = (Int32) reference;
		}
		#endregion

		public override object this[string name]
		{
			get
			{
				// A stored value is returned first; otherwise the parser is asked to decode the
				// name. The final lookup yields null when neither source has it, because this
				// dictionary returns null for a missing key.
				if ( properties.Contains(name) )
					return properties[name];
				
				if ( LazyParser.HasAttribute(name) )
					LazyParser.Parse(name);
				
				return properties[name];
			}
			set
			{
				// Names are compared case-sensitively, and a name not in this chain is ignored
				// without error. Each cast throws on a value of the wrong type, and null fails for
				// ReferenceID and AgentWorkMode because a value type cannot be unboxed from null.
				if ( string.Compare(name, "ReferenceID") == 0 )
				{
					properties[name] = (Int32) value;
				}
				else if ( string.Compare(name, "ThisDN") == 0 )
				{
					properties[name] = (System.String) value;
				}
				else if ( string.Compare(name, "AgentWorkMode") == 0 )
				{
					properties[name] = (AgentWorkMode) value;
				}
				else if ( string.Compare(name, "ThisQueue") == 0 )
				{
					properties[name] = (System.String) value;
				}
				else if ( string.Compare(name, "AgentID") == 0 )
				{
					properties[name] = (System.String) value;
				}
				else if ( string.Compare(name, "Password") == 0 )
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
			// True also for attributes still held only by the lazy parser, so Contains can be true
			// while Properties lacks the key until a getter or the indexer triggers parsing.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated, with hide and truncate passed through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
