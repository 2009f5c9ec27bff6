/*
 * Builds the tooltip text from a two-value multi-binding: a bool reschedule state and the DateTime
 * it is rescheduled to. Text comes from the dictionary for the localization context culture, with
 * the inline English string as the default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule
{
	public class RescheduledToToolTipConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Any other count of values, a non-bool first value, or a rescheduled state without a
			// DateTime falls through to the fixed error text.
			if (values.Length == 2)
			{
				LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);

				if (values[0] != null && values[0] is bool)
				{
					bool isInRescheduledState = (bool)values[0];

					if (!isInRescheduledState)
					{
						return languageDictionary.Translate("Outbound.RescheduleToolbarView.RescheduleTheCall", "ToolTip", "Schedule a callback", typeof(string)) as string;
					}
					else
					{
						if (values[1] != null && values[1] is DateTime)
						{
							DateTime rescheduledTo = (DateTime)values[1];

							// Use the Current Culture defined for this PC
							DateTimeFormatInfo dtFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
							// Date and time use the machine's current culture, not the dictionary
							// culture, so the two can differ.
							String datePattern = dtFormat.ShortDatePattern;
							String timePattern = dtFormat.ShortTimePattern;
							
							// The translated template takes the date as {0} and the time as {1}.
							return string.Format(languageDictionary.Translate("Outbound.RescheduleToolbarView.CallRescheduled", "ToolTip", "Callback scheduled on {0} at {1} (Contact Time)", typeof(string)) as string,
								rescheduledTo.ToString(datePattern), rescheduledTo.ToString(timePattern));
						}
					}
				}
			}

			return "Error...";
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Only one-way conversion is supported.
			throw new NotSupportedException();
		}
	}
}
