/*
 * Stores a request's field values in one per-instance HybridDictionary keyed by attribute name,
 * and describes each attribute's type, codec and identifier string in a static attrsInfo table.
 * The typed properties and the string indexer all read and write that same dictionary. ConnID,
 * Reasons and Extensions, the codec-described attributes, are decoded on first read through a
 * CodecLazyParser that every constructor creates. Contains counts a name as present whether it is
 * already stored or only held by the lazy parser. The remaining members receive the endpoint,
 * protocol description, protocol id and reference id, and pass enum text and printing to shared
 * helpers.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using ConnectionIdCodec = Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	[System.Serializable()]
	internal sealed class RequestListenDisconnectData : RequestListenDisconnect, 
		IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor; its keys are the same
		/// names the properties dictionary uses.
		/// </summary>
		static private readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// is set once construction ends.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		public CodecLazyParser LazyParser 
		{
			get { return lazyParser; }
		}
		
		/// <summary>
		/// Passes the enum type and raw int value straight to TServerEnumDescription.
		/// </summary>
		public string GetEnumDescription(Type enumType , int val)
		{
       		return TServerEnumDescription.GetDescription(enumType , val);
    }


		/// <summary>
		/// Single store for every value; a key that is present counts as set even when its value is
		/// null, so a getter then returns null rather than a parsed value or the default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		#region Constructors

		public RequestListenDisconnectData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to this() first so lazyParser exists; all five keys are written even for null
		/// arguments, so Contains is true for each and the lazy parser is never asked for them.
		/// </summary>
		public RequestListenDisconnectData(string thisDN, string otherDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
		 : this()
		{
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		static RequestListenDisconnectData()
		{
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			// The three codec-described entries here (ConnID, Reasons, Extensions) are exactly
			// those whose getters go through the lazy parser; the others are read from the
			// dictionary only.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Leaves Reasons and Extensions unset, so their getters fall back to the lazy parser and
		/// then to the NullValues default.
		/// </summary>
		public RequestListenDisconnectData(string thisDN, string otherDN, ConnectionId connID)
		 : this()
		{
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ConnID"] = connID;
		}

		#endregion

		#region Values

		public override int ReferenceID 
		{
			get
			{
				// Uses the NullValues default for int when no key exists; RetrieveReference checks
				// the key itself to tell that case apart from a stored value.
				if (properties.Contains("ReferenceID"))
				{
					return (int) properties["ReferenceID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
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
				if (properties.Contains("ThisDN"))
				{
					return (string) properties["ThisDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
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
				if (properties.Contains("OtherDN"))
				{
					return (string) properties["OtherDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
		
		public override ConnectionId ConnID 
		{
			get
			{
				// Decodes on first read only: the parser is called when it holds the attribute and
				// nothing was stored yet, so a value from a constructor or setter wins over the
				// encoded one.
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) 
				{
					lazyParser.Parse("ConnID");
				}

				if (properties.Contains("ConnID"))
				{
					return (ConnectionId) properties["ConnID"];
				}
				// Reached when nothing was stored or parsed, e.g. a parameterless-constructed
				// instance with no encoded ConnID.
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}
		
		public override KeyValueCollection Reasons 
		{
			get
			{
				// Same decode-once rule as ConnID.
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) 
				{
					lazyParser.Parse("Reasons");
				}

				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection) properties["Reasons"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}
		
		public override KeyValueCollection Extensions 
		{
			get
			{
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) 
				{
					lazyParser.Parse("Extensions");
				}

				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection) properties["Extensions"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		
		#endregion

		#region IDataSupport members

		/// <summary>
		/// Returns the live dictionary, not a copy: writes through it reach the getters directly
		/// and skip the casts the string indexer applies.
		/// </summary>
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

		#endregion

		#region IEndpointSupport members

		/// <summary>
		/// The getter reads the inherited Endpoint property while the setter writes the inherited
		/// end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport members
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId members

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}		

		#endregion

		#region IHasCustomPackagers members

		public System.Collections.IList CustomPackagers
		{
			get {
				return this.packagers;
			}
		}

		#endregion

		#region IReferenceable members

		public object RetrieveReference()
		{
			// Returns null instead of the default when no ReferenceID key exists, so an unset
			// reference is distinct from a stored zero.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}

			return this.ReferenceID;
		}

		public void UpdateReference(object reference)
		{ 
			// Null is ignored and keeps any existing ReferenceID; a value that is not a boxed int
			// throws InvalidCastException at the cast.
			if(reference == null)
			{
				return;
			}

			this.ReferenceID = (int)reference;
		}

		#endregion

		#region Access by name

		public override object this[string name] 
		{
			get
			{
				// Stored values win; otherwise the parser decodes the name if it holds it, and an
				// unknown name returns null because a HybridDictionary yields null for a missing
				// key.
				if(properties.Contains(name))
				{
					return properties[name];
				}

				if( lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only the six known names are stored, each cast to its declared type, so a wrong
				// type throws and null throws for ReferenceID; string.Compare is case-sensitive
				// here, and any other name, such as "thisdn", is silently dropped.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string) value;
				}
				else if (string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string) value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId) value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
			}
		}

		public override bool Contains(string name) 
		{
			// True for a value still encoded and not yet parsed, so this can be true while
			// Properties lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		#region Printable stuff

		public override string ToString(bool hide, bool truncate)
		{
			// hide and truncate are passed unchanged to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
