/*
 * Picks a brush for an alarm from its reading against its threshold. Below the threshold it uses a
 * default brush, and from the threshold up to under 100 it uses a second brush. At 100 or above
 * the brush switches between opaque and fully transparent on successive calls, and that switch
 * lives in an instance field that every binding sharing this converter instance also shares.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(Alarm), typeof(Brush))]
    public class AlarmThresholdColorMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// True after the opaque 100-or-above brush was returned. Any other result for an alarm
        /// resets it, while a call with no Alarm leaves it unchanged.
        /// </summary>
        private bool hideBlink;
         #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string brushColor = "#FF01D328";
            foreach (object v in values)
            {
                var alarm = v as Alarm;
                if (alarm != null)
                {
                    // Example: with threshold 80 and reading 120, the first call returns the
                    // opaque brush and sets the flag, and the next returns the alpha-00 brush and
                    // clears it. A reading of 90 gives the middle brush.
                    if (alarm.CurrentValue >= alarm.Threshold)
                    {
                        if (alarm.CurrentValue >= 100)
                        {
                            if (!hideBlink)
                            {
                                brushColor = "#FFD33901";
                                hideBlink = true;
                                break;
                            }
                            brushColor = "#00D33901";
                            hideBlink = false;
                            break;
                        }

                        brushColor = "#FFD3AD01";
                        hideBlink = false;
                        break;
                    }
                    hideBlink = false;
                    break;
                }
            }
            
            var color = (Color) ColorConverter.ConvertFromString(brushColor);
            return new SolidColorBrush(color);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
        #endregion
    }
}
