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
	/// RequestDeleteFromConference message.
	/// </summary>
	[Serializable()]
	sealed class RequestDeleteFromConferenceData : RequestDeleteFromConference, IDataSupport, IUpdatableProtocolId, IEndpointSupport, IProtocolDescriptionSupport, IReferenceable
	{
		/// <summary>
		/// One table for all instances, filled once by the static constructor; its keys must match
		/// those used in properties, the getters and the indexer setter, or a value cannot be
		/// paired with its attribute entry.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor with this message as its owner, and asked only
		/// about keys that properties does not yet hold.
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
		/// A key present with a null value counts as set: Contains is true, getters return null,
		/// and the lazy parser is no longer consulted for it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// RequestDeleteFromConference message constructor.
		/// </summary>
		public RequestDeleteFromConferenceData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// RequestDeleteFromConference message constructor.
		/// </summary>
		public RequestDeleteFromConferenceData(string thisDN, ConnectionId connID, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions): this()
		{
			// Every argument is stored even when null, so after a call with null reasons and
			// extensions both keys exist and their getters return null without parsing.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		static RequestDeleteFromConferenceData()
		{
			attrsInfo = new Hashtable();
			// Only the codec-backed entries (ConnID, Reasons, Extensions) have getters that parse
			// lazily; the plain entries are read straight from properties.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof (Int32),"AttributeReferenceID", "2", false, false, true, false );
			attrsInfo["ThisDN"] = new AttributeInfo(typeof (String),"AttributeThisDN", "20", false, false, true, false );
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId),"AttributeConnID", "9", false, false, true, false );
			attrsInfo["OtherDN"] = new AttributeInfo(typeof (String),"AttributeOtherDN", "24", false, false, true, false );
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection),"AttributeReasons", "17", false, false, true, false );
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection),"AttributeExtensions", "53", false, false, true, false );
		}

		/// <summary>
		/// RequestDeleteFromConference message constructor.
		/// </summary>
		public RequestDeleteFromConferenceData(string thisDN, ConnectionId connID, string otherDN): this()
		{
			// Reasons and Extensions stay unset, so their getters try the parser and otherwise
			// return the NullValues default.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
		}

		public override Int32 ReferenceID
		{
			get {
				if (properties.Contains("ReferenceID"))
					return (Int32) properties["ReferenceID"];
				// An unset ReferenceID yields the NullValues default for Int32 rather than
				// throwing.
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
				// Parsing happens only if the parser holds ConnID and nothing has been stored; the
				// dictionary is then checked again, and if Parse added nothing the default is
				// returned.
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
			get { return Endpoint; }
			// The getter reads through the Endpoint property while the setter writes the end_point
			// field directly.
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
			// Returns a boxed ReferenceID only when one was stored, so callers can tell unset from
			// the default value.
			return properties.Contains("ReferenceID") ? (object)ReferenceID : null;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceID as it was; a non-null value that does not unbox
			// to int throws.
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
				// Stored values take precedence over encoded ones; a name neither stored nor known
				// to the parser gives null, as HybridDictionary returns null for a missing key.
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
				// Only the six known names are stored, matched case-sensitively and cast to their
				// property type; other names are dropped silently, and a value of the wrong type
				// throws InvalidCastException.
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
			// True when the value is stored or still held undecoded by the parser, so it can be
			// true before the value has been parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

#pragma warning restore 1591

}
