/*
 * Keeps the attributes of a RequestOpenVoiceFile message in a per-instance HybridDictionary, with
 * a static attribute table mapping each property name to its type, attribute name and codec.
 * Constructors, typed getters and setters, the string indexer and the reference methods share that
 * dictionary as their only per-message storage. Only Reasons and Extensions go through the lazy
 * parser: their getters parse on first read when no value is stored, then reread the dictionary. A
 * missing key yields NullValues.GetDefault for the property's type.
 */
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail
{
	[Serializable]
	internal sealed class RequestOpenVoiceFileData : RequestOpenVoiceFile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auto Generated
		/// <summary>
		/// Static metadata shared by every instance and exposed through AttrsInfo. Its keys must
		/// match the names used in properties and in the indexer setter.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Assigned in the parameterless constructor, which the other two constructors chain to, so
		/// getters can call it without a null check.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Contains only attributes set by a constructor, setter or indexer, or produced by
		/// parsing. Whether a key exists, not its value, decides if a getter falls back.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestOpenVoiceFileData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Writes every argument, including nulls. A null voiceFileName is then stored and returned
		/// as null by the VoiceFileName getter.
		/// </summary>
		public RequestOpenVoiceFileData(string thisDN, string voiceFileName, KeyValueCollection reasons, KeyValueCollection extensions): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
			this.properties["VoiceFileName"] = voiceFileName;
			this.properties["Reasons"] = reasons;
			this.properties["Extensions"] = extensions;
		}

		static RequestOpenVoiceFileData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["VoiceFileName"] = new AttributeInfo(typeof(string), "AttributeVoiceFileName", "33", false, false, true, false);
			// KeyValueCodec entries mark the two collection attributes. Their getters, unlike
			// those of the plain string and int attributes, call the lazy parser.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		/// <summary>
		/// Sets only ThisDN. VoiceFileName then reads as the NullValues string default, and Reasons
		/// and Extensions are left to the lazy parser.
		/// </summary>
		public RequestOpenVoiceFileData(string thisDN): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
		}


		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"] ;
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"] = value; }
		}

		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (string)properties["ThisDN"] ;
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"] = value; }
		}

		public override string VoiceFileName
		{
			get
			{
				if (properties.Contains("VoiceFileName"))
				{
					return (string)properties["VoiceFileName"] ;
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set { properties["VoiceFileName"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// Checking properties first keeps a read from calling Parse once a value is
				// stored, whether it was assigned or parsed earlier.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"] ;
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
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
					return (KeyValueCollection)properties["Extensions"] ;
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}

		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { this.end_point = value; } }

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// Distinguishes an absent ReferenceID (null) from one stored as any int, which the
		/// ReferenceID getter alone cannot do.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}
		/// <summary>
		/// A null reference is ignored. Otherwise the object is unboxed to int and stored through
		/// the ReferenceID setter.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// A stored key is returned directly. For an unknown key the parser may fill the
				// dictionary first, and a still-missing key comes back as null.
				if (this.properties.Contains(name))
				{
					return this.properties[name];
				}
				else if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return this.properties[name];
			}
			set
			{

				// Unrecognised names are ignored rather than stored, and each known name is cast
				// to its declared type, so a mismatched value throws InvalidCastException.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "VoiceFileName") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				
			}
		}

		public override bool Contains(string name)
		{
			// True also for attributes the parser has but has not yet decoded, so a following
			// indexer read may trigger parsing.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
