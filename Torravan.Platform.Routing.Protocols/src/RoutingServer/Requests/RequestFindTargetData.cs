/*
 * Holds a routing-server request to find a target: tenant, target list, timeout, statistic,
 * statistic usage, virtual queue, priority and media type, plus a reference id. All nine values
 * live in one case-sensitive dictionary keyed by fixed attribute names. The typed getters read
 * that dictionary directly and fall back to NullValues defaults. The string indexer first consults
 * the CodecLazyParser for names that are not stored. The static attrsInfo table, built once,
 * describes every key, and RetrieveReference and UpdateReference carry the reference id, treating
 * an unset id as null.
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
	/// The typed properties, the indexer and Properties share one dictionary, so a value set
	/// through any of them is read back by all.
	/// </summary>
	[Serializable]
	internal sealed class RequestFindTargetData : RequestFindTarget, IDataSupport, IEndpointSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private const string ReferenceIdAttrKey = "ReferenceId";
		private const string TenantAttrKey = "Tenant";
		private const string TargetsAttrKey = "Targets";
		private const string TimeoutAttrKey = "Timeout";
		private const string StatisticAttrKey = "Statistic";
		private const string StatisticUsageAttrKey = "StatisticUsage";
		private const string VirtualQueueAttrKey = "VirtualQueue";
		private const string PriorityAttrKey = "Priority";
		private const string MediaTypeAttrKey = "MediaType";

		/// <summary>
		/// Bound to this instance in the constructor; only the indexer and Contains consult it
		/// here.
		/// </summary>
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
		public RequestFindTargetData()
		{
			// The eight-argument overload runs this first and then stores all eight values but no
			// ReferenceId. For example, after new RequestFindTargetData("t", "a", 30, ...),
			// Timeout reads 30 but RetrieveReference returns null until UpdateReference supplies
			// an id.
			lazyParser = new CodecLazyParser(this);
		}

		/// <exclude/>
        public RequestFindTargetData(String tenant, String targets, int timeout, String statistic, StatisticUsage statisticUsage, String virtualQueue, int priority, String mediaType) : this() { properties[TenantAttrKey] = tenant; properties[TargetsAttrKey] = targets; properties[TimeoutAttrKey] = timeout; properties[StatisticAttrKey] = statistic; properties[StatisticUsageAttrKey] = statisticUsage; properties[VirtualQueueAttrKey] = virtualQueue; properties[PriorityAttrKey] = priority; properties[MediaTypeAttrKey] = mediaType; }
 
		static RequestFindTargetData()
		{
            // Filled once before first use and shared by every instance; the identifier strings
            // differ from the keys, so callers of the indexer must use the keys.
            attrsInfo = new Hashtable();
            attrsInfo[ReferenceIdAttrKey] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
            attrsInfo[TenantAttrKey] = new AttributeInfo(typeof(String), "CustomerID", "CustomerID", false, false, true, false);
            attrsInfo[TargetsAttrKey] = new AttributeInfo(typeof(String), "TargetList", "TargetList", false, false, true, false);
            // Timeout and Priority are described as int, so values stored under these keys must be
            // boxed ints for the typed getters to cast them back.
            attrsInfo[TimeoutAttrKey] = new AttributeInfo(typeof(int), "WaitTime", "WaitTime", false, false, true, false);
            attrsInfo[StatisticAttrKey] = new AttributeInfo(typeof(String), "Statistic", "Statistic", false, false, true, false);
            // The only enum-typed entry; GetEnumDescription delegates to the shared
            // RoutingServerEnumDescription lookup for such values.
            attrsInfo[StatisticUsageAttrKey] = new AttributeInfo(typeof(StatisticUsage), "UseMinStatValue", "UseMinStatValue", false, false, true, false);
            attrsInfo[VirtualQueueAttrKey] = new AttributeInfo(typeof(String), "VirtualQueue", "VirtualQueue", false, false, true, false);
            attrsInfo[PriorityAttrKey] = new AttributeInfo(typeof(int), "Priority", "Priority", false, false, true, false);
            attrsInfo[MediaTypeAttrKey] = new AttributeInfo(typeof(String), "MediaType", "MediaType", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains(ReferenceIdAttrKey))
				{
					return (int)properties[ReferenceIdAttrKey];
				}
				// An id that was never stored reads as the NullValues default for int instead of
				// failing.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ReferenceIdAttrKey] = value;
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

		public override string Targets
		{
			get
			{
				if(properties.Contains(TargetsAttrKey))
				{
					return (String)properties[TargetsAttrKey];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties[TargetsAttrKey] = value;
			}
		}

		public override int Timeout
		{
			get
			{
				if(properties.Contains(TimeoutAttrKey))
				{
					return (int)properties[TimeoutAttrKey];
				}
				// With no timeout stored, this returns the NullValues default for int, so a caller
				// cannot tell an unset timeout from one set to that default.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[TimeoutAttrKey] = value;
			}
		}

		public override string Statistic
		{
			get
			{
				if(properties.Contains(StatisticAttrKey))
				{
					return (String)properties[StatisticAttrKey];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties[StatisticAttrKey] = value;
			}
		}

		public override StatisticUsage StatisticUsage
		{
			get
			{
				if(properties.Contains(StatisticUsageAttrKey))
				{
					return (StatisticUsage)properties[StatisticUsageAttrKey];
				}
				// An unset usage reads as the NullValues default for StatisticUsage.
				return (StatisticUsage)NullValues.GetDefault(typeof(StatisticUsage));
			}
			set
			{
				properties[StatisticUsageAttrKey] = value;
			}
		}

		public override string VirtualQueue
		{
			get
			{
				if(properties.Contains(VirtualQueueAttrKey))
				{
					return (String)properties[VirtualQueueAttrKey];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties[VirtualQueueAttrKey] = value;
			}
		}

		public override int Priority
		{
			get
			{
				if(properties.Contains(PriorityAttrKey))
				{
					return (int)properties[PriorityAttrKey];
				}
				// Like Timeout, an unset priority reads as the NullValues default for int.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[PriorityAttrKey] = value;
			}
		}

		public override string MediaType
		{
			get
			{
				if(properties.Contains(MediaTypeAttrKey))
				{
					return (String)properties[MediaTypeAttrKey];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties[MediaTypeAttrKey] = value;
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
        /// Null means no id was stored, as distinct from any stored number.
        /// </summary>
        public object RetrieveReference() { return properties.Contains(ReferenceIdAttrKey) ? (object)ReferenceId : null; }

        /// <summary>
        /// Null is ignored and keeps the current id; a reference that is not a boxed int makes the
        /// cast throw.
        /// </summary>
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
				// Parsing happens only for names missing from the dictionary, and the dictionary
				// is read again afterwards; a name neither stored nor parseable yields null.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				} 
				return properties[name];
			}
			set
			{
				// Names match case-sensitively and unknown names are silently dropped. The casts
				// unbox exactly, so this["Timeout"] = 30L throws InvalidCastException, and a null
				// for an int key throws NullReferenceException.
				if(String.CompareOrdinal(name, ReferenceIdAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, TenantAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
				if(String.CompareOrdinal(name, TargetsAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
				if(String.CompareOrdinal(name, TimeoutAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, StatisticAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
				if(String.CompareOrdinal(name, StatisticUsageAttrKey) == 0)
				{
					properties[name] = (StatisticUsage)value; 
					return; 
				}
				if(String.CompareOrdinal(name, VirtualQueueAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
				if(String.CompareOrdinal(name, PriorityAttrKey) == 0)
				{
					properties[name] = (int)value; 
					return; 
				}
				if(String.CompareOrdinal(name, MediaTypeAttrKey) == 0)
				{
					properties[name] = (String)value; 
					return; 
				}
			}
		}

        public override bool Contains(String name)
		{
			// True when the value is stored or the parser can supply it; no parsing is done to
			// answer.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(Boolean hide, Boolean truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
