/*
 * Scales a size, given as a number or a points string, by the user's current font-size ratio, and
 * returns the value untouched when no size can be read.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.FontSize;


namespace Torravan.Desktop.WPFCommon
{

    public class RelativeSizeUsingFontSizeRatioOptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The manager is resolved from the container on each conversion, so the ratio current
            // at binding time is used.
            IFontSizeManager fontSizeManager = ContainerAccessPoint.Container.Resolve<IFontSizeManager>();
            var fontSizeRatio = fontSizeManager.CurrentFontSizeRatio;

            double absoluteValue = 0;

            if (value is string)
            {
                var strValue = value as string;
                // Points become device-independent pixels at 96/72: "12pt" gives 16, and a ratio
                // of 1.25 then returns 20.
                if (strValue.EndsWith("pt"))
                {
                    strValue = strValue.Replace("pt", "");
                    double.TryParse(strValue, out absoluteValue);
                    absoluteValue *= (4.0 / 3.0);
                }
                else
                {
                    double.TryParse(strValue, out absoluteValue);
                }
            }
            else if (value is double)
            {
                absoluteValue = (double)value;
            }

            // A failed parse, a zero, or any other type leaves absoluteValue at 0, so the original
            // value passes through unscaled.
            if (absoluteValue != 0)
            {
                return absoluteValue * fontSizeRatio;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Values come back unscaled.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }

}
