using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Infrastructure.StatFormatting;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    #region CustomStat Class

    /// <summary> 
    /// Represents statistics with statistic category, subject types that are not predefined in Statistics.cs file.
    /// </summary>
    public class CustomStat : Stat
    {
        #region Constructors

        public CustomStat(string tenant, string objectId, StatisticObjectType objectType,
                          string statPeriod, string statFilter, string statTimeRange, string statTimeRange2)
            : base(objectId, statPeriod, statFilter, statTimeRange, statTimeRange2)
        {
            // The tenant password is always empty for this type.
            objDesc = StatisticObject.Create(objectId, objectType, tenant, "");
        }

        /// <summary> 
        /// Requests statistic from StatServer
        /// This method should be called if any of the parameters (category, subject) 
        /// have been used for object creation or instance has been created by 
        /// default constructor.
        /// </summary>
        public RequestGetStatisticEx GetStatEx(StatisticCategory category, StatisticSubject statSubject)
        {
            // The same DN action mask is passed for both mask arguments. Only period and filter
            // reach this metric; the time ranges are not used.
            var ACTMASK_DN_DEF = ActionsMask.CreateDnActionMask();
            var m = StatisticMetricEx.Create(category, ACTMASK_DN_DEF, ACTMASK_DN_DEF, statSubject,
                StatisticPeriod, StatisticFilter);

            // Extensions are passed as null here, so the TimeProfile, Filter and TimeRange entries
            // set by the base constructor are not sent with Ex requests.
            var retval = RequestGetStatisticEx.Create(objDesc, m
                , ""
                , ""
                , (KeyValueCollection)null
                , StatId);
            
            return retval;
        }


        /// <summary> 
        /// Add statistic metric to StatServer, statistic notification will also will be
        /// created. In case of successful operation OnStatOpened event will be fired.
        /// This method should be called if any of the parameters (category, subject) 
        /// have been used for object creation or instance has been created by 
        /// default constructor.
        /// </summary>
        /// <param name="notificationMode">Statistic notification mode.</param>
        /// <param name="frequency">Notification period in seconds.</param>
        /// <param name="category">Statistic metric category 
        /// (TotalCount, CurrentState, etc)</param>
        /// <param name="statSubject">Statistic metric subject 
        /// (DNAction, DNState, etc)</param>
        public RequestOpenStatisticEx OpenStatEx(NotificationMode notificationMode, int frequency,
            StatisticCategory category, StatisticSubject statSubject)
        {
            // Frequency is in seconds, as for OpenStat.
            var notification = Notification.Create(notificationMode, frequency, 0);
            var ACTMASK_DN_DEF = ActionsMask.CreateDnActionMask();

            var m = StatisticMetricEx.Create(category, ACTMASK_DN_DEF, ACTMASK_DN_DEF, statSubject,
                StatisticPeriod, StatisticFilter);

            var retval = RequestOpenStatisticEx.Create(
                objDesc
                , m
                , notification
                , ""
                , ""
                , (KeyValueCollection)null
                , StatId);
            return retval;
        }

        #endregion Constructors
    }

    #endregion CustomStat Class
}
