/*
 * StatisticObject is a bindable holder for one statistic's display text, image key, period and
 * filter data, thresholds and warning or error state. Most string setters raise PropertyChanged
 * only when the value actually changes. StatName, RefreshTime and the four threshold levels raise
 * nothing. Setting Description also copies it into AutomationPropertyName. Changing IsWarning or
 * IsError fires an internal event before PropertyChanged, and switching IsStatServerStatistic to
 * false fills in an error display through the overridable FillStatisticError.
 */
using System;
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics
{
    public class StatisticObject : INotifyPropertyChanged
    {

        internal static string EMPTY_IMAGE = "";
        /// <summary>
        /// Resource keys for the image shown next to a statistic; FillStatisticError switches to
        /// ALERT_IMAGE.
        /// </summary>
        internal static string WARN_IMAGE = "Common.Images.Stat.Warning";
        internal static string ALERT_IMAGE = "Common.Images.Stat.Error";

        private string imageSource = EMPTY_IMAGE;
        public string ImageSource
        {
            get { return imageSource; }
            set 
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    OnPropertyChanged("ImageSource");
                }
            }
        }


        /// <summary>
        /// This field backs LongDescription; Description is backed by the description field
        /// declared further down.
        /// </summary>
        private string longDescription = "";
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                    AutomationPropertyName = value;//automation tool need the same value as the displayed text
                    OnPropertyChanged("Description");
                }
            }
        }
        private string statName = "";
        /// <summary>
        /// Changes to StatName are stored without raising PropertyChanged, so bound views are not
        /// refreshed. The value is inserted into the not-found message when IsStatServerStatistic
        /// becomes false.
        /// </summary>
        public string StatName
        {
            get
            {
                return statName;
            }
            set
            {
                if (statName != value)
                {
                    statName = value;
                }
            }
        }

        private string description = "";
        public string LongDescription
        {
            get
            {
                return longDescription;
            }
            set
            {
                if (longDescription != value)
                {
                    longDescription = value;
                    OnPropertyChanged("LongDescription");
                }
            }
        }

        private string name = "";
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;

                    OnPropertyChanged("Name");
                }
            }
        }

        private string automationPropertyName = "";
        public string AutomationPropertyName
        {
            get { return automationPropertyName; }
            set
            {
                if (automationPropertyName != value)
                {
                    automationPropertyName = value;
                    OnPropertyChanged("AutomationPropertyName");
                }
            }
        }

        public int RefreshTime
        {
            get;
            set;
        }

        private string period = "";
        public string Period
        {
            get { return period; }
            set
            {
                if (period != value)
                {
                    period = value;
                    OnPropertyChanged("Period");
                }
            }
        }

        private string filter = "";
        public string Filter
        {
            get { return filter; }
            set
            {
                if (filter != value)
                {
                    filter = value;
                    OnPropertyChanged("Filter");
                }
            }
        }

        private string timeRange = "";
        public string TimeRange
        {
            get { return timeRange; }
            set
            {
                if (timeRange != value)
                {
                    timeRange = value;
                    OnPropertyChanged("TimeRange");
                }
            }
        }
        private string timeRange2 = "";
        public string TimeRange2
        {
            get { return timeRange2; }
            set
            {
                if (timeRange2 != value)
                {
                    timeRange2 = value;
                    OnPropertyChanged("TimeRange2");
                }
            }
        }

        /// <summary>
        /// Each of the four threshold levels starts at -1, and its setter stores any value with no
        /// change check or notification.
        /// </summary>
        private double warningLevelLow = -1;
        public double WarningLevelLow
        {
            get { return warningLevelLow; }
            set { warningLevelLow = value;  }
        }
        private double warningLevelHigh = -1;
        public double WarningLevelHigh
        {
            get { return warningLevelHigh; }
            set { warningLevelHigh = value; }
        }
        private double errorLevelLow = -1;
        public double ErrorLevelLow
        {
            get { return errorLevelLow; }
            set { errorLevelLow = value; }
        }

        private double errorLevelHigh = -1;
        public double ErrorLevelHigh
        {
            get { return errorLevelHigh; }
            set { errorLevelHigh = value; }
        }

        private bool isWarning = false;
        public bool IsWarning
        {
            get
            {
                return isWarning;
            }
            set
            {
                if (isWarning != value)
                {
                    isWarning = value;
                    // Same-assembly listeners are told before bound views, and only when the flag
                    // actually changes.
                    if (StatisticWarningUpdated != null)
                    {
                        StatisticWarningUpdated(this);
                    }
                    OnPropertyChanged("IsWarning");
                }
            }
        }
        private bool isError = false;
        public bool IsError
        {
            get
            {
                return isError;
            }
            set
            {
                if (isError != value)
                {
                    isError = value;
                    // Fires before PropertyChanged, and only on a real change, as IsWarning does.
                    if (StatisticErrorUpdated != null)
                    {
                        StatisticErrorUpdated(this);
                    }
                    OnPropertyChanged("IsError");
                }
            }
        }

        private bool isStatServerStatistic = true;

        public bool IsStatServerStatistic
        {
            get
            {
                return isStatServerStatistic;
            }
            set
            {
                if (isStatServerStatistic != value)
                {
                    isStatServerStatistic = value;
                    // Only the change to false fills in the error display. Setting it back to true
                    // raises PropertyChanged but leaves the image, long description and automation
                    // name as they were.
                    if (!isStatServerStatistic)
                    {
                        // The translated format receives statName as {0}.
                        string errorMsg = string.Format(LanguageDictionary.Current.Translate<string>("Statistics.Error.NotFound", "String"), statName);
                        FillStatisticError(errorMsg);
                    }
                    OnPropertyChanged("IsStatServerStatistic");
                }
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            // Raises nothing when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// Internal delegates and events, so only code in this assembly can subscribe.
        /// </summary>
        internal delegate void StatisticErrorUpdatedDelegate(StatisticObject objectStat);
        internal event StatisticErrorUpdatedDelegate StatisticErrorUpdated;
        internal delegate void StatisticWarningUpdatedDelegate(StatisticObject objectStat);
        internal event StatisticWarningUpdatedDelegate StatisticWarningUpdated;

        /// <summary>
        /// Virtual so derived statistics can change how an error is shown.
        /// </summary>
        protected virtual void FillStatisticError(string errorMessage)
        {
            ImageSource = ALERT_IMAGE;
            LongDescription = errorMessage;
            // Example: Description "Calls" and message "Stat not found" give "Calls = Stat not
            // found". A later Description change overwrites this through the Description setter.
            AutomationPropertyName = Description + " = " + errorMessage;
        }
    }
}
