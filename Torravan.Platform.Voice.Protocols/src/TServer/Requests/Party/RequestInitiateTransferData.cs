/*
 * Holds a transfer-initiation request as named values in a per-instance HybridDictionary, with
 * typed properties and a string indexer as two views of the same keys. The static attrsInfo table
 * pairs each key with attribute metadata: plain entries for ReferenceID, ThisDN, OtherDN and
 * Location, and codec entries for ConnID, UserData, Reasons and Extensions. Values that have not
 * been stored yet may still be held by the CodecLazyParser. Getters for the codec-backed keys, the
 * indexer and Contains consult that parser before falling back to a default from NullValues. Every
 * constructor chains to the parameterless one, which creates the parser before any key is written.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
#pragma warning disable 1591

	/// <summary>
	/// RequestInitiateTransfer message.
	/// </summary>
	[Serializable()]
	sealed class RequestInitiateTransferData : RequestInitiateTransfer, IDataSupport, IUpdatableProtocolId, IEndpointSupport, IProtocolDescriptionSupport, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once in the static constructor; each of its eight
		/// keys must match a key written by the constructors, the property setters and the indexer
		/// setter.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Readonly, set once in the parameterless constructor; the other constructors reach it
		/// through this(), so the parser exists before any property is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Defines the lazy parser instance.
		/// </summary>
		public CodecLazyParser LazyParser { 
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Per-instance store; writing null under a key still marks that key as present, which
		/// stops later lazy parsing of it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// RequestInitiateTransfer message constructor.
		/// </summary>
		public RequestInitiateTransferData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// RequestInitiateTransfer message constructor.
		/// </summary>
		public RequestInitiateTransferData(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions): this()
		{
			// All seven arguments are stored as given, nulls included. For example, passing a null
			// location makes Contains("Location") true and Location return null.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
			properties["Location"] = location;
			properties["UserData"] = userData;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		static RequestInitiateTransferData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof (Int32),"AttributeReferenceID", "2", false, false, true, false );
			attrsInfo["ThisDN"] = new AttributeInfo(typeof (String),"AttributeThisDN", "20", false, false, true, false );
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId),"AttributeConnID", "9", false, false, true, false );
			attrsInfo["OtherDN"] = new AttributeInfo(typeof (String),"AttributeOtherDN", "24", false, false, true, false );
			// Location is a plain string entry like ThisDN and OtherDN, so its getter never asks
			// the parser; UserData is codec-backed and is parsed on first read.
			attrsInfo["Location"] = new AttributeInfo(typeof (String),"AttributeLocation", "69", false, false, true, false );
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection),"AttributeUserData", "51", false, false, true, false );
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection),"AttributeReasons", "17", false, false, true, false );
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection),"AttributeExtensions", "53", false, false, true, false );
		}

		/// <summary>
		/// RequestInitiateTransfer message constructor.
		/// </summary>
		public RequestInitiateTransferData(string thisDN, ConnectionId connID, string otherDN): this()
		{
			// Location, UserData, Reasons and Extensions stay unset; reading Location then yields
			// the NullValues string default, while the three collections are first looked up in
			// the parser.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
		}

		public override Int32 ReferenceID
		{
			get {
				if (properties.Contains("ReferenceID"))
					return (Int32) properties["ReferenceID"];
				// With no stored ReferenceID the getter returns the NullValues default for Int32
				// instead of failing.
				return (Int32) NullValues.GetDefault(typeof (Int32));
			}
			set { properties["ReferenceID"] = value; }
		}

		public override String ThisDN
		{
			get {
				if (properties.Contains("ThisDN"))
					return (String) properties["ThisDN"];
				return (String) NullValues.GetDefault(typeof (String));
			}
			set { properties["ThisDN"] = value; }
		}

		public override ConnectionId ConnID
		{
			get {
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
					lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID"))
					return (ConnectionId) properties["ConnID"];
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}

		public override String OtherDN
		{
			get {
				if (properties.Contains("OtherDN"))
					return (String) properties["OtherDN"];
				return (String) NullValues.GetDefault(typeof (String));
			}
			set { properties["OtherDN"] = value; }
		}

		public override String Location
		{
			get {
				// Read only from properties: an encoded Location that has not been stored is not
				// decoded here, though the indexer would parse it.
				if (properties.Contains("Location"))
					return (String) properties["Location"];
				return (String) NullValues.GetDefault(typeof (String));
			}
			set { properties["Location"] = value; }
		}

		public override KeyValueCollection UserData
		{
			get {
				// Parses UserData only when the parser holds it and no value is stored yet; the
				// dictionary is checked again afterwards and the default is used if Parse added
				// nothing.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
					lazyParser.Parse("UserData");
				if (properties.Contains("UserData"))
					return (KeyValueCollection) properties["UserData"];
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["UserData"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get {
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
					lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons"))
					return (KeyValueCollection) properties["Reasons"];
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}

		public override KeyValueCollection Extensions
		{
			get {
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
					lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions"))
					return (KeyValueCollection) properties["Extensions"];
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}

		/// <summary>
		/// Implementation of <see cref="IDataSupport.Properties"/>.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Implementation of <see cref="IDataSupport.AttrsInfo"/>.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region Implementation of IEndpointSupport

		Endpoint IEndpointSupport.Endpoint
		{
			// Reads go through the inherited Endpoint property, while writes set the end_point
			// field directly.
			get { return Endpoint; }
			set { end_point = value; }
		}

		#endregion Implementation of IEndpointSupport

		#region Implementation of IProtocolDescriptionSupport

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion Implementation of IProtocolDescriptionSupport

		#region Implementation of IUpdatableProtocolId

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion Implementation of IUpdatableProtocolId

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#region Implementation of IReferenceable

		public object RetrieveReference()
		{
			// Gives null rather than the Int32 default when ReferenceID has never been stored, so
			// an unset reference stays distinguishable.
			return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored and the current ReferenceID kept; any other value must unbox to int,
			// otherwise the cast throws.
			if(reference==null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}

		#endregion Implementation of IReferenceable


		public override object this[string name]
		{
			get
			{
				// A stored value is returned without parsing. Otherwise the parser is asked, and
				// the dictionary read gives null if neither source has the name.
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
				// Each of the eight known names is cast to its property's type before storing; an
				// unknown name is silently dropped, and a mismatched type raises
				// InvalidCastException before anything is written.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (String)value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (String)value;
				}
				else if (string.Compare(name, "Location") == 0)
				{
					properties[name] = (String)value;
				}
				else if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Reports a value as present if it is stored or still waiting in the parser, so it can
			// be true before any getter has decoded it.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, with the hide and truncate flags passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

#pragma warning restore 1591

}
