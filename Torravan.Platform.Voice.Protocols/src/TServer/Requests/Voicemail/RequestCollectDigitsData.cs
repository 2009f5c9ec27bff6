/*
 * Holds the fields of a collect-digits request as values in one dictionary keyed by property name.
 * Those fields are a connection id, a DN, a digit count, a flag, a timeout, terminating digits,
 * reasons and extensions. Constructors and setters write the dictionary directly. ConnID, Reasons
 * and Extensions, and any field read through the indexer, are decoded by a lazy parser on first
 * access when the dictionary lacks them. A static table shared by every instance describes each
 * field's type and, for ConnID and the collections, its codec. The other typed getters read only
 * the dictionary and substitute NullValues defaults for absent keys.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail
{
	/// <summary>
	/// Custom class for <see cref="Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail.RequestCollectDigits"/> implementation.
	/// </summary>
	[Serializable]
	internal sealed class RequestCollectDigitsData : RequestCollectDigits, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Private members

		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Made in the parameterless constructor, which both field-setting constructors chain to
		/// first, so it exists before they store anything.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		#endregion

		public CodecLazyParser LazyParser {get{ return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Holds each field's value, boxed for the Int32 fields; a key present with a null value
		/// counts as set, so getters return null for it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public RequestCollectDigitsData()
            : base()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		public RequestCollectDigitsData(
				ConnectionId connID,
				string thisDN,
				int numberOfDigits,
				int voiceCFlag,
				int timeout,
				string terminateDigits,
				Torravan.Platform.Commons.Collections.KeyValueCollection reasons,
				Torravan.Platform.Commons.Collections.KeyValueCollection extensions
			)
			: this()
		{
			// Every argument is stored, even a null reasons or extensions, and a stored key stops
			// the parser from being asked for that field later.
			properties["ConnID"] = connID;
			properties["ThisDN"] = thisDN;
			properties["NumberOfDigits"] = numberOfDigits;
			properties["VoiceCFlag"] = voiceCFlag;
			properties["Timeout"] = timeout;
			properties["TerminateDigits"] = terminateDigits;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		static RequestCollectDigitsData()
		{
			attrsInfo = new Hashtable();

			// Keys match the property names used in properties; ConnID uses ConnectionIdCodec and
			// the two collections use KeyValueCodec so the parser can decode them.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec> (typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeConnID", "9", false, false, true, false );
			attrsInfo["ReferenceID"] = new AttributeInfo (typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false );
			attrsInfo["ThisDN"] = new AttributeInfo (typeof(System.String), "AttributeThisDN", "20", false, false, true, false );
			attrsInfo["NumberOfDigits"] = new AttributeInfo (typeof(System.Int32), "AttributeNumberOfDigits", "40", false, false, true, false );
			attrsInfo["VoiceCFlag"] = new AttributeInfo (typeof(System.Int32), "AttributeVoiceCFlag", "39", false, false, true, false );
			attrsInfo["Timeout"] = new AttributeInfo (typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false );
			attrsInfo["TerminateDigits"] = new AttributeInfo (typeof(System.String), "AttributeTerminateDigits", "41", false, false, true, false );
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false );
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false );
		}

		/// <summary>
		/// TerminateDigits, Reasons, Extensions and ReferenceID stay unset, so TerminateDigits
		/// reads as the String default and the other two collections come from the parser or
		/// defaults.
		/// </summary>
		public RequestCollectDigitsData(
				ConnectionId connID,
				string thisDN,
				int numberOfDigits,
				int voiceCFlag,
				int timeout
			)
			: this()
		{
			properties["ConnID"] = connID;
			properties["ThisDN"] = thisDN;
			properties["NumberOfDigits"] = numberOfDigits;
			properties["VoiceCFlag"] = voiceCFlag;
			properties["Timeout"] = timeout;
		}


		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get 
			{
				// Asks the parser only while ConnID is not yet stored, then reads properties
				// again, so a value appears only if Parse stored it there.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return properties.Contains("ConnID") ? (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["ConnID"]) :  (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set { properties["ConnID"] = value; }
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

		public override System.Int32 NumberOfDigits
		{
			get 
			{
				// Reads the dictionary alone: a NumberOfDigits that was neither set nor
				// constructed returns the Int32 default from NullValues, with no parser lookup.
				return properties.Contains("NumberOfDigits") ? (System.Int32)(properties["NumberOfDigits"]) :  (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set { properties["NumberOfDigits"] = value; }
		}

		public override System.Int32 VoiceCFlag
		{
			get 
			{
				return properties.Contains("VoiceCFlag") ? (System.Int32)(properties["VoiceCFlag"]) :  (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set { properties["VoiceCFlag"] = value; }
		}

		public override System.Int32 Timeout
		{
			get 
			{
				return properties.Contains("Timeout") ? (System.Int32)(properties["Timeout"]) :  (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set { properties["Timeout"] = value; }
		}

		public override System.String TerminateDigits
		{
			get 
			{
				return properties.Contains("TerminateDigits") ? (System.String)(properties["TerminateDigits"]) :  (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set { properties["TerminateDigits"] = value; }
		}

		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get 
			{
				// Same lazy rule as ConnID: decoded once, after which the stored value is returned
				// without parsing again.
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
				// The setter stores into the inherited end_point field, while the getter reads
				// through the inherited Endpoint property.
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
			// Checking the key lets callers tell an unset ReferenceID from one set to the default
			// value; after UpdateReference(5) this returns a boxed 5, and before it, null.
			return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored so an existing ReferenceID survives; a non-null value that is not a
			// boxed Int32 throws InvalidCastException on unboxing.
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

				// An attribute the parser holds is decoded here; if neither source has the name,
				// the HybridDictionary indexer returns null rather than throwing.
				if (lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}

				return properties[name];
			}
			set 
			{
				// Names are compared case-sensitively, and each value is cast to its field's exact
				// type. A boxed long such as this["Timeout"] = 30L therefore throws
				// InvalidCastException, while a name outside this list, such as "timeout", is
				// silently dropped.
				if (String.Compare(name, "ConnID") == 0) 
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
				}
				else if (String.Compare(name, "ReferenceID") == 0) 
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "ThisDN") == 0) 
				{
					properties[name] = (System.String)value;
				}
				else if (String.Compare(name, "NumberOfDigits") == 0) 
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "VoiceCFlag") == 0) 
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "Timeout") == 0) 
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "TerminateDigits") == 0) 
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
			// True for attributes still waiting in the parser, so it can return true while
			// properties lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// The hide and truncate flags are passed unchanged to the shared message formatter.
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
