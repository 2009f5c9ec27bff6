/*
 * Turns SmsTextStatistics into a WPF display string of the form "Characters Remaining:
 * remaining/max". One overload takes a single bound value and the other takes an array of values.
 * Both start from the same prefix and append the same pair format. Conversion runs one way only:
 * both ConvertBack methods throw.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
    public class SmsTextStatisticsConverter : IValueConverter
    {
        /// <summary>
        /// Appends one pair for each SmsTextStatistics in the array, with no separator, so 5/160
        /// and 3/70 give "Characters Remaining: 5/1603/70". Other values are skipped, and if there
        /// are none the bare prefix is returned.
        /// </summary>
        public object Convert(object[] values,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            SmsTextStatistics smsTextStatistics = null;

            StringBuilder sb = new StringBuilder("Characters Remaining: ");
            
            foreach (object value in values)
            {
                smsTextStatistics = value as SmsTextStatistics;

                if (smsTextStatistics != null)
                {
                    sb.AppendFormat("{0}/{1}",
                                     smsTextStatistics.numberOfCharRemaining,
                                     smsTextStatistics.currentSmsMaxSize);
                }
            }

            return sb.ToString();
        }

        public object Convert(object value,
                             Type targetType, 
                             object parameter,
                             System.Globalization.CultureInfo culture)
        {
            SmsTextStatistics smsTextStatistics = null;

            StringBuilder sb = new StringBuilder("Characters Remaining: ");

            // A null or other-typed value leaves only the prefix, while 12 remaining of 160 gives
            // "Characters Remaining: 12/160".
            smsTextStatistics = value as SmsTextStatistics;

            if (smsTextStatistics != null)
            {
                sb.AppendFormat("{0}/{1}",
                                 smsTextStatistics.numberOfCharRemaining,
                                 smsTextStatistics.currentSmsMaxSize);
            }

            return sb.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
