/*
 * Turns a bound KPI into multi-line display text. A result line comes first, but only when
 * EvaluationDisplay is ToolTip. The target line always follows. After it come lines for each
 * non-negative worst value and then each non-negative threshold. Labels are looked up by key in
 * the current culture's LanguageDictionary on every call. ConvertBack returns null, so the
 * conversion runs one way only.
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

namespace Torravan.Desktop.Modules.Statistics
{
	[ValueConversion(typeof(KPI), typeof(String))]
	public class KPIConverter :IValueConverter
	{
		public object Convert(object value, Type targetType,
		   object parameter, CultureInfo culture)
		{
			KPI oKpi = value as KPI;
			// A null value or a non-KPI gives an empty string.
			if (oKpi == null) return "";

			LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

			string resultStr = string.Format(dict.Translate("Statistics.AgentResult", "String", "Result", typeof(String)) as String);
			string targeStr = string.Format(dict.Translate("Statistics.TargetValue", "String", "Target", typeof(String)) as String);
			

			string statValue = "";
			// The result line ends with "\n" so the target line starts on a new line. Example:
			// ToolTip, result "80%", target 90, WorstValueLow 50, all other values negative gives
			// three lines: result 80%, target 90, worst value low 50, each with its translated
			// label.
			if (oKpi.EvaluationDisplay == KPIEvaluationDisplay.ToolTip)
				statValue = string.Format("{0}: {1}\n", resultStr, oKpi.FormattedAgentResult);

			// The target is appended without any check, even when its value is negative.
			statValue += string.Format("{0}: {1}", targeStr, oKpi.TargetValue);
			
			// The two worst-value lines always come before the four threshold lines. As with the
			// thresholds, a negative value counts as unset and is omitted.
			if (oKpi.WorstValueLow >= 0)
			{
				string targetWorstValueLowStr = string.Format(dict.Translate("Statistics.WorstValueLow", "String", "Worst Value Low", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", targetWorstValueLowStr, oKpi.WorstValueLow);
			}
			if (oKpi.WorstValueHigh >= 0)
			{
				string targetWorstValueHighStr = string.Format(dict.Translate("Statistics.WorstValueHigh", "String", "Worst Value High", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", targetWorstValueHighStr, oKpi.WorstValueHigh);
			}


			// These four threshold lines follow the same negative-means-unset rule and order as
			// CCStatConverter.
			if (oKpi.ErrorLevelLow >= 0)
			{
				string dangerLevelTrasnlated = string.Format(dict.Translate("Statistics.ErrorLevelLow", "String", "Error Level Low", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", dangerLevelTrasnlated, oKpi.ErrorLevelLow);
			}
			if (oKpi.WarningLevelLow >= 0)
			{
				string badLevelTrasnlated = string.Format(dict.Translate("Statistics.WarningLevelLow", "String", "Warning Level Low", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", badLevelTrasnlated, oKpi.WarningLevelLow);
			}
			if (oKpi.WarningLevelHigh >= 0)
			{
				string goodLevelTrasnlated = string.Format(dict.Translate("Statistics.WarningLevelHigh", "String", "Warning Level High", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", goodLevelTrasnlated, oKpi.WarningLevelHigh);
			}
			if (oKpi.ErrorLevelHigh >= 0)
			{
				string excellentLevelTrasnlated = string.Format(dict.Translate("Statistics.ErrorLevelHigh", "String", "Error Level High", typeof(String)) as String);
				statValue += string.Format("\n{0}: {1}", excellentLevelTrasnlated, oKpi.ErrorLevelHigh);
			}


			return statValue;
		}

		/// <summary>
		/// Returning null means a two-way binding never writes a KPI back from the text.
		/// </summary>
		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
