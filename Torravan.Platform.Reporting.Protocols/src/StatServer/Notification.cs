/*
 * Declares four abstract request parts for the statistics server: notification settings, an
 * extended statistic metric, a string-based statistic metric and a statistic object. Each type can
 * be built only through its static Create overloads, which return the matching concrete Data
 * class; the constructors are internal. Each type offers typed properties, a name-keyed indexer
 * and Contains, and ToString() calls ToString(hide: true, truncate: true).
 * StatServerProtocol.DoSend reads these values: it rejects extended requests that lack masks, and
 * it copies StatisticMetric, StatisticObject and Notification fields into a cloned request before
 * sending.
 */
using System;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	#region Generated code
	#region Notification
	[Serializable]
	public abstract class Notification : AbstractMessageBase, IComplexClass
	{
		#region Constants
		public const string MessageName = "Notification";
		#endregion


		#region Simple properties.
		/// <summary>
		/// For a RequestOpenStatistic, DoSend acts on Notification only when Mode is
		/// NotificationMode.Periodical; any other mode sends the request unchanged.
		/// </summary>
		public abstract NotificationMode Mode { get; set; }
		/// <summary>
		/// In the periodical case DoSend writes this Frequency into the Insensitivity field of the
		/// cloned request's Notification. For example, Frequency 10 and Insensitivity 5 make the
		/// clone carry Insensitivity 10.
		/// </summary>
		public abstract int Frequency { get; set; }
		/// <summary>
		/// In the same periodical case, this value goes into the clone's Extensions as "Insens" (5
		/// in the example above), unless that key is already there.
		/// </summary>
		public abstract int Insensitivity { get; set; }
        #endregion  Simple properties.

		#region Indexer
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		internal Notification()
		{
		}
		#endregion

		#region Factory Methods
		public static Notification Create()
		{
			return new NotificationData();
		}
		
		/// <summary>
		/// Sets all three fields. CopyMessage rebuilds a Notification through the same data-class
		/// constructor with Mode, Frequency and Insensitivity in this order.
		/// </summary>
		public static Notification Create(NotificationMode mode, int frequency, int insensitivity)
		{
			return new NotificationData(mode, frequency, insensitivity);
		}
		#endregion
        #region Message Overrides
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion Notification

	#region StatisticMetricEx
	/// <summary>
	/// Structured form of a statistic request. It is used by RequestGetStatisticEx and
	/// RequestOpenStatisticEx under the property key "StatisticMetricEx".
	/// </summary>
	[Serializable]
	public abstract class StatisticMetricEx : AbstractMessageBase, IComplexClass
	{
		#region Constants
		public const string MessageName = "StatisticMetricEx";
		#endregion


		#region Simple properties.
		public abstract StatisticCategory Category { get; set; }
		/// <summary>
		/// DoSend throws ProtocolException for an extended request whose metric has a null MainMask
		/// or a null RelativeMask, so both masks must be set before sending.
		/// </summary>
		public abstract ActionsMask MainMask { get; set; }
		public abstract ActionsMask RelativeMask { get; set; }
		public abstract StatisticSubject Subject { get; set; }
		public abstract string TimeProfile { get; set; }
		public abstract string Filter { get; set; }
		/// <summary>
		/// The time range bounds are plain ints, unlike the string time ranges of StatisticMetric.
		/// </summary>
		public abstract int TimeRangeLeft { get; set; }
		public abstract int TimeRangeRight { get; set; }
		public abstract int TimeRangeLeft2 { get; set; }
		public abstract int TimeRangeRight2 { get; set; }
		public abstract string DynamicUserDataFormula { get; set; }
		public abstract bool DistinguishByConnId { get; set; }
		public abstract StatisticInterval IntervalType { get; set; }
		public abstract string DynamicTimeProfile { get; set; }
		public abstract string DynamicFilter { get; set; }
		public abstract int IntervalLength { get; set; }
		/// <summary>
		/// These four accessors are protected, so only subclasses can reach them; they cannot be
		/// set through the public factories.
		/// </summary>
		protected abstract string DnSpt { get; set; }
		protected abstract string AgentSpt { get; set; }
		protected abstract string GroupSpt { get; set; }
		protected abstract string RpSpt { get; set; }

        #endregion  Simple properties.

		#region Indexer
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		internal StatisticMetricEx()
		{
		}
		#endregion

		#region Factory Methods
		public static StatisticMetricEx Create()
		{
			return new StatisticMetricExData();
		}

		/// <summary>
		/// This is the smallest overload that fills both required masks, which is enough to pass
		/// the checks in DoSend.
		/// </summary>
		public static StatisticMetricEx Create(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject)
		{
			return new StatisticMetricExData(category, mainMask, relativeMask, subject);
		}

		/// <summary>
		/// Adds the static TimeProfile and Filter to the four required values.
		/// </summary>
		public static StatisticMetricEx Create(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, string timeProfile, string filter)
		{
			return new StatisticMetricExData(category, mainMask, relativeMask, subject, timeProfile, filter);
		}

		/// <summary>
		/// Adds the time range bounds, the formula and the connection-id flag on top of the static
		/// profile and filter.
		/// </summary>
		public static StatisticMetricEx Create(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, string timeProfile, string filter, int timeRangeLeft, int timeRangeRight, int timeRangeLeft2, int timeRangeRight2, string dynamicUserDataFormula, bool distinguishByConnId)
		{
			return new StatisticMetricExData(category, mainMask, relativeMask, subject, timeProfile, filter, timeRangeLeft, timeRangeRight, timeRangeLeft2, timeRangeRight2, dynamicUserDataFormula, distinguishByConnId);
		}

		/// <summary>
		/// Instead of the static TimeProfile and Filter, this overload takes IntervalType,
		/// IntervalLength and the dynamic profile and filter. The two families of fields are set by
		/// separate overloads.
		/// </summary>
		public static StatisticMetricEx Create(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, StatisticInterval intervalType, int intervalLength, string dynamicTimeProfile, string dynamicFilter, int timeRangeLeft, int timeRangeRight, int timeRangeLeft2, int timeRangeRight2, string dynamicUserDataFormula, bool distinguishByConnId)
		{
			return new StatisticMetricExData(category, mainMask, relativeMask, subject, intervalType, intervalLength, dynamicTimeProfile, dynamicFilter, timeRangeLeft, timeRangeRight, timeRangeLeft2, timeRangeRight2, dynamicUserDataFormula, distinguishByConnId);
		}
		#endregion
        #region Message Overrides
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion StatisticMetricEx

	#region StatisticMetric
	/// <summary>
	/// String-based metric used by RequestGetStatistic and RequestOpenStatistic.
	/// StatisticMetricCodec encodes it, and DoSend copies its non-null TimeProfile, Filter,
	/// TimeRange and TimeRange2 into the outgoing request's Extensions.
	/// </summary>
	[Serializable]
	public abstract class StatisticMetric : AbstractMessageBase, IComplexClass
	{
		#region Constants
		public const string MessageName = "StatisticMetric";
		#endregion


		#region Simple properties.
		/// <summary>
		/// Every property is a string, and null means absent: neither the XML encoder nor DoSend
		/// emits a null value.
		/// </summary>
		public abstract string StatisticType { get; set; }
		public abstract string TimeProfile { get; set; }
		public abstract string Filter { get; set; }
		public abstract string TimeRange { get; set; }
		public abstract string TimeRange2 { get; set; }
        #endregion  Simple properties.

		#region Indexer
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		internal StatisticMetric()
		{
		}
		#endregion

		#region Factory Methods
		public static StatisticMetric Create()
		{
			return new StatisticMetricData();
		}
		
		/// <summary>
		/// Sets all five strings. CopyMessage rebuilds a metric through this same constructor order
		/// (type, profile, filter, range, range2).
		/// </summary>
		public static StatisticMetric Create(string statisticType, string timeProfile, string filter, string timeRange, string timeRange2)
		{
			return new StatisticMetricData(statisticType, timeProfile, filter, timeRange, timeRange2);
		}

		/// <summary>
		/// Sets only the statistic type, so the four optional strings stay at the data class's
		/// defaults.
		/// </summary>
		public static StatisticMetric Create(string statisticType)
		{
			return new StatisticMetricData(statisticType);
		}
		#endregion
        #region Message Overrides
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion StatisticMetric

	#region StatisticObject
	/// <summary>
	/// Identifies the object a statistic is computed for. CopyMessage copies all four of its fields
	/// into a new StatisticObjectData.
	/// </summary>
	[Serializable]
	public abstract class StatisticObject : AbstractMessageBase, IComplexClass
	{
		#region Constants
		public const string MessageName = "StatisticObject";
		#endregion


		#region Simple properties.
		public abstract string ObjectId { get; set; }
		public abstract StatisticObjectType ObjectType { get; set; }
		public abstract string TenantName { get; set; }
		public abstract string TenantPassword { get; set; }
        #endregion  Simple properties.

		#region Indexer
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		internal StatisticObject()
		{
		}
		#endregion

		#region Factory Methods
		public static StatisticObject Create()
		{
			return new StatisticObjectData();
		}
		
		/// <summary>
		/// Sets all four fields, including TenantPassword. The overload below leaves the password
		/// out.
		/// </summary>
		public static StatisticObject Create(string objectId, StatisticObjectType objectType, string tenantName, string tenantPassword)
		{
			return new StatisticObjectData(objectId, objectType, tenantName, tenantPassword);
		}

		public static StatisticObject Create(string objectId, StatisticObjectType objectType, string tenantName)
		{
			return new StatisticObjectData(objectId, objectType, tenantName);
		}
		#endregion
        #region Message Overrides
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion StatisticObject

	#endregion Generated code
}
