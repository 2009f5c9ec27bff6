/*
 * Represents a RequestPlayVoiceFile message whose attributes live in one per-instance
 * HybridDictionary keyed by name. A static table describes each attribute's type, attribute name
 * and, for ConnID, Reasons and Extensions, the codec that decodes it. Those three codec attributes
 * can arrive undecoded. Their getters and the string indexer ask the lazy parser to parse them on
 * first read, then read the dictionary. The remaining int and string attributes are read straight
 * from the dictionary, and any missing key gives NullValues.GetDefault for its type.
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
	internal sealed class RequestPlayVoiceFileData : RequestPlayVoiceFile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auto Generated
		/// <summary>
		/// Filled once in the static constructor and shared by all instances. AttrsInfo returns
		/// this same table, so its keys must match the property names used below.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created over this instance in the parameterless constructor. Both other constructors
		/// chain to it, so the parser exists before any property is read.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Per-message store for every attribute. A key present with a null value counts as set, so
		/// getters return that null instead of the default or a lazily parsed value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestPlayVoiceFileData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all eight arguments as given. Nulls for connID, voiceSegment, reasons or
		/// extensions become present keys, so their getters return null without asking the parser.
		/// </summary>
		public RequestPlayVoiceFileData(string thisDN, ConnectionId connID, int fileHandle, int voiceIFlag, int voiceCFlag, string voiceSegment, KeyValueCollection reasons, KeyValueCollection extensions): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
			this.properties["ConnID"] = connID;
			this.properties["FileHandle"] = fileHandle;
			this.properties["VoiceIFlag"] = voiceIFlag;
			this.properties["VoiceCFlag"] = voiceCFlag;
			this.properties["VoiceSegment"] = voiceSegment;
			this.properties["Reasons"] = reasons;
			this.properties["Extensions"] = extensions;
		}

		static RequestPlayVoiceFileData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			// ConnID uses ConnectionIdCodec, while Reasons and Extensions use KeyValueCodec. These
			// three codec entries match the three getters that call the lazy parser.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["VoiceIFlag"] = new AttributeInfo(typeof(int), "AttributeVoiceIFlag", "38", false, false, true, false);
			attrsInfo["VoiceCFlag"] = new AttributeInfo(typeof(int), "AttributeVoiceCFlag", "39", false, false, true, false);
			attrsInfo["VoiceSegment"] = new AttributeInfo(typeof(string), "AttributeVoiceSegment", "37", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		/// <summary>
		/// Omits VoiceSegment, Reasons and Extensions. VoiceSegment then reads as the NullValues
		/// string default, and the two collections come from the parser if it holds them.
		/// </summary>
		public RequestPlayVoiceFileData(string thisDN, ConnectionId connID, int fileHandle, int voiceIFlag, int voiceCFlag): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
			this.properties["ConnID"] = connID;
			this.properties["FileHandle"] = fileHandle;
			this.properties["VoiceIFlag"] = voiceIFlag;
			this.properties["VoiceCFlag"] = voiceCFlag;
		}


		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"] ;
				}
				// Reached when ReferenceID was never stored. RetrieveReference tests the key
				// itself so it can report null rather than this default.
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

		public override ConnectionId ConnID
		{
			get
			{
				// Calls Parse only if the parser has ConnID and nothing is stored. After parsing,
				// the dictionary is checked again, and if ConnID is still absent the ConnectionId
				// default is returned.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"] ;
				}
				return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}

		public override int FileHandle
		{
			get
			{
				// FileHandle, VoiceIFlag, VoiceCFlag and VoiceSegment have no codec entry and
				// never trigger parsing. They come only from constructors, setters or the indexer.
				if (properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"] ;
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"] = value; }
		}

		public override int VoiceIFlag
		{
			get
			{
				if (properties.Contains("VoiceIFlag"))
				{
					return (int)properties["VoiceIFlag"] ;
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set { properties["VoiceIFlag"] = value; }
		}

		public override int VoiceCFlag
		{
			get
			{
				if (properties.Contains("VoiceCFlag"))
				{
					return (int)properties["VoiceCFlag"] ;
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set { properties["VoiceCFlag"] = value; }
		}

		public override string VoiceSegment
		{
			get
			{
				if (properties.Contains("VoiceSegment"))
				{
					return (string)properties["VoiceSegment"] ;
				}
				return (string) NullValues.GetDefault(typeof(string));
			}
			set { properties["VoiceSegment"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// The same parse-then-reread sequence as ConnID. A value assigned through the
				// setter is returned without calling Parse.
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

		/// <summary>
		/// The getter reads the inherited Endpoint property, while the setter assigns the end_point
		/// field directly.
		/// </summary>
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
		/// Returns null when ReferenceID was never stored, otherwise the boxed int, so an unset
		/// reference is not confused with zero.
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
		/// A null reference is ignored and any stored ReferenceID is kept. A non-int value throws
		/// InvalidCastException when unboxed.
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
				// A stored entry, even a null one, is returned as is. Otherwise the parser decodes
				// the name if it has it, and a key that is still missing makes the
				// HybridDictionary lookup return null.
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

				// Only the nine names in the attribute table are stored, each cast to its declared
				// type. Other names are silently ignored, and a null value for an int name throws
				// on unboxing.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "FileHandle") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "VoiceIFlag") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "VoiceCFlag") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "VoiceSegment") == 0)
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
			// Also true for attributes still held undecoded by the parser, so a true result does
			// not guarantee the dictionary already has the key.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
