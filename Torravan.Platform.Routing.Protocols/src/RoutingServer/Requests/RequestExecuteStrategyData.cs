/*
 * Holds a routing-server request to run a named strategy for a tenant with an operation context,
 * plus a reference id, all in one case-sensitive dictionary keyed by fixed attribute names.
 * Strategy and tenant are plain values read straight from the dictionary. The context, like any
 * name reached through the string indexer, is fetched from the CodecLazyParser on first read when
 * it is not yet stored. The static attrsInfo table, built once, describes each key and names
 * OperationContextCodec for the context. RetrieveReference and UpdateReference carry the reference
 * id and report an unset id as null.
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
	/// All four values share one dictionary, so typed access, indexer access and Properties always
	/// agree.
	/// </summary>
	[Serializable]
	internal sealed class RequestExecuteStrategyData : RequestExecuteStrategy, IDataSupport, IEndpointSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private const string ReferenceIdAttrKey = "ReferenceId";
		private const string StrategyAttrKey = "Strategy";
		private const string TenantAttrKey = "Tenant";
		private const string ContextAttrKey = "Context";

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
		public RequestExecuteStrategyData()
		{
			// The three-argument overload chains here, so the parser exists before strategy,
			// tenant and context are stored; no reference id is stored by either constructor.
			lazyParser = new CodecLazyParser(this);
		}

		/// <exclude/>
        public RequestExecuteStrategyData(String strategy, String tenant, OperationContext context) : this() { properties[StrategyAttrKey] = strategy; properties[TenantAttrKey] = tenant; properties[ContextAttrKey] = context; }
 
		static RequestExecuteStrategyData()
		{
            attrsInfo = new Hashtable();
            // Each entry pairs a key with its CLR type, two identifier strings and four flags; the
            // identifiers differ from the property names, so the key, not the wire name, is what
            // callers pass to the indexer.
            attrsInfo[ReferenceIdAttrKey] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
            attrsInfo[StrategyAttrKey] = new AttributeInfo(typeof(string), "R_strategy", "7", false, false, true, false);
            attrsInfo[TenantAttrKey] = new AttributeInfo(typeof(String), "CustomerID", "CustomerID", false, false, true, false);
            // The context entry is the one that names a codec type, OperationContextCodec.
            attrsInfo[ContextAttrKey] = new CodecAttributeInfo<OperationContextCodec>(typeof(OperationContext), "Context", "Context", false, false, true, false);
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

		public override string Strategy
		{
			get
			{
				// Reads only the dictionary; unlike Context, this getter never asks the parser.
				if(properties.Contains(StrategyAttrKey))
				{
					return (string)properties[StrategyAttrKey];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties[StrategyAttrKey] = value;
			}
		}

		public override string Tenant
		{
			get
			{
				if(properties.Contains(TenantAttrKey))
				{
					return (String)properties[TenantAttrKey];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties[TenantAttrKey] = value;
			}
		}

		public override OperationContext Context
		{
			get
			{
				// Parses the context at most once: after Parse stores it, the Contains check skips
				// parsing, and a context set directly is never replaced by parsing.
				if(lazyParser.HasAttribute(ContextAttrKey) && !properties.Contains(ContextAttrKey))
				{
					lazyParser.Parse(ContextAttrKey); 
				}
				if(properties.Contains(ContextAttrKey))
				{
					return (OperationContext)properties[ContextAttrKey];
				}
				return (OperationContext)NullValues.GetDefault(typeof(OperationContext));
			}
			set
			{
				properties[ContextAttrKey] = value;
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
        /// After construction with three arguments this still returns null, because no id is stored
        /// until UpdateReference or the ReferenceId setter runs.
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
				// Only names missing from the dictionary go to the parser; a name it cannot supply
				// yields null from the HybridDictionary indexer.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				} 
				return properties[name];
			}
			set
			{
				// Names match case-sensitively, so "tenant" is ignored rather than stored; a known
				// name with a wrongly typed value makes the cast throw.
				if(String.CompareOrdinal(name, ReferenceIdAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, StrategyAttrKey) == 0)
				{
					properties[name] = (string)value; 
					return; 
				}
				if(String.CompareOrdinal(name, TenantAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
				if(String.CompareOrdinal(name, ContextAttrKey) == 0)
				{
					properties[name] = (OperationContext)value; 
					return; 
				}
			}
		}

        public override bool Contains(String name)
		{
			// Answers without parsing, so a true result does not mean the value is in properties
			// yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(Boolean hide, Boolean truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
