/*
 * Carries the attributes of a call-forward-set request. The source DN, target DN, forward mode,
 * reasons and extensions are kept in one per-instance dictionary keyed by attribute name. A static
 * table, shared by all instances, gives each attribute's type and name for the protocol layer.
 * Constructors, typed setters and the string indexer fill the dictionary. Getters return the
 * stored value or a NullValues default. Reasons and Extensions are additionally requested from the
 * lazy parser when they are absent. Contains, reference handling and ToString all read the same
 * dictionary.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	[Serializable]
	sealed class RequestCallForwardSetData : RequestCallForwardSet, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, 
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and exposed through AttrsInfo as the same instance,
		/// so every request object sees one table.
		/// </summary>
		private static readonly Hashtable attrsInfo;    
		
		/// <summary>
		/// Bound to this instance in the parameterless constructor. Both other constructors chain
		/// to it, so the parser is ready before their stores run.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private ArrayList packagers;
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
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
		/// Single store for all attribute values. An absent key is what the getters, Contains and
		/// RetrieveReference treat as not set.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestCallForwardSetData()
			: base()
		{
			this.lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		public RequestCallForwardSetData(System.String thisDN, System.String otherDN, 
				Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, KeyValueCollection reasons, 
							KeyValueCollection extensions)
			: this()
		{
			// Every key is written, null or not. A null reasons or extensions therefore still
			// counts as present and is returned as null rather than parsed.
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ForwardMode"] = forwardMode;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		public RequestCallForwardSetData(System.String thisDN, System.String otherDN, 
				Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode)
			: this()
		{
			// Without reasons and extensions these keys stay absent, so the getters fall back to
			// the lazy parser and then to the NullValues default.
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
			properties["ForwardMode"] = forwardMode;
		}

		static RequestCallForwardSetData()
		{
			// Six entries, one per dictionary key used below. ThisDN and OtherDN share type String
			// but carry different names and string keys. The two KeyValueCollection attributes are
			// the only ones given a codec, KeyValueCodec.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), 
				"AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), 
				"AttributeThisDN", "20", false, false, true, false);
			attrsInfo["OtherDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), 
				"AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["ForwardMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), 
				"AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["Reasons"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), 
				"AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), 
				"AttributeExtensions", "53", false, false, true, false);
		}		    

		#region Attributes
		public override int ReferenceID
		{
			get
			{
				// Never consults the lazy parser; an unset ID returns the NullValues default for
				// Int32 instead of throwing.
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				else
				{
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
				}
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
				else
				{
					return (System.String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		public override System.String OtherDN
		{
			get
			{
				// Like ThisDN, read only from the dictionary, so an OtherDN that was never set
				// yields the NullValues default for String.
				if (properties.Contains("OtherDN"))
				{
					return (System.String)properties["OtherDN"];
				}
				else
				{
					return (System.String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
					return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)properties["ForwardMode"];
				}
				else
				{
					return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode));
				}
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// Asks the parser for Reasons only once per missing value: after Parse the
				// dictionary is checked again, and once the key exists this branch is skipped on
				// later reads.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				else
				{
					return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				else
				{
					return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		#endregion

		#region IDataSupport Members
		/// <summary>
		/// The live dictionary itself is returned, so a caller can add or change keys without going
		/// through the typed setters.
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
				return attrsInfo ;
			}
		}

		/// <summary>
		/// Explicit interface property: reads go through base.Endpoint, while writes set the
		/// inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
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

		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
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
		#endregion

		#region Reference Support
		public object RetrieveReference()
		{
			// A boxed int is returned whenever the key exists, including a stored 0; only an
			// absent key gives null.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored so the existing ReferenceID survives; other values are unboxed to
			// int, which throws for any other type.
			if (reference == null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}
		#endregion

		#region Overloaded Properties
		public override object this[string name]
		{
			get
			{
				// A stored entry is returned at once. If absent, the lazy parser is asked to parse
				// a name it knows before the lookup, and an unknown name returns null from the
				// HybridDictionary.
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
				// Each branch casts to the attribute's type and returns. Matching uses
				// string.Compare, which is case-sensitive here, and a name outside these six is
				// dropped silently.
				if (0 == string.Compare(name, "ReferenceID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "ThisDN"))
				{
					properties[name] = (System.String)value;
					return;
				}
				if (0 == string.Compare(name, "OtherDN"))
				{
					properties[name] = (System.String)value;
					return;
				}
				if (0 == string.Compare(name, "ForwardMode"))
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)value;
					return;
				}
				if (0 == string.Compare(name, "Reasons"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == string.Compare(name, "Extensions"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}
		#endregion
		#region Hide Support
		public override bool Contains(string name)
		{
			// True when stored or when the lazy parser reports the attribute; this never triggers
			// a parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			// Defers to ToStringHelper, passing hide and truncate straight through.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
