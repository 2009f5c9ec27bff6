/*
 * Builds the tooltip of the reschedule toggle from two bound values: whether a reschedule is set,
 * and the rescheduled date. When unset it gives a localized prompt. When set with a DateTime it
 * gives a localized sentence with that date and time. Any other input gives the fallback text.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Markup;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
  public class RescheduledToToolTipConverter : IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public object Convert(object[] values, Type targetType,
       object parameter, CultureInfo culture)
    {
      // Anything other than exactly two values, or a first value that is not a bool, falls through
      // to the fallback text.
      if (values.Length == 2)
      {
        LanguageDictionary dic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

        object valueIsChecked = values[0];
        if ((valueIsChecked != null) && (valueIsChecked is bool))
        {
          bool isChecked = (bool)valueIsChecked;
          if (!isChecked)
          {
            object valueText = dic.Translate("Callback.RescheduleToolbarView.RescheduleTheCall", "ToolTip", "Schedule a callback", typeof(string));
            return valueText as string;
          }
          else
          {
            object valueToolTip = values[1];
            // If the toggle is checked but the second value is null or not a DateTime, the
            // fallback text is returned as well.
            if ((valueToolTip != null) && (valueToolTip is DateTime))
            {
              DateTime rescheduledTo = (DateTime)valueToolTip;


              // Date and time patterns come from CurrentCulture, while the sentence comes from the
              // dictionary of LanguageContext's culture, so the two cultures can differ.
              System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
              String formatShortDate = dtfi.ShortDatePattern;
              String formatShortTime = dtfi.ShortTimePattern;
              object valueText = dic.Translate("Callback.RescheduleToolbarView.CallRescheduled", "ToolTip",
                "Callback scheduled on {0} at {1} (Contact Time)", typeof(string));
              return (string.Format(valueText as string, rescheduledTo.ToString(formatShortDate), rescheduledTo.ToString(formatShortTime)));
            }
          }
        }
      }
      return "Error...";
    }
    
    public object[] ConvertBack(object value, Type[] targetTypes,
        object parameter, System.Globalization.CultureInfo culture)
    {
      // Conversion runs one way only, so bindings using this converter must not write back.
      throw new NotSupportedException();
    }

    #endregion
  }
}
