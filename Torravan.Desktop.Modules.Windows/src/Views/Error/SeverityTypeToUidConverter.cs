/*
 * Converts a severity value into an image resource key. Error, Warning and Message have keys.
 * Information, and any value that fails the cast, give an empty string.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
	/// <summary>
	/// Summary description for SeverityTypeToUidConverter.
	/// </summary>
	[ValueConversion(typeof(SeverityType), typeof(string))]
	public class SeverityTypeToUidConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var severityType = SeverityType.Information;
			try
			{
				// A null or wrongly typed value throws here and is swallowed, so it is treated as
				// Information.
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
				case SeverityType.Message:
					return "Common.Images.Error.Message";
			}
		    // Reached for Information as well as for unnamed values.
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
