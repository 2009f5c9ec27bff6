/*
 * Holds a routing-server notify request whose only declared field is a reference id, kept in a
 * case-sensitive dictionary under a fixed key. The string indexer falls back to the
 * CodecLazyParser for names that are not stored, so parsed attributes can still be read by name.
 * The static attrsInfo table, built once, describes only the reference id. RetrieveReference and
 * UpdateReference carry that id and treat an unset id as null.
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
	[Serializable]
	internal sealed class RequestNotifyData : RequestNotify, IDataSupport, IEndpointSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private const string ReferenceIdAttrKey = "ReferenceId";

		/// <summary>
		/// Runs once before first use; the table has a single entry because ReferenceId is the only
		/// declared attribute.
		/// </summary>
		static RequestNotifyData()
		{
            attrsInfo = new Hashtable();
            attrsInfo[ReferenceIdAttrKey] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
		}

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
		public RequestNotifyData()
		{
			// Binds the parser to this instance; it is the only source of values besides
			// ReferenceId.
			lazyParser = new CodecLazyParser(this);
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
		/// Null means no id is stored yet, unlike a stored default.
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
				// Names missing from the dictionary go to the parser; anything it cannot supply
				// reads as null.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				} 
				return properties[name];
			}
			set
			{
			    // ReferenceId is the only name this setter accepts; any other name is ignored, and
			    // a value that is not a boxed int throws.
			    if (String.CompareOrdinal(name, ReferenceIdAttrKey) == 0)
                {
					properties[name] = (int)value; 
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
