/*
 * Holds the values of a password-changed event in a dictionary keyed by property name, with a
 * static table naming its two wire attributes, ReferenceId and UnsolisitedEventNumber. Both are
 * plain ints, so the typed getters read the dictionary directly and fall back to the NullValues
 * default when a key is absent. The indexer getter may still ask the lazy parser for a raw
 * attribute. ReferenceId is also the value that RetrieveReference and UpdateReference exchange.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Configuration.Protocols.Internal.Codecs;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable]
	internal sealed class EventPasswordChangedData: EventPasswordChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		static readonly Hashtable attrsInfo;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

		public String GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// An absent key means the value is unset; getters then return the NullValues default for
		/// int.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers = null;

		public EventPasswordChangedData()
		{
			// Every other constructor chains here, so lazyParser exists before the indexer or
			// Contains consult it.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		public EventPasswordChangedData(int unsolisitedEventNumber) : this()
		{
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
		}

		static EventPasswordChangedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
		}

		public override int ReferenceId
		{
			get { return (properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["ReferenceId"] = value; }
		}
		public override int UnsolisitedEventNumber
		{
			get { return (properties.Contains("UnsolisitedEventNumber") ? (int)properties["UnsolisitedEventNumber"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["UnsolisitedEventNumber"] = value; }
		}

		#region IDataSupport Members

		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		#endregion

		#region IEndpointSupport Members

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { base.end_point = value; } }

		#endregion

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			base.protId = prot_id;
		}

		#region ICustomPackagingSupport Members

		/// <summary>
		/// Created empty on first access and reused afterwards, since no attribute here has a
		/// codec.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		#endregion


		#region IReferenceable Members

		/// <summary>
		/// Null when ReferenceId was never stored, which distinguishes an unset id from a stored
		/// default value.
		/// </summary>
		public Object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// Null is ignored; a value that is not a boxed int throws InvalidCastException.
		/// </summary>
		public void UpdateReference(Object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}

		#endregion

		/// <summary>
		/// A name that is neither stored nor held by the parser reads as null.
		/// </summary>
		public override object this[string name]
		{
			get
			{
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
			// Only ReferenceId and UnsolisitedEventNumber are stored, and other names are ignored.
			// A non-int value throws InvalidCastException.
			set
			{
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
				}
				else
					if (string.Compare(name, "UnsolisitedEventNumber") == 0)
					{
						properties[name] = (int)value;
					}
			}
		}

		/// <summary>
		/// True if the value is stored or still held undecoded by the parser.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
