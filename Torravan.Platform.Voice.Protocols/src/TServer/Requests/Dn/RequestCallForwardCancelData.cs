/*
 * Holds the attributes of a call-forward-cancel request in a per-instance dictionary keyed by
 * attribute name. A static table describes each attribute's type and name for the protocol layer.
 * Constructors, typed setters and the string indexer all write into that dictionary. Getters read
 * it back, or fall back to a NullValues default when the key is absent. The two KeyValueCollection
 * attributes are first requested from the lazy parser when they are not yet stored. Contains,
 * RetrieveReference and ToString work on the same dictionary, so a value set by any route is seen
 * by all of them.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	[Serializable]
	sealed class RequestCallForwardCancelData : RequestCallForwardCancel, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, 
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor; AttrsInfo returns
		/// this same table rather than a copy.
		/// </summary>
		private static readonly Hashtable attrsInfo;    
		
		/// <summary>
		/// Created in the parameterless constructor, which both other constructors chain to, so it
		/// exists before any attribute is stored.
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
		/// A missing key means the attribute is unset: typed getters turn that into a NullValues
		/// default, and RetrieveReference turns it into null.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestCallForwardCancelData()
			: base()
		{
			this.lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		public RequestCallForwardCancelData(System.String thisDN, 
				Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, KeyValueCollection reasons, 
							KeyValueCollection extensions)
			: this()
		{
			// All four keys are stored even when reasons or extensions are null, so Contains sees
			// them and the Reasons getter never asks the lazy parser for them.
			properties["ThisDN"] = thisDN;
			properties["ForwardMode"] = forwardMode;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		public RequestCallForwardCancelData(System.String thisDN, 
				Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode)
			: this()
		{
			// Reasons and Extensions stay unset here, so their getters go on to the lazy parser
			// and then to the default.
			properties["ThisDN"] = thisDN;
			properties["ForwardMode"] = forwardMode;
		}

		static RequestCallForwardCancelData()
		{
			// Each entry pairs a dictionary key with its CLR type, an attribute name and a string
			// key, and all five pass the same four flags. Only the KeyValueCollection entries use
			// CodecAttributeInfo with KeyValueCodec.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), 
				"AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), 
				"AttributeThisDN", "20", false, false, true, false);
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
				// Reads only the dictionary and never the lazy parser, so an unset value comes
				// back as the NullValues default for Int32.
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
				// Parse is only asked for when the parser knows the attribute and nothing is
				// stored yet. The dictionary is then checked again, so the parsed value is
				// returned only if Parse stored it there.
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
		/// Returns the live dictionary, so writes through it skip the casts done by the typed
		/// setters and the indexer.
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
		/// Explicit implementation: the getter goes through base.Endpoint, but the setter writes
		/// the inherited end_point field directly.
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
			// Checks the key rather than the value, so a stored 0 is still returned as a boxed
			// reference, while an unset one gives null.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceID unchanged; any other value must unbox to int, or
			// the cast throws.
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
				// Stored values win. Otherwise a name the parser knows is parsed first, and an
				// unknown name yields null, because a HybridDictionary indexer returns null for a
				// missing key.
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
				// Names match case-sensitively and each value is cast to its attribute type before
				// storing. Unboxing null into int or ForwardMode throws, and an unlisted name is
				// ignored without storing anything.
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
			// Reports attributes the lazy parser knows without parsing them, so it can be true
			// while the dictionary still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is left to ToStringHelper, with the hide and truncate flags passed
			// through unchanged.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
