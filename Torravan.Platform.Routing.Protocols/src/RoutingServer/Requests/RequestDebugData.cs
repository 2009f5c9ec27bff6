/*
 * Holds the fields of a routing-server debug request, a reference id and a debug message, in one
 * case-sensitive dictionary keyed by fixed attribute names. The typed properties and the string
 * indexer all read and write that dictionary. When a name is absent, the indexer asks the
 * CodecLazyParser built in the constructor to parse it, then reads the dictionary again. The
 * static attrsInfo table describes each key and is exposed with Properties through IDataSupport.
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
	/// Every value lives in properties, so a value put in through Properties is seen by the typed
	/// getters, and the reverse.
	/// </summary>
	[Serializable]
	internal sealed class RequestDebugData : RequestDebug, IDataSupport, IEndpointSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by all instances; it holds attribute
		/// descriptions, not values.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private const string ReferenceIdAttrKey = "ReferenceId";
		private const string DebugMessageAttrKey = "DebugMessage";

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
		public RequestDebugData()
		{
			// The parser is bound to this instance, so the overload with a message chains here
			// before it stores its argument.
			lazyParser = new CodecLazyParser(this);
		}

		/// <exclude/>
        public RequestDebugData(String debugMessage) : this() { properties[DebugMessageAttrKey] = debugMessage; }
 
		static RequestDebugData()
		{
            attrsInfo = new Hashtable();
            attrsInfo[ReferenceIdAttrKey] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
            attrsInfo[DebugMessageAttrKey] = new AttributeInfo(typeof(String), "R_command", "17", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				// An id that was never stored reads as the NullValues default for int instead of
				// failing; RetrieveReference is the way to tell unset from stored.
				if(properties.Contains(ReferenceIdAttrKey))
				{
					return (int)properties[ReferenceIdAttrKey];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ReferenceIdAttrKey] = value;
			}
		}

		public override string DebugMessage
		{
			get
			{
				// Reads only the dictionary; the indexer is the path that can trigger lazy parsing
				// for this key.
				if(properties.Contains(DebugMessageAttrKey))
				{
					return (string)properties[DebugMessageAttrKey];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties[DebugMessageAttrKey] = value;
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
        /// Returns null, not the default, while no id is stored; after UpdateReference(7) it
        /// returns a boxed 7.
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
				// Reached only for names not yet stored; for a name neither stored nor parseable,
				// the HybridDictionary indexer yields null.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				} 
				return properties[name];
			}
			set
			{
				// Names match case-sensitively, and an unknown name is silently ignored; a value
				// of the wrong type makes the cast throw, as a string for ReferenceId would.
				if(String.CompareOrdinal(name, ReferenceIdAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, DebugMessageAttrKey) == 0)
				{
					properties[name] = (string)value; 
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
