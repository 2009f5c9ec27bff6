using System;
using System.Globalization;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Infrastructure.StatFormatting;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// Provides data for the OnStatOpened.
    /// </summary>
    public class StatOpenedEventArgs : EventArgs
    {
        public StatOpenedEventArgs(int statId, int referenceId)
        {
            StatId = statId;
            ReferenceId = referenceId;
        }

        /// <summary>
        /// Statistic ID
        /// </summary>
        public int StatId { get; private set; }

        /// <summary>
        /// StatServer session id
        /// </summary>
        public int ReferenceId { get; private set; }
    }

    /// <summary>
    /// Provides data for the OnStatError.
    /// </summary>
    public class StatErrorEventArgs : EventArgs
    {
        public StatErrorEventArgs(int statId, string errorMessage)
        {
            StatId = statId;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Statistic ID
        /// </summary>
        public int StatId { get; private set; }

        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// An object containing description of the statistic that is opened for 
    /// specified objects(agent, place, queue or group).
    /// </summary>
    public class StatisticDescription
    {
        public StatisticCategory? category;
        public StatisticSubject? subject;
        public StatisticObjectType[] objectTypes;
        public StatisticValueFormat statValueFormat;
    }

    /// <summary> Class Stat provides common functionallity for statistics representation</summary>
    public class Stat : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Shared by every Stat instance. Each constructor adds 2 before assigning, so ids run 2,
        /// 4, 6 and so on from process start.
        /// </summary>
        internal static int statTagId;
        /// <summary>
        /// Filled by the constructors with TimeProfile, Filter and TimeRange. The second time range
        /// goes only into the metric, never into these extensions.
        /// </summary>
        private KeyValueCollection extensions = new KeyValueCollection();
        internal StatisticObject objDesc;
        private StatisticValueFormat statValueFormat = StatisticValueFormat.Number;

        #endregion Private Members

        #region General Properties

        /// <summary>
        /// Is statistic has been opened in StatServer
        /// </summary>
        public bool IsOpened { get; set; }

        /// <summary>
        /// Statistic name (AverageTimeMSBBEnter, etc.)
        /// </summary>
        public string StatisticName { get; set; }

        /// <summary>
        /// Statistic period (CurrentDay, etc.)
        /// </summary>
        protected string StatisticPeriod { set; get; }

        /// <summary>
        /// Statistic filter (Inbound, etc.)
        /// </summary>
        protected string StatisticFilter { set; get; }

        /// <summary>
        /// Statistic time range (CurrentDay, etc.)
        /// </summary>
        protected string StatisticTimeRange { set; get; }

        /// <summary>
        /// Second staistic time range (for condition like tb betwwen) (CurrentDay, etc.)
        /// </summary>
        protected string StatisticTimeRange2 { set; get; }

        /// <summary>
        /// Assigned statistic ID. Should be unique for each statistic
        /// </summary>
        public int StatId { set; get; }

        /// <summary>
        /// StatServer session id.
        /// </summary>
        public int ReferenceId { set; get; }

        /// <summary>
        /// Type of the object statistic has been opened for.
        /// </summary>
        public StatisticObjectType StatObjectType { get; protected set; }

        /// <summary>
        /// Name of the object that statistic has been opened for.
        /// </summary>
        public string ObjectName { get; protected set; }

        /// <summary>
        /// Format of the statistic value (Number, DateTime, etc.)
        /// </summary>
        public StatisticValueFormat StatValueFormat
        {
            get { return statValueFormat; }
            set { statValueFormat = value; }
        }

        // Refresh time in seconds
        /// <summary>
        /// Refresh time in seconds
        /// </summary>
        public int RefreshTime { get; set; }

        #endregion General Properties

        #region Stat Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Stat( )
        {
        }

        /// <summary> Constructor
        /// </summary>
        /// <param name="statPeriod">Statistic period</param>
        /// <param name="statFilter">Statistic filter</param>
        /// <param name="statTimeRange">Statistic time range</param>
        /// 
        public Stat(string objectId, string statPeriod, string statFilter, string statTimeRange, String statTimeRange2)
        {
            ObjectName = objectId;
            StatisticPeriod = statPeriod;
            StatisticFilter = statFilter;
            StatisticTimeRange = statTimeRange;
            StatisticTimeRange2 = statTimeRange2;
            // Assigns the already incremented counter, so no id is handed out twice through these
            // constructors.
            StatId = statTagId+=2;

            extensions.Add("TimeProfile", statPeriod);
            extensions.Add("Filter", statFilter);
            extensions.Add("TimeRange", statTimeRange);
        }

        /// <summary> Constructor
        /// </summary>
        /// <param name="objectId">Statistic object id</param>
        /// <param name="statName">Statistic name</param>
        /// <param name="statPeriod">Statistic period</param>
        /// <param name="statFilter">Statistic filter</param>
        /// <param name="statTimeRange">Statistic time range</param>
        /// 
        public Stat(string objectId, string statName, string statPeriod, string statFilter, string statTimeRange, String statTimeRange2)
        {
            StatisticName = statName;
            StatisticPeriod = statPeriod;
            StatisticFilter = statFilter;
            StatisticTimeRange = statTimeRange;
            StatisticTimeRange2 = statTimeRange2;
            StatId = statTagId+=2;

            extensions.Add("TimeProfile", statPeriod);
            extensions.Add("Filter", statFilter);
            extensions.Add("TimeRange", statTimeRange);

            ObjectName = objectId;
        }

        #endregion Stat Constructors

        /// <summary> Releases all resources used by this instance.</summary>
        /// <remarks> Release all statistic resource. </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary> Releases the unmanaged resources used by this instance
        /// and optionally releases the managed resources. </summary>
        /// <param name="disposing">If false is passed it releases all unmanaged
        /// resource in this instance. If true it also it releases all managed
        /// resource has been held by this instance. </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary> Removes statistic from the StatServer repertoire.
        /// All resource for this instance in StatServer will be released.</summary>
        public RequestCloseStatistic CloseStat()
        {
            // Uses ReferenceId, the server session id, not StatId. It is 0 until someone assigns
            // it, so it must be set from the opened response before closing.
            return RequestCloseStatistic.Create(ReferenceId);
        }

        /// <summary>
        /// Add statistic metric to StatServer, statistic notification will also will be
        /// created. In case of successful operation OnStatOpened event will be fired.
        /// </summary>
        /// <param name="notificationMode">Statistic notification mode.</param>
        /// <param name="frequency">Notification period in seconds.</param>
        public RequestOpenStatistic OpenStat(NotificationMode notificationMode, int frequency)
        {
            // The metric is rebuilt from the current properties on each call, so changing them
            // between calls changes the next request.
            var metric = StatisticMetric.Create(StatisticName, StatisticPeriod, StatisticFilter, StatisticTimeRange, StatisticTimeRange2);
            var notification = Notification.Create(notificationMode, frequency, 0);

            // StatId travels with the request, and ReferenceId is what CloseStat later sends.
            return RequestOpenStatistic.Create(objDesc, metric, notification, extensions, StatId);
        }

        /// <summary>
        /// Requests statistic from StatServer
        /// </summary>
        public RequestGetStatistic GetStat()
        {
            StatisticMetric m = StatisticMetric.Create(StatisticName, StatisticPeriod, StatisticFilter, StatisticTimeRange, StatisticTimeRange2);

            return RequestGetStatistic.Create(objDesc, m, extensions, StatId);
        }

        /// <summary>
        /// Formats raw statistic value using formatting rules depending on a statistic type
        /// </summary>
        /// <param name="eventInfo">Raw statistic value</param>
        /// <returns></returns>
        public string FormatStatisticValue(EventInfo eventInfo)
        {
            try
            {
                // Duration and DateTime are both treated as a count of seconds and shown as
                // hh:mm:ss.
                switch (StatValueFormat)
                {
                    case StatisticValueFormat.Duration:
                    case StatisticValueFormat.DateTime:
                        int statValue = eventInfo.IntValue;
                        string valueString = eventInfo.StringValue;
                        // The integer value can be 0 while the string holds exponent notation.
                        // Then the string is parsed instead, for example "1.5e3" gives 1500. A
                        // failed parse leaves 0, which prints "00:00:00".
                        if (statValue == 0 && valueString != null && valueString.IndexOf("e", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            try
                            {
                                var floatValue = float.Parse(valueString, NumberStyles.Float,
                                                             CultureInfo.InvariantCulture);
                                // The cast truncates toward zero, so 59.9 seconds becomes 59.
                                statValue = (int)floatValue;
                            }
                            catch
                            {
                            }
                        }
                        // Hours are not wrapped at 24. For example, 3725 prints "01:02:05" and
                        // 90000 prints "25:00:00".
                        int hours = statValue / 3600;
                        int temp = statValue - (hours * 3600);
                        int minutes = temp / 60;
                        int seconds = temp - (minutes * 60);
                        return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}",
                            hours.ToString("D2", CultureInfo.InvariantCulture),
                            minutes.ToString("D2", CultureInfo.InvariantCulture),
                            seconds.ToString("D2", CultureInfo.InvariantCulture));
                    case StatisticValueFormat.Number:
                        return Formatting.FormatDoubleValue(eventInfo.StringValue);
                    case StatisticValueFormat.Percentage:
                       return Formatting.FormatDoubleValue(eventInfo.StringValue) + "%"; 
                    // Returns fixed text, not the statistic's value.
                    case StatisticValueFormat.Status:
                        return "Status value format";
                    default:
                        return "";

                }
            }
            catch
            {
                return "";
            }
        }
    }

    #region GenericStat Class

    /// <summary> Generic statistic representation class </summary>
    public class GenericStat : Stat
    {
        #region Constructors

        /// <summary> Constructor
        /// </summary>
        /// <param name="objectId">Statistic object ID</param>
        /// <param name="statName">Statistic name</param>
        /// <param name="objectType">Type of the object 
        /// (StatisticObject.ObjectTypes, Agent, GroupQueue etc)</param>
        /// <param name="statPeriod">Statistic period</param>
        /// <param name="statFilter">Statistic filter</param>
        /// <param name="statTimeRange">Statistic time range</param>
        public GenericStat(string tenantName, string tenantPassword, string objectId, string statName, string objectType,
                       string statPeriod, string statFilter, string statTimeRange, String statTimeRange2)
            : base(objectId, statName, statPeriod, statFilter, statTimeRange, statTimeRange2)
        {
            // The type comes from converting the string name, so the result depends on that
            // conversion's mapping.
            StatObjectType = StatServerObjectConversion.GetAssociatedStatObjectType(objectType);

            if (tenantPassword == null)
            {
                tenantPassword = "";
            }

            objDesc = StatisticObject.Create(objectId, StatObjectType, tenantName, tenantPassword);
        }

        /// <summary> Constructor
        /// </summary>
        /// <param name="objectType">Type of the statistic object</param>
        public GenericStat(string tenantName, string tenantPassword, string objectId, string statName, StatisticObjectType objectType,
               string statPeriod, string statFilter, string statTimeRange, String statTimeRange2)
            : base(objectId, statName, statPeriod, statFilter, statTimeRange, statTimeRange2)
        {
            StatObjectType = objectType;

            if (tenantPassword == null)
            {
                tenantPassword = "";
            }

            objDesc = StatisticObject.Create(objectId, StatObjectType, tenantName, tenantPassword);
        }

        #endregion Constructors
    }

    #endregion GenericStat Class
}
