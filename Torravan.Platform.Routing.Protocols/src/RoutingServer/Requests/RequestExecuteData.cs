/*
 * Holds a routing-server execute request, a reference id and a key-value envelope, in a
 * case-sensitive dictionary keyed by fixed attribute names. The envelope is the one value parsed
 * on demand: its getter, like the string indexer, asks the CodecLazyParser to fill the dictionary
 * before reading it. The static attrsInfo table, built once, ties the envelope key to
 * KeyValueCodec and is exposed with Properties through IDataSupport. RetrieveReference and
 * UpdateReference carry the reference id and treat an unset id as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Routing.Protocol.RoutingServer.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Typed properties and the indexer share one dictionary, so a value set through either is seen
	/// by the other.
	/// </summary>
	[Serializable]
	internal sealed class RequestExecuteData : RequestExecute, IDataSupport, IEndpointSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private const string ReferenceIdAttrKey = "ReferenceId";
		private const string EnvelopeAttrKey = "Envelope";

		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

        public string GetEnumDescription(Type enumType, int val)
		{
		    return RoutingServerEnumDescription.GetDescription(enumType, val);
		}

		#region Attributes support

		private readonly IDictionary properties = new HybridDictionary();

		#endregion
		
		/// <exclude/>
		public RequestExecuteData()
		{
			// Created before any value is stored; the envelope overload chains here first so that
			// the parser is already bound to this instance.
			lazyParser = new CodecLazyParser(this);
		}

		/// <exclude/>
        public RequestExecuteData(KeyValueCollection envelope) : this() { properties[EnvelopeAttrKey] = envelope; }
 
		static RequestExecuteData()
		{
            attrsInfo = new Hashtable();
            attrsInfo[ReferenceIdAttrKey] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
            // Unlike the plain AttributeInfo entry above it, this entry names the codec type used
            // for the KeyValueCollection value.
            attrsInfo[EnvelopeAttrKey] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "R_command_message", "15", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains(ReferenceIdAttrKey))
				{
					return (int)properties[ReferenceIdAttrKey];
				}
				// An id that was never stored reads as the NullValues default for int.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ReferenceIdAttrKey] = value;
			}
		}

		public override KeyValueCollection Envelope
		{
			get
			{
				// Parses only when the parser has the envelope and nothing is stored yet; once
				// Parse has put it in properties, later reads skip parsing, and a value set
				// directly is never overwritten by parsing.
				if(lazyParser.HasAttribute(EnvelopeAttrKey) && !properties.Contains(EnvelopeAttrKey))
				{
					lazyParser.Parse(EnvelopeAttrKey); 
				}
				if(properties.Contains(EnvelopeAttrKey))
				{
					return (KeyValueCollection)properties[EnvelopeAttrKey];
				}
				// Reached when neither the dictionary nor the parser supplies an envelope.
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties[EnvelopeAttrKey] = value;
			}
		}

		#region IDataSupport Members

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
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

		private ArrayList packagers;
		public IList CustomPackagers
		{
			get { return packagers; }
		}

        /// <summary>
        /// Null means no id was stored, as distinct from a stored zero or default.
        /// </summary>
        public object RetrieveReference() { return properties.Contains(ReferenceIdAttrKey) ? (object)ReferenceId : null; }

        public void UpdateReference(object reference) { if (reference != null) ReferenceId = (int)reference; }
		#endregion

		#region IMessage Members
		public override Object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// Parsing happens only for names not already stored, and the dictionary is read
				// again afterwards; an unknown name yields null.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				} 
				return properties[name];
			}
			set
			{
				// Names match case-sensitively and unknown names are ignored. The casts throw on a
				// mismatched type, so a Dictionary passed as Envelope fails even if it holds
				// key-value pairs.
				if(String.CompareOrdinal(name, ReferenceIdAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, EnvelopeAttrKey) == 0)
				{
					properties[name] = (KeyValueCollection)value; 
					return; 
				}
			}
		}

        public override bool Contains(String name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(Boolean hide, Boolean truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
