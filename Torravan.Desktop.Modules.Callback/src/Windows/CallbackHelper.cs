/*
 * Turns callback properties into localized, read-only display rows and supplies the date, time and
 * label formatting those rows use. The public GetCallbackInformationToDisplay overloads wrap an
 * interaction or an attribute collection in CallbackProperties and pass it to the private builder.
 * The builder resolves a time zone once from the callback's time shift and start time. It then
 * walks the content names from the default callback options in order and adds one CaseData row for
 * each name it recognizes. Times are converted from the machine's local zone into the customer's
 * zone when a zone is found, and formatted with the current culture's patterns. Labels come from
 * LanguageDictionary translations.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Callback.Windows
{
	/// <summary>
	/// Defines helper methods for displaying callback information.
	/// </summary>
	public static class CallbackHelper
	{
		/// <summary>
		/// Public, so other code can compare media types against it; the other classes in this
		/// module declare their own private copy of the same text.
		/// </summary>
		public const string CALLBACK_MEDIA_TYPE = "webcallback";

        #region Callback Options

        /// <summary>
        /// Gets the callback options for the given configuration manager.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="configManager">The configuration manager.</param>
        /// <returns>The callback options, or the default options when no configuration manager is given.</returns>
        public static CallbackOptions GetCallbackOptions(IUnityContainer container, IConfigManager configManager)
        {
            // Without a config manager the shared default options are returned; with one, each
            // call builds a fresh instance from it.
            CallbackOptions result = CallbackOptions.Default;
            if (configManager != null)
	        {
                result = CallbackOptions.CreateNewInstance(configManager);
    		}
        	return result;
        }

        #endregion

        #region WCB Helper

        /// <summary>
        /// Gets the time zone info.
        /// </summary>
        /// <param name="timeShift">The time shift.</param>
        /// <returns>the time zone info</returns>
        public static TimeZoneInfo GetTimeZoneInfo(int timeShift)
        {
            // The time shift is in minutes with the sign inverted, so timeShift 300 gives a span
            // of -05:00, a zone five hours behind UTC, and -60 gives +01:00.
            TimeSpan span = new TimeSpan(0, (-1) * timeShift, 0);
            ReadOnlyCollection<TimeZoneInfo> collection = TimeZoneInfo.GetSystemTimeZones();
            // Zones are checked in the order GetSystemTimeZones returns them and the first one
            // whose base offset matches wins. Many zones share an offset, so the result is one
            // zone with the right offset, not necessarily the customer's own zone.
            foreach (TimeZoneInfo info in collection)
            {
                if (info.BaseUtcOffset == span)
                {
                    return info;
                }
            }
            // Reached when no installed zone has exactly that base offset, for example a shift
            // that is not a whole installed offset. Callers then get no conversion.
            return null;
        }

        /// <summary>
        /// Same lookup as the one-argument overload, but with a reference date it compares the
        /// offset in effect on that date, daylight saving included, instead of the base offset. For
        /// a summer date, a zone with base offset -05:00 that observes daylight saving has offset
        /// -04:00, so timeShift 240 matches it then, while timeShift 300 does not.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(int timeShift, DateTime? referenceDate)
        {
            TimeSpan span = new TimeSpan(0, (-1) * timeShift, 0);
            ReadOnlyCollection<TimeZoneInfo> collection = TimeZoneInfo.GetSystemTimeZones();
            foreach (TimeZoneInfo info in collection)
            {
                if (referenceDate.HasValue)
                {
                    if (info.GetUtcOffset(referenceDate.Value) == span)
                    {
                        return info;
                    }
                }
                else
                {
                    // Without a reference date this branch behaves exactly like the one-argument
                    // overload.
                    if (info.BaseUtcOffset == span)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Formats a date like the current culture short date format.
		/// </summary>
		/// <param name="startDate">DateTime to format.</param>
		/// <param name="customerTzi">Specific timezone.</param>
		public static string FormatDateTime(DateTime startDate, TimeZoneInfo customerTzi)
		{
            // The short date pattern of the current culture is used, so the same date prints
            // differently per UI culture, such as month first or day first.
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
		    string shortDatePattern = dateTimeFormat.ShortDatePattern;
			DateTime convertedTime = startDate;
            // With no customer zone the date is formatted as given, without conversion.
            if (customerTzi != null)
            {
                // startDate is treated as machine-local time and moved into the customer's zone.
                // Near midnight this can change the printed day, for example 23:30 local becomes
                // the next day in a zone three hours ahead.
                convertedTime = TimeZoneInfo.ConvertTime(startDate, TimeZoneInfo.Local, customerTzi);
            }

		    return convertedTime.ToString(shortDatePattern);
		}

        /// <summary>
        /// Formats a time interval.
        /// </summary>
        /// <param name="startTime">Interval start time.</param>
        /// <param name="endTime">Interval end time.</param>
        /// <param name="customerTzi">Specific timezone.</param>
        public static string FormatTimeInterval(DateTime startTime, DateTime endTime, TimeZoneInfo customerTzi)
        {
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            string shortTimePattern = dateTimeFormat.ShortTimePattern;

            DateTime convertedStartTime = startTime;
            // A null zone leaves both times unconverted, so the interval shows machine-local
            // times.
            if (customerTzi != null)
            {
                convertedStartTime =
                    TimeZoneInfo.ConvertTime(startTime, TimeZoneInfo.Local, customerTzi);
            }

            DateTime convertedEndTime = endTime;
            if (customerTzi != null)
            {
                convertedEndTime =
                    TimeZoneInfo.ConvertTime(endTime, TimeZoneInfo.Local, customerTzi);
            }

            String startText = "";
            startText = convertedStartTime.ToString(shortTimePattern);
            String endText = "";
            endText = convertedEndTime.ToString(shortTimePattern);

            // The translated text must contain both placeholders; the order of start and end in
            // the output depends on that text.
            return
                string.Format(LanguageDictionary.Current.Translate<string>("Callback.CallbackInformation.TimeIntervalValue",
                                                                  "Text"),
                              startText, endText);
        }

        /// <summary>
        /// Formats a time interval.
        /// </summary>
        /// <param name="startTime">Interval start time.</param>
        /// <param name="endTime">Interval end time.</param>
        public static string FormatTimeInterval(DateTime startTime, DateTime endTime)
        {
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            string shortTimePattern = dateTimeFormat.ShortTimePattern;

            String startText = "";
            startText = startTime.ToString(shortTimePattern);
            String endText = "";
            endText = endTime.ToString(shortTimePattern);

            return
                string.Format(LanguageDictionary.Current.Translate<string>("Callback.CallbackInformation.TimeIntervalValue",
                                                                  "Text"),
                              startText, endText);
        }
        #endregion

        #region Time Shift helper

        /// <summary>
        /// Prefers the zone's own display name. Only when no zone was resolved does it fall back to
        /// a text built from the raw offset.
        /// </summary>
        public static string ConvertTimeShiftAndTimeZoneInfoToTimeZoneDisplayedString(int timeShift,
                                                                                      TimeZoneInfo tzi)
        {
            if (tzi != null)
            {
                return tzi.DisplayName;
            }
            else
            {
                // The sign is inverted as in GetTimeZoneInfo. timeShift -60 yields "01:00:00" and
                // timeShift 300 yields "-05:00:00" in the TZOffset text.
                TimeSpan span = new TimeSpan(0, (-1)*timeShift, 0);
                return
                    string.Format(
                        LanguageDictionary.Current.Translate<string>(
                            "Callback.CallbackInformation.TimeShift.TZOffset",
                            "Text"), span.ToString());
            }
        }

        #endregion

        #region Date Time helper

        /// <summary>
        /// Formats dt with the culture's full date and time pattern, as given. It appends the
        /// customer's contact time only when the customer zone's base offset differs from the local
        /// one.
        /// </summary>
        public static string FormatDateDateTimeAndTimeZoneInfoToDisplayedString(DateTime dt, TimeZoneInfo customerTzi)
        {
            String result = "";
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            string fullDateTimePattern = dateTimeFormat.FullDateTimePattern;
            result = dt.ToString(fullDateTimePattern);

            if (customerTzi != null)
            {
                // Only base offsets are compared, so a customer zone with the same base offset but
                // different daylight-saving rules gets no contact time appended.
                if (customerTzi.BaseUtcOffset != TimeZoneInfo.Local.BaseUtcOffset)
                {
                    DateTime contactDateTime = dt;
                    if (customerTzi != null)
                    {
                        try
                        {
                            // This overload converts from the zone implied by dt's Kind, and an
                            // unspecified Kind counts as local. The appended time uses the
                            // culture's short time format.
                            contactDateTime = TimeZoneInfo.ConvertTime(contactDateTime, customerTzi);
                            result = result + " " + string.Format(
                                LanguageDictionary.Current.Translate<string>("Callback.CallbackInformation.ContactTime", "Text"),
                                    contactDateTime.ToShortTimeString());
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region Callback Type helper
        /// <summary>
        /// Only Asap and Scheduled have translated labels. Any other value shows its enum name
        /// untranslated.
        /// </summary>
        public static string FormatCallbackType(CallbackType cbType)
        {
            if (cbType == CallbackType.Asap)
            {
                return LanguageDictionary.Current.Translate<string>("Callback.CallbackInformation.Type.ASAP",
                                                          "Text");
            }
            else if (cbType == CallbackType.Scheduled)
            {
                return LanguageDictionary.Current.Translate<string>("Callback.CallbackInformation.Type.Scheduled",
                                                          "Text");
            }
            return cbType.ToString();
        }

        #endregion

        #region Get CaseData Collection to Display Methods

        /// <summary>
		/// Gets the callback information to display.
		/// </summary>
		/// <param name="wcbProperties">The callback properties.</param>
		/// <returns>Collection of formatted callback data items.</returns>
		private static ObservableCollection<CaseData> GetCallbackInformationToDisplay(CallbackProperties wcbProperties)
		{
			// A null properties object yields an empty, non-null collection.
			ObservableCollection<CaseData> result = new ObservableCollection<CaseData>();
            if (wcbProperties != null)
            {
                // The zone is resolved once, with the start time as reference date, so daylight
                // saving in effect at the start applies to every converted row. It is null when no
                // zone matches the offset.
                TimeZoneInfo tzi = GetTimeZoneInfo(wcbProperties.WcbTimeShift, wcbProperties.WcbStartTime);
                // Rows follow the order of the configured content names. Unknown names add
                // nothing, and a name listed twice adds its row twice.
                foreach (string wcbAttributeName in CallbackOptions.Default.CallbackInformationContent)
                {
                    switch (wcbAttributeName)
                    {
                        case "Subject":
                            result.Add(new CaseData
                                           {
                                               Key = "Subject",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.Subject", "Text"),
                                               IsAttachedData = false,
                                               DataValue = wcbProperties.Subject,
                                               ReadOnly = true
                                           });
                            break;
                        case "PhoneNumber":
                            result.Add(new CaseData
                                           {
                                               Key = "WCB_CUSTOMER_NUMBER",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.PhoneNumber", "Text"),
                                               IsAttachedData = false,
                                               DataValue = wcbProperties.WcbCustomerNumber,
                                               ReadOnly = true
                                           });
                            break;
                        case "Type":
                            result.Add(new CaseData
                                           {
                                               Key = "WCB_TYPE",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.Type", "Text"),
                                               IsAttachedData = false,
                                               DataValue = FormatCallbackType(wcbProperties.WcbType),
                                               ReadOnly = true
                                           });
                            break;
                        // The date is converted into the customer's zone, so it can differ from
                        // the local date of the same start time.
                        case "ScheduledDate":
                            result.Add(new CaseData
                                           {
                                               Key = "ScheduledDate",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.ScheduledDate", "Text"),
                                               IsAttachedData = false,
                                               DataValue = FormatDateTime(wcbProperties.WcbStartTime, tzi),
                                               ReadOnly = true
                                           });
                            break;
                        case "ContactTime":
                            result.Add(new CaseData
                                           {
                                               Key = "ContactTime",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.ContactTimeInterval",
                                                       "Text"),
                                               IsAttachedData = false,
                                               DataValue =
                                                   FormatTimeInterval(wcbProperties.WcbStartTime, wcbProperties.WcbEndTime, tzi),
                                               ReadOnly = true
                                           });
                            break;
                        case "LocalTime":
                            // The local-time row appears only when a customer zone was found and
                            // its rules differ from the machine's. When no zone was found, the
                            // contact-time row already shows unconverted, local times.
                            if (tzi != null)
                            {
                                if (!tzi.HasSameRules(TimeZoneInfo.Local))
                                {
                                    result.Add(new CaseData
                                                   {
                                                       Key = "LocalTime",
                                                       DisplayName =
                                                           LanguageDictionary.Current.Translate<string>(
                                                               "Callback.CallbackInformation.LocalTimeInterval",
                                                               "Text"),
                                                       IsAttachedData = false,
                                                       DataValue =
                                                           FormatTimeInterval(wcbProperties.WcbStartTime, wcbProperties.WcbEndTime),
                                                       ReadOnly = true
                                                   });
                                }
                            }
                            break;
                        case "FormerAttempts":
                            // The row appears only from the second attempt on. WcbAttempts 1 adds
                            // nothing, and 2 adds a row with value 2.
                            if (wcbProperties.WcbAttempts > 1)
                            {
                                result.Add(new CaseData
                                               {
                                                   Key = "WCB_ATTEMPTS",
                                                   DisplayName =
                                                       LanguageDictionary.Current.Translate<string>(
                                                           "Callback.CallbackInformation.FormerAttempts",
                                                           "Text"),
                                                   IsAttachedData = false,
                                                   DataValue = wcbProperties.WcbAttempts,
                                                   ReadOnly = true
                                               });
                            }
                            break;
                        case "Result":
                            result.Add(new CaseData
                                           {
                                               Key = "WCB_RESULT",
                                               DisplayName =
                                                   LanguageDictionary.Current.Translate<string>(
                                                       "Callback.CallbackInformation.Result", "Text"),
                                               IsAttachedData = false,
                                               DataValue = wcbProperties.WcbResult,
                                               ReadOnly = true
                                           });
                            break;
                    }
                }
            }
			return result;
		}

		/// <summary>
		/// Gets the callback information to display.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns>Collection of formatted callback data items.</returns>
		public static ObservableCollection<CaseData> GetCallbackInformationToDisplay(IInteraction interaction)
		{
			// Reads the callback values from the interaction through CallbackProperties, then
			// builds the same rows as the attribute overload.
			return GetCallbackInformationToDisplay(new CallbackProperties(interaction));
		}

		/// <summary>
		/// Gets the callback information to display.
		/// </summary>
        /// <param name="attributes">The interaction attributes list.</param>
		/// <returns>Collection of formatted callback data items.</returns>
        public static ObservableCollection<CaseData> GetCallbackInformationToDisplay(KeyValueCollection attributes)
		{
            // Used by the contact-detail view model with attributes converted to the enterprise
            // KeyValueCollection.
            return GetCallbackInformationToDisplay(new CallbackProperties(attributes));
		}
		#endregion
	}
}
