/*
 * Converts a severity value into an image resource key for the last-alert banner. It covers four
 * named severities. A value that cannot be unboxed as SeverityType falls back to Information and
 * gives the info key.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Error.Last
{
    /// <summary>
    /// Summary description for LastErrorSeverityTypeToUidConverter.
    /// </summary>
    [ValueConversion(typeof(SeverityType), typeof(string))]
    public class LastErrorSeverityTypeToUidConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var severityType = SeverityType.Information;
            try
            {
                // A null or wrongly typed value throws here and is swallowed, leaving Information
                // in place.
                severityType = (SeverityType)value;
            }
            catch
            {
            }
            var severityType1 = severityType;
            switch (severityType1)
            {
                case SeverityType.Error:
                    return "Common.Images.Error.Error";
                case SeverityType.Warning:
                    return "Common.Images.Error.Warning";
                case SeverityType.Information:
                    return "Common.Images.Error.Info";
                case SeverityType.Message:
                    return "Common.Images.Error.Message";
            }
            // Only reached for numeric values outside the four named cases.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DoNothing leaves the binding source unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }

        #endregion
    }
}
