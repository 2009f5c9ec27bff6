/*
 * Keeps the attributes of a network-consult request, including OtherDN and Location beside the
 * fields shared with the other party requests, in a name-keyed dictionary. The typed properties
 * and the string indexer are two views of that one store. ConnID, Reasons and Extensions can
 * instead be decoded on demand: a getter asks the lazy parser for the named attribute only if the
 * parser has it and the dictionary does not. The static attribute table describes each attribute's
 * type, attribute name and code. The endpoint and protocol setters write fields declared by the
 * base request.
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
	sealed class RequestNetworkConsultData : RequestNetworkConsult, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Built once per type in the static constructor and returned by AttrsInfo to every
		/// instance; it lists eight attributes, ReferenceID among them.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created by the parameterless constructor; both value constructors chain to it, so the
		/// getters can call it without a null check.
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
		/// Holds every value set so far. Presence of a key, not its value, decides whether a getter
		/// returns it or falls back to a default or the parser.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;

		public RequestNetworkConsultData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// All seven keys are written even when arguments are null, so OtherDN and Location then
		/// read back as null rather than their NullValues defaults.
		/// </summary>
		public RequestNetworkConsultData(string thisDN, ConnectionId connID, string homeLocation, string otherDN, string location, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["HomeLocation"] = homeLocation;
			properties["OtherDN"] = otherDN;
			properties["Location"] = location;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		static RequestNetworkConsultData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"]=new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"]=new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["HomeLocation"]=new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["OtherDN"]=new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["Location"]=new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["Reasons"]=new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"]=new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Leaves HomeLocation, OtherDN, Location, Reasons and Extensions unset. Their getters then
		/// return defaults, or for Reasons and Extensions whatever the parser can decode.
		/// </summary>
		public RequestNetworkConsultData(string thisDN, ConnectionId connID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}

		#region Properties
		/// <summary>
		/// No lazy parsing here; an unset ReferenceID reads as NullValues.GetDefault(typeof(int)).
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
				// Parses only when the parser has ConnID and no value is stored yet. The result is
				// then looked up in the dictionary again, so Parse is expected to place it there.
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

		/// <summary>
		/// Like ThisDN and Location, read from the dictionary only and never from the parser.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
					return (string)properties["OtherDN"];

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherDN"] = value; }
		}

		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
					return (string)properties["Location"];

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Location"] = value; }
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// Same order as ConnID: parse on first read, then read the stored value or fall
				// back to the KeyValueCollection default.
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
		/// Gives null when ReferenceID was never stored, instead of the default that the
		/// ReferenceID getter would return.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return ReferenceID;
		}

		/// <summary>
		/// Ignores null so an absent reference cannot clear one already stored; any value that is
		/// not a boxed int throws InvalidCastException.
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
				// Stored values win. Otherwise the parser is tried for that name, and the final
				// lookup returns null for names that are neither stored nor parseable.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);

				return properties[name];
			}
			set
			{
				// Recognises eight names and casts each value to its declared type, so a
				// mismatched type throws InvalidCastException. Names outside the list are ignored,
				// and a later get for them returns null.
				if (string.Compare(name, "ReferenceID")==0) properties[name] = (int)value;
				else if (string.Compare(name, "ThisDN")==0) properties[name] = (string)value;
				else if (string.Compare(name, "ConnID")==0) properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "HomeLocation")==0) properties[name] = (string)value;
				else if (string.Compare(name, "OtherDN")==0) properties[name] = (string)value;
				else if (string.Compare(name, "Location")==0) properties[name] = (string)value;
				else if (string.Compare(name, "Reasons")==0) properties[name] = (KeyValueCollection)value;
				else if (string.Compare(name, "Extensions")==0) properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// Counts an attribute the parser has but has not yet decoded, so this can be true
			// while Properties lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			// Delegates to ToStringHelper, passing the hide and truncate flags through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
