/*
 * Represents a call-redirect request with ThisDN, OtherDN, a connection id, reasons and
 * extensions, each stored under its own name in a per-instance dictionary. Typed getters read that
 * dictionary first. For ConnID, Reasons and Extensions they ask a parser bound to this instance to
 * fill a missing entry, and every getter returns the NullValues default when the entry is still
 * absent. The static attribute table, the dictionary and the parser are exposed through AttrsInfo,
 * Properties and LazyParser.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using System.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using Torravan.Platform.Voice.Protocols.Internal;

    [Serializable]
#pragma warning disable 612
	internal sealed class RequestRedirectCallData : RequestRedirectCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
#pragma warning restore 612
	{
		private static readonly Hashtable attrsInfo;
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
		/// HybridDictionary keeps a small list and switches to a hashtable as entries grow, which
		/// suits the handful of named entries used here.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestRedirectCallData()
			: base()
		{
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so lazyParser exists before these five
		/// entries are written.
		/// </summary>
		public RequestRedirectCallData(string thisDN, string otherDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
            : this()
        {
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
        }

		static RequestRedirectCallData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Sets only the three addressing values; Reasons and Extensions stay absent and may later
		/// come from the parser.
		/// </summary>
		public RequestRedirectCallData(string thisDN, string otherDN, ConnectionId connID)
            : this()
        {
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ConnID"] = connID;
        }

		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				
				return (int)NullValues.GetDefault(typeof(int));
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
					return (string)properties["ThisDN"];
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		/// <summary>
		/// OtherDN, like ThisDN, is never lazily parsed: an unset value reads as the string default
		/// from NullValues.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (string)properties["OtherDN"];
				}
				
				return (string)NullValues.GetDefault(typeof(string));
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
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				// The parse is attempted only while the key is missing, so reading Reasons twice
				// parses at most once; assigning Reasons before the first read keeps the parser's
				// copy from ever being used.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Hands out the shared static Hashtable itself, so changes made through it affect every
		/// instance of this class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region IEndpointSupport Members

		/// <summary>
		/// Reads go through base.Endpoint while writes set the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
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
		#endregion

		#region Custom packagers

		private ArrayList packagers;
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		
		#region IReferenceable Members

		/// <summary>
		/// The null result signals that no ReferenceID was assigned, since reading the property
		/// would return a default value instead.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceID = (int)reference;
		}

		#endregion

		public override object this[string name]
		{
			get
			{
				// A stored entry is returned as is, null included, without touching the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				// Example: for "Reasons" held only by the parser, Parse fills the entry and it is
				// returned; for "Foo" nothing is parsed and the HybridDictionary indexer gives
				// null.
				return properties[name];			
			}
			set
			{
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
				}
				// OtherDN takes a string cast, so null is stored as null while a non-string value
				// throws InvalidCastException; a name matching none of the six checks changes
				// nothing.
				if (string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
				}
				if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

        public override bool Contains(string name)
		{
			// Reports a name as present if stored or still parseable, matching what the indexer
			// getter can return.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
