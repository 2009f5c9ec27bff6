/*
 * Keeps the data of a message-waiting-on request as values in a name-keyed dictionary. Callers can
 * set these values directly, or a lazy parser can decode them when a getter or the indexer first
 * asks for them. Every instance shares one static table describing each field's type and codec.
 * Lookups check the dictionary first; only Reasons, Extensions and the indexer ask the parser for
 * a missing field.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	/// <summary>
	/// Custom class for <see cref="Torravan.Platform.Voice.Protocols.TServer.Requests.Dn.RequestSetMessageWaitingOn"/> implementation.
	/// </summary>
	[Serializable]
	internal sealed class RequestSetMessageWaitingOnData : RequestSetMessageWaitingOn, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private members

		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Bound to this instance by the parameterless constructor, which both field-setting
		/// constructors run first.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		#endregion

		public CodecLazyParser LazyParser {get{ return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// A stored null still counts as present, so getters return it as null instead of
		/// substituting the NullValues default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public RequestSetMessageWaitingOnData()
            : base()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		public RequestSetMessageWaitingOnData(
				string thisDN,
				Torravan.Platform.Commons.Collections.KeyValueCollection reasons,
				Torravan.Platform.Commons.Collections.KeyValueCollection extensions
			)
			: this()
		{
			// Null arguments are stored as keys too, which stops later lazy parsing of those
			// fields.
			properties["ThisDN"] = thisDN;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		static RequestSetMessageWaitingOnData()
		{
			// Keys match the property names used in properties; the two collection fields use
			// KeyValueCodec for decoding.
			attrsInfo = new Hashtable();

			attrsInfo["ReferenceID"] = new AttributeInfo (typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false );
			attrsInfo["ThisDN"] = new AttributeInfo (typeof(System.String), "AttributeThisDN", "20", false, false, true, false );
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false );
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false );
		}

		/// <summary>
		/// Only ThisDN is stored, so Reasons and Extensions come from the parser or from NullValues
		/// defaults.
		/// </summary>
		public RequestSetMessageWaitingOnData(
				string thisDN
			)
			: this()
		{
			properties["ThisDN"] = thisDN;
		}


		public override System.Int32 ReferenceID
		{
			get 
			{
				return properties.Contains("ReferenceID") ? (System.Int32)(properties["ReferenceID"]) :  (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set { properties["ReferenceID"] = value; }
		}

		public override System.String ThisDN
		{
			get 
			{
				return properties.Contains("ThisDN") ? (System.String)(properties["ThisDN"]) :  (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set { properties["ThisDN"] = value; }
		}

		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get 
			{
				// Decodes only while the value is not yet stored; the read that follows succeeds
				// only if Parse put the value into properties.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return properties.Contains("Reasons") ? (KeyValueCollection)(properties["Reasons"]) :  (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}

		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get 
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return properties.Contains("Extensions") ? (KeyValueCollection)(properties["Extensions"]) :  (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region IEndpointSupport

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				// Writes the inherited end_point field, whereas reads go through the inherited
				// Endpoint property.
				this.end_point = value;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region IReferenceable Members

		private System.Collections.ArrayList packagers;

		public System.Collections.IList CustomPackagers { get { return packagers; } }
		public object RetrieveReference()
		{
			// An absent key gives null, not the Int32 default, so callers can tell an unset
			// ReferenceID apart; after UpdateReference(12) it returns a boxed 12.
			return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
		}

		public void UpdateReference(object reference)
		{
			// Ignores null; any other value is unboxed as Int32 and throws InvalidCastException
			// for other types.
			if (reference == null)
			{
				return;
			}

			ReferenceID = (int)reference;
		}

		#endregion

		public override object this[string name] 
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}

				// An unknown name that the parser also lacks ends with the HybridDictionary
				// indexer returning null.
				if (lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}

				return properties[name];
			}
			set 
			{
				// Case-sensitive name match with a cast to the field's type; an unlisted name is
				// dropped without error, and this["ThisDN"] = 5 throws InvalidCastException.
				if (String.Compare(name, "ReferenceID") == 0) 
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "ThisDN") == 0) 
				{
					properties[name] = (System.String)value;
				}
				else if (String.Compare(name, "Reasons") == 0) 
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
				else if (String.Compare(name, "Extensions") == 0) 
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Counts undecoded parser attributes as contained, so this can be true before the
			// value exists in properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
