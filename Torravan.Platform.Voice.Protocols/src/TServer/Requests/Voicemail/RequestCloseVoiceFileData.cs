/*
 * Holds the attributes of a RequestCloseVoiceFile message in one per-instance HybridDictionary
 * keyed by attribute name, alongside a static table giving each attribute's type, attribute name
 * and codec. The constructors, typed properties, string indexer and reference methods all read and
 * write that same dictionary. Reasons and Extensions can stay undecoded until first read. Their
 * getters and the indexer ask the lazy parser to parse them and then look in the dictionary again.
 * Keys that are still absent fall back to NullValues.GetDefault for the property's type.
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
	internal sealed class RequestCloseVoiceFileData : RequestCloseVoiceFile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auto Generated
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. AttrsInfo hands it
		/// out keyed by the same names the properties dictionary uses.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Built over this instance in the parameterless constructor, which both other constructors
		/// chain to, so it is set before any getter runs.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Holds only attributes that were set or parsed. A key present with a null value counts as
		/// set, so the getters return that null rather than a default or a parsed value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestCloseVoiceFileData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all four arguments even when null. Because the key then exists, a null Reasons
		/// here is returned as null and the lazy parser is not consulted.
		/// </summary>
		public RequestCloseVoiceFileData(string thisDN, int fileHandle, KeyValueCollection reasons, KeyValueCollection extensions): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
			this.properties["FileHandle"] = fileHandle;
			this.properties["Reasons"] = reasons;
			this.properties["Extensions"] = extensions;
		}

		static RequestCloseVoiceFileData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			// Reasons and Extensions are the only entries registered with a codec (KeyValueCodec),
			// and they are the only properties whose getters consult the lazy parser.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		/// <summary>
		/// Leaves Reasons and Extensions absent, so a later read yields whatever the lazy parser
		/// supplies, or else the NullValues default.
		/// </summary>
		public RequestCloseVoiceFileData(string thisDN, int fileHandle): 
			this()
		{
			this.properties["ThisDN"] = thisDN;
			this.properties["FileHandle"] = fileHandle;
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

		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"] ;
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// Parse runs only when the parser knows the attribute and nothing is stored yet,
				// so a value assigned through the setter is read back without calling Parse.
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
		/// Returns null when no ReferenceID key is stored, otherwise the boxed int, so callers can
		/// tell an unset reference from a stored zero.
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
		/// A null reference leaves any stored ReferenceID unchanged. A non-int object throws
		/// InvalidCastException on unboxing.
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
				// A stored entry wins, even a null one. Otherwise the parser is asked for the
				// name, and if neither holds it the HybridDictionary lookup yields null.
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

				// Only the five known names are stored, each cast to its declared type. Any other
				// name is dropped without error, and a null value for ReferenceID or FileHandle
				// throws on unboxing.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "FileHandle") == 0)
				{
					this.properties[name] = (int)value;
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
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
