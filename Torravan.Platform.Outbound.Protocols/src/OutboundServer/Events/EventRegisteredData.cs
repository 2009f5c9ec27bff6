/*
 * Stores the two attributes of an EventRegistered message, ReferenceId and DialMode, in one
 * HybridDictionary. The typed properties and the string indexer share that dictionary, and a
 * static attrsInfo table describes both keys. No typed getter uses the CodecLazyParser; only the
 * indexer getter and Contains consult it. A missing key yields the NullValues default in the typed
 * getters.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	[Serializable]
	internal sealed class EventRegisteredData : EventRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

	    public string GetEnumDescription(System.Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}

		static readonly Hashtable attrsInfo;

		readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		ArrayList packagers;

		public EventRegisteredData()
		{
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Stores only DialMode. ReferenceId stays absent, so RetrieveReference returns null until
		/// a reference is set.
		/// </summary>
		public EventRegisteredData(DialMode dialMode)
		  : this()
		{
			properties["DialMode"] = dialMode;
		}

		static EventRegisteredData()
		{
			// Neither entry has a codec. Both keys must match the strings used by the properties
			// and the indexer.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["DialMode"] = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override DialMode DialMode
		{
			get
			{
				if (properties.Contains("DialMode"))
					return (DialMode)properties["DialMode"];
				else
					return (DialMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DialMode));
			}
			set
			{
				properties["DialMode"] = value;
			}
		}
		public IDictionary Properties => properties;

	    public IDictionary AttrsInfo => attrsInfo;

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers => packagers;

	    /// <summary>
	    /// Returns null when no ReferenceId key exists, otherwise the stored int boxed.
	    /// </summary>
	    public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}

			set
			{
				// Only "ReferenceId" and "DialMode" are stored, matched case-sensitively. Other
				// names are ignored, and a value not unboxable to the target type throws
				// InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "DialMode") == 0)
				{
					properties[name] = (DialMode)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True if the key is stored or the parser reports the name, even before anything has
			// been decoded.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
