/*
 * Holds the attribute values of a network-alternate request in one name-keyed dictionary, which
 * the typed properties and the string indexer both read and write. Values come from the
 * constructors and setters or, for ConnID, Reasons and Extensions, on first read through the lazy
 * parser. The parser is asked to decode a named attribute only when it reports having it and the
 * dictionary does not yet hold it. A static table gives each attribute's type, attribute name and
 * code. The endpoint, protocol description and protocol id setters write fields of the base
 * request.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	[System.Serializable]
	sealed class RequestNetworkAlternateData : RequestNetworkAlternate, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. ReferenceID is listed
		/// here although neither public value constructor sets it.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Built over this instance in the parameterless constructor, which every other constructor
		/// chains to, so it is set before any getter runs.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		public global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType,val);
		}

		/// <summary>
		/// Single store behind the typed properties and the indexer. A key that is present, even
		/// with a null value, counts as set and stops lazy parsing of that attribute.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;

		public RequestNetworkAlternateData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all five keys even for null arguments, so Contains returns true for each and the
		/// ConnID, Reasons and Extensions getters will not ask the parser for them.
		/// </summary>
		public RequestNetworkAlternateData(string thisDN, ConnectionId connID, string homeLocation, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["HomeLocation"] = homeLocation;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		static RequestNetworkAlternateData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"]=new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"]=new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["HomeLocation"]=new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["Reasons"]=new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"]=new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Only ThisDN and ConnID are stored. For example, new RequestNetworkAlternateData("1000",
		/// id) leaves HomeLocation unset, so its getter falls back to
		/// NullValues.GetDefault(typeof(string)).
		/// </summary>
		public RequestNetworkAlternateData(string thisDN, ConnectionId connID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}

		#region Properties
		/// <summary>
		/// Read only from the dictionary; unlike ConnID, this getter never asks the lazy parser.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
					return (int)properties["ReferenceID"];

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"] = value; }
		}

		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
					return (string)properties["ThisDN"];

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"] = value; }
		}

		public override ConnectionId ConnID
		{
			get
			{
				// Decodes on first read only. Afterwards the getter rereads the dictionary, so it
				// relies on Parse having stored the value there.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
					lazyParser.Parse("ConnID");

				if (properties.Contains("ConnID"))
					return (ConnectionId)properties["ConnID"];

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}

		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
					return (string)properties["HomeLocation"];

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["HomeLocation"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
					lazyParser.Parse("Reasons");

				if (properties.Contains("Reasons"))
					return (KeyValueCollection)properties["Reasons"];

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}

		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
					lazyParser.Parse("Extensions");

				if (properties.Contains("Extensions"))
					return (KeyValueCollection)properties["Extensions"];

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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

		#endregion

		#region Implementation of IEndpointSupport
		global::Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			set { end_point = value; }
			get { return Endpoint; }
		}
		#endregion

		#region Implementation of IProtocolDescriptionSupport

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region Implementation of IUpdatableProtocolId

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#region Implementation of IReferenceable
		/// <summary>
		/// Returns null rather than the default int when no reference was stored, so callers can
		/// tell an unset ReferenceID from a stored one.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored and keeps any earlier ReferenceID; a boxed non-int value
		/// throws InvalidCastException when unboxed.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceID = (int)reference;
		}
		#endregion

		#region IAttributable Members
		public override object this[string name]
		{
			get
			{
				// Checks the dictionary first, then parses the name if the parser has it. A name
				// that is neither stored nor parseable yields null from the dictionary, not a
				// NullValues default.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);

				return properties[name];
			}
			set
			{
				// Only the six known names are stored, each cast to its declared type. A wrong
				// type throws InvalidCastException, a null for ReferenceID throws when unboxed,
				// and any other name is dropped without error.
				if (string.Compare(name, "ReferenceID")==0) properties[name] = (int)value;
				else if (string.Compare(name, "ThisDN")==0) properties[name] = (string)value;
				else if (string.Compare(name, "ConnID")==0) properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "HomeLocation")==0) properties[name] = (string)value;
				else if (string.Compare(name, "Reasons")==0) properties[name] = (KeyValueCollection)value;
				else if (string.Compare(name, "Extensions")==0) properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// True as soon as the parser holds the attribute, before it is decoded, so this can be
			// true while Properties still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is handed to ToStringHelper together with this object and the hide and
			// truncate flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
