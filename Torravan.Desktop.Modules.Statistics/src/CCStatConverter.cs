/*
 * Turns a bound CallCenterStatistic into multi-line display text. The first line pairs a "stat
 * value" label with the statistic's formatted value. One more line follows for each of the four
 * thresholds that is not negative. Each label is looked up by key in the LanguageDictionary of the
 * current LanguageContext culture on every call. ConvertBack returns null, so the conversion runs
 * one way only.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Tomers.WPF.Localization;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;

namespace Torravan.Desktop.Modules.Statistics
{
	[ValueConversion(typeof(CallCenterStatistic), typeof(String))]
	public class CCStatConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
		   object parameter, CultureInfo culture)
		{
			CallCenterStatistic oCCStat = value as CallCenterStatistic;
			// A null value or one of another type gives an empty string rather than null.
			if (oCCStat == null) return "";

			LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            string ccStatValue = "";
            string ccStatString = string.Format(dict.Translate("Statistics.StatisticValue", "String", "Stat Value", typeof(String)) as String);
            ccStatValue = string.Format("{0}: {1}", ccStatString, oCCStat.FormattedStatisticValue);

			// A negative threshold counts as unset and is left out. Example: ErrorLevelLow 5 with
			// the other three at -1 gives two lines, the value line and then the translated "Error
			// Level Low" label with 5.
			if (oCCStat.ErrorLevelLow >= 0)
			{
                string dangerLevelTrasnlated = string.Format(dict.Translate("Statistics.ErrorLevelLow", "String", "Error Level Low", typeof(String)) as String);
                ccStatValue += string.Format("\n{0}: {1}", dangerLevelTrasnlated, oCCStat.ErrorLevelLow);
			}
			if (oCCStat.WarningLevelLow >= 0)
			{
                string badLevelTrasnlated = string.Format(dict.Translate("Statistics.WarningLevelLow", "String", "Warning Level Low", typeof(String)) as String);
                ccStatValue += string.Format("\n{0}: {1}", badLevelTrasnlated, oCCStat.WarningLevelLow);
			}
			// The lines come in a fixed order: error low, warning low, warning high, error high.
			if (oCCStat.WarningLevelHigh >= 0)
			{
                string goodLevelTrasnlated = string.Format(dict.Translate("Statistics.WarningLevelHigh", "String", "Warning Level High", typeof(String)) as String);
                ccStatValue += string.Format("\n{0}: {1}", goodLevelTrasnlated, oCCStat.WarningLevelHigh);
			}
			if (oCCStat.ErrorLevelHigh >= 0)
			{
                string excellentLevelTrasnlated = string.Format(dict.Translate("Statistics.ErrorLevelHigh", "String", "Error Level High", typeof(String)) as String);
                ccStatValue += string.Format("\n{0}: {1}", excellentLevelTrasnlated, oCCStat.ErrorLevelHigh);
			}


			return ccStatValue;
		}

		/// <summary>
		/// Returning null means a two-way binding never writes a statistic back from the text.
		/// </summary>
		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
