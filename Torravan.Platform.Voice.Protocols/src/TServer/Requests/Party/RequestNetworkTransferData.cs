/*
 * Represents a network-transfer request as a dictionary of named attribute values. The typed
 * properties and the indexer both read and write that dictionary. ConnID, Reasons and Extensions
 * are decoded through the lazy parser on first access when the parser has them and nothing is
 * stored yet. The other attributes come only from constructors and setters. A static table
 * describes each attribute's type, attribute name and code, and the endpoint, protocol description
 * and protocol id setters store into base-class fields.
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
	sealed class RequestNetworkTransferData : RequestNetworkTransfer, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// One table for the whole type, filled in the static constructor and exposed through
		/// AttrsInfo.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Assigned only in the parameterless constructor, which the two value constructors call
		/// first through this().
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
		/// Backing store for every attribute. A key stored with a null value still counts as
		/// present and blocks lazy parsing of that attribute.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;

		public RequestNetworkTransferData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Writes all five keys, nulls included, so Contains is true for each afterwards.
		/// </summary>
		public RequestNetworkTransferData(string thisDN, ConnectionId connID, string homeLocation, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["HomeLocation"] = homeLocation;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		static RequestNetworkTransferData()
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
		/// Sets just ThisDN and ConnID. For example, after new RequestNetworkTransferData("2000",
		/// id), HomeLocation returns the string default and Reasons is left to the parser.
		/// </summary>
		public RequestNetworkTransferData(string thisDN, ConnectionId connID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}

		#region Properties
		/// <summary>
		/// Dictionary-only getter; an unset value returns NullValues.GetDefault(typeof(int)).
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
				// Triggers decoding once; a stored value, including one set by a constructor,
				// skips the parser entirely.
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
				// Parsed on demand like ConnID, with the KeyValueCollection default returned when
				// neither the dictionary nor the parser supplies a value.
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
		/// Returns null when no ReferenceID key exists, and otherwise the boxed stored int.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return ReferenceID;
		}

		/// <summary>
		/// Null leaves the current ReferenceID as it is; a non-int object throws
		/// InvalidCastException on unboxing.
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
				// Returns a stored value first, then lets the parser try the name. An unknown name
				// ends as null from the dictionary.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);

				return properties[name];
			}
			set
			{
				// Accepts six names, casting each value to its type, so a wrong type throws
				// InvalidCastException. Unlisted names are discarded without error.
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
			// Also true for an attribute still undecoded in the parser, so it can differ from
			// Properties.Contains.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			// Text output comes from ToStringHelper, given this object and the hide and truncate
			// flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
