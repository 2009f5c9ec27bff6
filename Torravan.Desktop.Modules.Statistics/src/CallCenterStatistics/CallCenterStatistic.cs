/*
 * Holds one call-center statistic's display strings and classifies its numeric value against the
 * inherited error and warning thresholds. Setting StatisticValue stores the text, updates the
 * automation name, parses the text with the invariant culture and picks the alert, warning or
 * empty image. Text that cannot be parsed clears both flags. Setting StatisticType or
 * DisplayedObjectId rebuilds StatisticObjectName as "type: id". On a statistic error, both value
 * strings are emptied before the base error handling runs.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics
{
    public class CallCenterStatistic : StatisticObject
    {
        #region Private fields

        /// <summary>
        /// All string fields start as empty strings, so every getter returns "" rather than null
        /// until a value is assigned.
        /// </summary>
        private string statisticValue = "";
        private string formattedStatisticValue = "";
        private string objectId = "";
        private string displayedObjectId = "";
        private string statisticType = "";
        private string statisticObjectName = "";
        private string errorMessage = "";
        private int position;

        #endregion



        #region Public properties

        public string StatisticValue
        {
            get { return statisticValue; }
            set
            {
                // Only a changed value reaches SetStatisticValue, so assigning the same text again
                // neither re-parses nor re-colors; no PropertyChanged is raised for this property.
                if (statisticValue != value)
                    SetStatisticValue(value);
            }
        }

        public string FormattedStatisticValue
        {
            get { return formattedStatisticValue; }
            set
            {
                if (formattedStatisticValue != value)
                {
                    formattedStatisticValue = value;
                    OnPropertyChanged("FormattedStatisticValue");
                }
            }
        }

        public string ObjectId
        {
            get { return objectId; }
            set
            {
                if (objectId != value)
                {
                    objectId = value;
                    OnPropertyChanged("ObjectId");
                }
            }
        }

        public string DisplayedObjectId
        {
            get { return displayedObjectId; }
            set
            {
                if (displayedObjectId != value)
                {
                    displayedObjectId = value;
                    OnPropertyChanged("DisplayedObjectId");
                    SetStatisticObjectName();
                }
            }
        }

        public string StatisticType
        {
            get { return statisticType; }
            set
            {
                if (statisticType != value)
                {
                    statisticType = value;
                    OnPropertyChanged("StatisticType");
                    SetStatisticObjectName();
                }
            }
        }

        public string StatisticObjectName
        {
            get { return statisticObjectName; }
            set
            {
                if (statisticObjectName != value)
                {
                    statisticObjectName = value;
                    OnPropertyChanged("StatisticObjectName");
                }
            }
        }

        /// <summary>
        /// Stored without change notification, unlike the public properties.
        /// </summary>
        internal int Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                }
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        public Stat AssociatedStat
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public CallCenterStatistic()
        {
        }
        #endregion

        #region Public members

        public void SetStatisticObjectName()
        {
            // Either input changing rebuilds the name; for example, type "Calls" and id "Sales"
            // give "Calls: Sales", and an unset id gives "Calls: ".
            StatisticObjectName = StatisticType + ": " + DisplayedObjectId;
        }

        #endregion

        #region Private members
        private void SetError()
        {
            ImageSource = ALERT_IMAGE;
            // An error sets both flags, so anything that tests only IsWarning also reacts to
            // errors.
            IsWarning = IsError = true;
        }

        private void SetWarning()
        {
            ImageSource = WARN_IMAGE;
            IsWarning = true;
            IsError = false;
        }

        private void SetOK()
        {
            ImageSource = EMPTY_IMAGE;
            IsWarning = IsError = false;
        }

        /// <summary>
        /// Null becomes "", and a negative threshold disables that bound. With ErrorLevelHigh 20
        /// and WarningLevelHigh 10, "15" gives a warning and "25" an error, because the error test
        /// runs first. Text such as "abc" or "" throws FormatException and ends with both flags
        /// cleared.
        /// </summary>
        private void SetStatisticValue(string val)
        {
            if (val == null)
            {
                val = "";
            }
            statisticValue = val;

            // The automation name uses the raw text, not FormattedStatisticValue.
            AutomationPropertyName = Description + " = " + statisticValue;

            try
            {
                double k = double.Parse(val, CultureInfo.InvariantCulture);
                if (ErrorLevelLow >= 0.0 && k < ErrorLevelLow || ErrorLevelHigh >= (double)0.0 && k > ErrorLevelHigh)
                {
                    SetError();
                }
                else if (WarningLevelLow >= 0.0 && k < WarningLevelLow || WarningLevelHigh >= (double)0.0 && k > WarningLevelHigh)
                {
                    SetWarning();
                }
                else
                {
                    SetOK();
                }

            }
            catch (FormatException)
            {
                IsWarning = IsError = false;
                ImageSource = EMPTY_IMAGE;
            }
            catch (OverflowException)
            {
                IsWarning = IsError = false;
                ImageSource = EMPTY_IMAGE;
            }
            catch (ArgumentNullException)
            {
                IsWarning = IsError = false;
                ImageSource = EMPTY_IMAGE;
            }
        }

        protected override void FillStatisticError(string errorMessage)
        {
            // Both strings are cleared through their setters, so bound views are notified before
            // the base handler records the error.
            StatisticValue = "";
            FormattedStatisticValue = "";
            base.FillStatisticError(errorMessage);
        }

        #endregion

    }
}
